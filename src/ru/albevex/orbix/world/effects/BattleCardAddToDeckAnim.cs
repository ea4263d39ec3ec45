/*
 * Flies a battle card from its current spot to the battle-cards window's source position after a
 * pause, then clears the window's selection and resets its use mode. The flight starts on enable,
 * and the component disables itself at once, so re-enabling it replays the flight.
 */
using System.Collections;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class BattleCardAddToDeckAnim : MonoBehaviour
    {
        protected RootContext rootContext
        {
            get { return RootModel.instance.rootContext; }
        }
        public GameObject card;
        protected TweenPosition tweener;

        public float pauseStart;
        public float timeFly;

        void OnEnable()
        {
            // With no card assigned, the first child is used and its UIPanel depth is raised by
            // one.
            if (card == null)
            {
                card = gameObject.transform.GetChild(0).gameObject;
                UIPanel panel = card.GetComponent<UIPanel>();
                if(panel != null)
                {
                    panel.depth++;
                }
            }
            if (card != null)
            {
                StartCoroutine(MoveCard());
            }
            // Disabling the behaviour does not stop the coroutine started above; Unity halts
            // coroutines only when the object is deactivated or destroyed.
            enabled = false;
        }

        private IEnumerator MoveCard()
        {
            yield return new WaitForSeconds(pauseStart);
            tweener = card.GetComponent<TweenPosition>();
            tweener.from = card.transform.localPosition;
            tweener.from[2] = 0;
            // The target is converted into the card parent's local space because TweenPosition
            // works in local coordinates; z is zeroed on both ends.
            tweener.to = card.transform.parent.worldToLocalMatrix.MultiplyPoint(rootContext.WindowBattleCards.CardFromPosTransform.position);
            tweener.to[2] = 0;
            // Clearing first keeps finished handlers from piling up when the animation replays.
            tweener.onFinished.Clear();
            tweener.AddOnFinished(OnAnimFinishedHandler);
            tweener.duration = timeFly;
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

        public void OnAnimFinishedHandler()
        {
            rootContext.WindowBattleCards.UnselectAll();
            rootContext.WindowBattleCards.UseMode = 0;
            tweener.onFinished.Clear();
        }
    }
}
