/*
 * Counts the attacking units in the sectors between the screen's bottom-left and bottom-right
 * corners on every fixed update. It splits the count into a left half and a right half and anchors
 * each counter near its screen edge. Spawn events from SpawnUnitManager record the card's icon,
 * sector and frame. For one animation's span of fixed frames, the round icon then shows on the
 * half that holds the spawn sector. Counters show only above a zoom threshold, and a label hides
 * when its count is zero.
 */
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.input.zoom;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using System.Collections.Generic;
using UnityEngine;

public class AttackUnitCounterController : MonoBehaviour, IInitialize
{
    public UISprite LIcon;
    public UISprite RIcon;
    public UIAnchor LAnchor;
    public UIAnchor RAnchor;
    public Animation LAnim;
    public Animation RAnim;
    public Transform LCounter;
    public Transform RCounter;
    public UILabel LCounterLbl;
    public UILabel RCounterLbl;

    [Inject]
    public ITargetManager TargetManager { private get; set; }

    [Inject]
    public ru.albevex.orbix.world.model.IProfiles Profiles { private get; set; }

    [Inject]
    public ISpawnUnitManager SpawnUnitManager { private get; set; }

    /// <summary>
    /// Number of fixed steps that the spawnUnitRound clip lasts. For example, a 1 s clip at a 0.02
    /// s fixed step gives 50.
    /// </summary>
    private int animationFrameCount;
    /// <summary>
    /// Starts far before any real frame, so no icon shows until the first spawn.
    /// </summary>
    private int spawnCardFrame = -100;
    private string iconName = string.Empty;
    /// <summary>
    /// -1 matches no sector until a spawn is recorded.
    /// </summary>
    private int spawnCardSectorIndex = -1;

    /// <summary>
    /// Uses the injected SpawnUnitManager, so it must run after injection.
    /// </summary>
    public void OnInject()
    {
        SpawnUnitManager.OnSpawnSpell += OnSpawnSpell;
        SpawnUnitManager.OnSpawnUnit += OnSpawnUnit;
        animationFrameCount = (int)(LAnim.GetClip("spawnUnitRound").length / Time.fixedDeltaTime);
    }

    /// <summary>
    /// Rewinding before play restarts both icon animations when a new card is played during an
    /// earlier one.
    /// </summary>
    void OnSpawnUnit(UnitData data, Vector2 pos, int useFrame)
    {
        spawnCardFrame = useFrame;
        iconName = data.Icon + "_round";
        spawnCardSectorIndex = Profiles.CurrentPlanet.GetSectorByWorldPosition(pos).Index;
        LIcon.spriteName = iconName;
        RIcon.spriteName = iconName;
        RAnim.Rewind();
        LAnim.Rewind();
        RAnim.Play();
        LAnim.Play();
    }

    void OnSpawnSpell(SpellData data, Vector2 pos, int useFrame)
    {
        spawnCardFrame = useFrame;
        iconName = data.Icon + "_round";
        spawnCardSectorIndex = Profiles.CurrentPlanet.GetSectorByWorldPosition(pos).Index;
        LIcon.spriteName = iconName;
        RIcon.spriteName = iconName;
        RAnim.Rewind();
        LAnim.Rewind();
        RAnim.Play();
        LAnim.Play();
    }

    void Start()
    {
        this.Inject();
    }

    void OnDestroy()
    {
        if (SpawnUnitManager == null)
            return;
        SpawnUnitManager.OnSpawnSpell -= OnSpawnSpell;
        SpawnUnitManager.OnSpawnUnit -= OnSpawnUnit;
    }

