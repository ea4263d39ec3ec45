/*
 * Fills one row of the mission map from a MissionStarContext. It sets the star sprite and
 * background colour, shows one of two planet layouts picked by the context's IsEven flag, and
 * places a planet item in each used slot. Bind must run before the protected helpers, since each
 * of them reads curContext. A slot's planet item is created from a prefab the first time and
 * reused after that. Each item gets the owning MissionScroll, so a click can clear selection
 * across the whole list. Dependencies are injected in Start or on the first planet bind, whichever
 * comes first.
 */
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using UnityEngine;

public class MissionItemBind : MonoBehaviour, IInitialize
{
    protected bool IsInject = false;
    public GameObject _Sun;
    public GameObject _SunBg;
    public GameObject _firstPlanets;
    public GameObject _secondPlanets;
    /// <summary>
    /// Two alternative layouts of planet slots. HidePlanets reads each points list with the same
    /// index as its planet list, so a points list needs at least as many entries as its planet
    /// list.
    /// </summary>
    public List<GameObject> _firstPlanetsList;
    public List<GameObject> _secondPlanetsList;

    public MissionScroll missionScroll;

    public List<GameObject> _firstPoints;
    public List<GameObject> _secondPoints;

    [Inject]
    public IGamePrefabManager PrefabManager {protected get; set; }

    [Inject]
    public IGameDataManager GameDataManager { protected get; set; }


    protected MissionStarContext curContext;

    /// <summary>
    /// The order matters. HidePlanets first turns every slot back on and then hides the unused
    /// ones, so a reused row keeps nothing from its previous context. BindPlanets then fills slots
    /// 0 to Planets.Count - 1.
    /// </summary>
    public void Bind(MissionStarContext context)
    {
        curContext = context;
        SetSun();
        HidePlanets();
        BindPlanets();
    }

    protected void BindPlanets()
    {
        // Injection is done here as well as in Start, because BindPlanet needs PrefabManager and
        // Bind can be called before Start has run.
        if (!IsInject)
        {
            MonoInjection.Inject(this);
        }


        // Planets.Count must not exceed the length of the chosen slot list, or the indexing
        // throws. For example, with 3 planets and IsEven false, slots 0, 1 and 2 of
        // _firstPlanetsList receive missions.
        for (int i = 0; i < curContext.Planets.Count; i++)
        {
            if (curContext.IsEven)
            {
                // Each Planets entry is used as the key into the root context's mission list, and
                // the matching MissionItemContext goes to slot i.
                BindPlanet(_secondPlanetsList[i], this.GetRootContext().MissionWin.Missions.GetItem(curContext.Planets[i]));
            }
            else
            {
                BindPlanet(_firstPlanetsList[i], this.GetRootContext().MissionWin.Missions.GetItem(curContext.Planets[i]));
            }
        }
    }

    void Start()
    {
        if (!IsInject)
        {
            MonoInjection.Inject(this);
        }
    }


    /// <summary>
    /// A slot holds at most one planet item, its first child, so binding again rebinds that child
    /// instead of creating another.
    /// </summary>
    protected void BindPlanet(GameObject go, MissionItemContext planetContext)
    {
        GameObject mp = null;
        if (go.transform.childCount == 0)
        {

            mp = GameObject.Instantiate(PrefabManager.GetMissionPalnet());
            // Assigning transform.parent keeps the world position, so local position and scale are
            // reset to put the new planet exactly on its slot.
            mp.transform.parent = go.transform;
            mp.transform.localPosition = new Vector3(0f, 0f, 0f);
            mp.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            mp = go.transform.GetChild(0).gameObject;
        }
        // The scroll is set before binding so that a later click on the planet (Select) can reach
        // it.
        mp.GetComponent<MissionPlanetBind>().missionScroll = missionScroll;
        mp.GetComponent<MissionPlanetBind>().Bind(planetContext);
        // The data-context buffer is added on first use and refreshed with the current planet
        // context on every bind.
        BufferNguiItemDataContext buff = mp.GetComponent<BufferNguiItemDataContext>();
        if (buff == null)
        {
            buff = mp.AddComponent<BufferNguiItemDataContext>();
        }
        buff.SetContext(planetContext);
    }

    protected void HidePlanets()
    {
        // Example: the row last showed 4 planets and now gets 2 with IsEven true. All slots are
        // shown, the second layout is activated, then slots 2 and 3 of the second list and their
        // points are hidden.
        ShowAllPlanetsAndPoints();
        if (curContext.IsEven)
        {
            _firstPlanets.SetActive(false);
            _secondPlanets.SetActive(true);
            if (curContext.Planets.Count < _secondPlanetsList.Count)
            {
                for (int i = curContext.Planets.Count; i < _secondPlanetsList.Count; i++)
                {
                    _secondPlanetsList[i].SetActive(false);
                    _secondPoints[i].SetActive(false);
                }
            }
        }
        else
        {
            _firstPlanets.SetActive(true);
            _secondPlanets.SetActive(false);
            if (curContext.Planets.Count < _firstPlanetsList.Count)
            {
                for (int i = curContext.Planets.Count; i < _firstPlanetsList.Count; i++)
                {
                    _firstPlanetsList[i].SetActive(false);
                    _firstPoints[i].SetActive(false);
                }
            }
        }

        // For the first row, point 0 of the first layout is hidden whichever layout is active.
        if (curContext.IsFirst)
        {
            _firstPoints[0].SetActive(false);
        }
    }

    public void ShowAllPlanetsAndPoints()
    {
        foreach (GameObject go in _firstPlanetsList)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in _firstPoints)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in _secondPlanetsList)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in _secondPoints)
        {
            go.SetActive(true);
        }
    }

    protected void SetSun()
    {
        _Sun.GetComponent<UISprite>().spriteName = curContext.StarIcon;
        _SunBg.GetComponent<UISprite>().color = curContext.StarBgColor;
    }

    public void OnInject()
    {
    }


    /// <summary>
    /// Only slots that already hold a planet are visited. Every planet in both layouts is
    /// unselected, not only those in the active one.
    /// </summary>
    public void UnselectPlanets()
    {
        foreach (GameObject mpContainer in _firstPlanetsList)
        {
            if (mpContainer.transform.childCount > 0)
            {
                mpContainer.transform.GetChild(0).gameObject.GetComponent<MissionPlanetBind>().Unselect();
            }
        }
        foreach (GameObject mpContainer in _secondPlanetsList)
        {
            if (mpContainer.transform.childCount > 0)
            {
                mpContainer.transform.GetChild(0).gameObject.GetComponent<MissionPlanetBind>().Unselect();
            }
        }
    }//UnselectPlanets
}
