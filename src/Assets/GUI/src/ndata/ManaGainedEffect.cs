/*
 * Shows a mana floater flying from a world event to the mana bar. It does this for each building
 * destruction reported by AttackManager and for each unit death reported by TargetManager's
 * medic-range event. Each start spawns a floater at the matching UI position and tweens it to
 * manaFloaterEndPoint. It schedules the end on the free cooldown manager for the tween's duration.
 * The end plays the refill sound, plays the mana bar's scale effect and destroys the floater. It
 * then calls the mana-granting method of AttackManager that matches the event source.
 */
using Assets.Common;
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace Assets.GUI.src.ndata
{

    public class ManaGainedEffect : MonoBehaviour
    {
        public GameObject spellFloaterPrefab;
        public GameObject manaFloaterEndPoint;
        public GameObject manaBarTweener;

        /// <summary>
        /// Read by EndManaGainedEffect to find which floater to destroy, so it is set just before
        /// that call.
        /// </summary>
        protected GameObject manaGainedEffectGameObject;

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { private get; set; }

        [Inject]
        public IAttackManager AttackManager { private get; set; }

        [Inject]
        public ISoundManager SoundManager { private get; set; }

        [Inject]
        public IFreeCooldownManager CooldownManager { private get; set; }

        [Inject]
        public ITargetManager TargetManager { private get; set; }

        void Start()
        {
            // Fills the [Inject] properties; both subscriptions below depend on them.
            this.Inject();
            AttackManager.OnBuildingDestroyedWithPos += OnManaGainedByBuildingDestruction;
            TargetManager.OnDeathUnitInRangeMedic += OnDeathUnit;
        }

        void OnDestroy()
        {
            // Only AttackManager is checked, on the basis that the injected properties are filled
            // together in Start.
            if (AttackManager == null)
                return;
            AttackManager.OnBuildingDestroyedWithPos -= OnManaGainedByBuildingDestruction;
            TargetManager.OnDeathUnitInRangeMedic -= OnDeathUnit;
        }

        void OnDeathUnit(Vector3 position)
        {
            // A unit death grants mana through GetManaForDeathUnit once the floater has arrived.
            StartManaGainedEffect(position, AttackManager.GetManaForDeathUnit);
        }

        void OnManaGainedByBuildingDestruction(Vector3 position)
        {
            StartManaGainedEffect(position, AttackManager.GetManaForBuildingDestroyed);
        }

        void OnChestGainedByBuildingDestruction(Vector3 position)
        {
            StartManaGainedEffect(position, AttackManager.GetManaForBuildingDestroyed);
        }

        void StartManaGainedEffect(Vector3 position, System.Action OnEnd)
        {
            GameObject floater = NGUITools.AddChild(transform.parent.gameObject, spellFloaterPrefab);
            floater.SetActive(true);

            Vector3 spellFloaterWorldPosition = position;
            Gizmos.color = Color.green;
            var worldCam = GameCamera.Instance.Camera;
            var uiCam = GetComponentInParent<Camera>();
            // Maps the world point through the viewport of the game camera onto the UI camera, so
            // the floater appears over the event on screen.
            var spellFloaterScreenPosition = worldCam.WorldToViewportPoint(spellFloaterWorldPosition);
            var spellFloaterUIPosition = uiCam.ViewportToWorldPoint(spellFloaterScreenPosition);
            spellFloaterUIPosition.z = 0f;

            TweenPosition tweenPosition = floater.GetComponent<TweenPosition>();
            tweenPosition.worldSpace = true;
            tweenPosition.value = spellFloaterUIPosition;
            // Makes the tween's start the projected point, so the Begin call below flies from
            // there to the end point.
            tweenPosition.SetStartToCurrentValue();

            Vector3 manaEndPointPos = manaFloaterEndPoint.transform.position;
            manaEndPointPos.z = 0;
            TweenPosition.Begin(floater, tweenPosition.duration, manaEndPointPos);

            UITweener.Begin<TweenAlpha>(floater, tweenPosition.duration);

            // Tracks the current floater; each effect's end points it back at its own floater
            // before destroying it.
            manaGainedEffectGameObject = floater;

            // Reassigning the field before the end step makes it destroy this flight's own
            // floater, even when overlapping flights have changed the field since.
            CooldownManager.AddCooldown(tweenPosition.duration, null, () => { manaGainedEffectGameObject = floater; EndManaGainedEffect(); OnEnd.TryCall(); });
        }

        void EndManaGainedEffect()
        {
            SoundManager.PlayOnce(SoundTrigger.Mana_refill, true);
            TweenScaleEffect tweenScaleEffect = manaBarTweener.GetComponent<TweenScaleEffect>();
            // TweenScaleEffect plays the mana bar pulse.
            tweenScaleEffect.Play();
            Destroy(manaGainedEffectGameObject);
        }
    }
    
}
