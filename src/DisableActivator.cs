/*
 * Turns every listed component back on whenever this component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableActivator : MonoBehaviour
{
	public List<MonoBehaviour> activate;
	public void OnDisable()
	{
		foreach (var item in activate)
		{
			item.enabled = true;
		}
	}
}
