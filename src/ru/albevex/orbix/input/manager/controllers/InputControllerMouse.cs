/*
 * Turns mouse buttons, movement and the scroll wheel into click, long-click, swipe and zoom
 * events. A press starts when the left or right button goes down and records its start position;
 * the swipe probes measure from that start each frame. On release, Click is added only if the
 * cursor never passed the movement threshold and no long click fired.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Application = UnityEngine.Application;

namespace ru.albevex.orbix.input.manager.controllers
{
	public class InputControllerMouse : InputControllerBase {

		private bool isPress;
		private bool longClickFired;

		public InputControllerMouse(IInputManager manager) : base(manager)
		{
		}


		public override List<InputEvent> ProcessEvent()
		{
			
			// A press starting over the GUI or a building hint yields no events this frame, so
			// ProcessClick never sees the button-down and no press begins.
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
			{
				if (!IsValidTouchLayer(Input.mousePosition))
				{
					return new List<InputEvent>();
				}
			}

			return base.ProcessEvent();
		}


		protected override InputEvent ProcessSwipeDelta () {
			if ( !pressBegan )
			{
				return new InputEvent();
			}

			// Measured from the press start, not the previous frame: a start at (100,100), cursor
			// at (300,100) and Screen.height 1000 give (0.2, 0).
			Vector2 delta = new Vector2( Input.mousePosition.x, Input.mousePosition.y ) - lastClickPosition;
			
			if( !pressMoved ) {

				if( delta.magnitude < manager.GetMinimalClickMovement() ) {
					return new InputEvent();
				}

				pressMoved = true;	
			}

			Vector2 normalisedScaled = delta / Screen.height;
			
			return new InputEvent( InputCommand.SwipeDelta, normalisedScaled);
		}

		protected override InputEvent ProcessSwipeAbsolute() {
			if ( !pressBegan || !pressMoved )
			{
				return new InputEvent();
			}

			return new InputEvent( InputCommand.SwipeAbsolute, new Vector2( Input.mousePosition.x, Input.mousePosition.y ) );
		}

		protected override InputEvent ProcessClick () {
			if ( !pressBegan )
			{
				// The swipe probes run before this one, so the frame that begins a press emits
				// only ClickBegin.
				if ( Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
				{
					pressBegan	= true;
					pressMoved	= false;
					longClickFired = false;
				    longClickElapsed = manager.GetLongClickTime();
					lastClickPosition = Input.mousePosition;
					return new InputEvent( InputCommand.ClickBegin, lastClickPosition);
				}

				return new InputEvent();
			}
			
			if( Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) ) {
				pressBegan = false;
				
				InputCommand command = InputCommand.ClickEnded;
				if ( !pressMoved && !longClickFired )
				{
					command |= InputCommand.Click;
				}

				return new InputEvent(command, new Vector2( Input.mousePosition.x, Input.mousePosition.y ) );
			}

			// The long click fires once, only after the timer runs down and only if the press never
			// moved; no Click follows it on release.
			if( longClickElapsed > 0f ) {
				longClickElapsed -= Time.deltaTime;
				return new InputEvent();
			}

			if( pressMoved || longClickFired ) {
				return new InputEvent();
			}

			longClickFired = true;
			return new InputEvent( InputCommand.LongClick, new Vector2( Input.mousePosition.x, Input.mousePosition.y ) );
		}

		protected override InputEvent ProcessZoom () {
			float scroll = Input.GetAxis("Mouse ScrollWheel");
			if (Math.Abs(scroll) > Mathf.Epsilon)
			{
				// The wheel value is negated into x. The stop flag means no swipe or click probe
				// runs in a frame with scrolling.
				Vector2 vector2 = new Vector2(-scroll, 0); 
				return new InputEvent(InputCommand.Zoom, vector2, true);
			}

			return new InputEvent();
		}

	}
}
