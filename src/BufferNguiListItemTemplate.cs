/*
 * Creates one pool item: it clones Template and points nested templates that reference the clone
 * back at the original. Drag cameras without a target get this template's camera, and a
 * BufferNguiItemDataContext is added and given its context while parented under this object,
 * before being detached. Returns null when Template is unset.
 */
using UnityEngine;

public class BufferNguiListItemTemplate : NguiListItemTemplate
{
	public override GameObject Instantiate(EZData.Context itemContext, int index)
	{
		if(Template == null)
			return null;
		GameObject newGO = GameObject.Instantiate(Template) as GameObject;
		NguiListItemTemplate[] listItemTemplates = newGO.GetComponentsInChildren<NguiListItemTemplate>();
		foreach(NguiListItemTemplate templ in listItemTemplates)
		{
			if (templ.Template == newGO)
			{
				templ.Template = Template;
			}
		}

		foreach(UIDragCamera dragCamera in newGO.GetComponentsInChildren<UIDragCamera>())
		{
			if (dragCamera.draggableCamera == null && DraggableCamera != null)
			{
				dragCamera.draggableCamera = DraggableCamera;
			}
		}

		BufferNguiItemDataContext itemDataContext = newGO.AddComponent<BufferNguiItemDataContext>() as BufferNguiItemDataContext;
		newGO.transform.parent = gameObject.transform;
		itemDataContext.SetContext(itemContext);
		newGO.transform.parent = null;
		itemDataContext.SetIndex(index);
		return newGO;
	}
}
