/*
 * Turns touch input into pinch zoom, one-finger swipes, clicks and long clicks. Each frame,
 * ProcessEvent drops fingers that began over the GUI or building hints, stores the rest for the
 * probes, runs the base probe chain and clears the list. With two or more touches left,
 * ProcessZoom returns a stop-flagged event, so the single-finger probes run only while at most one
 * finger is down. A finished pinch sets zoomEnded so that the surrounding press does not end as a
 * Click.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ru.albevex.orbix.input.manager.controllers
{
	public class InputControllerTouch : InputControllerBase
	{
		protected bool fromMultiTouch;
		/// <summary>
		/// Finger ids that began on a rejected spot; they stay ignored until a frame reports them
		/// Ended or Canceled.
		/// </summary>
		private readonly List<int> ignoreTouchFingerId = new List<int>();

		public InputControllerTouch ( IInputManager manager ) : base (manager) {
		}

		private InputEvent CompleteClick( Vector2 lastPosition ) {
			pressBegan = false;
			InputCommand command = InputCommand.ClickEnded;
			
			// Example: one finger down, a second joins and both lift. ProcessZoom has set
			// zoomEnded, so the release is a bare ClickEnded with no Click, and the flag is
			// cleared for the next press.
			if ( !pressMoved && !zoomEnded && !longClickFired )
			{
				command |= InputCommand.Click;
			}

			if (zoomEnded) zoomEnded = false;

			return new InputEvent( command, lastPosition);
		}

		public override List<InputEvent> ProcessEvent() {
			currenTouches = Input.touches;
			foreach (Touch touch in currenTouches)
			{
				if(touch.phase == TouchPhase.Began && !IsValidTouchLayer(touch.position)){
					ignoreTouchFingerId.Add(touch.fingerId);
				} 
				else if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
					ignoreTouchFingerId.Remove(touch.fingerId);
				}
			}
			if (ignoreTouchFingerId.Count > 0) 
			{
				List<Touch> newList = new List<Touch>();
				foreach (Touch touch in currenTouches)
				{
					if (!ignoreTouchFingerId.Contains(touch.fingerId))
					{
						newList.Add(touch);
					}
				}
				currenTouches = newList.ToArray();
			}

			if(currenTouches.Length > 1) fromMultiTouch = true;

		    var resultEvents = base.ProcessEvent();
			currenTouches = new Touch[0];

			return resultEvents;
		}


		private Touch[] currenTouches = new Touch[0];

		protected override InputEvent ProcessZoom () {
			if( currenTouches.Length < 2 ) {
				return new InputEvent();
			}

			// touch1 becomes the touch farthest from the first one, staying at index 1 if all
			// positions coincide. Touches at (0,0), (30,40) and (60,80) give a distance of 100,
			// sent as Delta (100, 0).
			Touch touch0 = currenTouches[0];

			Touch touch1 = currenTouches[1];
			float bestDistanceSq = 0;
			for (int i = 0; i < currenTouches.Length; i++)
			{
				Touch touchI = currenTouches[i];
				float distance = (touchI.position - touch0.position).sqrMagnitude;
				if (distance > bestDistanceSq)
				{
					bestDistanceSq = distance;
					touch1 = touchI;
				}
			}
			
			float deltaMagnitude = ( touch0.position - touch1.position ).magnitude;
			
			if( touch0.phase == TouchPhase.Began || touch1.phase == TouchPhase.Began) {
				return new InputEvent( InputCommand.ZoomBegin, new Vector2(deltaMagnitude, 0), true );
			} 
			
			if( touch0.phase == TouchPhase.Ended || touch1.phase == TouchPhase.Ended ) {
				zoomEnded = true;
				return new InputEvent( InputCommand.ZoomEnded, new Vector2(deltaMagnitude, 0), true );
			}
			
			return new InputEvent( InputCommand.Zoom, new Vector2(deltaMagnitude, 0), true );
		}

		protected override InputEvent ProcessSwipeDelta () {
			// Losing the touch or the press resets pressMoved, so the movement threshold applies
			// again on the next press.
			if( currenTouches.Length < 1 || !pressBegan ) {
				pressMoved = false;
				return new InputEvent();
			}

			Touch touch = currenTouches[0];
		
			if( touch.phase == TouchPhase.Moved ) {

				Vector2 delta = ( touch.position - lastClickPosition );
				
				if( !pressMoved ) {

					if( delta.magnitude < manager.GetMinimalClickMovement() ) {
						return new InputEvent();
					}

					pressMoved = true;	
				}

			
				Vector2 normalisedScaled = delta / screenScale;
				
				return new InputEvent( InputCommand.SwipeDelta, normalisedScaled);
			}
			
			return new InputEvent();
		}

		protected override InputEvent ProcessSwipeAbsolute() {
			// For a single touch, a position is reported only while a begun press has passed the
			// threshold and the finger is in the Moved phase.
			if(currenTouches.Length < 1 || (!pressMoved || !pressBegan))
			{
				if(currenTouches.Length < 2) 
				{	
					return new InputEvent();
				}
			}
			
			Touch touch = currenTouches[0];

			if (currenTouches.Length > 1)
			{
				return new InputEvent(InputCommand.ClickEnded, new Vector2(touch.position.x, touch.position.y)); 
			}

			if( touch.phase == TouchPhase.Moved ) {
				return new InputEvent( InputCommand.SwipeAbsolute, new Vector2( touch.position.x, touch.position.y ) );
			}

			return new InputEvent();
			
		}

		protected override InputEvent ProcessClick () {
			// An empty list while a press is open closes the press at its start position, because
			// no current touch supplies one.
			if( currenTouches.Length < 1 ) {
				if(pressBegan)
				{
					return CompleteClick(lastClickPosition);
				}
				
				pressBegan = false;
				return new InputEvent();
			}
			
			Touch touch = currenTouches[0];
			
			// A press opens only on a Began phase of the first touch; a finger already down
			// without an open press produces nothing until a new touch begins.
			if (!pressBegan)
			{
				if(touch.phase != TouchPhase.Began)
				{
					return new InputEvent();
				}
				
				pressBegan	= true;
				pressMoved	= false;
				longClickFired = false;
				longClickElapsed = manager.GetLongClickTime();

				lastClickPosition = touch.position;
				return new InputEvent( InputCommand.ClickBegin, lastClickPosition);
			}

			if(touch.phase == TouchPhase.Ended)
			{
				return CompleteClick(touch.position);
			}
			
			if( longClickElapsed > 0f ) {
				longClickElapsed -= Time.deltaTime;
				return new InputEvent();
			}

			if( pressMoved || longClickFired ) {
				return new InputEvent();
			}

			longClickFired = true;
			// Carries the press position, as the mouse controller does, since no Click follows it.
			return new InputEvent( InputCommand.LongClick, lastClickPosition );
		}

	    private bool zoomStarted;
	    private bool zoomEnded;
	    private bool longClickFired;
	}
}
