/*
 * Only two members of this UI helper do anything: one formats a capped value and one stops the
 * gems icon animation. Refresh, Start, OnDestroy and both variation handlers have empty bodies.
 */
using System;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class MMContolsInformer : MonoBehaviour
{
	public UILabel GemsCount;
	public GameObject GemsIconGO;
	public UILabel CurrentLevel;
	public UILabel BuilderNum;
	public float DurationAnimation = 1;

	public void Refresh()
	{
	}

	void Start ()
	{
	}

	void OnDestroy()
	{
	}

	private string getMaxVal(int val)
	{
		// 1500 becomes "   1 500 max", then "1 500 max" after trimming. 0 gives just "max", since
		// # prints no zero digit.
		return string.Format("{0} max",val.ToString("# ### ### ### ###")).Trim(' ');
	}


	void OnBuilderNumVariation(int num)
	{
	}


	void OnGemVariation(int val)
	{
	}

	public void StopAnimationGems()
	{
		// Disables the scale tween and restores unit scale, so the icon is not left at a tweened
		// size.
		TweenScale tweener = GemsIconGO.GetComponent<TweenScale>();
		tweener.enabled = false;
		GemsIconGO.transform.localScale = Vector3.one;
	}
}
