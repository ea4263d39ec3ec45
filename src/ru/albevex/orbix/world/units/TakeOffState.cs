/*
 * Raises an air unit's Height by 400 at 1 per fixed update, which is 400 ticks, while the walking
 * animation flag is set. It stops on the first call after the ticks run out.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
namespace ru.albevex.orbix.world.units
{
	public class TakeOffState : BaseUnitState, ITakeOffState, IUnitState
	{
		protected float targetHeight;
		protected int fixedUpdateCountForHeight;
		protected float stepY;
		protected IAirUnitController airUnitController;
		protected const float SpeedY = 1f;
		protected const string WalkingAnimationKey = "walking";
		protected const float TakeOffHeight = 400;
		
		public TakeOffState() : base() { }
		public override void Initialize(IBattleController battleController)
		{
			base.Initialize(battleController);
			airUnitController = controller as IAirUnitController;
		}

		public override void Start()
		{
			animatorHelper.SetAnimatorBool(WalkingAnimationKey, true, 1f);
			targetHeight = airUnitController.Height + TakeOffHeight;
			stepY = Mathf.Sign(targetHeight - airUnitController.Height) * SpeedY;
			// (Height + 400 - Height) / 1 gives 400 ticks whatever the starting height.
			fixedUpdateCountForHeight = Mathf.RoundToInt(Mathf.Abs((targetHeight - airUnitController.Height) / stepY));
		}

		public override void Update()
		{
			if (fixedUpdateCountForHeight > 0)
			{
				float scale = controller.GetRootGameObject().transform.localScale.x;
				// The view offset is divided by the root's x scale: at scale 2 the view gets 0.5
				// per tick while Height gains 1.
				controller.View.AddHeight(stepY/scale);
				airUnitController.Height += stepY;
				fixedUpdateCountForHeight--;
			}
			else
			{
				Stop();
			}
		}

		public override void ForceStop()
		{
			animatorHelper.SetAnimatorBool(WalkingAnimationKey, false, 1f);
		}
	}
}
