/*
 * One selectable clan icon in the creation form's symbol list; picking it copies its icon name
 * into the window's create form and returns to the previous page.
 */
using System;
using ru.albevex.orbix.unils.extensions;

// Управление пунктом создания клана
// Иконка элемент
public class ClanCreateFormSymbolContext : EZData.Context
{

    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<global::System.String>();
    public EZData.Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public string Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value); 
        }
    }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    public ClanCreateFormSymbolContext()
    {
    }

    //Выбрать иконку
    public void SelectIcon()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        // Writes into the form held by ClanWindow rather than a stored reference, so it targets
        // whichever create form the window currently has.
        this.GetRootContext().ClanWindow.CreateForm.Icon = Icon;
        this.GetRootContext().ClanWindow.Back();
    }

}
