/*
 * Single-button prompt. Show fills the title, description and button label, stores one callback
 * and activates the object. Confirming hides the prompt and then runs the callback. Start wires
 * the button and caches the labels once, behind the started flag, so Show can force that setup
 * before Unity runs Start.
 */
using System;
using Assets.Common.Extensions;
using UnityEngine;

public class ReconnectPrompt : MonoBehaviour {

    private Action confirmed;
    private UILabel titleLabel;
    private UILabel descLabel;
    private UILabel btnConfirmLabel;
    private bool started;

    protected MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    void Start()
    {
        if (!this.started)
        {
            this.started = true;
            transform.Find("ButtonConfirm").gameObject.AddComponent<ProxyInformer>().Click = this.OnConfirmed;
            titleLabel = transform.Find("Title").GetComponent<UILabel>();
            descLabel = transform.Find("Desc").GetComponent<UILabel>();
            btnConfirmLabel = transform.Find("ButtonConfirm/Label").GetComponent<UILabel>();
        }
    }

    public void Show(string title, string desc, string btnConfirm, Action onConfirm)
    {
        // The labels are cached only by Start, so it must run before they are written. On later
        // calls the started flag makes it a no-op.
        Start();

        titleLabel.text = title;
        descLabel.text = desc;
        btnConfirmLabel.text = btnConfirm;

        confirmed = onConfirm;

        this.gameObject.SetActive(true);

    }

    public void Hide()
    {
        this.gameObject.SetActive(false);

        // Back is tied to Hide here, so any caller of Hide also steps the main menu back.
        mmController.Back();
    }

    private void OnConfirmed()
    {
        // Hide runs first, so the prompt is already inactive and the menu already stepped back
        // when the stored action executes.
        Hide();
        confirmed.TryCall();

    }
}
