/*
 * Plays a chest-gained effect at each building destruction that AttackManager reports with a
 * position. It flags the chest icon for display and spawns a floater at the matching UI position.
 * The floater flies to manaFloaterEndPoint over its tween's duration. Once the cooldown manager's
 * timer for that duration fires, it plays the refill sound and pulses the mana bar tweener. It
 * then destroys the floater and calls GetChestBuildingDestroyed on the attack manager. Injection
 * in Start must come before the event subscription, because the subscription uses the injected
 * manager.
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

    public class ChestGainedEffect : MonoBehaviour
    {
        public GameObject spellFloaterPrefab;
        public GameObject manaFloaterEndPoint;
        public GameObject manaBarTweener;

        /// <summary>
        /// Read by EndChestGainedEffect to find which floater to destroy, so it must be set just
        /// before that call.
        /// </summary>
        protected GameObject manaGainedEffectGameObject;

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { private get; set; }

        [Inject]
        public IAttackManager AttackManager { private get; set; }

        [Inject]
        public ISoundManager SoundManager { private get; set; }

        [Inject]
        public ICooldownManager CooldownManager { private get; set; }

        [Inject]
        public ITargetManager TargetManager { private get; set; }

        void Start()
        {
            // Fills the [Inject] properties; AttackManager is null until this runs.
            this.Inject();
            AttackManager.OnChesDestroyedWithPos += OnChestGainedByBuildingDestruction;
        }

        void OnDestroy()
        {
            // If the object is destroyed before Start has injected anything, there is nothing to
            // unsubscribe.
            if (AttackManager == null)
                return;
            AttackManager.OnChesDestroyedWithPos -= OnChestGainedByBuildingDestruction;
        }

        void OnChestGainedByBuildingDestruction(Vector3 position)
        {
            this.GetRootContext().Attack.ShowChestIcon = true;
            StartChestGainedEffect(position, AttackManager.GetChestBuildingDestroyed);
        }

        void StartChestGainedEffect(Vector3 position, System.Action OnEnd)
        {
            GameObject floater = NGUITools.AddChild(transform.parent.gameObject, spellFloaterPrefab);
            floater.SetActive(true);

            Vector3 spellFloaterWorldPosition = position;
            Gizmos.color = Color.green;
            var worldCam = GameCamera.Instance.Camera;
            var uiCam = GetComponentInParent<Camera>();
            // Going world to viewport on the game camera and then viewport to world on the UI
            // camera puts the floater at the same screen spot inside the UI.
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
            UITweener.Begin<TweenAlpha>(floater, tweenPosition.duration);

            // Only one floater reference is kept; each flight's end points it back at its own
            // floater before destroying it.
            manaGainedEffectGameObject = floater;

            // The callback runs after the flight. Reassigning the field first means
            // EndChestGainedEffect destroys this flight's floater, even if a later flight has
            // overwritten the field in the meantime.
            CooldownManager.AddCooldown(tweenPosition.duration, null, () => { manaGainedEffectGameObject = floater; EndChestGainedEffect(); OnEnd.TryCall(); });
        }

        void EndChestGainedEffect()
        {
            SoundManager.PlayOnce(SoundTrigger.Mana_refill, true);
            UITweener tweenScale = manaBarTweener.GetComponent<UITweener>();
            tweenScale.enabled = true;
            // Rewinding before PlayForward restarts the pulse from its start even while an earlier
            // pulse is still running.
            tweenScale.ResetToBeginning();
            // When the pulse finishes it snaps back to its start value, leaving the bar in its
            // resting state.
            tweenScale.AddOnFinished(new EventDelegate(() => 
            {
                tweenScale.ResetToBeginning();
            }));
            tweenScale.PlayForward();
            Destroy(manaGainedEffectGameObject);
        }
    }
}
