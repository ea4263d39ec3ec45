// Stand-in for the NData plug-in's NGUI bindings: each binding finds its data context up the hierarchy when
// it starts, reads the property at its Path and copies the value to its widget on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using EZData;
using UnityEngine;

public abstract class NguiBaseBinding : MonoBehaviour, IBinding
{
	public bool isAwake { get; private set; }

	public virtual IList<string> ReferencedPaths { get { return new string[0]; } }

	public virtual void Awake()
	{
		isAwake = true;
	}

	public virtual void Start()
	{
		UpdateBinding();
	}

	protected virtual void OnDestroy()
	{
		Unbind();
	}

	public void OnContextChange()
	{
		UpdateBinding();
	}

	public virtual void UpdateBinding()
	{
		Unbind();
		Bind();
		OnChange();
	}

	protected virtual void Bind()
	{
	}

	protected virtual void Unbind()
	{
	}

	protected virtual void OnChange()
	{
	}

	protected NguiDataContext GetContext(string path)
	{
		int depth = NguiUtils.GetPathDepth(path);
		for (Transform t = transform; t != null; t = t.parent)
		{
			NguiDataContext context = t.GetComponent<NguiDataContext>();
			if (context != null && depth-- == 0)
				return context;
		}
		return null;
	}

	protected void FillTextProperties(Dictionary<Type, Property> properties, string path)
	{
		NguiDataContext context = GetContext(path);
		Property property = context == null ? null : context.FindProperty(path, this);
		if (property != null)
			properties[property.GetType()] = property;
	}

	protected object GetTextValue(Dictionary<Type, Property> properties)
	{
		foreach (Property property in properties.Values)
			return property.BoxedValue;
		return "";
	}
}

public class NguiBinding : NguiBaseBinding
{
	public string Path = "";

	public override IList<string> ReferencedPaths { get { return new[] { Path }; } }
}

public class NguiMultiBinding : NguiBaseBinding
{
	public List<string> Paths = new List<string>();

	public override IList<string> ReferencedPaths { get { return Paths; } }
}

// Binds to every property found at Path and hands the new value on to ApplyNewValue.
public abstract class NguiPropertyBinding : NguiBinding
{
	protected readonly Dictionary<Type, Property> _properties = new Dictionary<Type, Property>();

	protected override void Bind()
	{
		base.Bind();
		FillTextProperties(_properties, Path);
		foreach (Property property in _properties.Values)
			property.OnChange += OnChange;
	}

	protected override void Unbind()
	{
		base.Unbind();
		foreach (Property property in _properties.Values)
			property.OnChange -= OnChange;
		_properties.Clear();
	}
}

public class NguiTextBinding : NguiPropertyBinding
{
	public string Format = "{0}";

	public delegate void OnValueChangeDelegate(string newValue);
	public event OnValueChangeDelegate OnValueChange;

	UILabel _label;
	UIInput _input;

	public override void Awake()
	{
		base.Awake();
		_label = GetComponent<UILabel>();
		_input = GetComponent<UIInput>();
	}

	protected override void OnChange()
	{
		base.OnChange();
		string value = string.Format(Format, GetTextValue(_properties));
		if (OnValueChange != null)
			OnValueChange(value);
		ApplyNewValue(value);
	}

	protected virtual void ApplyNewValue(string newValue)
	{
		if (_label != null)
			_label.text = newValue;
		if (_input != null)
			_input.value = newValue;
	}
}

public abstract class NguiBooleanBinding : NguiPropertyBinding
{
	protected override void OnChange()
	{
		base.OnChange();
		object value = GetTextValue(_properties);
		if (value is bool)
			ApplyNewValue((bool)value);
		else if (value is string)
			ApplyNewValue((string)value != "");
		else if (value is IConvertible)
			ApplyNewValue(Convert.ToDouble(value) != 0);
		else
			ApplyNewValue(value != null);
	}

	protected abstract void ApplyNewValue(bool newValue);
}

public abstract class NguiNumericBinding : NguiPropertyBinding
{
	protected override void OnChange()
	{
		base.OnChange();
		object value = GetTextValue(_properties);
		double number;
		if (value is string)
		{
			if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				ApplyNewValue(number);
		}
		else if (value is IConvertible)
			ApplyNewValue(Convert.ToDouble(value));
	}

	protected abstract void ApplyNewValue(double val);
}

public class NguiSpriteBinding : NguiPropertyBinding
{
	public bool makePixelPerfect;

	protected UISprite _UiSpriteReceiver;

	public override void Awake()
	{
		base.Awake();
		_UiSpriteReceiver = GetComponent<UISprite>();
	}

	protected override void OnChange()
	{
		base.OnChange();
		if (_UiSpriteReceiver == null)
			return;
		_UiSpriteReceiver.spriteName = Convert.ToString(GetTextValue(_properties));
		if (makePixelPerfect)
			_UiSpriteReceiver.MakePixelPerfect();
	}
}

// Shows or hides the widgets below it while the object itself stays active.
public class NguiVisibilityBinding : NguiBooleanBinding, IVisibilityBinding
{
	readonly NguiVisibilityControl _nvc = new NguiVisibilityControl();

	public bool Visible { get { return _nvc.Visible; } }

