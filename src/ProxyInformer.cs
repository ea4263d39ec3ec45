/*
 * Relays NGUI-style event messages to delegates that other code assigns at runtime. Each On*
 * method passes its argument to the matching property and does nothing when that property is null.
 * A listener subscribes by setting a property; assigning again replaces the earlier listener,
 * while += combines them.
 */
using System;
using UnityEngine;

public class ProxyInformer : MonoBehaviour
{
	public Action<bool> Hover
	{
		get;
		set;
	}
	public Action<bool> Press
	{
		get;
		set;
	}
	public Action Click
	{
		get;
		set;
	}
	public Action DoubleClick
	{
		get;
		set;
	}
	public Action<bool> Select
	{
		get;
		set;
	}
	public Action<Vector2> Drag
	{
		get;
		set;
	}
	public Action<GameObject> Drop
	{
		get;
		set;
	}
	public Action<string> Input
	{
		get;
		set;
	}
	public Action<bool> Tooltip
	{
		get;
		set;
	}
	public Action<float> Scroll
	{
		get;
		set;
	}
	public Action<KeyCode> Key
	{
		get;
		set;
	}
	public Action Destroy
	{
		get;
		set;
	}
	public void OnHover(bool isOver)
	{
		if (this.Hover != null)
		{
			this.Hover(isOver);
		}
	}
	public void OnPress(bool isDown)
	{
		if (this.Press != null)
		{
			this.Press(isDown);
		}
	}
	public void OnClick()
	{
		if (this.Click != null)
		{
			this.Click();
		}
	}
	public void OnDoubleClick()
	{
		if (this.DoubleClick != null)
		{
			this.DoubleClick();
		}
	}
	public void OnSelect(bool selected)
	{
		if (this.Select != null)
		{
			this.Select(selected);
		}
	}
	public void OnDrag(Vector2 delta)
	{
		if (this.Drag != null)
		{
			this.Drag(delta);
		}
	}
	public void OnDrop(GameObject drag)
	{
		if (this.Drop != null)
		{
			this.Drop(drag);
		}
	}
	public void OnInput(string text)
	{
		if (this.Input != null)
		{
			this.Input(text);
		}
	}
	public void OnTooltip(bool show)
	{
		if (this.Tooltip != null)
		{
			this.Tooltip(show);
		}
	}
	public void OnScroll(float delta)
	{
		if (this.Scroll != null)
		{
			this.Scroll(delta);
		}
	}
	public void OnKey(KeyCode key)
	{
		if (this.Key != null)
		{
			this.Key(key);
		}
	}
	/// <summary>
	/// Runs when Unity destroys this object. Inside this class the Destroy property hides
	/// UnityEngine.Object.Destroy, so calling the engine method here needs the qualified name.
	/// </summary>
	public void OnDestroy()
	{
		if (this.Destroy != null)
		{
			this.Destroy();
		}
	}
}
