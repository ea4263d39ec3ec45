/*
 * Builds the bindable state for a mission map screen from the server's mission list. Init first
 * initializes the root context's ShipsBoard and keeps a reference to it, then InitMissons raises
 * IsLoading, clears the root MissionWin selection and asks GameManager for missions with Load as
 * the callback. Load sorts the missions by id, builds one MissionItemContext per mission, groups
 * them under star systems of alternating size, preselects the first unpassed mission and totals
 * the stars. SetData rebuilds only the flat mission list from a response, with no star grouping
 * and no preselection.
 */
using System.Collections.Generic;
using EZData;
using IoC;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using Action = System.Action;
using Object = System.Object;

public class MissionWinContext : Context, IMissionWinContext
{
  public Action OnPlayMission;

  private const string STAR_EMPTY_SPRITE = "star_empty";
  private const string STAR_SPRITE = "Star";

  /// <summary>
  /// Flat mission list in ascending id order; the Planets lists in Stars hold indices into this
  /// collection.
  /// </summary>
  private readonly Collection<MissionItemContext> _privateMissions = new Collection<MissionItemContext>(false);

  public Collection<MissionItemContext> Missions
  {
    get { return _privateMissions; }
  }

  private readonly Collection<MissionStarContext> _privateStars = new Collection<MissionStarContext>(false);

  public Collection<MissionStarContext> Stars
  {
    get { return _privateStars; }
  }

  /// <summary>
  /// Holds the mission chosen through SelectMission; null means nothing is selected.
  /// </summary>
  public readonly VariableContext<MissionItemContext> CurrentMissionEzVariableContext =
    new VariableContext<MissionItemContext>((MissionItemContext)null);

  public MissionItemContext CurrentMission
  {
    get { return CurrentMissionEzVariableContext.Value; }
    set { CurrentMissionEzVariableContext.Value = value; }
  }

  private readonly Property<bool> _privateIsSelectMissionProperty = new Property<bool>();

  public Property<bool> IsSelectMissionProperty
  {
    get { return _privateIsSelectMissionProperty; }
  }
  public bool IsSelectMission
  {
    get { return IsSelectMissionProperty.GetValue(); }
    set { IsSelectMissionProperty.SetValue(value); }
  }

  private readonly Property<int> _privateCupsProperty = new Property<int>();

  public Property<int> CupsProperty
  {
    get { return _privateCupsProperty; }
  }
  public int Cups
  {
    get { return CupsProperty.GetValue(); }
    set { CupsProperty.SetValue(value); }
  }

  private readonly Property<int> _privateFullStarProperty = new Property<int>();

  public Property<int> FullStarProperty
  {
    get { return _privateFullStarProperty; }
  }

  public int FullStar
  {
    get { return FullStarProperty.GetValue(); }
    set { FullStarProperty.SetValue(value); }
  }

  private readonly Property<int> _privateMyStarProperty = new Property<int>();

  public Property<int> MyStarProperty
  {
    get { return _privateMyStarProperty; }
  }