	public bool ObjectVisible { get { return _nvc.ObjectVisible; } }

	public bool ComponentVisible { get { return _nvc.ComponentVisible; } }

	public void InvalidateParent()
	{
		_nvc.InvalidateParent();
	}

	public override void Awake()
	{
		base.Awake();
		_nvc.Awake(gameObject);
	}

	protected virtual void Update()
	{
	}

	protected override void ApplyNewValue(bool newValue)
	{
		_nvc.ApplyNewValue(newValue);
	}
}

public class NguiVisibilityControl
{
	GameObject _gameObject;
	bool _componentVisible = true;

	public bool ComponentVisible { get { return _componentVisible; } }

	public bool ObjectVisible { get { return _gameObject == null || Shown(_gameObject.transform.parent); } }

	public bool Visible { get { return ComponentVisible && ObjectVisible; } }

	public void Awake(GameObject gameObject)
	{
		_gameObject = gameObject;
	}

	// Nothing is cached about the parents: ObjectVisible asks them each time.
	public void InvalidateParent()
	{
	}

	public void ApplyNewValue(bool newValue)
	{
		_componentVisible = newValue;
		if (_gameObject == null)
			return;
		foreach (UIWidget widget in _gameObject.GetComponentsInChildren<UIWidget>(true))
			widget.enabled = Shown(widget.transform);
	}

	static bool Shown(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			foreach (MonoBehaviour behaviour in t.GetComponents<MonoBehaviour>())
			{
				IVisibilityBinding visibility = behaviour as IVisibilityBinding;
				if (visibility != null && !visibility.ComponentVisible)
					return false;
			}
		}
		return true;
	}
}

// Makes one item object per collection item from the NguiListItemTemplate beside it.
public class NguiItemsSourceBinding : NguiBinding
{
	protected Collection _collection;
	protected NguiListItemTemplate _itemTemplate;
	protected bool _dirty;
	protected bool _updated;

	readonly List<GameObject> _items = new List<GameObject>();

	public override void Awake()
	{
		base.Awake();
		if (_itemTemplate == null)
			_itemTemplate = GetComponent<NguiListItemTemplate>();
	}

	public override void Start()
	{
		if (!_updated)
			UpdateBinding();
	}

	public override void UpdateBinding()
	{
		UpdateMasterPath();
		base.UpdateBinding();
		_updated = true;
	}

	// Paths are always taken relative to the nearest data context, so there is no master path to refresh.
	public void UpdateMasterPath()
	{
	}

	protected void BaseBind()
	{
		base.Bind();
	}

	protected void BaseUnbind()
	{
		base.Unbind();
	}

	protected override void Bind()
	{
		base.Bind();
		NguiDataContext context = GetContext(Path);
		_collection = context == null ? null : context.FindCollection(Path, this);
		if (_collection == null)
			return;
		_collection.OnItemInsert += OnItemInsert;
		_collection.OnItemRemove += OnItemRemove;
		_collection.OnItemsClear += OnItemsClear;
		_collection.OnSelectionChange += OnCollectionSelectionChange;
		for (int i = 0; i < _collection.ItemsCount; i++)
			OnItemInsert(i, _collection.GetBaseItem(i));
		OnCollectionSelectionChange();
	}

	protected override void Unbind()
	{
		base.Unbind();
		if (_collection == null)
			return;
		_collection.OnItemInsert -= OnItemInsert;
		_collection.OnItemRemove -= OnItemRemove;
		_collection.OnItemsClear -= OnItemsClear;
		_collection.OnSelectionChange -= OnCollectionSelectionChange;
		_collection = null;
		OnItemsClear();
	}

	protected virtual void OnItemInsert(int position, Context item)
	{
		GameObject go = _itemTemplate == null ? null : _itemTemplate.Instantiate(item, position);
		if (go == null)
			return;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		position = Math.Min(position, _items.Count);
		_items.Insert(position, go);
		Renumber(position);
	}

	protected virtual void OnItemRemove(int position)
	{
		if (position < 0 || position >= _items.Count)
			return;
		Destroy(_items[position]);
		_items.RemoveAt(position);
		Renumber(position);
	}

	protected virtual void OnItemsClear()
	{
		foreach (GameObject go in _items)
			Destroy(go);
		_items.Clear();
		_dirty = true;
	}

	// The selection is kept by the collection itself; the item objects show nothing of it.
	protected void OnCollectionSelectionChange()
	{
	}

	void Renumber(int from)
	{
		for (int i = from; i < _items.Count; i++)
		{
			NguiItemDataContext itemData = _items[i].GetComponent<NguiItemDataContext>();
			if (itemData != null)
				itemData.SetIndex(i);
		}
		_dirty = true;
	}
}

public class NguiCommandBinding : NguiBinding
{
	protected EZData.Command _command;

	protected override void Bind()
	{
		base.Bind();
		NguiDataContext context = GetContext(Path);
		_command = context == null ? null : context.FindCommand(Path, this);
	}

	protected override void Unbind()
	{
		base.Unbind();
		_command = null;
	}
}

public class NguiOnClickBinding : NguiCommandBinding
{
	void OnClick()
	{
		if (_command != null)
			_command();
	}
}
