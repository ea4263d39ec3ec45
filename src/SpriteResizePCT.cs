/*
 * Scales this object and the listed ChildScale objects so the span between two marker objects
 * matches a percentage of the screen. SetPosition runs every frame and on each UIRoot resize. Once
 * the counter passes CountUpdate the component destroys itself, unless isUpdate is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteResizePCT : MonoBehaviour
{
	public Camera GUICamera;

	public GameObject TopLeftGO;

	public GameObject BottomRightGO;

	public float PTCHeight = 40f;

	public float PTCWidth = 100f;

	public bool RectForWidth;

	public bool RectForHeight;

	public List<GameObject> ChildScale;

	public bool changeLocalScale = true;

	public bool isUpdate;

	public int CountUpdate;

	private int _countUpdate;

    private UIRoot root;

	public void SetPosition()
	{
		if (GUICamera == null)
		{
			this.GUICamera = NGUITools.FindInParents<Camera>(this.gameObject);
		}
		// Example: PTCHeight 40 on a screen 1080 pixels high targets 432 pixels, which the GUI
		// camera converts to world units before the division by the marker span.
		Vector3 topPoint = GUICamera.ScreenToWorldPoint(new Vector3(0f, this.PTCHeight * (float)Screen.height / 100f, 0f));
		Vector3 rightPoint = GUICamera.ScreenToWorldPoint(new Vector3(this.PTCWidth * (float)Screen.width / 100f, 0f, 0f));
		float spriteHeight = this.TopLeftGO.transform.position.y - this.BottomRightGO.transform.position.y;
		float screenHeight = topPoint.y - rightPoint.y;
		float spriteWidth = this.TopLeftGO.transform.position.x - this.BottomRightGO.transform.position.x;
		float screenWidth = topPoint.x - rightPoint.x;
		float scaleX = screenWidth / spriteWidth;
		float scaleY = screenHeight / spriteHeight;
		// RectForWidth wins over RectForHeight when both are set; either one makes the scale
		// uniform.
		if (RectForWidth)
		{
			scaleY = scaleX;
		}
		else
		{
			if (RectForHeight)
			{
				scaleX = scaleY;
			}
		}
		if (changeLocalScale)
		{
			// Factors are multiplied into the current scale rather than assigned, so each call
			// compounds on the previous result; z is reset to 1.
			this.transform.localScale = new Vector3(this.transform.localScale.x * (this.PTCWidth > 0f ? scaleX : 1f), this.transform.localScale.y * (this.PTCHeight > 0f ? scaleY : 1f), 1f);
		}
		if (ChildScale != null)
		{
			foreach (GameObject child in ChildScale)
			{
				child.transform.localScale = new Vector3(child.transform.localScale.x * (this.PTCWidth > 0f ? scaleX : 1f), child.transform.localScale.y * (this.PTCHeight > 0f ? scaleY : 1f), 1f);
			}
		}
	}

	private void Update()
	{
		if (!this.isUpdate && this._countUpdate > this.CountUpdate)
		{
			// Destroy takes effect after the current frame, so SetPosition still runs once more
			// below.
			UnityEngine.Object.Destroy(this);
		}
		this.SetPosition();
		this._countUpdate++;
	}

	void Start()
    {
	    root = transform.root.GetComponent<UIRoot>();
	    if (root != null) {
	        root.OnResize += SetPosition;
	    }
	}

    void OnDestroy()
    {
        if (root != null)
        {
            root.OnResize -= SetPosition;
        }
    }
}
