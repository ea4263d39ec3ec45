using UnityEngine;

namespace ru.albevex.orbix.world.effects.NonBaseFX
{
    /// <summary>
    /// Fire of ArmyCamp bulding
    /// </summary>
    public class ArmyCampFire : MonoBehaviour
    {
        /// <summary>
        /// The animator must have a bool parameter named "IsGreen".
        /// </summary>
        public Animator fireAnimator;

        /// <summary>
        /// Сменить цвет огня
        /// </summary>
        /// <param name="isGreen"></param>
		public void SetFireGreen(bool isGreen)
        {
            fireAnimator.SetBool("IsGreen", isGreen);
        }
    }
}
