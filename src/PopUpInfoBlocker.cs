/*
 * Hides the main menu's popup info whenever input begins a click, a zoom or a swipe. Start
 * triggers injection, and after injection OnInject gets the selection, zoom and rotation adapters
 * from the input manager and subscribes a handler to each. OnDestroy unsubscribes from every
 * adapter that was obtained. Each handler does nothing while this component is disabled or when no
 * MainMenuController instance exists.
 */
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using UnityEngine;

public class PopUpInfoBlocker : MonoBehaviour, IoC.IInitialize
{
    private SelectionAdapter selectionAdapter;
    private ZoomAdapter zoomAdapter;
    private RotationAdapter rotationAdapter;

    [IoC.Inject]
    public IInputManager InputManager { private get; set; }

    private void Start()
    {
        MonoInjection.Inject(this);
    }

    /// <summary>
    /// Runs after injection completes, which Start starts, so the subscriptions exist only once the
    /// object has started.
    /// </summary>
    public void OnInject()
    {
        this.selectionAdapter = this.InputManager.GetAdapter<SelectionAdapter>();
        this.selectionAdapter.OnClickBegin += this.OnClick;

        this.zoomAdapter = this.InputManager.GetAdapter<ZoomAdapter>();
        this.zoomAdapter.OnZoom += this.OnZoomBegin;

        this.rotationAdapter = this.InputManager.GetAdapter<RotationAdapter>();
        this.rotationAdapter.OnSwipe += this.OnSwipeBegin;
    }

    private void OnDestroy()
    {
        // Adapter fields stay null if the object is destroyed before OnInject, so each unsubscribe
        // is guarded.
        if (this.selectionAdapter != null)
        {
            this.selectionAdapter.OnClickBegin -= this.OnClick;
        }

        if (this.zoomAdapter != null)
        {
            this.zoomAdapter.OnZoom -= this.OnZoomBegin;
        }

        if (this.rotationAdapter != null)
        {
            this.rotationAdapter.OnSwipe -= this.OnSwipeBegin;
        }
    }

    private void OnSwipeBegin(Vector2 vector2)
    {
        // Disabling the component stops the hiding without dropping the subscriptions.
        if (enabled && MainMenuController.Instance != null)
        {
            MainMenuController.Instance.HidePopUpInfo();
        }
    }

    private void OnClick(Vector2 vector2)
    {
        if (enabled && MainMenuController.Instance != null)
        {
            MainMenuController.Instance.HidePopUpInfo();
        }
    }

    private void OnZoomBegin(Vector2 vector2)
    {
        if (enabled && MainMenuController.Instance != null)
        {
            MainMenuController.Instance.HidePopUpInfo();
        }
    }
}
