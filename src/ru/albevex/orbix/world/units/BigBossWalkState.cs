/*
 * Boss walk that moves the boss along its orbit a step at a time. Before each step it checks
 * whether a whip or throw attack can start, and it stops the walk when one can. It never restarts
 * after stopping, even for a moving target.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class BigBossWalkState : GroundUnitWalkState
    {
        protected IBigBossController bigBossController;
        
        public override void Initialize(IBattleController battleController)
        {
            base.Initialize(battleController);
            bigBossController = controller as IBigBossController;
        }

        /// <summary>
        /// With false, Stop always ends the state and hands control back through OnStop.
        /// </summary>
        protected override bool IsStartAfterStop()
        {
            return false;
        }
        /// <summary>
        /// The two attack checks take turns by the parity of the remaining steps: with 6 steps left
        /// it checks the whip, with 5 the throw, and at 0 the whip.
        /// </summary>
        public override void Update()
        {
            #region Бьем либо плетью либо кидаем шмотки
            //Бьем по очереди
            if (fixedUpdateCount % 2 == 0)
            {
                if (bigBossController.CheckConditionsForWhipAttack())
                {
                    Stop();
                    return;
                }
            } else
            {
                if (bigBossController.CheckConditionsForThrow())
                {
                    Stop();
                    return;
                }
            }
            #endregion

            if (!CheckWalkCondition())
            {
                return;
            }
            CheckGroundHeight();

            if (fixedUpdateCount > 0)
            {
                // Двигаемся по орбите
                Vector3 cPos = transform.position;
                Vector2 center = GetPlanetCenter();
                // Rotates the position by the cached sine and cosine and adds the planet centre,
                // then turns the sprite by the same angle.
                transform.position = new Vector2(cPos.x * cosA - cPos.y * sinA + center.x,
                    cPos.x * sinA + cPos.y * cosA + center.y);                

                // Сонаправляем жопой к планете
                transform.localRotation = Quaternion.Euler(
                    transform.localEulerAngles.x,
                    transform.localEulerAngles.y,
                    transform.localEulerAngles.z + (-controller.GetDirection()) * movementSpeed);

                // Сдвигаем вверх/вниз
                MoveY();                

                fixedUpdateCount--;
                if (fixedUpdateCount == 0)
                {
                    // After the last whole step, turns the leftover angle around the planet
                    // centre.
                    transform.RotateAround(GetPlanetCenter(), Vector3.forward, -controller.GetDirection() * restAngle);                    
                }
            }
            else
            {
                // The orbit steps are used up, so the walk ends.
                Stop();
            }
            
        }
    }
}
