/*
 * Adds swipe inertia and automatic turns to the eased rotation of the parent class. Each swipe
 * step appends a (TotalAngle, time) sample, and CleanLists trims the samples to a short window. On
 * release, the window's average speed starts a coasting phase in which Update keeps advancing
 * TotalAngle while braking, until the speed changes sign and PlanetDidStop returns the build state
 * from Swap to default. A new touch or zoom stops coasting. After a planet loads or a sector is
 * bought, the planet turns toward the town hall or that sector.
 */
using System.Collections.Generic;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using System.Linq;
using ru.albevex.orbix.world.model.buildings;

public class InertiaExponentialRotater : ExponentialRotater
{
    public float deceleration = 100;
    public float timeIntervalToComputePreIntertiaInstantaneousAngularSpeed = 0.01f;
    public float maxDeltaAngleAfterLiftingFinger = 180;
    public float maxInitialDecelerationSpeed = 180;
    public float minInitialDecelerationSpeedForInertia;
    public bool useParametersFromGoogleDoc = true;
    public bool IsRotateble = true;
    [IoC.Inject]
    public IGameDataManager GameDataManager { private get; set; }
    
    [IoC.Inject]
    public IGameManager GameManager { private get; set; }
    
    [IoC.Inject]
    public SectorUIManager SectorUIManager { private get; set; }

    [IoC.Inject] private MainMenuController mmController => MainMenuController.Instance;
    
    private float instantaneousSpeed;
    /// <summary>
    /// These are parallel lists: each angle sample is added and removed together with the time at
    /// the same position.
    /// </summary>
    private LinkedList<float> angles = new LinkedList<float>();
    private LinkedList<float> times = new LinkedList<float>();
    private float rotationAngle;
    private bool isDecelerating = true;
    private float currentDeceleration; 
    
    public void FinalizeRotation(bool enable_inertia)
    {
        if (enable_inertia)
        {
            angles.AddLast(TotalAngle);
            times.AddLast(Time.time);
            this.CleanLists();

            // Average speed in degrees per second across the window; for example, 30° in 0.2 s
            // gives 150.
            instantaneousSpeed = (angles.Last.Value - angles.First.Value) / (times.Last.Value - times.First.Value);

            if (Mathf.Abs(instantaneousSpeed) > maxInitialDecelerationSpeed)
            {
                instantaneousSpeed = (instantaneousSpeed < 0 ? -1 : instantaneousSpeed > 0 ? 1 : 0) * maxInitialDecelerationSpeed;
            }

            if (Mathf.Abs(instantaneousSpeed) > minInitialDecelerationSpeedForInertia)
            {
                // v²/(2·maxDelta) is the braking that stops within
                // maxDeltaAngleAfterLiftingFinger, and the larger of it and deceleration is used.
                // For v = 180 and a limit of 60 the bound is 270, so coasting covers 60° instead
                // of the 162° it would cover at deceleration 100.
                float lowDecelerationBound = 0.5f * instantaneousSpeed * instantaneousSpeed / maxDeltaAngleAfterLiftingFinger;
                currentDeceleration = (deceleration < lowDecelerationBound) ? lowDecelerationBound : deceleration;
                isDecelerating = true;
            }
        }
        else
        {
            if (isDecelerating == true)
            {
                isDecelerating = false;
                instantaneousSpeed = 0;
            }
        }

        // Both paths restart the window with a single (now, 0) sample, so the next speed estimate
        // does not mix in samples from this swipe.
        times.Clear();
        angles.Clear();
        times.AddLast(Time.time);
        angles.AddLast(0);
        base.FinalizeRotation();

    }
    public override void FinalizeRotation()
    {
        // Acts only while a swipe is in progress, and this release always uses inertia.
        if (StateManager.GetState() == BuildModeState.Swap)
            FinalizeRotation(true);
    }

