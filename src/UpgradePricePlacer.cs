/*
 * Chains the active children of root, with finalItem at the end, using right-side anchors, then
 * shifts the window's anchor left by half the summed width to centre the row. SetPos first waits
 * two end-of-frame yields, on Start and on each OnEnable, so NGUI has sized the widgets. Fix then
 * disables and re-enables every child BoxCollider two frames later, after the layout has moved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Растягивает окно выбора options вместе с ценами выбранной опции.
/// </summary>
public class UpgradePricePlacer : MonoBehaviour
{
	public GameObject root;
	public GameObject finalItem;
	public GameObject window;
	public bool updatePanel = false;
	public UIPanel myPanel;

	public int padding = 10;
	private List<GameObject> items = new List<GameObject>();

	void Start()
	{
		StartCoroutine(SetPos());
	}

	void OnEnable()
	{
		StartCoroutine(SetPos());
	}

	private System.Collections.IEnumerator SetPos()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		List<UIAnchor> listAnchors = new List<UIAnchor>();

		items.Clear();
		for (int i = 0; i < root.transform.childCount; i++)
		{
			if (root.transform.GetChild(i).gameObject.activeSelf == true)
				items.Add(root.transform.GetChild(i).gameObject);
		}
		if (items.Count == 0)
		{
			StartCoroutine(Fix());
			yield break;
		}
		var size = 0;
		size += finalItem.GetComponentInChildren<UISprite>().width;
		// finalItem is anchored to the right of the last active item's label, offset by padding.
		var ancher = finalItem.GetComponent<UIAnchor>() ?? finalItem.AddComponent<UIAnchor>();
		ancher.runOnlyOnce = false;
		ancher.side = UIAnchor.Side.Right;
		ancher.pixelOffset = new Vector2(padding, 0);
		ancher.container = items[items.Count - 1].GetComponentInChildren<UILabel>().gameObject;
		listAnchors.Add(ancher);
		for (int i = items.Count - 1; i >= 0; i--)
		{
			var ws = items[i].GetComponentsInChildren<UIWidget>();
			// Each item adds the widths of all its widgets plus padding; for example, a 40-wide
			// sprite and a 60-wide label with padding 10 add 110.
			size += ws.Select(uiWidget => uiWidget.width).Sum() + padding;
			if (i != 0)
			{
				// Each item's sprite is anchored to the right of the previous item's label, so the
				// chain runs from item 0 rightwards.
				var _ancher = items[i].GetComponentInChildren<UISprite>().GetComponent<UIAnchor>() ?? items[i].GetComponentInChildren<UISprite>().gameObject.AddComponent<UIAnchor>();
				_ancher.runOnlyOnce = false;
				_ancher.side = UIAnchor.Side.Right;
				_ancher.pixelOffset = new Vector2(padding, 0);
				_ancher.container = items[i - 1].GetComponentInChildren<UILabel>().gameObject;
				listAnchors.Add(_ancher);
			}
			else
			{
				// Item 0 is not anchored; it is the fixed start of the chain at x = -10.
				items[i].transform.localPosition = new Vector3(-10, 0, 0);
			}
		}
		var anc = window.GetComponent<UIAnchor>();
		// With size 210, the window offset x becomes -(105 + 30) = -135, and the y offset is kept.
		anc.pixelOffset = new Vector2(-(size / 2f + 30), anc.pixelOffset.y);
		anc.runOnlyOnce = false;
		anc.enabled = true;
		listAnchors.Add(anc);
		if (updatePanel)
		{
			if (myPanel == null)
				myPanel = NguiUtils.GetComponentInParents<UIPanel>(gameObject);
			var m = myPanel;
			// Disabling and re-enabling the panel makes it run its disable and enable handling
			// again.
			m.enabled = false;
			m.enabled = true;
		}
		// Anchors are updated in reverse order of creation: the window first, then the items back
		// towards finalItem.
		for (int i = listAnchors.Count - 1; i >= 0; i--)
		{
			anc.enabled = true;
			listAnchors[i].Update();
		}
		StartCoroutine(Fix());
	}

	System.Collections.IEnumerator Fix()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		var colliders = GetComponentsInChildren<BoxCollider>();
		foreach (var boxCollider in colliders)
		{
			boxCollider.enabled = false;
			boxCollider.enabled = true;
		}
	}
}
