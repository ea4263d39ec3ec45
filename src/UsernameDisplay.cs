using System;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.managers;
using UnityEngine;

public class UsernameDisplay : MonoBehaviour
{
	// Use this for initialization
	
	void Start ()
	{
		// Adds the click proxy at runtime, so the object needs no ProxyInformer set up in the
		// scene.
		ProxyInformer pin = gameObject.AddComponent<ProxyInformer>();
		// Combine keeps any handlers already on Click and appends OnClick.
		pin.Click = (System.Action)System.Delegate.Combine(pin.Click, new System.Action(OnClick));
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnClick()
	{
	}


}
