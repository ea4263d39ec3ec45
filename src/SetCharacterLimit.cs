/*
 * Sets the attached UIInput's character limit from the ClanMessageMaxLength common value, rounded,
 * once injection supplies GameDataManager.
 */
using IoC;
using ru.albevex.orbix.world.common;
using UnityEngine;

public class SetCharacterLimit : MonoBehaviour, IInitialize
{
	[Inject]
	public IGameDataManager GameDataManager
	{
		private get;
		set;
	}

	void Start()
	{
		MonoInjection.Inject(this);
	}

	public void OnInject()
	{
		GetComponent<UIInput>().characterLimit = Mathf.RoundToInt(GameDataManager.GetCommonData("ClanMessageMaxLength"));
	}
}
