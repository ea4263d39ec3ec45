/*
 * Picks the NGUI UIRoot manual height from the device's physical screen height. Start caches the
 * UIRoot and its original manualHeight. ChangeHeight then runs from Start and from every Update
 * until it succeeds once. In the editor it applies a fixed height; elsewhere ScreenInch measures
 * the screen and ChangeHeightWithInterpolation maps the physical height through the Intervals
 * table, sorted by height. Each change raises OnHeightChanged with the original and the new
 * height, and anchors under the root are re-enabled so they reposition.
 */
using ru.albevex.orbix.world.common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManualHeightChanger : MonoBehaviour
{
	public float diagonalInches;
	public float width;
	public float height;
	private float ypotinousa;
	public int baseManualHeight;
	public float physicalHeight;
	[SerializeField]
	public List<KeyValuePair<float, int>> heightDiffList = new List<KeyValuePair<float, int>>();
	/// <summary>
	/// Set once a height has been applied; after that ChangeHeight does nothing, so the calculation
	/// runs at most once per component.
	/// </summary>
	private bool heightWasChanged;
	public Action<int, int> OnHeightChanged;
	[SerializeField]
	private int intervalsCount;
	[SerializeField]
	private List<IntervalData> intervals;

	public List<IntervalData> Intervals
	{
		get
		{
			return intervals;
		}
		set
		{
			intervals = value;
		}

	}

	/// <summary>
	/// количество интервалов для считывания. Выставлять перед запуском
	/// </summary>
	public int IntervalsCount
	{
		get
		{
			return intervalsCount;
		}
		set
		{
			intervalsCount = value;
			// Resizes Intervals to the new count by appending default IntervalData or removing
			// entries from the end, e.g. going from 3 to 5 appends two entries and going from 5 to
			// 2 removes the last three.
			if (intervalsCount != Intervals.Count)
			{
				for (int i = Intervals.Count; i < IntervalsCount; i++)
				{
					Intervals.Add(new IntervalData());
				}
				for (int i = Intervals.Count; i > IntervalsCount; i--)
				{
					Intervals.RemoveAt(i - 1);
				}
			}
		}

	}
	public UIRoot uiRoot;
	public static ManualHeightChanger instance;

	public ManualHeightChanger()
	{
		// The static instance points to the most recently constructed component; ScaleReverse
		// reads it in its Start.
		ManualHeightChanger.instance = this;
	}

	/// <summary>
	/// The width and height fields end up holding squared pixel counts. Example: 1920x1080 at 441
	/// dpi gives a 2203 px diagonal, or 4.995 in, and an aspect of 1.778, so physicalHeight is
	/// 4.995 / 2.040 = 2.449 in, equal to 1080 / 441. Returns false while dpi is reported as 0, so
	/// ChangeHeight retries on the next frame.
	/// </summary>
	private bool ScreenInch()
	{
		width = (Screen.width * Screen.width);
		height = (Screen.height * Screen.height);
		ypotinousa = width + height;
		ypotinousa = Mathf.Sqrt(ypotinousa);
		diagonalInches = ypotinousa / Screen.dpi;
		float ratio = (float)Screen.width / Screen.height;
		physicalHeight = diagonalInches / Mathf.Sqrt(ratio * ratio + 1);
		return !Mathf.Approximately(0f, Screen.dpi) && !Mathf.Approximately(0f, diagonalInches);
	}

	private void Start()
	{

		uiRoot = gameObject.GetComponent<UIRoot>();
		this.baseManualHeight = this.uiRoot.manualHeight;
		ChangeHeight();
		UpdateAllAnchors(this.uiRoot.transform);
	}

	void Update()
	{
		ChangeHeight();
	}

	private void ChangeHeight()
	{
		// In the editor a fixed height of 680 is applied once and the flag is set, so the measured
		// path below never runs there.
		if (Application.isEditor && !heightWasChanged)
		{
			uiRoot.manualHeight = 680;
			if (OnHeightChanged != null)
			{
				OnHeightChanged(baseManualHeight, uiRoot.manualHeight);
			}
			heightWasChanged = true;
		}

		if (!heightWasChanged && this.ScreenInch())
		{
			this.ChangeHeightWithInterpolation();
			this.UpdateAllAnchors(this.uiRoot.transform);
			this.heightWasChanged = true;
		}
	}

	/// <summary>
	/// Enables the UIAnchor on root, then recurses into every descendant that
	/// GetComponentsInChildren returns; because each level repeats this, deeper nodes are visited
	/// several times, which only re-enables the same anchor.
	/// </summary>
	void UpdateAllAnchors(Transform root)
	{
		var anchor = root.GetComponent<UIAnchor>();
		if (anchor != null)
		{
			anchor.enabled = true;
		}
		Transform[] components = root.GetComponentsInChildren<Transform>();
		foreach (var ch in components)
		{
			if (ch != root)
			{
				UpdateAllAnchors(ch);
			}
		}
	}

	private void ChangeHeightWithInterpolation()
	{
		bool found = false;
		// Sorting by height lets adjacent pairs form consecutive bands. Example: entries (2.5,
		// 900) and (4.0, 750) with physicalHeight 3.1 give fraction 0.4 and manualHeight 900 - 150
		// * 0.4 = 840.
		Intervals.Sort(delegate(IntervalData i1, IntervalData i2)
		{
			return i1.height.CompareTo(i2.height);
		});
		// The loop does not stop at the first match; a height equal to a shared boundary matches
		// two bands, and the later band is written last.
		for (int i = 0; i < Intervals.Count - 1; i++)
		{
			if (Intervals[i].height <= this.physicalHeight && Intervals[i + 1].height >= this.physicalHeight)
			{
				float fraction = (physicalHeight - Intervals[i].height) / (Intervals[i + 1].height - Intervals[i].height);
				float valueRange = (float)Intervals[i + 1].value - (float)Intervals[i].value;
				float interpolated = (float)Intervals[i].value + valueRange * fraction;
				found = true;
				// The cast truncates toward zero, so 840.9 becomes 840.
				uiRoot.manualHeight = (int)interpolated;
				if (OnHeightChanged != null)
				{
					OnHeightChanged(baseManualHeight, uiRoot.manualHeight);
				}
			}
		}
		// Outside the table the nearest end is used: the first entry's value below the smallest
		// height, otherwise the last entry's value.
		if (!found)
		{
			if (this.physicalHeight < Intervals[0].height)
			{
				this.uiRoot.manualHeight = Intervals[0].value;
				if (this.OnHeightChanged != null)
				{
					this.OnHeightChanged(this.baseManualHeight, this.uiRoot.manualHeight);
				}
			}
			else
			{
				this.uiRoot.manualHeight = Intervals[Intervals.Count - 1].value;
				if (this.OnHeightChanged != null)
				{
					this.OnHeightChanged(this.baseManualHeight, this.uiRoot.manualHeight);
				}
			}
		}
	}
}
