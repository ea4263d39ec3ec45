/*
 * Computes scale factors that make the span between two marker objects fit a percentage of the
 * screen, and pushes factorWidth to every registered ScaleBase. The factors are recalculated from
 * Update for a limited or unlimited number of frames, on each UIRoot resize, and whenever a
 * ScaleBase registers. Child ScaleBase components found at Start share one list with those that
 * register themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScaleResizePCT : MonoBehaviour
{
	public Camera GUICamera;

	public bool isDestroyAfterUpdates;

	public GameObject TopLeftGO;

	public GameObject BottomRightGO;

	public float PTCHeight = 78.125f;

	public float PTCHeightPhone = 100f;

	private float PTCWidth = 100f;

	/// <summary>
	/// These flags and PTCWidth are private and never reassigned in this class, so PTCWidth stays
	/// 100 and SetPosition always copies factorHeight into factorWidth.
	/// </summary>
	private bool RectForHeight = true;

	private bool RectForWidth;

	public bool isUpdate;

	private UIRoot root;

	public float factorWidth;

	public float factorHeight;

	public int CountUpdate;

	private int _countUpdate;

	List<ScaleBase> scales = new List<ScaleBase>();

	private void Start()
	{
		root = gameObject.transform.GetComponentInParent<UIRoot>();
		if (root != null)
		{
			root.OnResize += new Action(SetPosition);
		}

		var inChild = gameObject.GetComponentsInChildren<ScaleBase>();
		scales.AddRange(inChild);
	}

	public void RegisterScaleBase(ScaleBase scale)
	{
		scales.Add(scale);
		scale.SetScale(factorWidth);
		SetPosition();
	}

	public void SetPosition()
	{
		if (TopLeftGO == null)
		{
			// When unassigned, the markers are looked up as the children named _TopLeft and
			// _BottomRight of the object tagged GUI_WindowsInfoBg.
			this.TopLeftGO = GameObject.FindWithTag("GUI_WindowsInfoBg").transform.Find("_TopLeft").gameObject;
		}
		if (BottomRightGO == null)
		{
			this.BottomRightGO = GameObject.FindWithTag("GUI_WindowsInfoBg").transform.Find("_BottomRight").gameObject;
		}
		if (GUICamera == null)
		{
			this.GUICamera = NGUITools.FindInParents<Camera>(this.gameObject);
		}
		// The target region is a percentage of the screen: on a screen 768 pixels high the default
		// 78.125 gives 600 pixels, converted to world units through the GUI camera. Dividing by
		// the marker span gives the factor, so a region 1.2 units high over a 0.8-unit span yields
		// 1.5.
		Vector3 topPoint = GUICamera.ScreenToWorldPoint(new Vector3(0f, (AlbevexHelper.IsPhone ? this.PTCHeightPhone : this.PTCHeight) * (float)Screen.height / 100f, 0f));
		Vector3 rightPoint = GUICamera.ScreenToWorldPoint(new Vector3(this.PTCWidth * (float)Screen.width / 100f, 0f, 0f));
		float spriteHeight = this.TopLeftGO.transform.position.y - this.BottomRightGO.transform.position.y;
		float screenHeight = topPoint.y - rightPoint.y;
		float spriteWidth = this.TopLeftGO.transform.position.x - this.BottomRightGO.transform.position.x;
		float screenWidth = topPoint.x - rightPoint.x;
		this.factorWidth = screenWidth / spriteWidth;
		this.factorHeight = screenHeight / spriteHeight;

		if (RectForWidth)
		{
			this.factorHeight = this.factorWidth;
		}
		else
		{
			if (RectForHeight)
			{
				this.factorWidth = this.factorHeight;
			}
		}

		// The object's own local scale is multiplied in, and a non-positive percentage turns that
		// axis's factor into 1.
		this.factorWidth = this.transform.localScale.x * (this.PTCWidth > 0f ? this.factorWidth : 1f);
		this.factorHeight = this.transform.localScale.y * ((AlbevexHelper.IsPhone ? this.PTCHeightPhone : this.PTCHeight) > 0f ? this.factorHeight : 1f);

		foreach (var scaleBase in scales)
		{
			scaleBase.SetScale(factorWidth);				
		}
	}

	/// <summary>
	/// Updates while isUpdate is set, otherwise for CountUpdate + 1 frames; with
	/// isDestroyAfterUpdates the component removes itself after CountUpdate + 1 updates.
	/// </summary>
	private void Update()
	{
		// Once the counter passes CountUpdate and neither flag is set, the counter stops and
		// Update does no more recalculation.
		if (!this.isUpdate && !this.isDestroyAfterUpdates && this._countUpdate > this.CountUpdate)
		{
			return;
		}
		if (this.isDestroyAfterUpdates && this._countUpdate > this.CountUpdate)
		{
			UnityEngine.Object.Destroy(this);
		}
		else
		{
			this.SetPosition();
			this._countUpdate++;
		}
	}

	void OnDestroy()
	{
		if (root != null)
		{
			root.OnResize -= new Action(SetPosition);
		}
	}
}
