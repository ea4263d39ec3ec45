/*
 * Slides an NGUI chat panel between a closed and an open x position. The button click, a finger
 * drag and screen resizes all drive it. Show and Hide start position tweens, and callbacks on
 * those tweens settle the state through ActivateChat or DeactivateChat. The isShowAnim flag blocks
 * overlapping tweens. On release, OnPress either toggles the panel or snaps it back, depending on
 * press time and drag distance. The ends are rebuilt from the closed spot whenever the screen size
 * changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IoC;
using ru.albevex.orbix.unils;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.settings;

public class ChatSwitcher : MonoBehaviour
{
    public ChatScroll ClanScroll;
    public ChatScroll GlobalScroll;
    public System.Collections.Generic.List<UIInput> Inputs;
    public UIWidget bg;
    public GameObject Chat;
    public UISprite btnSprite;
    public bool isShow = false;
    bool isShowAnim;
    public GameObject Tabs;
    TweenPosition tp;
    public Camera UiCamera;
    public UIPanel scrollPanel;
    UICamera cam;
    public float closePos;
    public float openPos;
    float animTime = 0.3f;
    public bool rightAligin = true;

    /// <summary>
    /// Filled by MonoInjection.Inject at the start of Start; OnClick needs it.
    /// </summary>
    [Inject]
    public ISoundManager SoundManager { private get; set; }

    private MainMenuController mmController
    {
        get
        {
            return MainMenuController.Instance;
        }
    }

    public void Start()
    {
        MonoInjection.Inject(this);
        UiCamera = NguiUtils.GetComponentInParents<Camera>(this.gameObject);
        openPos = 0f;
        // The closed end is the starting position; the open end is temporary until ScreenSizeChanged recomputes it.
        closePos = Chat.transform.localPosition.x;
        Hide();
        UICamera.onScreenResize += ScreenSizeChanged;
        // Runs once right away, so openPos becomes one bg.width from closePos instead of 0 and the
        // Hide tween started above is cancelled.
        ScreenSizeChanged();
        this.GetRootContext().Chat.OnChangePage += OnChangePage;
    }

    /// <summary>
    /// onScreenResize is static, so the handler is removed to stop it firing on this destroyed
    /// object.
    /// </summary>
    void OnDestroy()
    {
        UICamera.onScreenResize -= ScreenSizeChanged;
        if (this.GetRootContext() != null)
        {
            this.GetRootContext().Chat.OnChangePage -= OnChangePage;
        }
    }

    /// <summary>
    /// Clears every input field and refreshes its label, so text typed on one page does not carry
    /// to another.
    /// </summary>
    private void OnChangePage()
    {
        foreach (var inp in Inputs)
        {
            inp.value = string.Empty;
            inp.Update();
            inp.UpdateLabel();
        }
    }

    /// <summary>
    /// Only the scroll matching the current page type is initialised; other page types initialise
    /// neither.
    /// </summary>
    private void OnEnableScroll()
    {
        if (this.GetRootContext() != null && this.GetRootContext().Chat != null)
        {
            if (this.GetRootContext().Chat.CurrentPage.Type == ChatPageContext.PageType.clan)
            {
                ClanScroll.Init();
            }
            if (this.GetRootContext().Chat.CurrentPage.Type == ChatPageContext.PageType.global)
            {
                GlobalScroll.Init();
            }
        }
    }

    /// <summary>
    /// A press held this long or shorter, in seconds summed in Update, counts as a click rather
    /// than a drag.
    /// </summary>
    float OnClickDeltaTime = 0.1f;
    float deltaTime;

    public void Show() //показать чатик
    {
        MainMenuController.Instance.HidePopUpInfo();
        mmController.SetVisibleTopRight(false);
        // Ignored while a tween is running, since isShowAnim is set until a finish callback or
        // OnPress clears it.
        if (!isShowAnim)
        {
            Tabs.SetActive(true);
            OnEnableScroll();

            isShowAnim = true;
            // Duration shrinks by the distance already dragged. With width 300 and dragdelta 100,
            // the factor is 200/300 and the duration is 0.2 s. Lerp clamps the factor to 0..1.
            float animTime = Mathf.Lerp(0, this.animTime, (bg.width - dragdelta) / bg.width);
            tp = TweenPosition.Begin(Chat, animTime, new Vector3(openPos, Chat.transform.localPosition.y, Chat.transform.localPosition.z));
            dragdelta = 0;
            // Clear the tween's existing finish callbacks before adding this one, so only this
            // callback runs when the move ends.
            tp.onFinished.Clear();
            tp.onFinished.Add(new EventDelegate(() =>
            {
                ActivateChat();
                openPos = Chat.transform.localPosition.x;
                deltaTime = 0f;
            }));
            tp.enabled = true;

            // Moves under 0.1 s make the list appear at once; otherwise it fades in over the move
            // time plus 0.2 s, e.g. 0.3 gives 0.5.
            float time = animTime < 0.1f ? 0f : animTime + 0.2f;
            var ta = TweenAlpha.Begin(scrollPanel.gameObject, time, 0, 0);
            ta.from = 0;
            ta.to = 1;
            ta.enabled = true;
        }
    }

    /// <summary>
    /// Scaled offset added by OnDrag since the last tween or resize; it is reset whenever a tween
    /// starts.
    /// </summary>
    private float dragdelta;
    public void Hide() //спрятать чатик
    {
        if (!isShowAnim)
        {
            mmController.HidePopUpInWindow();
            isShowAnim = true;

            // Dragging toward the closed end makes dragdelta negative. Width 300 and −150 give a
            // factor of 0.5, so the duration is 0.15 s.
            float animTime = Mathf.Lerp(0, this.animTime, (bg.width + dragdelta) / bg.width);

            tp = TweenPosition.Begin(Chat, animTime, new Vector3(closePos, Chat.transform.localPosition.y, Chat.transform.localPosition.z));
            dragdelta = 0;
            tp.onFinished.Clear();
            tp.onFinished.Add(new EventDelegate(() =>
            {
                DeactivateChat();
                closePos = Chat.transform.localPosition.x;
                deltaTime = 0f;
            }));
            tp.enabled = true;
        }
    }

    /// <summary>
    /// Snaps the panel to its closed spot without animation and rebuilds both ends from there.
    /// </summary>
    void ScreenSizeChanged()
    {
        // The running tween is stopped first so it cannot keep moving the panel after the snap.
        if (tp != null)
        {
            tp.enabled = false;
        }
        Chat.transform.localPosition = new Vector3(closePos, Chat.transform.localPosition.y, Chat.transform.localPosition.z);
        dragdelta = 0;
        DeactivateChat();
        closePos = Chat.transform.localPosition.x;
        // With closePos −400 and width 300, a right-aligned panel opens at −100 and a left-aligned
        // one at −700.
        openPos = closePos + (rightAligin ? 1 : -1) * bg.width;
    }

    /// <summary>
    /// Destroying the tween ends the animating state; NGUI's Begin adds a new one next time.
    /// </summary>
    void ActivateChat()
    {
        if (tp != null)
        {
            Destroy(tp);
        }
        isShowAnim = false;
        isShow = true;
        btnSprite.spriteName = "chat_bm_active";
    }

    void DeactivateChat()
    {
        if (tp != null)
        {
            Destroy(tp);
        }
        isShowAnim = false;
        isShow = false;
        btnSprite.spriteName = "chat_bm_inactive";
        Tabs.SetActive(false);
        mmController.HidePopUpInWindow();
        mmController.SetVisibleTopRight(true);
    }

    public void OnClick()
    {
        // The clan unread counter is reset on any click while the clan page is current, whether
        // opening or closing.
        this.GetRootContext().HideAllResourceDetails();
        if(this.GetRootContext().Chat.CurrentPage.Type == ChatPageContext.PageType.clan)
        {
            this.GetRootContext().Chat.CountClanNewMgs = 0;
        }
        if (isShow)
        {
            Hide();
            SoundManager.PlayOnce(SoundTrigger.Chat_Close, true);
        }
        else
        {
            Show();
            SoundManager.PlayOnce(SoundTrigger.Chat_Open, true);
        }
    }

    /// <summary>
    /// Moves the panel only while the new x stays strictly between the two ends. When the panel is
    /// hidden, the second and fourth cases cover either order of ends.
    /// </summary>
    public void OnDrag(Vector2 delta)
    { 
        if ((rightAligin && isShow && Chat.transform.localPosition.x + delta.x > closePos && Chat.transform.localPosition.x + delta.x < openPos) 
            || (!isShow && Chat.transform.localPosition.x + delta.x < openPos && Chat.transform.localPosition.x + delta.x > closePos)
            || (!rightAligin && isShow && Chat.transform.localPosition.x + delta.x < closePos && Chat.transform.localPosition.x + delta.x > openPos) 
            || (!isShow && Chat.transform.localPosition.x + delta.x > openPos && Chat.transform.localPosition.x + delta.x < closePos ) )
        {            
            // The raw delta is scaled by the UI root's pixel adjustment, both for the move and for
            // dragdelta.
            dragdelta += delta.x * UIRoot.GetPixelSizeAdjustment(gameObject);
            Chat.transform.localPosition = new Vector3(Chat.transform.localPosition.x + delta.x * UIRoot.GetPixelSizeAdjustment(gameObject), Chat.transform.localPosition.y, Chat.transform.localPosition.z);
            if (!isShow)
            {
                Tabs.SetActive(true);
            }
        }
    }

    private bool _isDown;

    void Update()
    {

        if (_isDown)
        {
            deltaTime += RealTime.deltaTime;
        }

        // Return sends the message only while the panel is open.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            if (isShow)
                this.GetRootContext().Chat.SendMsg();
        }
    }

    /// <summary>
    /// Release logic: a short press is a click; a longer one commits or reverts the drag.
    /// </summary>
    void OnPress(bool isDown)
    {
       mmController.SetVisibleTopRight(false);
        _isDown = isDown;
        if (!_isDown)
        {
            if (deltaTime <= this.OnClickDeltaTime)
            {
                this.OnClick();
                deltaTime = 0f;
                return;
            }
            else
            {
                deltaTime = 0f;
            }
        }

        // Reached only after a press longer than the click limit. With width 300, a drag of 100 or
        // more toggles the panel.
        if (!isDown)
        {
            if (Math.Abs(dragdelta) >= bg.width / 3 )
            {
                // Clearing the flag keeps Show or Hide from ignoring the toggle. They then tween
                // from the dragged spot with a shortened duration.
                isShowAnim = false;
                OnClick();
            }
            else
            {
                isShowAnim = false;
                goBack();
                mmController.SetVisibleTopRight(!isShow);
            }
        }
    }

    /// <summary>
    /// Tweens back by −dragdelta to where the drag began. Dragging 60 of 300 takes 0.2 × 0.3 = 0.06
    /// s. The callback leaves isShow unchanged and only resyncs the tabs and the top-right area.
    /// </summary>
    void goBack()
    {
        float animTime = Mathf.Lerp(0, this.animTime, Mathf.Abs(dragdelta) / bg.width);
        tp = TweenPosition.Begin(Chat, animTime, new Vector3(Chat.transform.localPosition.x - dragdelta, Chat.transform.localPosition.y, Chat.transform.localPosition.z));
        dragdelta = 0;
        tp.onFinished.Clear();
        tp.onFinished.Add(new EventDelegate(() =>
        {
            if (!isShowAnim)
            {
                Tabs.SetActive(isShow);
            }
            mmController.SetVisibleTopRight(!isShow);
            deltaTime = 0f;
        }));
    }
}
