/*
 * Routes input events from registered controllers to shared, reference-counted adapters. Listen
 * polls each controller in registration order and hands every returned event to every live adapter
 * in ascending priority order: SwapAdapter 0, ZoomAdapter 1, SelectionAdapter 3. An adapter is
 * created on the first request for its type. It stays until each GetAdapter call is matched by
 * FreeAdapter, and the sorted list is rebuilt whenever the set changes. The manager also supplies
 * tuning values that controllers read: long-click time, the click movement threshold and the
 * keyboard step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.input.manager.controllers;
using Smooth.Slinq;
using UnityEngine;
using Application = UnityEngine.Application;

namespace ru.albevex.orbix.input.manager
{
	public class InputManager : IInputManager
	{
	    /// <summary>
	    /// These two maps are kept in step: one maps a type to its single instance, the other maps
	    /// an instance to how many holders have requested it.
	    /// </summary>
	    private readonly Dictionary<Type, IAdapter> _adaptersTypes = new Dictionary<Type, IAdapter>();
	    private readonly Dictionary<IAdapter, int> _adapters = new Dictionary<IAdapter, int>();

		private List<IInputController> _inputControllers;


		private float _CurrentDPI = 160;

		private float _MinimalClickMovement = 10.15f;
		private float _LongClickTime = 0.51f;

	    private float _KeyboardSpeed = 0.05f;

	    public InputManager () {
			_inputControllers = new List<IInputController>();
		}

		public float GetKeyboardSpeed()
		{
		    return _KeyboardSpeed;
		}

		/// <summary>
		/// On Android and iPhone this returns the stored threshold, which Start multiplies by DPI
		/// (10.15 × 160 = 1624 at the default DPI). Other platforms get a fixed 10 pixels.
		/// </summary>
		public float GetMinimalClickMovement() {
			if ( UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer )
			{
				return _MinimalClickMovement;
			}

			return 10;
		}

	    public float GetCurrentDPI()
		{
		    return _CurrentDPI;
		}

		public float GetLongClickTime()
		{
			return _LongClickTime;
		}

		public void Listen() {
			foreach (var inputService in _inputControllers) {
				List<InputEvent> events = inputService.ProcessEvent();
				
				foreach ( var e in events )
				{
					// The stop flag does not apply at this level; every adapter sees every event.
					foreach (var adapter in tempSortedAdapters)
					{
						adapter.ProcessEvent( e );
					}
				}
			}
		}

		private void Start()
		{
			_CurrentDPI = Screen.dpi > 0 ? Screen.dpi : _CurrentDPI;

			_MinimalClickMovement *= _CurrentDPI;
		}

		public void addInputController(IInputController controller)
		{
			_inputControllers.Add(controller);
		}

		public T GetAdapter<T>() where T : IAdapter
		{
		    IAdapter result;
		    Type type = typeof (T);

            // The first request creates the instance through its parameterless constructor,
            // registers it at count 0 and re-sorts; the increment below then makes the count 1.
            if( !_adaptersTypes.TryGetValue(type, out result)) {
                result = Activator.CreateInstance<T>();
                _adaptersTypes.Add(type, result);
                _adapters.Add(result, 0);
                OrderByAdapters();
            }
            
            _adapters[result]++;
		    return (T) result;
		}

	    private void OrderByAdapters()
	    {
	        tempSortedAdapters.Clear();
	        foreach ( IAdapter adapter in _adapters.Keys )
	        {
	            tempSortedAdapters.Add(adapter);
	        }

			tempSortedAdapters = tempSortedAdapters.Slinq().OrderBy(s1 => s1.GetPriority()).ToList();
	    }

	    public void FreeAdapter(IAdapter adapter)
	    {
	        int count;
	        if (!_adapters.TryGetValue(adapter, out count))
	        {
	           return;
	        }

	        // Releasing the last holder drops the adapter entirely, so a later GetAdapter makes a
	        // fresh instance; an adapter the manager does not know is ignored.
	        if (count <= 1)
	        {
	           _adapters.Remove(adapter);
	            _adaptersTypes.Remove(adapter.GetType());
                OrderByAdapters();
            }
	        else
	        {
	            _adapters[adapter]--;
	        }
	    }

        private List<IAdapter> tempSortedAdapters = new List<IAdapter>();
	}
}
