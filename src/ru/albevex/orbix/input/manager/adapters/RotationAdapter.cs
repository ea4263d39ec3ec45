/*
 * Turns InputEvent flags into click and swipe events, testing click, begin, end and swipe in that
 * order, so at most one subscribed event fires per call.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.input.manager.adapters
{
    public class RotationAdapter:IAdapter
    {
        public event Action<Vector2> OnClick;

        public event Action<Vector2> OnSwipeBegin;

        public event Action OnSwipeEnd;

        public event Action<Vector2> OnSwipe;

        /// <summary>
        /// Set only by a swipe and cleared by begin, end and unmatched events, so OnSwipeEnd fires
        /// only when the last handled event was a swipe.
        /// </summary>
        private bool isLastOnSwipe;

        public int GetPriority()
        {
           return 2;
        }

        public void ProcessEvent(InputEvent inputEvent)
        {
            // Long clicks are reported through OnClick as well.
            if (OnClick != null && ((inputEvent.Type & InputCommand.Click) != 0 || (inputEvent.Type & InputCommand.LongClick) != 0))
            {
                OnClick(inputEvent.Delta);
            }
            else if (OnSwipeBegin != null && (inputEvent.Type & InputCommand.ClickBegin) != 0)
            {
                OnSwipeBegin(inputEvent.Delta);
                isLastOnSwipe = false;
            }
            else if (OnSwipeEnd != null && (inputEvent.Type & InputCommand.ClickEnded) != 0)
            {
                if (isLastOnSwipe)
                {
                    OnSwipeEnd();    
                }
                isLastOnSwipe = false;
            }
            else if (OnSwipe != null && (inputEvent.Type & InputCommand.SwipeAbsolute) != 0)
            {
                isLastOnSwipe = true;
                OnSwipe(inputEvent.Delta);
            }
            else
            {
                isLastOnSwipe = false;    
            }
        }

       
    }
}