    protected override void Start()
    {
        base.Start();

        times.AddLast(Time.time);
        angles.AddLast(0);
        this.adapter = InputManager.GetAdapter<RotationAdapter>();
        // Swipe start and zoom end both stop coasting; swipe moves rotate the planet and swipe end
        // finalizes. A zoom that starts during Swap or Zooming finalizes without inertia.
        this.adapter.OnSwipeBegin += AdapterOnOnClick;
        this.adapter.OnSwipe += RotateObject;
        this.adapter.OnSwipeEnd += FinalizeRotation;
        this.adapterZoom = InputManager.GetAdapter<ZoomAdapter>();
        this.adapterZoom.OnZoomBegin += delta =>
        {
            if (StateManager.GetState() == BuildModeState.Swap || StateManager.GetState() == BuildModeState.Zooming)
            {
                FinalizeRotation(false);
            }
        };
        this.adapterZoom.OnZoomEnded += AdapterOnOnClick;
        
        // When set, deceleration and speedFactor are replaced by game data values, overriding the
        // inspector values.
        if (this.useParametersFromGoogleDoc)
        {
            deceleration = GameDataManager.GetCommonData("PlanetRotationDeceleration");
            this.speedFactor = GameDataManager.GetCommonData("PlanetRotationSpeedFactor");
        }
        
        SectorUIManager.OnNewBuildingPurchase += OnNewBuildingPurchase;
        this.GameManager.OnAfterPlanetLoaded += this.OnPlanetLoaded;
    }

    private void OnPlanetLoaded()
    {
        IBuilding building = Profiles.CurrentPlanet.GetBuilding(BuildingType.TownHall);
        List<IBuilding> list = Profiles.CurrentPlanet.GetBuildings<TownhallBuilding>();
        // With several town halls, the first one that is not an enemy's is used.
        if(list.Count > 1)
        {
            building = list.Where((IBuilding x) => !x.IsEnemy).First();
        }
        if(building == null)
        {
            return;
        }
        
        var transform = building.GetTransform();
        
        // In the Attack menu state the planet jumps to the building at once; otherwise it eases
        // there at a tenth of the normal easing speed.
        if (mmController.CurrentState == MainMenuState.Attack)
        {
            RotateImidiately(Profiles.CurrentPlanet.GetTransformAngle(transform));
        }
        else
        {
            RotateOnAngle(Profiles.CurrentPlanet.GetTransformAngle(transform), 0.1f);
        }
    }

    private void OnNewBuildingPurchase(ru.albevex.orbix.world.model.sectors.IPlanetSector planetSector)
    {
        RotateOnAngle(Profiles.CurrentPlanet.GetTransformAngle(planetSector.GetTransform()), 0.1f);
    }

    private void AdapterOnOnClick(Vector2 vector2)
    {
        if (this.isDecelerating == true)
        {
            this.isDecelerating = false;
            this.PlanetDidStop();
        }
    }
    [IoC.Inject]
    public BuildModeStateManager BuildModeStateManager { get; set; }
    /// <summary>
    /// Called from RotateObject when a move arrives outside Swap. It does nothing in the
    /// ClanWarsMap game state or the LongClickDropUnit state; otherwise it stops coasting and
    /// enters Swap if the state manager allows it.
    /// </summary>
    private void AdapterOnOnSwipeBegin(Vector2 vector2)
    {
        if (this.GameManager.GetCurrentState() == GameState.ClanWarsMap)
        {
            return;
        }
        if (this.BuildModeStateManager.GetState() == BuildModeState.LongClickDropUnit)
        {
            return;
        }
        
        if (this.isDecelerating == true)
        {
            this.isDecelerating = false;
            this.PlanetDidStop();
        }
        
        if (StateManager.CheckTransition(BuildModeState.Swap))
            StateManager.SetState(BuildModeState.Swap);
    }

