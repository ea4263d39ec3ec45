/*
 * Drives a builder unit through roaming, walking to an assigned sector, working there and running
 * to the town hall. Init wires the physics and subscribes to the builder manager's occupied and
 * free events and to the sector UI's swap events. LateInit then starts roaming at the end of the
 * frame, unless a job is already pending. An occupied event walks the builder to the sector, the
 * walk state's stop event switches it to BuilderWorkState, and a free event returns it to roaming.
 * During a sector swap the body is frozen and faded, then restored after a cooldown that keeps
 * re-checking while the worked sector is still moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using src.Interfaces;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.industry;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;

public class BuilderController : MonoBehaviour
{
    public PlanetGravitation planetGravitation;
    public CitizenMoveState moveState;
    public BuilderWorkState buildState;
    public BuilderRoamingState roamingState;
    public CitizenRunState runState;
    /// <summary>
    /// Sector being walked to, worked in or run to; it is cleared when the builder returns to
    /// roaming, and OnMoveStopped only starts work while it is set.
    /// </summary>
    public IPlanetSector targetSector;
    public Rigidbody2D rigidbodyGO;
    /// <summary>
    /// Set when OnMoveStopped shifted the builder for an island sector, so OnWorkerFree shifts it
    /// back only once.
    /// </summary>
    private bool isOnIsland = false;

    /// <summary>
    /// The active state component; the handlers compare against it to decide whether a transition
    /// is needed.
    /// </summary>
    private IUnitBaseState currentState;

    [Inject]
    public ISectorUIManager SectorUiManager { private get; set; }
    [Inject]
    public IBuilderManager BuilderManager { private get; set; }
    [Inject]
    public IProfiles Profiles { protected get; set; }
    [Inject]
    public IGameManager GameManager { protected get; set; }

    [Inject]
    public ICooldownManager CooldownManager { protected get; set; }
    [Inject]
    public IEnvironmentManager EnvironmentManager { protected get; set; }
    
    private bool isInitialized;

    /// <summary>
    /// Records a RunToTownhall call made before LateInit finished, so LateInit can replay it.
    /// </summary>
    private bool prepareToRun;

    public Collider2D circleCollider;

    /// <summary>
    /// The event subscriptions below use the managers right after MonoInjection.Inject, so
    /// injection must provide them; calling Init twice would subscribe every handler twice.
    /// </summary>
    public void Init(Vector2 planetCenter, IUserPlanet planet)
    {
        MonoInjection.Inject(this);
        if (planetGravitation==null)
            planetGravitation = gameObject.GetComponent<PlanetGravitation>();
        planetGravitation.planetCenter = planetCenter;
        planetGravitation.isTightenUp = true;
        
        SectorUiManager.OnSwapSectorStarted += OnBuildingSwapStarted;
        SectorUiManager.OnSwapSectorEndedAfter += OnBuildingSwapEnded;
        // Walking speed is 4 and running speed is 20, so the builder runs to the town hall five
        // times faster than it walks to work.
        moveState.SetUnitData(new UnitData {MovementSpeed = 4});
        runState.SetUnitData(new UnitData {MovementSpeed = 20});
        BuilderManager.OnWorkerOccupied += OnWorkerOccupied;
        BuilderManager.OnWorkerFree += OnWorkerFree;
        // Arrival at a target sector is detected through the walk state stopping, which leads into
        // OnMoveStopped.
        moveState.OnActionStopped += OnMoveStopped;

        StartCoroutine(LateInit());
    }

    private IEnumerator LateInit()
    {
        yield return new WaitForEndOfFrame();
        // Roaming starts only when no job is pending; a pending job is handled by the occupied
        // event instead.
        if (!BuilderManager.IsBusy)
        {
            currentState = roamingState;
            roamingState.StartAction();
        }
        isInitialized = true;
        if (prepareToRun)
        {
            RunToTownhall();
            prepareToRun = false;
        }
    }

    private void OnMoveStopped()
    {
        // Reacts only while walking to a set target; the island flag keeps a builder from being
        // shifted twice.
        if (!isOnIsland && currentState is UnitMoveState && targetSector!=null)
        {
            if (targetSector.GetSectorLayerType() == SectorLayerType.Island)
            {
                // Translate moves along the transform's local axes, and the rigidbody position is
                // then synced so physics continues from the shifted spot.
                rigidbodyGO.transform.Translate(0, 535.0f, 0);
                rigidbodyGO.position = rigidbodyGO.transform.position;
                isOnIsland = true;
            }
            // Tells the planet that a builder entered the sector; OnWorkerFree undoes this with
            // MoveBuilderFromSector.
            Profiles.CurrentPlanet.MoveBuilderIntoSector();
            buildState.SetTargetSector(targetSector);
            buildState.StartAction();
            currentState = buildState;
        }
    }

    private void OnWorkerFree()
    {
        // Undoes the island shift first, while the target sector is still held.
        if (isOnIsland && targetSector!=null && targetSector.GetSectorLayerType()==SectorLayerType.Island)
        {
            rigidbodyGO.transform.Translate(0, -520f, 0);
            isOnIsland = false;
        }
        // A repeated free event while roaming does nothing; from walking, running or working, the
        // builder returns to roaming and its sprite alpha is reset to 1.
        if (currentState != roamingState)
        {
            targetSector = null;
            
            buildState.StopAction();
            Profiles.CurrentPlanet.MoveBuilderFromSector();
            roamingState.StartAction();
            currentState = roamingState;
            foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = new Color(1, 1, 1, 1);
            }
        }
    }

    private void OnWorkerOccupied(IPlanetSector planetSector)
    {
        StartCoroutine(OnWorkerOccupiedCoroutine(planetSector));
    }

    private IEnumerator OnWorkerOccupiedCoroutine(IPlanetSector planetSector)
    {
        // Handled at the end of the frame; underground sectors are ignored, and the builder keeps
        // its current state.
        yield return new WaitForEndOfFrame();
        if (planetSector.GetSectorLayerType() != SectorLayerType.UndergroundSector)
        {
            roamingState.StopAction();
            targetSector = planetSector;
            moveState.SetTargetSector(targetSector);
            moveState.ChooseDirection(planetSector.transform.position);
            moveState.StartAction();
            
            currentState = moveState;
        }
    }

    private void OnBuildingSwapStarted(IPlanetSector sector)
    {
        // Cancels a pending RestoreFromFreeze, so a swap that starts during the resume delay
        // leaves the builder frozen.
        CooldownManager.RemoveCooldown(beforeWorkResumeCooldown);
        
        GetComponent<Animator>().speed = 0;
        rigidbodyGO.velocity = Vector2.zero;
        rigidbodyGO.Sleep();
        
        moveState.enabled = false;
        buildState.enabled = false;
        planetGravitation.enabled = false;
        foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.color = new Color(1, 1, 1, 0.6f);
        }

        planetGravitation.enabled = false;
        rigidbodyGO.Sleep();
        rigidbodyGO.interpolation = RigidbodyInterpolation2D.None;
        // While kinematic with its collider off, the body is neither moved by forces nor pushed by
        // other colliders until RestoreFromFreeze.
        rigidbodyGO.isKinematic = true;

        circleCollider.enabled = false;
    }

    private void OnBuildingSwapEnded(IPlanetSector sector)
    {
        foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.color = new Color(1, 1, 1, 1);
        }
        // If a job is pending but the builder is not yet working, the walk is restarted toward the
        // manager's current sector.
        if (BuilderManager.IsBusy && currentState != buildState)
        {
            OnWorkerOccupied(BuilderManager.Sector);
        }
        
        // The freeze is lifted through the cooldown manager rather than at once; the handle is
        // kept so that a new swap can cancel it.
        beforeWorkResumeCooldown = CooldownManager.AddCooldown(0.2f, null, RestoreFromFreeze,0 ,0.1f);
    }

    protected ICooldownItem beforeWorkResumeCooldown;
    
    private void RestoreFromFreeze()
    {
        // While the builder works on a sector that is still moving, the restore is rescheduled,
        // polling until the sector settles.
        if (currentState == buildState && BuilderManager.Sector.IsMoving)
        {
            beforeWorkResumeCooldown = CooldownManager.AddCooldown(0.2f, null, RestoreFromFreeze,0 ,0.1f);
            return;
        }
        
        GetComponent<Animator>().speed = 1;
        
        planetGravitation.enabled = true;
        // The transform may have been moved while the body was kinematic, so the body position is
        // synced before physics resumes.
        rigidbodyGO.position = transform.position;
        rigidbodyGO.isKinematic = false;
        rigidbodyGO.interpolation = RigidbodyInterpolation2D.Interpolate;
        rigidbodyGO.WakeUp();
        circleCollider.enabled = true;
        
        moveState.enabled = true;
        buildState.enabled = true;
        planetGravitation.enabled = true;
    }

    /// <summary>
    /// Unsubscribes so a destroyed builder gets no further events, then reports its destruction to
    /// the builder manager.
    /// </summary>
    private void OnDestroy()
    {
        SectorUiManager.OnSwapSectorStarted -= OnBuildingSwapStarted;
        SectorUiManager.OnSwapSectorEndedAfter -= OnBuildingSwapEnded;
        BuilderManager.OnWorkerOccupied -= OnWorkerOccupied;
        BuilderManager.OnWorkerFree -= OnWorkerFree;
        BuilderManager.OnBuilderWasDestroyed();
    }

    /// <summary>
    /// Deferred through prepareToRun if called before LateInit; otherwise it stops roaming and runs
    /// toward the sector that holds the current profile's town hall.
    /// </summary>
    public void RunToTownhall()
    {
        if (!isInitialized)
        {
            prepareToRun = true;
            return;
        }
        roamingState.StopAction();
        targetSector = Profiles.CurrentProfile.GetProfileManager().Townhall.ParentSector;
        // Copies the walk state's facing, so the run starts in the direction the builder already
        // faces.
        runState.SetDirection(moveState);
        runState.SetTargetSector(targetSector);
        runState.SetTarget(targetSector.GetBuilding());
        runState.StartAction();
        currentState = runState;
    }

}
