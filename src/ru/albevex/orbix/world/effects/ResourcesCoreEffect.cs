using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    /// <summary>
    /// A floating result text over the resource core, with optional background particles. It
    /// returns itself to the pool when stopped.
    /// </summary>
    public class ResourcesCoreEffect : BaseVFX
    {

        private int countParticle;
        /// <summary>
        /// Настройки для каждого вида эффекта
        /// </summary>
        public List<ResourcesCoreEffecttPropertys> effectPropertys;

        /// <summary>
        /// Перманентный эффект над ядром
        /// </summary>
        public GameObject commonEffect1;

        public GameObject commonEffect2;

        /// <summary>
        /// Надпись с результатом
        /// </summary>
        public UILabel countLbl;

        /// <summary>
        /// A default entry whose go is null until set elsewhere; Play skips its particle system while go is null.
        /// </summary>
        private ResourcesCoreEffecttPropertys effectType = new ResourcesCoreEffecttPropertys();

		/// <summary>
		/// Never set by ShowMessage, whose parameter of the same name hides this field, so Play
		/// skips the background particles unless the field is set elsewhere.
		/// </summary>
		private bool isPlayFonEffect;

	    private ICooldownItem lastCooldown;
        
        [IoC.Inject]
        public IGameObjectPoolManager GameObjectPoolManager { private get; set; }

        [IoC.Inject]
        public ICooldownManager CooldownManager { private get; set; }
        
        /// <summary>
        /// Визуал результата
        /// </summary>
        /// <param name="text"></param>
        public void ShowMessage(string text, bool isPlayFonEffect = false)
        {
            IsPlaying = true;

            commonEffect1.SetActive(isPlayFonEffect);  //эффект - синеватый фон
            commonEffect2.SetActive(isPlayFonEffect);  //эффект - искры

            countLbl.text = text;
            countLbl.color = Color.white;

            // The label starts 360 units up (180 + 180) and rises to 420 in 1 second, while it
            // fades out over 1.4 seconds.
            PlayLblAnimation(180);
        }

        private void PlayLblAnimation(float offsetY = 0)
        {
            // UITweener.Begin reuses the tween already on the label and restarts it, so repeated
            // messages do not stack tweens.
            TweenPosition tweenPos = UITweener.Begin<TweenPosition>(countLbl.gameObject, 1);

            Vector3 from = new Vector3(0, 180 + offsetY, 0);
            Vector3 to = new Vector3(from.x, from.y + 60, from.z);

            tweenPos.from = from;
            tweenPos.to = to;

            TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(countLbl.gameObject, 1.4f);

            tweenAlpha.from = 1;
            tweenAlpha.to = 0;
        }

        /// <summary>
        /// Начало воспроизведения
        /// </summary>
        public override void Play()
        {
			if(isPlayFonEffect == true)
			{   
				commonEffect1.GetComponent<ParticleSystem>().Play();
				commonEffect2.GetComponent<ParticleSystem>().Play();
			}
            IsPlaying = true;

            if (effectType.go != null) effectType.go.GetComponent<ParticleSystem>().Play();

            // Any earlier stop timer is cancelled, so only the newest Play decides when the effect
            // stops.
            if (lastCooldown != null) CooldownManager.RemoveCooldown(lastCooldown);
            lastCooldown = CooldownManager.AddCooldown(effectType.timeLife, null, Stop, 0, 1);
        }

        /// <summary>
        /// Остановка
        /// </summary>
        public override void Stop()
        {
            // IsPlaying guards against unspawning twice. object.Equals checks for a real null, not
            // for a destroyed Unity object.
            if (IsPlaying && !object.Equals(gameObject, null))
            {
                GameObjectPoolManager.Unspawn(gameObject);
            }

            IsPlaying = false;
        }

        void OnDestroy()
        {
            IsPlaying = false;
        }

        [System.Serializable]
        public class BurstsPropertys
        {
            public float time;
            public int count;
        }

        [System.Serializable]
        public class ResourcesCoreEffecttPropertys
        {
            /// <summary>
            /// gameObject с эффектом
            /// </summary>
            public GameObject go;
            /// <summary>
            /// Тип ресурса
            /// </summary>
            public ResourceTypeEnum type;

            /// <summary>
            /// Всплесы в системе частиц
            /// </summary>
            public List<BurstsPropertys> Bursts;

            /// <summary>
            /// Время жизни эффека
            /// </summary>
            public float timeLife = 1.4f;
        }
    }

}