    public override void RotateObject(Vector2 touch)
    {
        if (!IsRotateble) return;

        if (GameManager.GetCurrentState() == GameState.ClanWarsMap)
        {
            return;
        }
        if (this.BuildModeStateManager.GetState() == BuildModeState.LongClickDropUnit)
        {
            return;
        }
        
        // A move outside Swap first tries to enter Swap; if that transition is refused, the next
        // check drops the move.
        if(StateManager.GetState() != BuildModeState.Swap)
        {
            this.AdapterOnOnSwipeBegin(touch);
        }
        
        if (StateManager.GetState() == BuildModeState.Swap)
        {
            if (this.isDecelerating == true)
            {
                this.isDecelerating = false;
                this.instantaneousSpeed = 0;
            }
            base.RotateObject(touch);
            angles.AddLast(this.TotalAngle);
            times.AddLast(Time.time);
            this.CleanLists();
        }
    }

    /// <summary>
    /// Sets TotalAngle to (angle − current z) · direction, without wrapping: from z = 30 to 90
    /// gives 60·direction, and from 350 to 10 gives −340·direction. speedCoef scales the parent's
    /// easing speed until InitRotation resets it to 1.
    /// </summary>
    public virtual void RotateOnAngle(float angle, float speedCoef)
    {
        this.speedCoefToSectorRotation = speedCoef;
        float absAngle = Mathf.Abs(this.RotationBeforeCurrentRotation.eulerAngles.z - angle);
        float directionSign = Mathf.Sign(this.RotationBeforeCurrentRotation.eulerAngles.z - angle);

        this.TotalAngle = -directionSign * absAngle * direction;

        angles.AddLast(this.TotalAngle);
        times.AddLast(Time.time);
        this.CleanLists();
    }

    protected override void Update()
    {
        base.Update();

        if (this.isDecelerating == true)
        {
            // Coasting moves only the target angle; the parent's Update eases the drawn rotation
            // toward it on the next frame.
            this.TotalAngle += instantaneousSpeed * Time.smoothDeltaTime;
            var previousInstantaneousSpeed = instantaneousSpeed;
            instantaneousSpeed -= Mathf.Sign(instantaneousSpeed) * currentDeceleration * Time.smoothDeltaTime;

            // Coasting ends when braking flips the speed's sign; for example, 10°/s with braking
            // 100 over a 0.2 s frame becomes −10.
            if (Mathf.Sign(previousInstantaneousSpeed) * Mathf.Sign(instantaneousSpeed) <= 0)
            {
                this.isDecelerating = false;
                this.PlanetDidStop();
                
            }
        }
    }

    /// <summary>
    /// Drops the oldest sample while the remaining samples still span at least the interval, and
    /// never goes below three samples. With an interval of 0.01 and times 0, 0.004, 0.008, 0.012,
    /// 0.016, it drops 0 because the rest span 0.012, and keeps 0.004 because without it the span
    /// would be 0.008.
    /// </summary>
    private void CleanLists()
    {
        if (this.times.Count < 4)
        {
            return;
        }
        float firstTime = times.First.Value;
        times.RemoveFirst();
        if (times.Last.Value - times.First.Value < timeIntervalToComputePreIntertiaInstantaneousAngularSpeed)
        {
            times.AddFirst(firstTime);
        }
        else
        {
            angles.RemoveFirst();
            CleanLists();
        }
    }

    private void PlanetDidStop()
    {
        if (StateManager.GetState() == BuildModeState.Swap)
            StateManager.BackToDefault();
    }

    /// <summary>
    /// PlayerPrefs are written to storage whenever the application is paused.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Uses the same unwrapped difference as RotateOnAngle, but sets both the eased angle and the
    /// target angle to it and applies it directly, so no easing follows.
    /// </summary>
    protected void RotateImidiately(float angle)
    {
        float absAngle = Mathf.Abs(this.RotationBeforeCurrentRotation.eulerAngles.z - angle);
        float directionSign = Mathf.Sign(this.RotationBeforeCurrentRotation.eulerAngles.z - angle);
        angle = -directionSign * absAngle * direction;
      
        currentTotalAngle = angle;
        
        this.TotalAngle = angle;

        this.ApplyRotation(angle);
    }
}
