/*
 * Displays one mission planet: its sprite, a lock icon, up to three stars once the mission is
 * passed, and a selection arrow. A click clears selection across the scroll, reports the mission
 * to the mission window, marks this context selected and shows its arrow.
 */
using System.Collections.Generic;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class MissionPlanetBind : MonoBehaviour
{
    public GameObject bg;
    public GameObject lockIcon;
    public GameObject stars;
    public GameObject arrow1;
    public GameObject arrow2;
    public GameObject btn;

    public List<GameObject> starsList;

    protected const string fullStarSprite = "Star";
    protected const string emptyStarSprite = "star_empty";


    public MissionItemContext curContext;


    public MissionScroll missionScroll;


    public void Bind(MissionItemContext context)
    {
        curContext = context;
        bg.GetComponent<UISprite>().spriteName = curContext.PlanetSprite;
        bg.GetComponent<UISprite>().MakePixelPerfect();
        // The lock is shown only when IsPassedOrFirstNotPassed is false.
        lockIcon.GetComponent<UISprite>().enabled = !curContext.IsPassedOrFirstNotPassed;
        stars.SetActive(curContext.IsPassed);
        if (curContext.IsPassed)
        {
            // Each of the three stars is full when Stars is above its index. Stars = 2 gives full,
            // full, empty. starsList needs at least three entries.
            starsList[0].GetComponent<UISprite>().spriteName = context.Stars > 0 ? fullStarSprite : emptyStarSprite;
            starsList[1].GetComponent<UISprite>().spriteName = context.Stars > 1 ? fullStarSprite : emptyStarSprite;
            starsList[2].GetComponent<UISprite>().spriteName = context.Stars > 2 ? fullStarSprite : emptyStarSprite;
        }
        ShowArrow();
    }//Bind


    /// <summary>
    /// Both arrows are hidden first, so at most one shows. The arrow appears only for a selected
    /// mission that is not yet passed: arrow2 when Id is 1, arrow1 otherwise.
    /// </summary>
    public void ShowArrow()
    {
        HideArrow();
        if (curContext.IsSelect && !curContext.IsPassed)
        {
            if (curContext.Id == 1)
            {
                arrow2.GetComponent<UISprite>().enabled = true;
            }
            else
            {
                arrow1.GetComponent<UISprite>().enabled = true;
            }
        }
    }


    public void Unselect()
    {
        curContext.IsSelect = false;
        HideArrow();
    }//Unselect

    public void HideArrow()
    {
        arrow2.GetComponent<UISprite>().enabled = false;
        arrow1.GetComponent<UISprite>().enabled = false;
    }//HideArrow

    public void Select()
    {
        // This order leaves only this planet selected. UnselectPlanets clears IsSelect on every
        // mission and hides every arrow before this context is marked.
        missionScroll.UnselectPlanets();
        this.GetRootContext().MissionWin.SelectMission(curContext);
        curContext.IsSelect = true;
        ShowArrow();
    }//Select

    public void OnClick()
    {
        Select();
        
    }

}//class MissionPlanetBind
