/*
 * Shows a two-page tutorial popup and keeps a PvP battle paused while it is open. Enabling the
 * popup resets it to page one and pauses the battle. Each click moves to page two, then closes the
 * window and resumes the battle, sending a tag each time. Injection happens in Start, which runs
 * after OnEnable, so OnInject repeats the pause.
 */
using ru.albevex.orbix.network.Soket;
using UnityEngine;

public class WindowTutorialInformer : MonoBehaviour, IoC.IInitialize
{
    [IoC.Inject]
    public IPvpConnectionController PvpConnectionController { private get; set; }
    [IoC.Inject]
    public ITagManager TagManager { private get; set; }

    public GameObject win1;
    public GameObject win2;

    private void Start()
    {
        MonoInjection.Inject(this);
    }

    private void OnEnable()
    {
        // On the first activation this runs before Start has injected anything, so the controller
        // can still be null here.
        if (PvpConnectionController != null)
        {
            PvpConnectionController.PauseBattle();
        }
        win1.SetActive(true);
        win2.SetActive(false);
    }

    private void Next()
    {
        if (win1.activeInHierarchy)
        {
            win2.SetActive(true);
            win1.SetActive(false);
            TagManager.SendTag("WindowTutorialInformer CLICK1");
        }
        else if (win2.activeInHierarchy)
        {
            MainMenuController.Instance.Back();
            PvpConnectionController.ResumeBattle();
            TagManager.SendTag("WindowTutorialInformer CLICK2");
        }
    }

    private void OnClick()
    {
        Next();
    }

    public void OnInject()
    {
        // Pause only if the window is currently showing.
        if (gameObject.activeInHierarchy)
        {
            if (PvpConnectionController != null)
            {
                PvpConnectionController.PauseBattle();
            }
        }
    }
}