    void FixedUpdate()
    {
        // Null until Start has injected the managers.
        if (TargetManager == null)
            return;

        // The bottom-left and bottom-right corners of the viewport, mapped to world space, pick
        // the sectors that bound the walk.
        Vector3 lCenter = Camera.main.ViewportToWorldPoint(new Vector3(0, 0));
        Vector3 rCenter = Camera.main.ViewportToWorldPoint(new Vector3(1, 0));
        PlanetSector lSector = Profiles.CurrentPlanet.GetSectorByWorldPosition(lCenter);
        PlanetSector rSector = Profiles.CurrentPlanet.GetSectorByWorldPosition(rCenter);

        var lUnit = false;
        var rUnit = false;
        var counterSectorIndex = -1;
        var leftUnitCount = 0;
        var rightUnitCount = 0;
        var totalUnitCount = 0;

        var cnt = 0;
        var array = new List<int>();
        // Walks from the left sector up to and including the right sector, wrapping through
        // NormalizeIndex. For example, on 8 sectors with left 6 and right 1, it visits 6, 7, 0 and
        // 1, so cnt is 4.
        for (int i = lSector.Index, sectCnt = Profiles.CurrentPlanet.NormalizeIndex(rSector.Index + 1); i != sectCnt; i = Profiles.CurrentPlanet.NormalizeIndex(i + 1))
        {
            ++cnt;
            if (spawnCardSectorIndex == i)
            {
                // A 1-based position within the walk, so it can be compared with the midpoint c.
                counterSectorIndex = cnt;
                rUnit = true;
            }

             var units = TargetManager.GetUnitsInSector(i, true, false);
             totalUnitCount += units.Count;
             // Holds running totals, so array[k] is the number of units in the first k + 1 walked
             // sectors.
             array.Add(totalUnitCount);
        }

        // The midpoint of the walked sectors. For example, with 5 sectors c = 3, so the left count
        // covers array[2], the first three sectors.
        var c = Mathf.CeilToInt(cnt / 2f);
        // A spawn sector outside the walk leaves counterSectorIndex at -1, but rUnit stays false,
        // so no icon shows.
        lUnit = counterSectorIndex <= c;
        // An empty walk leaves c at 0, and then the left count is zero.
        leftUnitCount = c > 0 ? array[c - 1] : 0;
        rightUnitCount = totalUnitCount - leftUnitCount;

        LCounterLbl.text = leftUnitCount.ToString();
        RCounterLbl.text = rightUnitCount.ToString();

        // Points from the world origin toward each corner, pushed out to the sector radius plus
        // 150; the viewport x of that point becomes the counter's anchor offset.
        Vector3 lOffset = (lCenter - Vector3.zero).normalized * (Settings.SECTOR_RADIUS + 150);
        Vector3 rOffset = (rCenter - Vector3.zero).normalized * (Settings.SECTOR_RADIUS + 150);

        var lDist = Camera.main.WorldToViewportPoint(new Vector3(lOffset.x, lOffset.y)).x;
        var rDist = Camera.main.WorldToViewportPoint(new Vector3(rOffset.x, rOffset.y)).x;

        LAnchor.relativeOffset = new Vector2(lDist, 0);
        RAnchor.relativeOffset = new Vector2(rDist, 0);

        // Counters show only when the zoom is above 0.4.
        var visible = BasePlanetZoomer.GetCurrentZoomNormal > 0.4f;

        // The icon shows only while the spawn sector is in view and within the animation's span
        // after the spawn frame. For example, with spawnCardFrame 200 and 50 animation frames, it
        // shows on fixed-update counts 200 to 249.
        if (rUnit && SpawnUnitManager.FixedUpdateCount >= spawnCardFrame && SpawnUnitManager.FixedUpdateCount - spawnCardFrame < animationFrameCount)
        {
            if (lUnit)
            {
                LIcon.gameObject.SetActive(true);
                RIcon.gameObject.SetActive(false);
            }
            else
            {
                LIcon.gameObject.SetActive(false);
                RIcon.gameObject.SetActive(true);
            }

            // The counter on the icon's side stays visible even at a zero count, so the icon has a
            // place to appear.
            RCounter.gameObject.SetActive(rightUnitCount != 0 && visible || RIcon.gameObject.activeSelf && visible);
            LCounter.gameObject.SetActive(leftUnitCount != 0 && visible || LIcon.gameObject.activeSelf && visible);
        }
        else
        {
            LIcon.gameObject.SetActive(false);
            RIcon.gameObject.SetActive(false);

            RCounter.gameObject.SetActive(rightUnitCount != 0 && visible);
            LCounter.gameObject.SetActive(leftUnitCount != 0 && visible);
        }

        // Labels hide at zero regardless of zoom, while the counters around them follow the rules
        // above.
        RCounterLbl.gameObject.SetActive(rightUnitCount != 0);
        LCounterLbl.gameObject.SetActive(leftUnitCount != 0);
    }

}
