/*
 * Sends the menu back one step on click, except when the component is disabled or the current
 * state is Treasures. SoundManager is injected in Start.
 */
using UnityEngine;
using IoC;

public class BackDialogBtn : MonoBehaviour
{
    [Inject]
    public ISoundManager SoundManager { private get; set; }

    void Start()
    {
        MonoInjection.Inject(this);
    }

    protected MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    public virtual void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        if (mmController.CurrentState != MainMenuState.Treasures)
        {
            mmController.Back();
        }
    }
}
