/*
 * Chooses a local scale once at start: NormScale for aspect ratios up to 1.5 (4:3 is 1.33),
 * ScaleWidescreen above that (16:9 is 1.78), and InEditor whenever the game runs in the editor.
 */
using UnityEngine;

public class ScaleDetector : MonoBehaviour
{
	public Vector3 NormScale = Vector3.one;

	public Vector3 ScaleWidescreen = Vector3.one;

	public Vector3 InEditor = Vector3.one;

	public void Start()
	{
		float aspect = (float)Screen.width / (float)Screen.height;
		this.transform.localScale = ((aspect <= 1.5f) ? this.NormScale : this.ScaleWidescreen);
		if (UnityEngine.Application.isEditor)
		{
			this.transform.localScale = this.InEditor;
		}
	}

	public void Update()
	{
	}
}
