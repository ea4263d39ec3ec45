/*
 * Roaming component for citizens that forwards StartAction and StopAction to a
 * RoamingStateController. Start only injects dependencies and builds the animator helper, so
 * stateController must be assigned, for example by a subclass, before StartAction or StopAction is
 * called.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.units;
using System;
using ru.albevex.orbix.external.models;
using IoC;
using Assets.Common.Extensions;

public class CitizenRoamingState : MonoBehaviour, IUnitBaseState {

    protected RoamingStateController stateController;
    protected AnimatorHelper animatorHelper;

    [IoC.Inject]
    public IoC.IContainer Container { protected get; set; }


    public NeutralGroundMoveState moveState;

    protected virtual void Start () {
           MonoInjection.Inject(this);

        animatorHelper = new AnimatorHelper(GetComponent<Animator>());
       

            
    }

    public void StartAction()
    {
        stateController.PlayRandomState(false);
    }

    public void StopAction()
    {
        stateController.Stop(false);
        OnActionStopped.TryCall();
    }

    public Action OnActionStarted { get; set; }
    public Action OnActionStopped { get; set; }
    public Action OnUpdate { get; set; }

    public void SetUnitData(UnitData unitData)
    {
    }

    /// <summary>
    /// Skipped when the controller was never assigned.
    /// </summary>
    private void OnDestroy()
    {
        if (stateController != null)
        {
            stateController.Stop(true);
        }
    }
}
