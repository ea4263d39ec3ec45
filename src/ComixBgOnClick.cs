/*
 * Forwards a click on the comic background to the tutorial controller's TryNextStep, once Start
 * has injected the controller.
 */
using IoC;
using ru.albevex.orbix.tutorial;
using UnityEngine;

public class ComixBgOnClick : MonoBehaviour
{
    [Inject]
    public ITutorialController TutorialController { protected get; set; }

    void Start()
    {
        MonoInjection.Inject(this);
    }

    public void OnClick()
    {
        TutorialController.TryNextStep();
    }
}
