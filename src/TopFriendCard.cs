/*
 * Fills a friend leaderboard card from a TopFriendContext and picks one visible state. A null
 * context hides everything. A loading context shows the loading panel, an invite context shows the
 * invite panel, and an empty context hides everything. Only a non-empty context shows the details.
 * The friend's picture stays in sync through a subscription to the context's picture property:
 * OnChangePicture copies the texture of the context currently bound.
 */
using UnityEngine;

public class TopFriendCard : MonoBehaviour {
    public GameObject IsNotEmpty;

    public UILabel CurrentPlace;

    public UILabel Name;

    public GameObject IsInClan;
    public UISprite ClanIcon;
    public UILabel ClanName;
    public UILabel ClanStatus;

    public UILabel Rating;

    public UILabel LeagueRankRoman;
    public UISprite LeagueIcon;
    public UILabel Level;

    public GameObject IsNotYouCard;
    public GameObject IsYouCard;

    public GameObject IsLoad;
    public GameObject IsInviteFriends;
    
    public GameObject IsOnline;

    public UITexture textura;

    private TopFriendContext currContext;

    void OnChangePicture()
    {
        // The handler reads currContext rather than the sender. If a previously bound context is
        // still subscribed, its change refreshes the current card's picture.
        if (currContext != null)
        {
            textura.mainTexture = currContext.PictureText;
        }
    }
    public void Bind(TopFriendContext context)
    {
        currContext = context;

        if (context != null)
        {
            // Removing before adding means that binding the same context again does not attach a
            // second handler.
            context.PictureTextProperty.OnChange -= OnChangePicture;
            context.PictureTextProperty.OnChange += OnChangePicture;
        }
        if (context == null)
        {
            IsLoad.SetActive(false);
            IsInviteFriends.SetActive(false);
            IsNotEmpty.SetActive(false);
            return;
        }

        // The checks are ordered: IsLoad takes precedence over IsInviteFriends, which takes
        // precedence over IsEmpty. Each branch switches off the other panels it handles.
        if (context.IsLoad)
        {
            IsLoad.SetActive(true);
            IsInviteFriends.SetActive(false);
            IsNotEmpty.SetActive(false);
            return;
        }

        if (context.IsInviteFriends)
        {
            IsLoad.SetActive(false);
            IsInviteFriends.SetActive(true);
            IsNotEmpty.SetActive(false);
            return;
        }

        if (context.IsEmpty)
        {
            IsLoad.SetActive(false);
            IsInviteFriends.SetActive(false);
            IsNotEmpty.SetActive(false);
            return;
        }

        IsNotEmpty.SetActive(true);
        IsLoad.SetActive(false);
        IsInviteFriends.SetActive(false);

        // Any empty context returned above, so this branch always runs when reached.
        if (!context.IsEmpty)
        {
            // The texture is set directly because it may already be loaded before any change event
            // fires.
            textura.mainTexture = context.PictureText;

            CurrentPlace.text = context.CurrentPlace.ToString();

            Name.text = context.Name;

            IsInClan.SetActive(context.IsInClan);
            // Clan fields are written only for members. Otherwise the old values remain, hidden
            // under IsInClan.
            if (context.IsInClan)
            {
                ClanIcon.spriteName = context.ClanIcon;
                ClanName.text = context.ClanName;
                ClanStatus.text = context.StatusInClanStr;
            }

            Rating.text = context.Rating.ToString();

            LeagueRankRoman.text = context.LeagueRankRoman;
            LeagueIcon.spriteName = context.LeagueIcon;
            LeagueIcon.MakePixelPerfect();

            Level.text = context.Level.ToString();

            // Exactly one of the two card variants is shown, chosen by IsYou.
            IsNotYouCard.SetActive(!context.IsYou);
            IsYouCard.SetActive(context.IsYou);

            IsOnline.SetActive(context.Online);
        }
    }


}
