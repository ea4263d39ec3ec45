/*
 * Sprite binding that reads the value at Path as text, parses it as an integer and shows the
 * sprite at that index in sprites on the UI2DSprite of the same object. Bind subscribes to each
 * property found for the path, and Unbind removes the same handlers.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/2D Sprite Binding")]
[System.Serializable]
public class Ngui2DSpriteBinding : NguiBinding
{

    protected UI2DSprite _Ui2DSpriteReceiver;
    public Sprite[] sprites;

    private readonly Dictionary<System.Type, Property> _properties = new Dictionary<System.Type, Property>();

    public override void Awake()
    {
        base.Awake();
        _Ui2DSpriteReceiver = gameObject.GetComponent<UI2DSprite>();
    }

    protected override void Unbind()
    {
        base.Unbind();
        foreach (KeyValuePair<System.Type, Property> property in _properties)
        {
            property.Value.OnChange -= OnChange;
        }
        _properties.Clear();
    }

    protected override void Bind()
    {
        base.Bind();
        FillTextProperties(_properties, Path);
        foreach (KeyValuePair<System.Type, Property> property in _properties)
        {
            property.Value.OnChange += OnChange;
        }
    }

    protected virtual object GetRawValue()
    {
        return GetTextValue(_properties);
    }

    protected virtual string GetValue()
    {
        string variable = GetRawValue().ToString();
        return variable;
    }

    protected override void OnChange()
    {
        base.OnChange();
        string textValue = GetValue();
        ApplyNewValue(textValue);
    }

    /// <summary>
    /// Text that is not an integer, or a missing UI2DSprite, leaves the sprite unchanged; a parsed
    /// value must be a valid index into sprites.
    /// </summary>
    protected virtual void ApplyNewValue(string newValue)
    {
        int index;
        if (_Ui2DSpriteReceiver != null &&  int.TryParse(newValue,out index))
        {
            _Ui2DSpriteReceiver.sprite2D = sprites[index];
        }
    }
}
