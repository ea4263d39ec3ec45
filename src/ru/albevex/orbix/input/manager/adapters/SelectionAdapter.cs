/*
 * Turns click-related events into position callbacks for selection; its priority of 3 places it
 * after the swap and zoom adapters in delivery.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.input.manager.adapters 
{
	public class SelectionAdapter : IAdapter {

		public  event Action<Vector2> OnClick;
		public  event Action<Vector2> OnLongClick;
		public  event Action<Vector2> OnLongClickMoved;
		public  event Action<Vector2> OnClickBegin;
		public  event Action<Vector2> OnClickEnd;
		
		public SelectionAdapter () {
		}
		
		public int GetPriority() {
			return 3;
		}
		
		/// <summary>
		/// Flags are tested with bitwise AND, and the else-if chain fires at most one handler per
		/// event, skipping unsubscribed ones. A release carrying ClickEnded|Click raises only
		/// OnClick when OnClick has a subscriber; otherwise it raises OnClickEnd.
		/// </summary>
		public void ProcessEvent( InputEvent inputEvent ) {
			if (OnClick != null && ( inputEvent.Type & InputCommand.Click ) != InputCommand.None)
			{
				OnClick(inputEvent.Delta);
			}
			else if (OnLongClick != null && (inputEvent.Type & InputCommand.LongClick) != InputCommand.None)
			{
				OnLongClick(inputEvent.Delta);
			}
			else if (OnLongClickMoved != null && (inputEvent.Type & InputCommand.LongClickMoved) != InputCommand.None)
			{
				OnLongClickMoved(inputEvent.Delta);
			}
			else if (OnClickBegin != null && (inputEvent.Type & InputCommand.ClickBegin) != InputCommand.None)
			{
				OnClickBegin(inputEvent.Delta);
			}
			else if (OnClickEnd != null && (inputEvent.Type & InputCommand.ClickEnded) != InputCommand.None)
			{
				OnClickEnd(inputEvent.Delta);
			}
		}
	}
}
