/*
 * Shared per-frame logic for input controllers. ProcessEvent calls four probes in a fixed order
 * (zoom, swipe delta, swipe absolute, click), keeps each non-None result and stops after any event
 * flagged to stop. Subclasses override only the probes they support and share the press-state
 * fields declared here. A screen test rejects presses over GUI colliders or building hints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.input.manager.controllers
{
	public abstract class InputControllerBase : IInputController {
		private readonly List<Func<InputEvent>> _funcs;


		protected readonly IInputManager manager;
		protected readonly float screenScale;

		protected Vector2 lastClickPosition;
		protected float longClickElapsed;
		protected bool pressBegan;
		protected bool pressMoved;

		protected InputControllerBase(IInputManager manager) {
			this.manager = manager;

			// This is the shorter screen side, used by touch swipes to normalise deltas; a
			// 1920×1080 screen gives 1080.
			screenScale = Screen.height < Screen.width ? Screen.height : Screen.width;

			_funcs = new List<Func<InputEvent>> {
				ProcessZoom,
				ProcessSwipeDelta,
				ProcessSwipeAbsolute,
				ProcessClick
			};
		}

		protected virtual InputEvent ProcessZoom() {
			return new InputEvent();
		}

		protected virtual InputEvent ProcessSwipeDelta() {
			return new InputEvent();
		}

		protected virtual InputEvent ProcessSwipeAbsolute() {
			return new InputEvent();
		}

		protected virtual InputEvent ProcessClick() {
			return new InputEvent();
		}

	    protected UICamera GuiCamera
	    {
	        // The camera is looked up once by the ngui layer and cached in bufferGuiCamera.
	        get { return bufferGuiCamera ?? ( bufferGuiCamera = UICamera.FindCameraForLayer(LayerMask.NameToLayer("ngui")) ); }
	    }

		private UICamera bufferGuiCamera = null;

		/// <summary>
		/// Returns false when no GUI camera exists or the GUI camera's ray hits a collider on any
		/// of the three GUI layers. It also returns false when the point lies over a BuildingHint
		/// collider whose object or parent has a tooltip informer, and calls that informer's
		/// OnClick as a side effect. Otherwise it returns true.
		/// </summary>
		public bool IsValidTouchLayer(Vector2 position) {

			UICamera guiCamera = GuiCamera;
			if ( !guiCamera )
			{
				return false;
			}

			Camera nguiCam = guiCamera.GetComponent<Camera>();
			Ray ray = nguiCam.ScreenPointToRay(position);

			RaycastHit[] hits = Physics.RaycastAll(ray);
			for (int index = 0; index < hits.Length; index++)
			{
				if( hits[index].collider.gameObject.layer == LayerMask.NameToLayer("ngui") 
				    || hits[index].collider.gameObject.layer == LayerMask.NameToLayer("nguiWinDepth")
				    || hits[index].collider.gameObject.layer == LayerMask.NameToLayer("nguiScroollObj")) 
				{
					return false;
				}
			}

			Vector3 pos = Camera.main.ScreenToWorldPoint( position );
			Collider2D hintCollider = Physics2D.OverlapPoint( (Vector2)pos, LayerMask.GetMask("BuildingHint") );
			if( hintCollider != null ) {
				world.BuildingHints.ClickableTootlipInformer info = hintCollider.GetComponent<world.BuildingHints.ClickableTootlipInformer>();
				
				// try to find in parent
				if (info == null && hintCollider.transform.parent != null)
				{
					info = hintCollider.transform.parent.GetComponent<world.BuildingHints.ClickableTootlipInformer>();
				}

				if( info != null ) {
					info.OnClick();
					return false;
				}
			}

			return true;

		}

		public virtual List<InputEvent> ProcessEvent() {
			List<InputEvent> resultEvents = new List<InputEvent>();

			for (int i = 0; i < _funcs.Count; i++) {
				InputEvent inputEvent = _funcs[i]();

				if (inputEvent.IsNone) continue;
				resultEvents.Add(inputEvent);

				// With the stop flag set, the later probes are not called at all that frame, so
				// their state changes are skipped too.
				if (inputEvent.StopProcessNextEvetns) {
					break;
				}
			}

			return resultEvents;
		}
	}

}
