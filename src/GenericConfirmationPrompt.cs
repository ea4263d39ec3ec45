/*
 * Modal two-choice prompt. Show fills the title, description and both button labels, stores the
 * two callbacks and activates the object. The confirm button runs the confirm callback. The cancel
 * button, a second close button and the background collider all run the cancel callback. Either
 * choice first calls the main menu controller's Back and then invokes its stored action through
 * TryCall. Start wires the click handlers and caches the labels once, behind the started flag.
 */
using System;
using Assets.Common.Extensions;
using UnityEngine;

public class GenericConfirmationPrompt : MonoBehaviour {

    private Action confirmed;

    private Action canceled;

    private UILabel titleLabel;
    private UILabel descLabel;

    private UILabel btnConfirmLabel;
    private UILabel btnCancelLabel;

    private bool started;

    protected MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    void Start()
    {
        // Show calls Start directly, and Unity also calls Start when the object first runs.
        // Without this flag, each call would add another ProxyInformer to every button.
        if (!this.started) { 
            this.started = true;
            transform.Find("ButtonConfirm").gameObject.AddComponent<ProxyInformer>().Click = this.OnConfirmed;
            transform.Find("ButtonCancel").gameObject.AddComponent<ProxyInformer>().Click = this.OnCanceled;
            // The close button and the background collider are both treated as cancel, so tapping
            // outside the dialog behaves like pressing the cancel button.
            transform.Find("CancelButton").gameObject.AddComponent<ProxyInformer>().Click = this.OnCanceled;
            transform.Find("BackCollider").gameObject.AddComponent<ProxyInformer>().Click = this.OnCanceled;
            titleLabel = transform.Find("Title").GetComponent<UILabel>();
            descLabel = transform.Find("Desc").GetComponent<UILabel>();

            btnConfirmLabel = transform.Find("ButtonConfirm/Label").GetComponent<UILabel>();
            btnCancelLabel = transform.Find("ButtonCancel/Label").GetComponent<UILabel>();
        }
    }

    public void Show(string title, string desc, string btnConfirm, string btnCancel, Action onConfirm, Action onCancel)
    {

        // The labels are null until Start has run, and Show can be reached on an inactive object
        // that Unity has not started yet.
        Start();
        this.titleLabel.text = title;
        this.descLabel.text = desc;

        this.btnConfirmLabel.text = btnConfirm;
        this.btnCancelLabel.text = btnCancel;

        this.confirmed = onConfirm;
        this.canceled = onCancel;

        
        this.gameObject.SetActive(true);

    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        
    }

    private void OnConfirmed()
    {

        // This handler does not call Hide. The controller's Back is the only dismissal step before
        // the stored action runs.
        mmController.Back();
        confirmed.TryCall();

    }

    private void OnCanceled()
    {

        mmController.Back();
        canceled.TryCall();
    }

}
