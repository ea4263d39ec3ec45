/*
 * Each frame, scales the comic finger uniformly to the current normalized zoom, but only while the
 * menu and its comic exist.
 */
using ru.albevex.orbix.input.zoom;
using UnityEngine;

public class FingerSetScale : MonoBehaviour 
{
	void Update () 
	{
		if (MainMenuController.Instance != null && MainMenuController.Instance.Comix != null)
		{
			var f = BasePlanetZoomer.GetCurrentZoomNormal;
			MainMenuController.Instance.Comix.finger.transform.localScale = new Vector3(f, f, f);
		}
	}
}
