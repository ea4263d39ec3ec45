/*
 * Plays the card-chosen animation. On enable the card is placed at the battle-cards window's
 * source position, and the content is tweened so the top marker sits near the top. After
 * pauseStart the card flies to endPosition. Like the add-to-deck animation, the component switches
 * itself off after starting, so each enable replays the sequence.
 */
using System.Collections;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class BattleCardChoseToUseAnim : MonoBehaviour
    {
        protected RootContext rootContext
        {
            get { return RootModel.instance.rootContext; }
        }
        public GameObject card;
        protected TweenPosition tweener;

        public Vector3 endPosition = new Vector3(400, 0, 0);
        public float pauseStart;
        public float timeFly;

        public TweenPosition tweenerContent;

        public GameObject lTopGameObject;
        public GameObject contenGameObject;

        protected float cardHeight = 40;

        void OnEnable()
        {
            if (card == null)
            {
                card = gameObject.transform.GetChild(0).gameObject;
                UIPanel panel = card.GetComponent<UIPanel>();
                if (panel != null)
                {
                    panel.depth++;
                }
            }
            if (card != null)
            {
                // Snapping first makes the flight below start from the source position rather than
                // from wherever the card was left.
                card.transform.localPosition = card.transform.parent.worldToLocalMatrix.MultiplyPoint(rootContext.WindowBattleCards.CardFromPosTransform.position);
                ScrollToBegin();
                StartCoroutine(MoveCard());
            }
            enabled = false;
        }

        private void ScrollToBegin()
        {
            // The target y is the top marker's position in the content parent's space minus 42; a
            // marker at y 100 scrolls the content to y 58.
            float to = (contenGameObject.transform.parent.worldToLocalMatrix.MultiplyPoint(lTopGameObject.transform.position).y) - 42;

            Vector3 contentPosTo = tweenerContent.transform.localPosition;

            tweenerContent.from = tweenerContent.transform.localPosition;
            tweenerContent.from[2] = 0;
            contentPosTo.y = to;
            tweenerContent.to = contentPosTo;
            tweenerContent.to[2] = 0;

            // Only y changes, and the content tween keeps its configured duration; clearing its
            // finished handlers stops earlier ones from firing.
            tweenerContent.onFinished.Clear();
            tweenerContent.ResetToBeginning();
            tweenerContent.PlayForward();
        }

        private IEnumerator MoveCard()
        {
            yield return new WaitForSeconds(pauseStart);
            tweener = card.GetComponent<TweenPosition>();
            tweener.from = card.transform.localPosition;
            tweener.from[2] = 0;
            // endPosition is taken in the card parent's local space and is (400, 0, 0) unless set
            // in the inspector.
            tweener.to = endPosition;
            tweener.to[2] = 0;
            tweener.onFinished.Clear();
            tweener.duration = timeFly;
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }
}
