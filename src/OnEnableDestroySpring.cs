/*
 * Removes any SpringPosition from this object when it is enabled or disabled. On enable it also
 * lets the item anchor run for two frames before restoring its runOnlyOnce setting, and the scroll
 * collider's enabled state follows that saved value. SetOffset separately centers the offset
 * transform horizontally under the collider's widget when the upgrade window or the scroll table
 * is shown.
 */
using ru.albevex.orbix.unils.extensions;
using System.Collections;
using UnityEngine;

public class OnEnableDestroySpring : MonoBehaviour
{
	public Collider colliderScroll;
	public UIAnchor ancherItems;
	public UIGrid gridTable;
	public Transform offset;
	private MainMenuController mmController
	{
		get
		{
			return MainMenuController.Instance;
		}
	}

	private void OnEnable()
	{
		DestroySpring();
		StartCoroutine(ActiveAncher());
	}

	void OnDisable()
	{
		DestroySpring();
	}

	void DestroySpring()
	{
		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null)
		{
			Destroy(sp);
		}
	}

	private IEnumerator ActiveAncher()
	{
		var isRunOnlyOnce = ancherItems.runOnlyOnce;
		colliderScroll.enabled = isRunOnlyOnce;
		ancherItems.runOnlyOnce = false;
		ancherItems.enabled = true;
		DestroySpring();
		// Two end-of-frame waits give the anchor time to reposition; springs added in the meantime
		// are removed again before runOnlyOnce is restored.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		DestroySpring();
		ancherItems.runOnlyOnce = isRunOnlyOnce;
		colliderScroll.enabled = isRunOnlyOnce; 
	}

	void SetOffset(bool isOffset)
	{
		if(isOffset && (
			    mmController.CurrentState == MainMenuState.WindowUpgradeBuilding
			    || this.GetRootContext().BuildingInfoWindow.IsShowScrollTable))
		{
			var tableBounds = NGUIMath.CalculateRelativeWidgetBounds(gridTable.transform);
			var collWidget = colliderScroll.gameObject.GetComponent<UIWidget>();
			// Example: a collider widget 600 wide and a table 400 wide give offsetX 100.
			var offsetX = collWidget.width / 2 - tableBounds.size.x / 2;
			offset.localPosition = new Vector3(offsetX, offset.localPosition.y, offset.localPosition.z);
		}
		else
		{
			offset.localPosition = new Vector3(0, offset.localPosition.y, offset.localPosition.z);
		}
	
	}


}
