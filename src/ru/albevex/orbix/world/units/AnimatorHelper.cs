/*
 * Drives a Unity Animator for one unit. Bool parameters switch looping states on and off, and Play
 * restarts a state from time zero. Clip lengths read from the runtime controller set the delays of
 * callbacks scheduled on the injected cooldown manager. currentAnimation holds the last bool set
 * to true, so a chain can switch it off before starting the next one. Each callback cooldown is
 * stored by animation name, so UnSubscribeEndAnim can cancel it later. CooldownManager is injected
 * through a property and must be set before the chain or callback methods are used.
 */
using System;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.units
{
    public class AnimatorHelper : IAnimatorHelper
    {
        private readonly Animator animator;
        private string currentAnimation;
        private readonly Dictionary<string, ICooldownItem> playAnimationCooldowns = new Dictionary<string, ICooldownItem>();

        /// <summary>
        /// A null animator leaves the field null. Most methods then do nothing or return 0.
        /// </summary>
        public AnimatorHelper(Animator animator)
        {
            if (animator != null)
            {
                this.animator = animator;
            }
        }

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        public  void SetAnimatorBool(string key, bool value, float speed = 1)
        {
            if (animator != null && animator.gameObject.activeInHierarchy)
            {
                // Speed is only written when turning a bool off or switching to a new key. For
                // example, ("walking", true, 2) followed by ("walking", true, 1) keeps speed 2.
                if (value == false || currentAnimation != key)
                {
                    animator.speed = speed;
                }
                animator.SetBool(key, value);
                if (value)
                {
                    currentAnimation = key;

                }
                else
                {
                    currentAnimation = null;

                }
            }
        }

        /// <summary>
        /// Each name is scheduled at the sum of the lengths of the clips before it. With lengths
        /// 0.5, 1.2 and 0.8, the starts are at 0, 0.5 and 1.7. OnEnd fires when the last clip
        /// starts, not when it finishes.
        /// </summary>
        public void PlayChainAmins(string[] animName, Action OnEnd)
        {
            var cd = 0f;
            for (int i = 0; i < animName.Length; i++)
            {
                var time = GetTime(animName[i]);
                // The for-loop variable is shared by every closure, so each delegate captures its
                // own copy of the index.
                var i1 = i;
                CooldownManager.AddCooldown(cd, null, delegate
                {
                    // Turns off the previous bool directly, so two chained states are never on
                    // together.
                    if (currentAnimation != null)
                    {
                        animator.SetBool(currentAnimation, false);
                    }
                    SetAnimatorBool(animName[i1], true);
                    if (i1 == animName.Length - 1)
                    {
                        OnEnd.TryCall();
                    }
                });
                cd += time;
            }
        }
        public virtual void PlayAnimation(string animName, float speed = 1)
        {
            if (animator != null && animator.gameObject.activeInHierarchy)
            {
                animator.speed = speed;
                animator.Play(animName, 0, 0);
            }
        }

        public void UnSubscribeEndAnim(string animName)
        {
            if (playAnimationCooldowns.ContainsKey(animName))
            {
                CooldownManager.RemoveCooldown(playAnimationCooldowns[animName]);
                playAnimationCooldowns.Remove(animName);
            }
        }
        /// <summary>
        /// Play uses the name as given, but the length lookup lowercases it. A clip whose name has
        /// capitals therefore gives a delay of 0. A second call with the same name overwrites the
        /// stored cooldown, so UnSubscribeEndAnim cancels only the latest one.
        /// </summary>
        public void PlayAnimation(string animName, Action OnEnd)
        {
            if (animator != null)
            {
                animator.Play(animName, 0, 0);
            }
            var animTime = animator != null ? GetTime(animName.ToLower()) : 0f;
            var cd = CooldownManager.AddCooldown(animTime, null, OnEnd);
            playAnimationCooldowns[animName] = cd;

        }

        public void StopAnimation(string animName)
        {
            if (animator != null && animator.gameObject.activeInHierarchy)
            {
                animator.SetBool(animName, false);
                currentAnimation = null;
            }
        }

        /// <summary>
        /// Scans every clip with a matching name and keeps the time of the last "Attack" event
        /// found. The result is 0 when there is no such event.
        /// </summary>
        public float GetTimeAttackEvent(string animName)
        {
            if (animator == null)
            {
                return 0;
            }
            var time = 0f;
            var controller = animator.runtimeAnimatorController;
            for (int i = 0; i < controller.animationClips.Length; i++)
            {
                if (controller.animationClips[i].name == animName)
                {
                    foreach (var animationEvent in controller.animationClips[i].events)
                    {

                        if (animationEvent.functionName == "Attack")
                        {
                            time = animationEvent.time;
                        }
                    }
                }
            }
            return time;
        }
        /// <summary>
        /// Returns the length of the first clip whose name matches exactly, or 0 when none matches.
        /// </summary>
        public float GetTime(string animName)
        {
            var time = 0f;
            var controller = animator.runtimeAnimatorController;
            for (int i = 0; i < controller.animationClips.Length; i++)
            {
                if (controller.animationClips[i].name == animName)
                {
                    time = controller.animationClips[i].length;
                    break;
                }
            }
            return time;
        }


    }
}
