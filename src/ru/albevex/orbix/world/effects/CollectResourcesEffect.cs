/*
 * Shows a resource pickup. Init picks the particle setup that matches the resource type, and a
 * coroutine plays it and emits particles in timed bursts; ShowMessage shows a text label instead.
 * Both paths schedule Stop through a cooldown, and each new schedule cancels any pending one. Stop
 * returns the object to the pool only while IsPlaying is set and then clears the flag, so later
 * Stop calls do nothing.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using System.Collections;
using ru.albevex.orbix.world.managers;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.effects
{
    public class CollectResourcesEffect : BaseVFX
    {
        private int countParticle;

        [System.Serializable]
        public class ResourceEffectPropertys
        {
            public GameObject go;
            public ResourceTypeEnum type;
            public List<BurstsPropertys> Bursts;
            public float timeLife = 1.4f;
        }

        [System.Serializable]
        public class BurstsPropertys
        {
            public float time;
            public int count;
        }

        public List<ResourceEffectPropertys> effectPropertys;
        /// <summary>
        /// Init replaces this with the matching entry; if no entry matches, whatever was held
        /// before stays.
        /// </summary>
        private ResourceEffectPropertys effectType = new ResourceEffectPropertys();

        private float timeLife;
        private bool isPlayFonEffect;
        /// <summary>
        /// The pending Stop cooldown, kept so a new Play or message can cancel it.
        /// </summary>
        private ICooldownItem lastCooldown;

        [IoC.Inject]
        public IGameObjectPoolManager GameObjectPoolManager { private get; set; }

        public GameObject commonEffect1;
        public GameObject commonEffect2;

        [IoC.Inject]
        public IFreeCooldownManager CooldownManager { private get; set; }

        public UILabel countLbl;

        public void Init(ResourceType resourceType, int countParticle, bool isPlayFonEffect = true)
        {
            countLbl.gameObject.SetActive(false);
            this.isPlayFonEffect = isPlayFonEffect;
            commonEffect1.SetActive(isPlayFonEffect);
            commonEffect2.SetActive(isPlayFonEffect);
            this.countParticle = countParticle;
            foreach (ResourceEffectPropertys effectPropertyse in effectPropertys)
            {
                // When several entries share the type, the last one wins; every system is stopped
                // so Burst starts from a stopped state.
                if (effectPropertyse.type == resourceType.resource)
                {
                    effectType = effectPropertyse;
                    effectPropertyse.go.SetActive(true);
                }
                else
                {
                    effectPropertyse.go.SetActive(false);
                }
                effectPropertyse.go.GetComponent<ParticleSystem>().Stop();
            }

            timeLife = effectType.timeLife;
            StartCoroutine(Burst());
        }

        public void ShowMessage(string text, bool isPlayFonEffect = false)
        {
            IsPlaying = true;
            countLbl.text = text;
            countLbl.gameObject.SetActive(true);
            commonEffect1.SetActive(isPlayFonEffect);
            commonEffect2.SetActive(isPlayFonEffect);
            if (lastCooldown != null)
            {
                CooldownManager.RemoveCooldown(lastCooldown);
            }
            lastCooldown = CooldownManager.AddCooldown(1.4f, null, Stop);
        }

        private IEnumerator Burst()
        {
            Play();
            int summCount = 0;
            // Up to three particles are emitted at once; from four on, the Bursts list is used.
            if (countParticle < 4)
            {
                effectType.go.GetComponent<ParticleSystem>().Emit(countParticle);
            }
            else
            {
                foreach (var bursts in effectType.Bursts)
                {
                    // The waits add up: bursts (0.1, 4), (0.2, 4), (0.3, 4) with countParticle 10
                    // emit at 0.1 s, 0.3 s and 0.6 s and stop after 12 particles; a list that
                    // totals less emits fewer.
                    yield return new WaitForSeconds(bursts.time);
                    effectType.go.GetComponent<ParticleSystem>().Emit(bursts.count);
                    summCount += bursts.count;
                    if (summCount >= countParticle)
                    {
                        break;
                    }
                }
            }
        }

        public override void Play()
        {
            if (isPlayFonEffect)
            {
                commonEffect1.GetComponent<ParticleSystem>().Play();
                commonEffect2.GetComponent<ParticleSystem>().Play();
            }
            
            IsPlaying = true;
            effectType.go.GetComponent<ParticleSystem>().Play();
            
            if (lastCooldown != null)
            {
                CooldownManager.RemoveCooldown(lastCooldown);
            }
            lastCooldown = CooldownManager.AddCooldown(timeLife, null, Stop);
        }

        /// <summary>
        /// This override does not call the base Stop, so OnEffectStopped is not invoked here.
        /// </summary>
        public override void Stop()
        {
            if (IsPlaying && !Equals(gameObject, null))
            {
                GameObjectPoolManager.Unspawn(this.gameObject);    
            }
            IsPlaying = false;
        }

        private void OnDestroy()
        {
            IsPlaying = false;
        }
    }
}
