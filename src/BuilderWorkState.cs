/*
 * Makes a builder work on its sector by alternating a work animation with short walks across the
 * sector. StartAction sets the work animation and schedules GoTurnAndStartWork after a random 3 to
 * 6 cooldown. That method starts a walk, and Update then watches the angle between the builder and
 * the sector centre. Once the builder is far enough out, StartWork turns it around, resumes the
 * animation and schedules the next walk, so the cycle repeats until StopAction.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.external.models;
using System;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.managers;
using Assets.Common.Extensions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.settings;
using IoC;

public class BuilderWorkState : MonoBehaviour, IUnitBaseState {

    [Inject]
    public ICooldownManager CooldownManager { private get; set; }

    [Inject] public IProfiles Profiles { private get; set; }
    private AnimatorHelper animatorHelper;

    private CitizenMoveState moveState;

    private IPlanetSector targetSector;

    private ICooldownItem workCooldown;

    private void Start () {
	    MonoInjection.Inject(this);
        moveState = GetComponent<CitizenMoveState>();
	    animatorHelper = new AnimatorHelper(GetComponent<Animator>());
	}

    /// <summary>
    /// True only during a walk; Update ignores the angle while the work animation plays.
    /// </summary>
    private bool isWorking = false;

    public void StartAction()
    {
        isWorking = false;
        animatorHelper.SetAnimatorBool("work", true);
        workCooldown = CooldownManager.AddCooldown(UnityEngine.Random.Range(3f, 6f), null, GoTurnAndStartWork, 0, 1);
        OnActionStarted.TryCall();
    }

    private void GoTurnAndStartWork()
    {
        isWorking = true;
        animatorHelper.SetAnimatorBool("work", false);
        // Clearing the target sector keeps CitizenMoveState from stopping the walk on its own when
        // it finds itself inside a sector.
        moveState.SetTargetSector(null);
        // Update waits 0.4 seconds before it may turn the builder, even if the builder already
        // stands past the threshold.
        secBuffer = 0.4f;
        moveState.StartAction();
    }

    private void StartWork()
    {
        moveState.StopAction();
        moveState.ChangeDirection();
        animatorHelper.SetAnimatorBool("work", true);
        isWorking = false;
        workCooldown = CooldownManager.AddCooldown(UnityEngine.Random.Range(3f, 6f), null, GoTurnAndStartWork, 0, 1);
    }

    private float secBuffer = 0f;
    
    private void Update()
    {
        if (!isWorking)
            return;
        
        // Needs SetTargetSector to have been called before work starts.
        float angleDelta = Mathf.Abs(Mathf.DeltaAngle(Profiles.CurrentPlanet.GetAngleByCoords(targetSector.transform.position), Profiles.CurrentPlanet.GetAngleByCoords(transform.position)));      
        secBuffer -= Time.deltaTime;        
        // The threshold is half a sector's width less one degree; with 12 sectors it is 360 / 12 /
        // 2 - 1 = 14 degrees from the centre.
        if (angleDelta >= (360.0f / Settings.NUM_SECTORS / 2 - 1) && secBuffer <= 0)
        {
            StartWork();
        }
    }

    public void StopAction()
    {
        moveState.StopAction();
        isWorking = false;
        animatorHelper.SetAnimatorBool("work", false);
        animatorHelper.SetAnimatorBool("walking", false);
        // Cancels the pending GoTurnAndStartWork, so it cannot restart work after the builder was
        // released.
        CooldownManager.RemoveCooldown(workCooldown);
        OnActionStopped.TryCall();
    }

    public Action OnActionStarted { get; set; }

    public Action OnActionStopped { get; set; }

    public Action OnUpdate { get; set; }

    public void SetUnitData(UnitData unitData)
    {
         
    }

    public void SetTargetSector(IPlanetSector sector)
    {
        targetSector = sector;
    }

    private void OnDestroy()
    {
        if (CooldownManager != null)
        {
            CooldownManager.RemoveCooldown(workCooldown);
        }
    }
}
