/*
 * Sets one of three victory jump flags chosen at random by appending AttackRandom.Range(1, 4) to
 * "VictoryJump". A draw of 2, for example, gives "VictoryJump2". The chosen key is stored so
 * ForceStop clears the same flag, and the state never ends on its own.
 */
using IoC;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
namespace ru.albevex.orbix.world.units
{
	public class VictoryState : BaseUnitState, IVictoryState, IUnitState
	{
        protected const string JampUpAnimationKey = "VictoryJump";

        public VictoryState() : base() { }

        protected string playJampUpAnimationKey;

        public override void Start()
        {
	        int randomIdleStateId = AttackManager.AttackRandom.Range(1, 4);
	        string s = randomIdleStateId.ToString();
	        playJampUpAnimationKey = JampUpAnimationKey + s;
            animatorHelper.SetAnimatorBool(playJampUpAnimationKey, true, 1f);
        }

        public override void Update()
        {
        }

	    public override void ForceStop()
	    {
			animatorHelper.SetAnimatorBool(playJampUpAnimationKey, false, 1f);
		}
	}
}
