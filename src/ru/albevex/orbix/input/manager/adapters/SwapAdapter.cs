/*
 * Maps press, release and drag events to swipe callbacks; priority 0 puts it first in the
 * manager's delivery order.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.input.manager.adapters 
{
	public class SwapAdapter : IAdapter {
		
		public  event Action<Vector2> OnLongClick;
		public event Action <Vector2> OnSwipeBegin;
		public event Action OnSwipeEnd;
		public event Action<Vector2> OnSwipe;
	
		public SwapAdapter () {
		}
		
		public int GetPriority() {
			return 0;
		}
		
		/// <summary>
		/// At most one handler fires per event, in the order shown. A keyboard event carrying
		/// ClickBegin and ClickEnded together raises OnSwipeBegin, and OnSwipe receives an absolute
		/// screen position, not a delta.
		/// </summary>
		public void ProcessEvent( InputEvent inputEvent ) {
			
			if ( OnLongClick != null && ( inputEvent.Type & InputCommand.LongClick ) != InputCommand.None )
			{
				OnLongClick( inputEvent.Delta );
			} 
			else if ( OnSwipeBegin != null && (inputEvent.Type & InputCommand.ClickBegin) != InputCommand.None)
			{
				OnSwipeBegin(inputEvent.Delta);
			} 
			else if ( OnSwipeEnd != null && (inputEvent.Type & InputCommand.ClickEnded) != InputCommand.None)
			{
				OnSwipeEnd();
			} 
			else if ( OnSwipe != null && (inputEvent.Type & InputCommand.SwipeAbsolute) != InputCommand.None)
			{ 
				OnSwipe( inputEvent.Delta );
			}
		}

	}
}
