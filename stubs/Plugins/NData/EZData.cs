// Stand-in for the NData plug-in's model classes (namespace EZData): contexts, properties, collections and
// variable contexts that hold values and raise change events; a context finds a property by its dotted path.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EZData
{
	public class Context
	{
		public Property FindProperty(string path, IBinding binding)
		{
			string name;
			Context owner = FindOwner(path, binding, out name);
			return owner == null ? null : GetMember(owner, name + "Property") as Property;
		}

		public Collection FindCollection(string path, IBinding binding)
		{
			string name;
			Context owner = FindOwner(path, binding, out name);
			return owner == null ? null : GetMember(owner, name) as Collection;
		}

		// A command is a public method without parameters on the context the path leads to.
		public Command FindCommand(string path, IBinding binding)
		{
			string name;
			Context owner = FindOwner(path, binding, out name);
			MethodInfo method = owner == null ? null : owner.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
			return method == null ? null : (Command)Delegate.CreateDelegate(typeof(Command), owner, method);
		}

		// Walks "A.B.C" down to the context holding C through the variable contexts A and B; leading dots only
		// choose the data context and are skipped. The binding is told when one of those variables changes.
		Context FindOwner(string path, IBinding binding, out string name)
		{
			string[] parts = (path ?? "").TrimStart('.').Split('.');
			name = parts[parts.Length - 1];
			Context context = this;
			for (int i = 0; i < parts.Length - 1 && context != null; i++)
			{
				VariableContext variable = GetMember(context, parts[i] + "EzVariableContext") as VariableContext;
				if (variable != null && binding != null)
				{
					variable.OnChange -= binding.OnContextChange;
					variable.OnChange += binding.OnContextChange;
				}
				context = variable == null ? null : variable.BaseValue;
			}
			return context;
		}

		static object GetMember(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				PropertyInfo property = type.GetProperty(name, flags);
				if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
					return property.GetValue(target, null);
				FieldInfo field = type.GetField(name, flags);
				if (field != null)
					return field.GetValue(target);
			}
			return null;
		}
	}

	public abstract class Property
	{
		public event NotifyPropertyChanged OnChange;

		internal abstract object BoxedValue { get; }

		protected void RaiseChange()
		{
			if (OnChange != null)
				OnChange();
		}
	}

	public class Property<T> : Property
	{
		T _value;

		public Property()
		{
		}

		public Property(T initialValue)
		{
			_value = initialValue;
		}

		internal override object BoxedValue { get { return _value; } }

		public T GetValue()
		{
			return _value;
		}

		public void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
				return;
			_value = value;
			RaiseChange();
		}
	}

	public abstract class VariableContext
	{
		public event VariableContextChangeDelegate OnChange;

		internal abstract Context BaseValue { get; }

		protected void RaiseChange()
		{
			if (OnChange != null)
				OnChange();
		}
	}

	public class VariableContext<T> : VariableContext where T : Context
	{
		T _value;

		public VariableContext()
		{
		}

		public VariableContext(T initValue)
		{
			_value = initValue;
		}

		internal override Context BaseValue { get { return _value; } }

		public T Value
		{
			get { return _value; }
			set
			{
				if (ReferenceEquals(_value, value))
					return;
				_value = value;
				RaiseChange();
			}
		}
	}

	public abstract class Collection
	{
		public event ItemInsertDelegate OnItemInsert;
		public event ItemRemoveDelegate OnItemRemove;
		public event ItemsClearDelegate OnItemsClear;
		public event SelectionChangeDelegate OnSelectionChange;

		readonly bool _autoSelect;
		int _selectedIndex = -1;

		protected Collection(bool autoSelect)
		{
			_autoSelect = autoSelect;
		}

		public abstract int ItemsCount { get; }

		public abstract Context GetBaseItem(int index);

		public int SelectedIndex { get { return _selectedIndex; } }

		// An index outside the items selects nothing (-1).
		public void SelectItem(int index)
		{
			if (index < 0 || index >= ItemsCount)
				index = -1;
			if (index != _selectedIndex)
				Select(index);
		}

		void Select(int index)
		{
			_selectedIndex = index;
			if (OnSelectionChange != null)
				OnSelectionChange();
		}

		protected void ItemInserted(int position, Context item)
		{
			if (OnItemInsert != null)
				OnItemInsert(position, item);
			if (_selectedIndex >= position)
				_selectedIndex++;
			if (_selectedIndex < 0 && _autoSelect)
				SelectItem(position);
		}

		protected void ItemRemoved(int position)
		{
			if (OnItemRemove != null)
				OnItemRemove(position);
			if (_selectedIndex > position)
				_selectedIndex--;
			else if (_selectedIndex == position)
				Select(_autoSelect && ItemsCount > 0 ? Math.Min(position, ItemsCount - 1) : -1);
		}

		protected void ItemsCleared()
		{
			if (OnItemsClear != null)
				OnItemsClear();
			SelectItem(-1);
		}
	}

	public class Collection<T> : Collection where T : Context
	{
		readonly List<T> _items = new List<T>();

		public Collection() : base(false)
		{
		}

		public Collection(bool autoSelect) : base(autoSelect)
		{
		}

		public int Count { get { return _items.Count; } }

		public override int ItemsCount { get { return _items.Count; } }

		public IEnumerable<T> Items { get { return _items; } }

		public T SelectedItem { get { return GetItem(SelectedIndex); } }

		// Out of range gives null, as callers probe past the end.
		public T GetItem(int index)
		{
			return index < 0 || index >= _items.Count ? null : _items[index];
		}

		public override Context GetBaseItem(int index)
		{
			return GetItem(index);
		}

		public void Add(T item)
		{
			_items.Add(item);
			ItemInserted(_items.Count - 1, item);
		}

		public void Remove(T item)
		{
			Remove(_items.IndexOf(item));
		}

		public void Remove(int index)
		{
			if (index < 0 || index >= _items.Count)
				return;
			_items.RemoveAt(index);
			ItemRemoved(index);
		}

		public void Clear()
		{
			_items.Clear();
			ItemsCleared();
		}
	}
}
