/*
 * Shows place-change indicators from ClanDeltaPosInt: a value of 3 shows _deltaPos1 and the green
 * icon. A value of -1 shows _deltaPos1 and the red icon, and 0 shows only the neutral marker.
 */
using UnityEngine;


public class TopPlayerCardLeagueInformer : MonoBehaviour
{
    public GameObject _deltaPos1;

    public GameObject _deltaPosNon;
    public GameObject _deltaPosIconGreen;
    public GameObject _deltaPosIconRed;

    public void Bind(TopPlayerContext context)
    {
        _deltaPos1.SetActive(context.ClanDeltaPosInt != 0);

        _deltaPosNon.SetActive(context.ClanDeltaPosInt == 0);
        _deltaPosIconGreen.SetActive(context.ClanDeltaPosInt > 0);
        _deltaPosIconRed.SetActive(context.ClanDeltaPosInt < 0);
    }



}
