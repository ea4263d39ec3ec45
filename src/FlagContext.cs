/*
 * Bindable language flag entry that holds its sprite and display name. When chosen, it makes
 * itself the settings window's current language and switches the game language.
 */
using EZData;
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;

public class FlagContext : Context
{
    public string languageInternalName;

    private readonly Property<string> _privateSpriteNameProperty = new Property<string>();
    private readonly Property<string> _privateLanguageNameProperty = new Property<string>();


    /// <summary>
    /// Set by the injection container. ChooseFlag needs it set before it runs.
    /// </summary>
    [Inject]
    public IGameSettingsManager GameSettingsManager { get; set; }

    public Property<string> SpriteNameProperty
    {
        get { return _privateSpriteNameProperty; }
    }
    public string SpriteName
    {
        get { return SpriteNameProperty.GetValue(); }
        set { SpriteNameProperty.SetValue(value); }
    }


    public Property<string> LanguageNameProperty
    {
        get { return _privateLanguageNameProperty; }
    }



    public string LanguageName
    {
        get { return LanguageNameProperty.GetValue(); }
        set { LanguageNameProperty.SetValue(value); }
    }


    public void ChooseFlag()
    {
        this.GetRootContext().SettingsWindow.CurrentLanguage = this;
        this.GetRootContext().SettingsWindow.CurrentPageId = 0;
        // languageInternalName is matched case-insensitively against the LanguageType names. A
        // name that matches none makes Enum.Parse throw, after the settings window state above has
        // already changed.
        GameSettingsManager.ChangeLanguage((LanguageType)System.Enum.Parse(typeof(LanguageType), languageInternalName, true), true);
    }
}
