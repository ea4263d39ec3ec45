/*
 * Button that asks the injected game manager to reconnect when clicked. Dependencies are injected
 * in Start.
 */
using IoC;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class PlanetButtonInformer : MonoBehaviour
{

	[Inject] public IGameManager GameManager { private get; set; }
	
	
	// Use this for initialization
	void Start ()
	{
		MonoInjection.Inject(this);
	}

	public virtual void OnClick()
	{
		GameManager.Reconnect();
	}
	
	
}
