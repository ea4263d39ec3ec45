/*
 * Rescales a background sprite, a table, the tabs and a panel's anchors by the average of the
 * original and the manual UIRoot heights. Start reads both heights from
 * ManualHeightChanger.instance, so that component must already hold its UIRoot.
 */
using System.Collections;
using UnityEngine;

public class ScaleReverse : MonoBehaviour
{
	public float DefoultFonHeight = 180f;

	public float DefoultFonButtomPanel = 55f;

	public float DefoultFonTopPanel = 128f;

	public float defaulScreenHeight = 768f;

	public UISprite FonSprite;

	public GameObject TableGO;

	public GameObject TabsGO;

	public UIPanel panel;

	private float scaleFactor1;
	public UIAnchor scrollAnche;

	private void Start()
	{
		this.OnHeightChanged(ManualHeightChanger.instance.baseManualHeight, ManualHeightChanger.instance.uiRoot.manualHeight);
	}

	private void OnHeightChanged(int baseHeight, int newHeight)
	{
		// The factor reduces to ((base + new) / 2) / base. Example: base 768 and new 680 give 724
		// / 768 = 0.943, so the panel offsets become 51 and 120.
		float baseUnit = 2f / (float)baseHeight;
		float heightDiff = (float)(newHeight - baseHeight);
		float averageHeight = (float)baseHeight + heightDiff / 2f;
		float averageUnit = 2f / averageHeight;
		this.scaleFactor1 = baseUnit / averageUnit;
		if (!Mathf.Approximately(this.FonSprite.transform.localScale.y, this.scaleFactor1))
		{
			// Work is skipped when the background already carries this factor; otherwise the scale
			// is applied both before and after the scroll anchor is enabled.
			this.UpdateScale();
			this.scrollAnche.enabled = true;
			UpdateScale();
		}
	}

	private void Update()
	{
	}

	private void UpdateScale()
	{
		if (this.FonSprite != null)
		{
			this.FonSprite.transform.localScale = new Vector3(this.FonSprite.transform.localScale.x, this.scaleFactor1, 1f);
		}
		if (this.TableGO != null)
		{
			this.TableGO.transform.localScale = new Vector3(this.scaleFactor1, this.scaleFactor1, 1f);
		}
		if (this.TabsGO != null)
		{
			this.TabsGO.transform.localScale = new Vector3(this.scaleFactor1, this.scaleFactor1, 1f);
		}
		if (this.panel != null)
		{
			this.panel.bottomAnchor.absolute = (int)(this.DefoultFonButtomPanel * this.scaleFactor1);
			this.panel.topAnchor.absolute = (int)(this.DefoultFonTopPanel * this.scaleFactor1);
		}
	}

	private IEnumerator UpdateScaleCoroutine()
	{
		UpdateScale();
		yield return new WaitForEndOfFrame();
		UpdateScale();
		scrollAnche.enabled = true;
	}
}
