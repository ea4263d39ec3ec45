using System.Collections.Generic;
using UnityEngine;

namespace src.Interfaces
{
    /// <summary>
    /// Menu state machine under MainMenuController: a call stack of opened states whose top is CurrentState.
    /// Hide calls leave the stack alone (callers may be looping over it); Back hides the top, pops it and re-shows the one below.
    /// </summary>
    public abstract class BaseMenuController<T> : MonoBehaviour
    {
        protected readonly List<T> StackCall = new List<T>();

        public T CurrentState
        {
            get { return StackCall.Count > 0 ? StackCall[StackCall.Count - 1] : default(T); }
        }

        public virtual void ChangeState(T state, bool visible, bool isHideOld)
        {
            if (!visible)
            {
                return;
            }
            if (StackCall.Count > 0 && EqualityComparer<T>.Default.Equals(CurrentState, state))
            {
                return;
            }
            if (isHideOld && StackCall.Count > 0)
            {
                // The old window is hidden but stays on the stack, so Back returns to it.
                ChangeState(CurrentState, false, false);
            }
            StackCall.Remove(state);
            StackCall.Add(state);
        }

        // Opens a state; loadBg keeps the current window showing behind it, else it is hidden (it stays on the stack).
        public void ChangeState(T state, bool loadBg = true)
        {
            ChangeState(state, true, !loadBg);
        }

        public virtual void Back()
        {
            if (StackCall.Count < 2)
            {
                return;
            }
            T top = CurrentState;
            StackCall.RemoveAt(StackCall.Count - 1);
            ChangeState(top, false, false);
            ChangeState(CurrentState, true, false);
        }
    
        protected void SetVisibleSubMenu(bool visible, GameObject subMenu)
        {
            subMenu.SetActive(visible);
        }

        // A new instance of prefab under parent.
        protected GameObject GenerateDynamic(GameObject prefab, GameObject parent)
        {
            return NGUITools.AddChild(parent, prefab);
        }
    }
}
