// Stand-in for the NGUI plug-in's widgets, panels, layout and input components. Nothing is drawn or laid
// out: each component keeps the values the scripts set and read, and fires the callbacks they hook.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public abstract float alpha { get; set; }

	// Anchors are kept as values only; there is no screen to follow.
	public void UpdateAnchors()
	{
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Center, BottomLeft, Bottom, BottomRight }

	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont bitmapFont;
}

public class UISpriteData
{
	public string name = "";
	public int x;
	public int y;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture;

	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}
}

public class UIFont : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;

	public override void MakePixelPerfect()
	{
		UISpriteData sprite = atlas == null ? null : atlas.GetSprite(spriteName);
		if (sprite == null)
			return;
		width = sprite.width;
		height = sprite.height;
	}
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture == null)
			return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public int sortingLayerID;
	public bool widgetsAreStatic;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector4 finalClipRegion
	{
		// The base region moved by clipOffset: base (0, 0, 400, 300) with offset (10, 20) gives
		// (10, 20, 400, 300); NGUI gives a panel that does not clip (0, 0) and the view's size
		// instead.
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}

	// Nothing is drawn, so there are no draw calls to rebuild.
	public void RebuildAllDrawCalls()
	{
	}
}

public class UIRoot : MonoBehaviour
{
	public Action OnResize;

	int mManualHeight = 720;

	public int manualHeight
	{
		get { return mManualHeight; }
		set
		{
			if (mManualHeight == value)
				return;
			mManualHeight = value;
			if (OnResize != null)
				OnResize();
		}
	}

	public float GetPixelSizeAdjustment(int height)
	{
		// manualHeight over any positive height (1080 over 720 gives 1.5); NGUI answers so only
		// for a constrained root and otherwise clamps to its minimum and maximum heights.
		return height > 0 ? (float)manualHeight / height : 1f;
	}

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root == null ? 1f : root.GetPixelSizeAdjustment(Screen.height);
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 totalDelta;
	}

	public delegate void OnScreenResize();

	public static OnScreenResize onScreenResize;
	public static MouseOrTouch currentTouch = new MouseOrTouch();

	static readonly List<UICamera> list = new List<UICamera>();

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (UICamera uiCamera in list)
		{
			Camera camera = uiCamera ? uiCamera.GetComponent<Camera>() : null;
			if (camera != null && (camera.cullingMask & (1 << layer)) != 0)
				return uiCamera;
		}
		return null;
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { Top, Right, Center }

	public GameObject container;
	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 relativeOffset = Vector2.zero;
	public Vector2 pixelOffset = Vector2.zero;

	// There is no screen to anchor to; a run-once anchor still switches itself off after its pass.
	public void Update()
	{
		if (runOnlyOnce)
			enabled = false;
	}
}

public class UIStretch : MonoBehaviour
{
	// There is no screen to stretch to.
	public void Update()
	{
	}
}

public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;

	// Positions nothing; the sorting hook still sees the active children in order.
	public virtual void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
				children.Add(child);
		}
		// Calls the hook on every pass; NGUI's table calls it only when its sorting is set to
		// custom.
		Sort(children);
	}

	protected virtual void Sort(List<Transform> list)
	{
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Positions nothing.
	public void Reposition()
	{
	}

	public void Update()
	{
	}
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		// Only stores the clamped value; NGUI's bar also resizes foregroundWidget and fires its
		// change callbacks.
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int characterLimit;

	string mValue = "";

	// Text past a positive characterLimit is cut off.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (characterLimit > 0 && mValue.Length > characterLimit)
				mValue = mValue.Substring(0, characterLimit);
			UpdateLabel();
		}
	}

	public void UpdateLabel()
	{
		if (label != null)
			label.text = mValue;
	}

	public void Update()
	{
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		OnLocalize();
	}

	public void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		// An empty key leaves the label as it is; NGUI takes the label's current text as the key.
		if (label != null && !string.IsNullOrEmpty(key))
			label.text = Localization.Get(key);
	}
}

public class UIDragDropItem : MonoBehaviour
{
	public static List<UIDragDropItem> draggedItems = new List<UIDragDropItem>();

	protected Transform mTrans;

	protected virtual void Start()
	{
		mTrans = transform;
	}

	protected virtual void OnDragDropStart()
	{
		if (!draggedItems.Contains(this))
			draggedItems.Add(this);
	}

	protected virtual void OnDragDropMove(Vector2 delta)
	{
		mTrans.localPosition += (Vector3)delta;
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		draggedItems.Remove(this);
	}
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}

public class SpringPosition : MonoBehaviour
{
}
