/*
 * Sets this object's x and y scale from the camera's dpi by interpolating CameraSize's popup scale
 * list against its dpi list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleChanger : MonoBehaviour
{
	public CameraSize cameraSize;

	private List<float> dpiList;

	private List<float> baseScaleList;

	public float baseScale = 0.8f;

	private float oldBaseScale;

	public void Start()
	{
		if (cameraSize == null)
		{
			return;
		}
		this.dpiList = cameraSize.dpiList;
		this.baseScaleList = cameraSize.popupScaleList;
		float bestRange = float.PositiveInfinity;
		float dpi = cameraSize.dpi;
		// Every pair i < j whose dpi span contains the current dpi, with 1 dpi of slack on each
		// end, is tried, and the narrowest span wins. Example: dpiList 160 and 320 with scales 0.8
		// and 1.0 at dpi 240 gives 0.8 + 0.00125 * 80 = 0.9. With no matching pair, baseScale
		// keeps its inspector value.
		for (int i = 0; i < this.dpiList.Count; i++)
		{
			for (int j = i + 1; j < this.dpiList.Count; j++)
			{
				if (dpi >= this.dpiList[i] - 1f && dpi < this.dpiList[j] + 1f)
				{
					float dpiRange = this.dpiList[j] - this.dpiList[i];
					float scaleRange = this.baseScaleList[j] - this.baseScaleList[i];
					float slope = scaleRange / dpiRange;
					if (bestRange > dpiRange)
					{
						this.baseScale = this.baseScaleList[i] + slope * (dpi - this.dpiList[i]);
						bestRange = dpiRange;
					}
				}
			}
		}
		Update();
	}

	public void Update()
	{
		// oldBaseScale starts at 0, so the first call applies any nonzero baseScale; the z scale
		// is kept.
		if (!Mathf.Approximately(this.baseScale, this.oldBaseScale))
		{
			transform.localScale = new Vector3(this.baseScale, this.baseScale, this.transform.localScale.z);
			this.oldBaseScale = this.baseScale;
		}
	}
}
