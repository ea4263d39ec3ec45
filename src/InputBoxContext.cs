/*
 * Backs an input dialog. Send cleans the entered message, hands it to OnSend and closes the
 * dialog, and Back closes it either by main-menu navigation or by hiding the box.
 */
using System;
using System.Text.RegularExpressions;
using Assets.Common.Extensions;
using EZData;

public class InputBoxContext : Context
{
    public bool UseMainMenuBack = true;
    public Action<string> OnSend;
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateMessageProperty = new Property<string>();


    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }



    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }


    public Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }



    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }

    private MainMenuController mmController { get { return MainMenuController.Instance; } }

    public void Send()
    {
        if (Message == null)
            Message = string.Empty;
        // \p{Cs} matches each UTF-16 surrogate, so characters outside the Basic Multilingual Plane
        // are dropped whole. For example, two letters followed by an emoji become just the two
        // letters.
        Message = Regex.Replace(Message, @"\p{Cs}", string.Empty);
        OnSend.TryCall(Message);
        Back();
    }

    public void Back()
    {
        if (UseMainMenuBack)
            mmController.Back();
        else
            mmController.ChangeVisibleInputBox(false);
    }
}
