// Stand-in for the NData plug-in's NGUI side: the data contexts a binding finds up its hierarchy (root and
// list-item contexts), the list-item template and the NguiUtils helpers.
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class NguiDataContext : MonoBehaviour
{
	protected Context _context;
	readonly List<IBinding> _bindings = new List<IBinding>();

	public Property FindProperty(string path, IBinding binding)
	{
		Register(binding);
		return _context == null ? null : _context.FindProperty(path, binding);
	}

	public Property<T> FindProperty<T>(string path, IBinding binding)
	{
		return FindProperty(path, binding) as Property<T>;
	}

	// An enum property is followed through an int copy of its value.
	public Property<int> FindEnumProperty(string path, IBinding binding)
	{
		Property property = FindProperty(path, binding);
		Property<int> result = property as Property<int>;
		if (property == null || result != null)
			return result;
		result = new Property<int>(System.Convert.ToInt32(property.BoxedValue));
		property.OnChange += () => result.SetValue(System.Convert.ToInt32(property.BoxedValue));
		return result;
	}

	public Collection FindCollection(string path, IBinding binding)
	{
		Register(binding);
		return _context == null ? null : _context.FindCollection(path, binding);
	}

	public EZData.Command FindCommand(string path, IBinding binding)
	{
		Register(binding);
		return _context == null ? null : _context.FindCommand(path, binding);
	}

	void Register(IBinding binding)
	{
		if (binding != null && !_bindings.Contains(binding))
			_bindings.Add(binding);
	}

	// Bindings that looked something up here bind again to the new context.
	protected void NotifyBindings()
	{
		foreach (IBinding binding in _bindings.ToArray())
		{
			if (binding as Object != null)
				binding.OnContextChange();
		}
	}
}

public class NguiRootContext : NguiDataContext
{
	public void SetContext(Context c)
	{
		_context = c;
		NotifyBindings();
	}
}

public class NguiItemDataContext : NguiDataContext
{
	int _index;

	public NguiItemsSourceBinding ItemsSource { get; set; }

	public Context PublicContext { get { return _context; } }

	public Context GetPublicContext()
	{
		return _context;
	}

	public virtual void SetContext(Context c)
	{
		_context = c;
		NotifyBindings();
	}

	public void SetIndex(int index)
	{
		_index = index;
	}

	protected virtual void Update()
	{
		if (ItemsSource == null)
			ItemsSource = NguiUtils.GetComponentInParents<NguiItemsSourceBinding>(gameObject);
	}
}

public class NguiListItemTemplate : MonoBehaviour
{
	public GameObject Template;
	public UIDraggableCamera DraggableCamera;

	public virtual GameObject Instantiate(Context itemContext, int index)
	{
		if (Template == null)
			return null;
		GameObject item = (GameObject)Object.Instantiate(Template);
		NguiItemDataContext itemData = item.GetComponent<NguiItemDataContext>();
		if (itemData == null)
			itemData = item.AddComponent<NguiItemDataContext>();
		itemData.SetContext(itemContext);
		itemData.SetIndex(index);
		return item;
	}
}

public static class NguiUtils
{
	public static T GetComponentInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if (component != null)
				return component;
		}
		return null;
	}

	// Each leading dot of a path skips one data context up the hierarchy.
	public static int GetPathDepth(string path)
	{
		int depth = 0;
		while (path != null && depth < path.Length && path[depth] == '.')
			depth++;
		return depth;
	}

	public static string LocalizeFormat(string format)
	{
		return Localization.Get(format, false);
	}
}
