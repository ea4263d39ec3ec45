/*
 * Forwards zoom begin, change and end to callbacks with the controller's vector payload, such as
 * the finger distance in x.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.input.manager.adapters 
{
	public class ZoomAdapter : IAdapter
	{
	    public event Action<Vector2> OnZoomEnded;
	    public event Action<Vector2> OnZoom;
	    public event Action<Vector2> OnZoomBegin;

		public int GetPriority()
		{
			return 1;
		}

		/// <summary>
		/// Unlike the other adapters, this one compares whole values. A combined ClickEnded|Click,
		/// or the keyboard's multi-flag command, therefore matches nothing; only a bare ClickEnded
		/// also ends the zoom.
		/// </summary>
		public void ProcessEvent(InputEvent inputEvent)
		{
			if (OnZoom != null && inputEvent.Type == InputCommand.Zoom)
			{
				OnZoom(inputEvent.Delta);
			}
			else if (OnZoomBegin != null && inputEvent.Type == InputCommand.ZoomBegin)
			{
				OnZoomBegin(inputEvent.Delta);
			}
			else if (OnZoomEnded != null && (inputEvent.Type == InputCommand.ZoomEnded || inputEvent.Type == InputCommand.ClickEnded))
			{
				OnZoomEnded(inputEvent.Delta);
			}
		}
	}
}
