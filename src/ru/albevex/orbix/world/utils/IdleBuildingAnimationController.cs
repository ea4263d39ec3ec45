/*
 * Drives idle animations of a building through a RoamingStateController whose states subclasses
 * register. Start resolves an Animator or a legacy Animation, injects dependencies, waits until
 * the end of the frame, and calls Init. Init either builds the state controller and plays the
 * start state, or, in Attack state, calls DoInAttackMode and leaves stateController null.
 * Subclasses customise behaviour by overriding InitStates, PlayStartState, DoInAttackMode and
 * Update.
 */
using System.Collections;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class IdleBuildingAnimationController : MonoBehaviour
    {
        public Animator animator;
        public Animation animatorLegacy;

        [Inject]
        public IContainer Container { protected get; set; }

        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        protected IAnimatorHelper animatorHelper;

        protected RoamingStateController stateController;

        IEnumerator Start()
        {
            // A field assigned in the inspector, of either kind, is kept; a legacy Animation is
            // looked up only when no Animator component exists.
            if(animator == null && animatorLegacy == null) {
                animator = GetComponent<Animator>();
            }
            if(animator == null && animatorLegacy == null) {
                animatorLegacy = GetComponent<Animation>();
            }

            MonoInjection.Inject(this);
            yield return new WaitForEndOfFrame();
            Init();
        }

        public void Init()
        {
            if(GameManager.GetCurrentState() != ru.albevex.orbix.world.common.GameState.Attack) {
                if(animator != null) {
                    animator.applyRootMotion = false;
                }

                if(animator != null)
                    animatorHelper = new AnimatorHelper(animator);
                else
                    animatorHelper = new AnimatorHelperLegacy(animatorLegacy);
                stateController = new RoamingStateController() {
                    animatorHelper = animatorHelper
                };
                Container.Inject(stateController);

                // States are added before PlayStartState so that the start state is registered.
                // The base adds none and plays WorkRoamingState, so a subclass keeping that
                // default must register it.
                InitStates();
                PlayStartState();
            } else {
                DoInAttackMode();
            }
        }

        public void Disable()
        {
            // Assumes Init took the non-attack path; otherwise stateController is null here.
            stateController.Stop(false);
            if(animator != null) {
                animator.enabled = false;
            }
            if(animatorLegacy != null) {
                animatorLegacy.enabled = false;
            }
        }

        protected virtual void Update()
        {
        }

        protected virtual void DoInAttackMode()
        {
        }

        protected virtual void PlayStartState()
        {
            stateController.PlayState<WorkRoamingState>();
        }

        protected virtual void InitStates()
        {
        }

        public void StopIdle()
        {
            if(animator != null) {
                // Restores the root motion that Init turned off for idle play.
                animator.applyRootMotion = true;
            }
            if(stateController != null) {
                stateController.Stop(false);
            }
        }

        protected virtual void OnDestroy()
        {
            if(stateController != null) {
                stateController.Stop(true);
            }
        }
    }
}
