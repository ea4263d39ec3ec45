/*
 * Drives a button that sends mail to the player's clan and then locks itself for a configured
 * cooldown, showing a countdown on a label. The cooldown is kept in two places: a running timer in
 * cooldownManager, and a saved end time in localCooldownManager keyed by clan id, so it survives
 * the object being rebuilt. OnInject and OnEnable read the saved value back through updateTime,
 * and StartCooldown starts both records. When the timer finishes, OnCooldownEnd restores the
 * button text and deletes the saved entry.
 */
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Object = UnityEngine.Object;

public class SendMailBtn : MonoBehaviour, IInitialize
{
    public UILabel labelCooldown;

    [Inject]
    public IGameDataManager gameDataManager { private get; set; }
    [Inject]
    public ICooldownManager cooldownManager { private get; set; }
    [Inject]
    public ILocalCooldownManager localCooldownManager { get; set; }
    [Inject]
    public IGameManager GameManager { private get; set; }

    /// <summary>
    /// The cooldown length in seconds. OnInject computes it from the common-data value in minutes,
    /// so 5 becomes 300.
    /// </summary>
    private int cooldownS;

    private const string normalMsgKey = "ClanMemberSendMsgButton";

    private bool isOnCooldown;
    private ICooldownItem currentCooldown;

    private string CooldownName
    {
        // The key includes the clan id, so each clan keeps its own saved cooldown.
        get { return "ClanLeaderMsgCd" + this.GetRootContext().Player.ClanId; }
    }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    void Start()
    {
        this.Inject();
    }

    public void OnInject()
    {
        cooldownS = (int)gameDataManager.GetCommonData("ClanSendMailCooldownM") * 60;
        updateTime();
    }

    private void OnCooldownEnd()
    {
        InitNormalBtn();
        isOnCooldown = false;
        currentCooldown = null;
        localCooldownManager.RemoveCooldown(CooldownName);
    }

    void OnEnable()
    {
        // Without a clan there is nothing to restore, so the label is left unchanged.
        if (this.GetRootContext().MyClan == null)
        {
            return;
        }

        if (isOnCooldown && currentCooldown != null)
        {
            // A cooldown that is still running restarts the label tween from its remaining
            // seconds, cooldownS minus ElapsedTime.
            TweenTime.Begin(labelCooldown.gameObject, cooldownS - (int)currentCooldown.ElapsedTime, 0,
                cooldownS - currentCooldown.ElapsedTime, "{0}");
        }
        else
        {
            // gameDataManager is null until injection has happened, so updateTime is skipped on an
            // enable that comes earlier.
            if (gameDataManager != null)
                updateTime();
        }
    }

    /// <summary>
    /// elapsedTime is how many seconds of the cooldown have already passed. A fresh send passes 0,
    /// so the whole cooldown is saved and shown.
    /// </summary>
    void StartCooldown(int elapsedTime = 0)
    {
        ICooldownItem cooldown = cooldownManager.AddCooldown(cooldownS, null, OnCooldownEnd, elapsedTime);
        // SaveCooldown adds the current time to the remaining seconds, so updateTime reads back an
        // end time to compare against GetCurrentTime.
        localCooldownManager.SaveCooldown(CooldownName, cooldownS - elapsedTime);

        labelCooldown.text = (cooldownS - elapsedTime).ToString();
        TweenTime.Begin(labelCooldown.gameObject, cooldownS - elapsedTime, 0,
            cooldownS - elapsedTime, "{0}");
        isOnCooldown = true;
        currentCooldown = cooldown;
    }

    private void updateTime()
    {
        // Reads the saved end time and compares it with GetCurrentTime. An end time that is not
        // later than now leaves the button usable.
        int cooldown = localCooldownManager.LoadCooldown(CooldownName);

        if (cooldown > this.GameManager.GetCurrentTime())
        {
            // Despite its name, this value holds the seconds still remaining. With cooldownS of
            // 300 and 120 seconds left, StartCooldown receives 180, then saves and shows 120.
            int elapsedTime = cooldown - this.GameManager.GetCurrentTime();
            StartCooldown(cooldownS - elapsedTime);
        }
        else
        {
            isOnCooldown = false;
        }
    }

    private void InitNormalBtn()
    {
        // Removes the countdown tween before the label text is reset, so the tween no longer
        // drives the label.
        Object.Destroy(labelCooldown.GetComponent<TweenTime>());
        labelCooldown.text = Localization.Localize(normalMsgKey);
    }

    public void OnClick()
    {
        if (!isOnCooldown)
        {
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            SendMsg();
        }
        else
        {
            // While the cooldown runs, a click shows a red message and sends nothing.
            mmController.ShowMessageRed(Localization.Localize("ClanMailCooldownMessage"));
        }
    }

    public void SendMsg()
    {
        // Opens an input box with default text, and OnSendMail is called with what the player
        // sends.
        this.GetRootContext().InputBox = new InputBoxContext()
        {
            Message = Localization.Localize("ClanMailDefaultText"),
            Title = Localization.Localize(normalMsgKey),
            OnSend = OnSendMail
        };

        mmController.ChangeState(MainMenuState.InputBox);
    }

    private void OnSendMail(string msg)
    {
        this.GetRootModel().ClanModel.SendMail(msg);
        // The cooldown starts only once the mail is actually sent, not when the input box opens.
        StartCooldown();
    }
}
