/*
 * Plays the scale and colour tween effects each time either the normal attack context or the PvP
 * attack context raises OnNotManaEnough. The handler is removed from both contexts on destroy.
 */
using UnityEngine;
using Assets.Common.Extensions;
using ru.albevex.orbix.unils.extensions;
using Assets.GUI.src.ndata;

namespace Assets.GUI.src.ndata
{
    public class NotManaEnoughEffect : MonoBehaviour 
    {
        public TweenScaleEffect tweenScaleEffect;
        public TweenColorEffect tweenColorEffect;

        void Start()
		{
            // Both attack modes feed the same handler, so the effect looks the same in either
            // mode.
            this.GetRootContext().Attack.OnNotManaEnough += OnNotManaEnough;
            this.GetRootContext().AttackPVP.OnNotManaEnough += OnNotManaEnough;
        }

        private void OnNotManaEnough()
        {
            tweenScaleEffect.Play();
            tweenColorEffect.Play();
        }

        private void OnDestroy()
        {
            this.GetRootContext().Attack.OnNotManaEnough -= OnNotManaEnough;
            this.GetRootContext().AttackPVP.OnNotManaEnough -= OnNotManaEnough;
        }
    }
}
