/*
 * Fills a player leaderboard card from a TopPlayerContext. The context must not be null, since
 * IsEmpty is read at once. An empty context hides the content. Otherwise the card shows place,
 * place change, name, clan, rating, battle record, league and level, and marks whether the card is
 * the viewer's own.
 */
using UnityEngine;

public class TopPlayerCard : MonoBehaviour
{
    public GameObject IsNotEmpty;

    public UILabel CurrentPlace;

    public UILabel DeltaPlace;

    public UILabel Name;

    public GameObject IsInClan;
    public UISprite ClanIcon;
    public UILabel ClanName;



    public UILabel Rating;

    public UILabel VictoryInBattle;
    public UILabel DefeatsInBattles;

    public UILabel LeagueRankRoman;
    public UISprite LeagueIcon;
    public UILabel Level;

    public GameObject IsNotYouCard;
    public GameObject IsYouCard;

    public void Bind(TopPlayerContext context)
    {

        // An empty context only hides the content. The labels keep the text from the previous
        // Bind.
        IsNotEmpty.SetActive(!context.IsEmpty);
        if (!context.IsEmpty)
        {
            CurrentPlace.text = context.CurrentPlace.ToString();
            // The delta is printed raw, so -2 shows "-2" and no change shows "0".
            DeltaPlace.text = context.DeltaPlace.ToString();


            Name.text = context.Name;

            IsInClan.SetActive(context.IsInClan);
            // Clan fields are written only for members. Otherwise the old values remain, hidden
            // under IsInClan.
            if (context.IsInClan)
            {
                ClanIcon.spriteName = context.ClanIcon;
                ClanName.text = context.ClanName;
            }

            Rating.text = context.Rating.ToString();
            VictoryInBattle.text = context.VictoryInBattle.ToString();
            DefeatsInBattles.text = context.DefeatsInBattles.ToString();

            LeagueRankRoman.text = context.LeagueRankRoman;
            LeagueIcon.spriteName = context.LeagueIcon;
            LeagueIcon.MakePixelPerfect();
            Level.text = context.Level.ToString();

            IsNotYouCard.SetActive(!context.IsYou);
            IsYouCard.SetActive(context.IsYou);
        }
    }



}
