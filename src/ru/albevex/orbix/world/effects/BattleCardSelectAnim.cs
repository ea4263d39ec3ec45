/*
 * Nudges a selected card vertically so that the battle-cards window's source point falls within
 * limits measured in the background's local space. It runs once per enable, switching itself off
 * first, and only when the window has a source transform.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class BattleCardSelectAnim : MonoBehaviour
    {
        protected RootContext rootContext
        {
            get { return RootModel.instance.rootContext; }
        }
        public float bot;
        public float top = -88;
        public float botCardHeight = 196;
        public UIPanel uiPanel;
        public TweenPosition tweenPosition;
        public GameObject Bg;

        protected bool isFirst = true;

        void OnEnable()
        {
            enabled = false;
            if (rootContext.WindowBattleCards.CardFromPosTransform != null)
            {
                // bot is derived from the card height and the background sprite height, for
                // example 196 minus 150 gives 46; a result of exactly 0 is recomputed on each
                // enable.
                if (bot == 0)
                {
                    bot = botCardHeight - Bg.GetComponent<UISprite>().height;
                }
                // Despite the variable's name, this is the source point in Bg's local space.
                Vector3 worldPosition = Bg.transform.worldToLocalMatrix.MultiplyPoint(rootContext.WindowBattleCards.CardFromPosTransform.position);
                if(worldPosition.y > top)
                {
                    Vector3 positisionTo = transform.localPosition;
                    tweenPosition.from = transform.localPosition;
                    
                    // Above top the card moves down by the overshoot: with top at -88 and y at -60
                    // it shifts 28 units down.
                    positisionTo.y -= worldPosition.y - top;
                    

                    tweenPosition.to = positisionTo;
                    tweenPosition.ResetToBeginning();
                    tweenPosition.enabled = true;
                    tweenPosition.onFinished.Clear();
                    tweenPosition.PlayForward();
                }
                else if (worldPosition.y < bot)
                {
                    Vector3 positisionTo = transform.localPosition;
                    tweenPosition.from = positisionTo;
                    
                    // Below bot the card moves up until the point reaches bot, or 40 units lower
                    // than bot while a deck card is selected.
                    positisionTo.y += (bot + (rootContext.WindowBattleCards.IsDeckCardSelected ? -40 : 0)) - worldPosition.y;
                    

                    tweenPosition.to = positisionTo;
                    tweenPosition.ResetToBeginning();
                    tweenPosition.enabled = true;
                    tweenPosition.onFinished.Clear();
                    tweenPosition.PlayForward();
                }
            }
        }
    }
}
