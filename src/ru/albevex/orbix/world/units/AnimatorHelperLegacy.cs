/*
 * Implements the same animation-helper contract over the legacy Animation component. Setting a
 * bool to true plays the clip of that name, and setting it to false stops it. currentAnimation
 * stops the same clip from being restarted while it is current. Callback-based playback schedules
 * OnEnd on the injected cooldown manager after the clip's length. The cooldown is kept by name so
 * it can be cancelled. Most lookups lowercase the name, but SetAnimatorBool uses the key exactly
 * as given.
 */
using System;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.units
{
    public class AnimatorHelperLegacy : IAnimatorHelper
    {
        private readonly Animation animation;

        private string currentAnimation;
        private readonly Dictionary<string, ICooldownItem> playAnimationCooldowns = new Dictionary<string, ICooldownItem>();
        public AnimatorHelperLegacy(Animation animation)
        {
            this.animation = animation;
        }

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        public void SetAnimatorBool(string key, bool value, float speed = 1)
        {
            if (animation == null)
            {
                return;
            }
            // Setting the current key to true again is ignored. Any failure, such as a name with
            // no clip, is caught and logged with the component's clip count instead of being
            // thrown.
            if (value && key!=currentAnimation)
            {
                try
                {
                    animation[key].speed = speed;
                    animation.Play(key);
                    currentAnimation = key;
                }
                catch 
                {
                    Debug.LogError(key + " count"+ animation.GetClipCount());
                }
            }
            else if (value == false)
            {
                animation.Stop(key);
                currentAnimation = null;
            }
        }

        /// <summary>
        /// Same schedule as the Animator version: each clip starts after the summed lengths of the
        /// earlier ones. No bool is switched off first, because Animation.Play by default stops the
        /// other clips on the same layer.
        /// </summary>
        public void PlayChainAmins(string[] animName, Action OnEnd)
        {
            var cd = 0f;
            for (int i = 0; i < animName.Length; i++)
            {
                var time = GetTime(animName[i]);
                var i1 = i;
                CooldownManager.AddCooldown(cd, null, delegate
                {
                    SetAnimatorBool(animName[i1], true);
                    if (i1 == animName.Length - 1)
                    {
                        OnEnd.TryCall();
                    }
                });
                cd += time;
            }
        }

        /// <summary>
        /// Cancels the pending end callback for this name, if one was registered through
        /// PlayAnimation.
        /// </summary>
        public void UnSubscribeEndAnim(string animName)
        {
            if (playAnimationCooldowns.ContainsKey(animName))
            {
                CooldownManager.RemoveCooldown(playAnimationCooldowns[animName]);
            }
        }
        public void PlayAnimation(string animName, Action OnEnd)
        {
            // Asking for the clip that is already current returns at once. No cooldown is
            // scheduled, so OnEnd is not called for that request.
            if (animation == null|| currentAnimation==animName)
            {
                return;
            }
            currentAnimation = animName;
            animation.Play(animName.ToLower());
            var animTime = GetTime(animName.ToLower());
            var cd = CooldownManager.AddCooldown(animTime, null, delegate
            {
                // Clears the marker only if no other clip has replaced it in the meantime.
                if (currentAnimation == animName)
                {
                    currentAnimation = null;
                }
                OnEnd.TryCall();
            });
            playAnimationCooldowns[animName] = cd;

        }

        /// <summary>
        /// Also ignores the current clip. A missing clip is caught and logged, and currentAnimation
        /// is left unchanged in that case.
        /// </summary>
        public void PlayAnimation(string animName, float speed = 1)
        {
            if (animation == null|| currentAnimation == animName)
            {
                return;
            }
            try
            {
                animation[animName.ToLower()].speed = speed;
                currentAnimation = animName;
                animation.Play(animName.ToLower());
            }
            catch
            {
                Debug.LogError(animName + " count" + animation.GetClipCount());
            }
        }

        public void StopAnimation(string animName)
        {
            if (animation == null)
            {
                return;
            }
            currentAnimation = null;
            animation.Stop(animName.ToLower());
        }
        /// <summary>
        /// Returns the time of the last "Attack" event on the lowercased clip, or 0 if it has none.
        /// </summary>
        public float GetTimeAttackEvent(string animName)
        {
            var time = 0f;
            AnimationState state = animation[animName.ToLower()];
            foreach (AnimationEvent animationEvent in state.clip.events)
            {
                if (animationEvent.functionName == "Attack")
                {
                    time = animationEvent.time;
                }
            }
            return time;
        }
        /// <summary>
        /// Reads the length straight from the AnimationState of the lowercased name.
        /// </summary>
        public float GetTime(string animName)
        {
            var animationState = animation[animName.ToLower()];
            return animationState.length;
        
        }
    }
}
