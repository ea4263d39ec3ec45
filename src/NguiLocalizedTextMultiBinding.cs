/*
 * Text binding over several paths that formats their current values into the localized Format
 * string. It sends the result to any listener and to the UIInput and UILabel on the same object.
 * Each path has its own property group, filled in Bind and emptied in Unbind. It also reruns
 * UpdateBinding when the game language changes, subscribing in Start and unsubscribing in
 * OnDestroy through the root context's settings manager.
 */
using System;
using System.Collections.Generic;
using EZData;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

[AddComponentMenu("NGUI/NData/Localized Text Multi Binding")]
[System.Serializable]
public class NguiLocalizedTextMultiBinding : NguiMultiBinding
{
    // Заменяет {n} на значения из всех путей

    private bool _ignoreChanges = false;

    private readonly List<Dictionary<Type, Property>> _propertyGroups = new List<Dictionary<Type, Property>>();

    public string Format = string.Empty;

    private UIInput _UiInputReceiver;
    private UILabel _UiLabelReceiver;

    protected virtual string LocalizedFormat
    {
        get
        {
            return NguiUtils.LocalizeFormat(Format);
        }
    }

    public delegate void OnValueChangeDelegate(string newValue);
    [HideInInspector]
    public event OnValueChangeDelegate OnValueChange;

    public override void Start()
    {
        base.Start();
        // Subscribes only if the root context, settings window and manager all exist at Start;
        // otherwise language changes won't refresh this text.
        if (this.GetRootContext() != null && this.GetRootContext().SettingsWindow != null &&  this.GetRootContext().SettingsWindow.GameSettingsManager != null)
        {
            var manager = this.GetRootContext().SettingsWindow.GameSettingsManager;
            manager.OnLanguageChanged += OnLanguageChanged;
        }
    }

    private void OnLanguageChanged()
    {
        UpdateBinding();
    }

    public void OnDestroy()
    {
        if (this.GetRootContext() != null && this.GetRootContext().SettingsWindow != null && this.GetRootContext().SettingsWindow.GameSettingsManager != null)
        {
            var manager = this.GetRootContext().SettingsWindow.GameSettingsManager;
            manager.OnLanguageChanged -= OnLanguageChanged;
        }
    }
    public override void Awake()
    {
        base.Awake();
        // One group per path, so the group count follows Paths as it stands when Awake runs.
        for (int i = 0; i < Paths.Count; i++)
        {
            _propertyGroups.Add(new Dictionary<Type, Property>());
        }
        _UiInputReceiver = gameObject.GetComponent<UIInput>();
        _UiLabelReceiver = gameObject.GetComponent<UILabel>();
    }

    protected override void Unbind()
    {
        base.Unbind();
        foreach (Dictionary<Type, Property> propertyGroup in _propertyGroups)
        {
            foreach (KeyValuePair<Type, Property> property in propertyGroup)
            {
                property.Value.OnChange -= OnChange;
            }
            propertyGroup.Clear();
        }
    }

    protected override void Bind()
    {
        base.Bind();
        // Bounded by both counts in case Paths changed size after Awake.
        for (int i = 0; i < _propertyGroups.Count && i < Paths.Count; i++)
        {
            FillTextProperties(_propertyGroups[i], Paths[i]);
        }
        foreach (Dictionary<Type, Property> propertyGroup in _propertyGroups)
        {
            foreach (KeyValuePair<Type, Property> property in propertyGroup)
            {
                property.Value.OnChange += OnChange;
            }
        }
    }

    /// <summary>
    /// Values keep path order, so path i fills placeholder {i}; a format "{0}/{1}" with values 3
    /// and 10 gives "3/10".
    /// </summary>
    protected object[] GetRawValues()
    {
        List<object> result = new List<object>();
        foreach (Dictionary<Type, Property> propertyGroup in _propertyGroups)
        {
            result.Add(GetTextValue(propertyGroup));
        }
        return result.ToArray();
    }

    /// <summary>
    /// The format goes through NguiUtils.LocalizeFormat and then Localization.Localize before the
    /// values are inserted.
    /// </summary>
    protected string GetValue()
    {
        return string.Format(Localization.Localize(LocalizedFormat), GetRawValues());
    }

    protected override void OnChange()
    {

        if (_ignoreChanges)
        {
            return;
        }
        // The same text goes first to OnValueChange subscribers, then to the input and the label,
        // either of which may be absent.
        string result = GetValue(); 
        if (OnValueChange != null)
        {
            OnValueChange(result);
        }
        if (_UiInputReceiver != null)
        {
            _UiInputReceiver.value = result;
        }
        if (_UiLabelReceiver != null)
        {
            _UiLabelReceiver.text = result;
        }
    }
}
