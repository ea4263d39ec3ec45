/*
 * Deactivates this GameObject when the game is in Attack state and otherwise leaves it untouched.
 * Start injects dependencies, waits until the end of the frame, and then runs Init, so GameManager
 * is set before Init reads it.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.managers;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using System.Collections;

namespace ru.albevex.orbix.world.utils
{
    public class BarrackAnimationController : MonoBehaviour
    {

        [Inject]
        public IGameManager GameManager { protected get; set; }

        private IEnumerator Start()
        {
            MonoInjection.Inject(this);
            yield return new WaitForEndOfFrame();
            Init();
        }

        public void Init()
        {
            if(GameManager.GetCurrentState() == GameState.Attack) {
                DoInAttackMode();
            }
            
        }

        private void DoInAttackMode()
        {
            gameObject.SetActive(false);
        }
    }
}
