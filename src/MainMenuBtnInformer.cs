/*
 * Handles a click on a main-menu button by playing a tap sound and then either moving the shared
 * MainMenuController to NewState or going back. Dependencies are injected in Start, and an active
 * tutorial can block forward transitions with a red localized message.
 */
using ru.albevex.orbix.tutorial;
using UnityEngine;

public class MainMenuBtnInformer : MonoBehaviour
{
    protected UISprite sprite;

    [IoC.Inject]
    public ISoundManager SoundManager { private get; set; }
    [IoC.Inject]
    public ITutorialController TutorialController { private get; set; }

    public bool IsNext;

    public MainMenuState NewState;

    public bool IsHideOld = true;

    private void Start()
    {
        MonoInjection.Inject(this);
        this.sprite = this.GetComponent<UISprite>();
    }

    protected MainMenuController mmController
    {
        get
        {
            return MainMenuController.Instance;
        }
    }

    protected void OnClick()
    {
        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1, true);

        // Clicks do nothing when no controller instance exists or the menu is already in NewState,
        // including for back buttons.
        if(mmController != null && mmController.CurrentState != this.NewState)
        {
            if(IsNext)
            {
                // A forward move is refused only while a tutorial is active and its current state
                // disallows NewState.
                if(TutorialController != null && TutorialController.IsActive
                    && TutorialController.GetCurrentState() != null && !TutorialController.GetCurrentState().IsAllowTransitionMenu(this.NewState))
                {
                    this.mmController.ShowMessageRed(Localization.Get("NoInTutorial",true));
                    return;
                }

                // The chat switcher is hidden only after a forward change has gone through.
                mmController.ChangeState(this.NewState, true,this.IsHideOld);
                if(mmController.ChatSwitcher!=null)
                    mmController.ChatSwitcher.Hide();
            }
            else
            {
                mmController.Back();
            }
        }

    }
}
