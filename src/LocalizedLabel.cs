/*
 * Fills the attached UILabel with the localized text for a key. Parameters can be formatted into
 * the text.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LocalizedLabel : MonoBehaviour {

    public string key;

    UILabel label;

    public void UpdateString(object[] parameters = null)
    {
        if (enabled == false) return;
        var source = Localization.Localize(key);
        if (parameters != null)
        {
            // Parameters fill the {0}, {1} placeholders of the localized string.
            label.text = string.Format(source, parameters);
        }
        else
        {
            label.text = source;
        }
    }

    void Start()
    {
        label = GetComponent<UILabel>();
        var source = Localization.Localize(key);

        // If the lookup just echoes the key, the component turns itself off, so later UpdateString
        // calls return early.
        if (source == key)
        {
            enabled = false;
            return;
        }

        UpdateString();
    }
}
