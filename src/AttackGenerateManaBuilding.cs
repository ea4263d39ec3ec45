/*
 * Registers a mana generator for the planet sector under this object once injection completes.
 * Start requests injection, and OnInject adds a generator at the manager's per-second rate times
 * multiplicator.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.model;
using IoC;

public class AttackGenerateManaBuilding : MonoBehaviour, IInitialize
{
	private bool isInject;

	public float multiplicator = 1f;

	void Start()
	{
		MonoInjection.Inject(this);			
	}

	[Inject]
	public IProfiles Profiles { private get; set; }	
	#region IInitialize implementation

	[Inject]
	public IManaGeneratorManager ManaGeneratorManager { private get; set; }


	public void OnInject()
	{
		// isInject makes repeated OnInject calls add only one generator.
		if (!isInject)
		{
			var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);
			ManaGeneratorManager.AddGenerator(sector.Index, ManaGeneratorManager.GetPerSecond() * multiplicator);
			isInject = true;
		}


	}



	#endregion
}
