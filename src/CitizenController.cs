/*
 * Base behaviour for citizen units. After injection it waits until the end of the frame before
 * RunAway can act; earlier calls are deferred through prepareToRun. During a sector swap the
 * unit's animation, physics and walking are paused and its sprites faded unless IsHide is set,
 * then resumed when the swap ends. RunAway sends the unit running to the first nearby habitat or
 * storage building, and destroys the unit when there is none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using src.Interfaces;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.industry;
using IoC;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.common;

public abstract class CitizenController : MonoBehaviour
{
    public Rigidbody2D rigidbodyGO;

    public PlanetGravitation planetGravitation;
    public NeutralGroundMoveState moveState;
    public CitizenRunState runState;

    protected IUnitBaseState currentState;

    public CitizenRoamingState roamingState;

    [Inject]
    public ISectorUIManager SectorUiManager { protected get; set; }

    [Inject]
    public IProfiles Profiles { protected get; set; }

    protected bool isInitialized;

    protected bool prepareToRun;

    /// <summary>
    /// When true, the swap handlers leave sprite colours as they are.
    /// </summary>
    public bool IsHide { get; set; }

    /// <summary>
    /// Overrides need to call base.Start, which performs injection, the swap subscriptions and the
    /// deferred initialisation.
    /// </summary>
    protected virtual void Start()
    {
        MonoInjection.Inject(this);
        SectorUiManager.OnSwapSectorStarted += OnBuildingSwapStarted;
        SectorUiManager.OnSwapSectorEnded += OnBuildingSwapEnded;
        StartCoroutine(LateInitCoroutine());
    }

    protected virtual void OnBuildingSwapStarted(IPlanetSector sector)
    {
        GetComponent<Animator>().speed = 0;
        rigidbodyGO.velocity = Vector2.zero;
        rigidbodyGO.Sleep();

        moveState.enabled = false;
        planetGravitation.enabled = false;
        if (!IsHide)
        {
            foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = new Color(1, 1, 1, 0.6f);
            }
        }
    }

    /// <summary>
    /// Resumes immediately, on the end event rather than the after-end event the builder listens
    /// to.
    /// </summary>
    protected virtual void OnBuildingSwapEnded(IPlanetSector sector)
    {
        GetComponent<Animator>().speed = 1;
        rigidbodyGO.WakeUp();
        moveState.enabled = true;
        planetGravitation.enabled = true;
       
        if (!IsHide)
        {
            foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = new Color(1, 1, 1, 1);
            }
        }
    }

    private IEnumerator LateInitCoroutine()
    {
        yield return new WaitForEndOfFrame();
        LateInit();
    }

    /// <summary>
    /// Overrides need to call base.LateInit, or isInitialized stays false and every RunAway call is
    /// only deferred.
    /// </summary>
    protected virtual void LateInit()
    {
        isInitialized = true;
        if (prepareToRun)
        {
            RunAway();
            prepareToRun = false;
        }
    }

    public virtual void RunAway()
    {
        if (!isInitialized)
        {
            prepareToRun = true;
            return;
        }
        // A unit without a body neither runs nor is destroyed.
        if (rigidbodyGO==null)
            return;
	    // Sectors are tried in the order GetNearestSectors returns them, and the first one with a
	    // habitat or storage building is chosen; sectors without a building are skipped. If the
	    // loop finds none, the unit's body object is destroyed.
	    var sectors = Profiles.CurrentPlanet.GetNearestSectors(Profiles.CurrentPlanet.GetSectorByWorldPosition(rigidbodyGO.transform.position).Index);
        foreach (var nearestSector in sectors)
		{
			var sector = Profiles.CurrentPlanet.GetSector((int)nearestSector);
            var building = sector.GetBuilding();
            if (building==null)
                continue;
            if (building.GetBuildingType().DetailCategory == DetailBuildingCategory.Habitat || building.GetBuildingType().DetailCategory == DetailBuildingCategory.Storage)
			{
                roamingState.StopAction();
                runState.SetDirection(moveState);
                runState.SetTargetSector(sector);
                runState.SetTarget(sector.GetBuilding());
                runState.StartAction();
				currentState = runState;

                return;
			}
		}
		
		// если некуда бежать, то нужно исчезнуть
		Destroy(rigidbodyGO.gameObject);
    }

    /// <summary>
    /// SectorUiManager is null when the unit is destroyed before Start injected it.
    /// </summary>
    private void OnDestroy()
    {
        if (SectorUiManager != null)
        {
            SectorUiManager.OnSwapSectorStarted -= OnBuildingSwapStarted;
            SectorUiManager.OnSwapSectorEnded -= OnBuildingSwapEnded;
        }
    }
}
