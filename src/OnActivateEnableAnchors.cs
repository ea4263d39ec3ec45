/*
 * Turns the assigned UIAnchor and UIStretch back on each time this object is enabled.
 */
using UnityEngine;

public class OnActivateEnableAnchors : MonoBehaviour
{

	public UIAnchor anchor;
	public UIStretch stretch;



	void OnEnable()
	{


		anchor.enabled = stretch.enabled = true;



	}






}
