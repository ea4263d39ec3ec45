/*
 * Friend-leaderboard variant of OnClickTopPlayer. Invite entries open the social network's friend
 * invite instead of a popup, and other entries get the base popup plus a send-mail button.
 */
using Assets.GUI.src.informerBtns;
using IoC;
using UnityEngine;
using ru.albevex.orbix.depend;

public class OnClickTopFriends : OnClickTopPlayer
{
    /// <summary>
    /// This field hides the base Data rather than replacing it, so the base checks and popup read
    /// OnClickTopPlayer.Data while this class reads its own field; the two are separate fields.
    /// </summary>
    public TopFriendContext Data;

    [Inject]
    public IPlatformDependent PlatformDependent { private get; set; }

    [Inject]
    public IContainer Container { private get; set; }
    

    void Start()  
    {
        MonoInjection.Inject(this);
    }

    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    public override bool OnClickProcess()
    {
        if (Data.IsInviteFriends)
        {
            PlatformDependent.GetCurrentSocialNetwork().InviteFriends("Orbix", "Add a cool game!");
            return false;
        }
        if (base.OnClickProcess())
        {
            PopUpBtnContext btnContext = new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.SendMail, NameBtn = "ClanMemberSendMsgButton", id = Data.Id };
            // The button gets its dependencies from the container before it is added to the popup.
            Container.Inject<PopUpBtnContext>(btnContext);
            context.BtnsCol.Add(btnContext);

            return true;
        }
        return false;
    }
}
