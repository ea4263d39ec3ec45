/*
 * Roaming behaviour for builders. It picks random sub-states from a per-builder controller built
 * in Start: idling, walking, turning, sleeping and two fun animations. BuilderController switches
 * this controller on and off through StartAction and StopAction. While the builder roams and
 * walks, Update checks the sector under it and turns it around when that sector is unavailable.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.external.models;
using System;
using Assets.Common.Extensions;

public class BuilderRoamingState : MonoBehaviour, IUnitBaseState {

    public UnitMoveState moveState;
    private AnimatorHelper animatorHelper;

    [IoC.Inject]
    public IProfiles Profiles { private get; set; }
    private bool isRoaming;

    private BuilderRoamingStateController stateController;

    [IoC.Inject]
    public IoC.IContainer Container { protected get; set; }

    /// <summary>
    /// StartAction and Update use the controller built here, so Start must run before the builder
    /// is first asked to roam; Container.Inject fills the controller's injected members before any
    /// state is added.
    /// </summary>
    private void Start () {
        MonoInjection.Inject(this);
        stateController = new BuilderRoamingStateController();
        Container.Inject(stateController);

        animatorHelper = new AnimatorHelper(GetComponent<Animator>());

        stateController.animatorHelper = animatorHelper;
        stateController.AddState(new IdleRoamingState());
        stateController.AddState(new BuilderWalkRoamingState(moveState));
        stateController.AddState(new ChangeDirectionRoamingState(moveState));
        stateController.AddState(new BuilderSleepRoamingState());
        stateController.AddState(new BuilderFunRoamingState());
        stateController.AddState(new BuilderJumpFunRoamingState());
    }

    public void StartAction()
    {
        isRoaming = true;
        stateController.PlayRandomState(false);
    }

    public void StopAction()
    {
        isRoaming = false;
        StopAll();
        OnActionStopped.TryCall();
    }

    private void StopAll()
    {
        stateController.Stop(false);
    }

    public Action OnActionStarted { get; set; }
    public Action OnActionStopped { get; set; }
    public Action OnUpdate { get; set; }

    public void SetUnitData(UnitData unitData)
    {
    }

    void Update () {
	    if (!isRoaming)
	        return;
        
	    if (stateController.isMoving)
	    {
	        var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);

	        // Stepping onto an unavailable sector stops the current sub-state, reverses direction
	        // and restarts walking. isMoving is then cleared, so the check stays off until a later
	        // walk begins and the builder can leave the sector without flipping again.
	        if (!sector.GetAvailability())
	        {
	            StopAll();
	            moveState.ChangeDirection();
	            stateController.PlayState<BuilderWalkRoamingState>();
                stateController.isMoving = false;
            } 
        }
	}

    private void OnDestroy()
    {
        // The controller is null if Start never ran.
        if (stateController != null)
        {
            stateController.Stop(true);
        }
    }
}