  public int MyStar
  {
    get { return MyStarProperty.GetValue(); }
    set { MyStarProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateIsTutorialProperty = new Property<bool>();

  public Property<bool> IsTutorialProperty
  {
    get { return _privateIsTutorialProperty; }
  }

  public bool IsTutorial
  {
    get { return IsTutorialProperty.GetValue(); }
    set { IsTutorialProperty.SetValue(value); }
  }

  private readonly Property<bool> _privateIsLoadingProperty = new Property<bool>();
  
  public Property<bool> IsLoadingProperty
  {
    get { return _privateIsLoadingProperty; }
  }

  public bool IsLoading
  {
    get { return IsLoadingProperty.GetValue(); }
    set { IsLoadingProperty.SetValue(value); }
  }

  public readonly VariableContext<ShipsBoardContext> ShipsBoardEzVariableContext =
    new VariableContext<ShipsBoardContext>((ShipsBoardContext)null);

  public ShipsBoardContext ShipsBoard
  {
    get { return ShipsBoardEzVariableContext.Value; }
    set { ShipsBoardEzVariableContext.Value = value; }
  }

  [Inject]
  public IGameManager GameManager { get; set; }

  [Inject]
  public INdataContextFactory NdataContextFactory { protected get; set; }

  public MissionWinContext()
  {
    // Starts with no selection, matching CurrentMission's initial null.
    IsSelectMission = false;
  }

  /// <summary>
  /// Orders missions by ascending id; SetData sorts with it, and Load uses an inline delegate that
  /// compares the same way.
  /// </summary>
  public static int SortMissionMeta(generated.com.albevex.orbix.messages.structures.MissionMeta a,generated.com.albevex.orbix.messages.structures.MissionMeta b)
  {
    return a.id.CompareTo(b.id);
  }

  public void Init()
  {
    // The root ShipsBoard is initialized before it is copied into this context, so the bound board
    // is already set up.
    this.GetRootContext().ShipsBoard.Init();
    ShipsBoard = this.GetRootContext().ShipsBoard;
    InitMissons();
  }

  public void InitMissons()
  {
    // IsLoading stays true until Load finishes and clears it at its end.
    IsLoading = true;
    
    this.GetRootContext().MissionWin.SelectMission(null);
    GameManager.GetMissions(Load);
  }

  private void Load(generated.com.albevex.orbix.messages.mission.GetMissionsResponse data)
  {
    // Sorting a new list leaves the order of the response's own array unchanged.
    List<generated.com.albevex.orbix.messages.structures.MissionMeta> nmissions = new List<generated.com.albevex.orbix.messages.structures.MissionMeta>(data.missions);
    nmissions.Sort(
      delegate (generated.com.albevex.orbix.messages.structures.MissionMeta us1,
                generated.com.albevex.orbix.messages.structures.MissionMeta us2)
      {
        return us1.id.CompareTo(us2.id);
      }
    );

    int missonCount = nmissions.Count;

    Missions.Clear();
    Stars.Clear();

    bool isFirstStar = true;
    int countStars = 0;
    int missionId = 0;
    MyStar = 0;
    FullStar = 0;
    bool isNewPassed = false;
    // Star index 0 takes 4 missions, index 1 takes 3, and so on alternately, with the last star
    // capped by what is left. With 10 missions: star 0 gets 0–3, star 1 gets 4–6, and star 2 would
    // take 4 but gets 7–9.
    while (missonCount > 0)
    {
      var star = GenerateStarType(countStars);
      // IsEven is true for odd star indices, and those stars get 3 planets.
      bool isEven = countStars % 2 == 0 ? false : true;
      int n = isEven ? 3 : 4;

      if (n > missonCount)
      {
        n = missonCount;
      }

      missonCount -= n;

      MissionStarContext ctx = new MissionStarContext();
      ctx.Planets=new List<int>();
      ctx.IsEven = isEven;
      ctx.IsFirst = isFirstStar;
      

      // The star type is 1–4, so the icon is one of "sun_01" to "sun_04".
      ctx.StarIcon = "sun_0" + star;
      ctx.StarBgColor = GetColorByPlanetType(star);

      

      // i indexes both nmissions and Missions, because Missions was cleared and is filled in this
      // same order.
      for (int i = missionId; i < missionId + n; i++)
      {
        var planetType = GeneratePlanetType(i);

        

        // The planet number is zero-padded to two digits and type 1 gets a "_home" suffix, e.g.
        // type 1 gives "planet_01_home" and type 10 gives "planet_10".
        var missionContext = this.NdataContextFactory.Build<MissionItemContext>(() =>
          new MissionItemContext()
          {
            Id = nmissions[i].id,
            IsPassed = nmissions[i].passed,
            Stars = nmissions[i].stars,
            PlanetSprite = "planet_" + (planetType > 9 ? planetType.ToString() : "0" + planetType) + (planetType == 1 ? "_home" : string.Empty),
            IsSelect = false
          }
        );

        missionContext.HaveChest = false; 

        // If several chests have status 1, the last one's id is the one kept in ChestId.
        if (nmissions[i].chests.Length > 0)
        {
          for(int j = 0; j < nmissions[i].chests.Length; j++)
          {
            if (nmissions[i].chests[j].chestStatus == 1)
            {
              missionContext.HaveChest = true;
              missionContext.ChestId = nmissions[i].chests[j].chestId;
            }
          }
        }

        // Only the first unpassed mission in id order is flagged and preselected; if every mission
        // is passed, none is.
        if (!missionContext.IsPassed && !isNewPassed)
        {
          isNewPassed = true;
          missionContext.IsFirstNotPassed = true;
          missionContext.IsSelect = true;
        }
        missionContext.IsPassedOrFirstNotPassed = missionContext.IsFirstNotPassed || missionContext.IsPassed;
        

        Missions.Add(missionContext);
        // Each mission adds 3 to FullStar, while MyStar adds the stars actually earned.
        FullStar += 3;
        MyStar += missionContext.Stars;
        ctx.Planets.Add(i);
      }

      missionId += n;

      Stars.Add(ctx);

      isFirstStar = false;
      countStars++;
    }

    IsLoading = false;
  }

  protected int GenerateStarType(int starId)
  {
    // Gives the star type from the star index, cycling 3, 2, 1, 4 for indices 0, 1, 2, 3 and
    // repeating every 4.
    int randomType = ((3 * starId + 1) + 1) % 4 + 1;
    
    return randomType;
  }

  protected int GeneratePlanetType(int planetId)
  {
    // Gives a planet type in 1–11 that repeats every 11 indices, e.g. index 0 gives 2, index 1
    // gives 5, and index 7 gives 1 (the "_home" sprite).
    int randomType = (3 * planetId + 1) % 11 + 1;
    return randomType;
  }

  /// <summary>
  /// Called with the star type, so only 1–4 are expected. Any other value gets a default Color with
  /// all components zero, which is fully transparent.
  /// </summary>
  protected Color GetColorByPlanetType(int planetType)
  {
    switch (planetType)
    {
      case 1:
        return new Color(251f/255f, 251f/255f, 98f/255f);
      case 2:
        return new Color(131f/255f, 132f/255f, 1f,1f);
      case 3:
        return new Color(53f/255f,62f/255f,1f,1f);
      case 4:
        return new Color(1f,0f,0f,1f);
    }
   
    return new Color();
  }

  /// <summary>
  /// Replaces Missions only. Stars, IsSelect and IsLoading are left as they are, and nothing is
  /// preselected.
  /// </summary>
  public void SetData(generated.com.albevex.orbix.messages.mission.GetMissionsResponse data)
  {
    Missions.Clear();
    List<generated.com.albevex.orbix.messages.structures.MissionMeta> nmissions =
      new List<generated.com.albevex.orbix.messages.structures.MissionMeta>(data.missions);
    nmissions.Sort(SortMissionMeta);

    FullStar = 0;
    MyStar = 0;

    bool isNewPassed = false;

    foreach (var mission in nmissions)
    {
      var missionContext = this.NdataContextFactory.Build<MissionItemContext>(() =>
        new MissionItemContext()
        {
          Id = mission.id,
          IsPassed = mission.passed,
          Stars = mission.stars
        }

      );

      if (!missionContext.IsPassed && !isNewPassed)
      {
        isNewPassed = true;
        missionContext.IsFirstNotPassed = true;
      }
      missionContext.IsPassedOrFirstNotPassed = missionContext.IsFirstNotPassed || missionContext.IsPassed;
      Missions.Add(missionContext);
      FullStar += 3;
      MyStar += missionContext.Stars;
    }

    
  }


  /// <summary>
  /// UnSelect runs only when switching from one selected mission to a different one, not on the
  /// first selection. IsSelectMission then follows whether the new value is non-null.
  /// </summary>
  public void SelectMission(MissionItemContext item)
  {
    if (CurrentMission != null && item != CurrentMission)
    {
      UnSelect();
    }
    CurrentMission = item;
    IsSelectMission = CurrentMission != null;
  }

  public void UnSelect()
  {
    
  }

  /// <summary>
  /// Clears every mission's IsSelect flag but leaves CurrentMission and IsSelectMission unchanged.
  /// </summary>
  public void UnSelectAll()
  {
    for (int i = 0; i < Missions.Count; i++)
    {
      Missions.GetItem(i).IsSelect = false;
    }
  }

  /// <summary>
  /// Only writes a debug log entry.
  /// </summary>
  public void OnClickAttackRandom()
  {
    Debug.Log("OnClickAttackRandom");
  }
}
