/*
 * Plays the "cloud_wrench" animation once and stops when it ends. ForceStop destroys the unit's
 * root object unless it is already destroyed, reports OnStop unless the battle has ended, and
 * unsubscribes the end-of-animation callback.
 */
using System;
using UnityEngine;
using IoC;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.units
{
	public class MechanicRepairState : BaseUnitState, IDieState, IUnitState
	{
		public MechanicRepairState() : base() { }
		
		protected const string anim = "cloud_wrench";
		public override void Start()
		{
			unitController = controller as IUnitController;
			animatorHelper.PlayAnimation(anim, () => Stop());
		}

		public override void Update()
		{
		}
		
		public override void ForceStop()
		{
			if(!controller.IsDestroyed)
				UnityEngine.Object.Destroy(controller.GetRootGameObject());
			if(!AttackManager.IsBattleEnd)
				OnStop.TryCall();
			
			animatorHelper.UnSubscribeEndAnim(anim);
		}

	}
}
