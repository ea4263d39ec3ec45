/*
 * Switches the label's bitmap font between an English and a Russian font, following the language
 * of the FlagContext held by the parent's data context. The check runs at start and on every bound
 * text change.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetFontByText : MonoBehaviour
{
	public UIFont englishFont;

	public UIFont russianFont;

    private Dictionary<string, UIFont> languages = new Dictionary<string, UIFont>();

	void Start()
	{
		languages.Add("English", englishFont);
		languages.Add("Russian", russianFont);
		NguiTextBinding binding = GetComponent<NguiTextBinding>();
		binding.OnValueChange += TextBindingOnOnValueChange;	
		TextBindingOnOnValueChange(GetComponent<UILabel>().text);
	}

    private void TextBindingOnOnValueChange(string newValue)
    {
        // The new text itself is ignored; an unknown language, or a context that is not a
        // FlagContext, leaves the font unchanged.
        var context = transform.parent.GetComponent<NguiItemDataContext>().PublicContext as FlagContext;
        if (context != null)
        {
            var label = GetComponent<UILabel>();
            if (languages.ContainsKey(context.languageInternalName))
            {
                label.bitmapFont = languages[context.languageInternalName];
            }
        }
    }
}
