/*
 * Fills a clan leaderboard card from a TopClanContext. An empty context hides the content.
 * Otherwise the card shows the icon, name, rating and place, a medal background for places 1 to 3,
 * and an up, down or unchanged marker for the place change. Clicks forward to the stored context's
 * SelectClanInClanWindow.
 */
using UnityEngine;

public class TopClanCardInformer : MonoBehaviour
{
    public GameObject IsNotEmpy;

    public UISprite ClanIcon;

    public UILabel ClanNameLbl;

    public UILabel RaitingLbl;

    public UILabel PlaceLbl;

    public GameObject goldBg;

    public GameObject silverBg;

    public GameObject bronzeBg;

    public GameObject DeltaPlaceUp;

    public UILabel PlaceLblUpLbl;

    public GameObject DeltaPlaceDown;

    public UILabel PlaceLblDownLbl;

    public GameObject DeltaPlaceNon;

    public UILabel Members;

    private TopClanContext context;

    public void Bind(TopClanContext context)
    {
        this.context = context;

        IsNotEmpy.SetActive(!context.IsEmpty);
        // On empty, the early return leaves the other fields holding whatever an earlier Bind
        // wrote, but they stay hidden under IsNotEmpy.
        if (context.IsEmpty)
        {
            return;
        }
        ClanIcon.spriteName = context.IconName;
        ClanIcon.MakePixelPerfect();
        ClanNameLbl.text = context.Name;
        RaitingLbl.text = context.Rating.ToString();
        PlaceLbl.text = context.CurrentPlace.ToString();

        // Places above 3 leave all three medal backgrounds off.
        goldBg.SetActive(context.CurrentPlace == 1);
        silverBg.SetActive(context.CurrentPlace == 2);
        bronzeBg.SetActive(context.CurrentPlace == 3);

        DeltaPlaceUp.SetActive(context.DeltaPlace > 0);
        if (context.DeltaPlace > 0)
        {
            PlaceLblUpLbl.text = context.DeltaPlace.ToString();
        }
        DeltaPlaceDown.SetActive(context.DeltaPlace < 0);
        if (context.DeltaPlace < 0)
        {
            // A fall keeps its sign, so a delta of -2 shows "-2", while a rise of 3 shows "3".
            PlaceLblDownLbl.text = context.DeltaPlace.ToString();
        }
        DeltaPlaceNon.SetActive(context.DeltaPlace == 0);

        // The arguments are swapped by index. With MaxMembers 30 and CurrentMembers 12, the text
        // reads "12/30".
        Members.text = string.Format("{1}/{0}", context.MaxMembers, context.CurrentMembers);
    }

    /// <summary>
    /// This uses the context stored by Bind, so it depends on Bind having been called first.
    /// </summary>
    private void OnClick()
    {
        context.SelectClanInClanWindow();
    }



}
