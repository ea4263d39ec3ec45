/*
 * Shows a level banner that removes itself. After duration seconds it fades alpha from 1 to 0 over
 * tweenerDuration seconds, and destroys the object when the fade ends.
 */
using System.Collections;
using UnityEngine;

public class NewLevelBanner : MonoBehaviour {

	public TweenAlpha alphaTweener;
	public ProxyInformer bgCollider;
	public UILabel levelLabel;
	public int duration;
	public int tweenerDuration;
    
	// Use this for initialization
	void Start () {
		StartCoroutine(Wait());
	}

	public void SetLevelLabel(int level)
	{
		levelLabel.text = level.ToString();
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds (duration);
		alphaTweener.enabled = true;
		alphaTweener.from = 1;
		alphaTweener.to = 0;
		alphaTweener.duration = tweenerDuration;
		alphaTweener.ResetToBeginning ();
		alphaTweener.PlayForward ();
		alphaTweener.onFinished.Add (new EventDelegate(()=>
		{
			alphaTweener.enabled = false;
			Destroy(gameObject);
		}));
	}

	public void Update()
	{
		// Any touch destroys the banner at once, whether during the wait or mid-fade.
		if (Input.touchCount > 0)
		{
			Destroy (gameObject);
		}
	}
}
