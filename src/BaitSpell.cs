/*
 * Spawns a decoy unit and makes nearby controllers switch their target to it. Awake keeps a single
 * live instance through the static field by destroying any earlier one. Start moves the object to
 * a point at sector or island radius and registers RecalculateTargets with the cooldown manager.
 * That method spawns and registers the unit, schedules the particle fade and self-destruction from
 * the first particle system's duration, and registers RecalculateTargets2. OnDestroy removes all
 * four cooldown items.
 */
using System.Collections.Generic;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using UnityEngine;

public class BaitSpell : SpellBase {

    /// <summary>
    /// Holds the newest live instance; OnDestroy clears it only when the instance being destroyed
    /// is the one stored here.
    /// </summary>
    private static BaitSpell currentBaitSpell;
    protected ICooldownItem waitCooldownItem1;
    protected ICooldownItem waitCooldownItem2;
    protected ICooldownItem waitCooldownItem3;
    protected ICooldownItem waitCooldownItem4;
    
    public List<ParticleSystem> particles;

    private IUnitController unit;

    [IoC.Inject]
    public ISpawnUnitManager SpawnUnitManager
    {
        protected get;
        set;
    }


    private void Awake() {
        MonoInjection.Inject(this);

        if (currentBaitSpell != null)
            Destroy(currentBaitSpell.gameObject);
        currentBaitSpell = this;
    }

    private void OnDestroy() {
        if (CooldownManager != null) {
            CooldownManager.RemoveCooldown(waitCooldownItem1);
            CooldownManager.RemoveCooldown(waitCooldownItem2);
            CooldownManager.RemoveCooldown(waitCooldownItem3);
            CooldownManager.RemoveCooldown(waitCooldownItem4);
        }
        if (currentBaitSpell == this)
            currentBaitSpell = null;
    }

    private void Start()
    {
        MonoInjection.Inject(this);

        SoundManager.PlayOnce(SoundTrigger.bait_activation, true);
        transform.position = GetPoint();
        waitCooldownItem3 = CooldownManager.AddCooldown(Time.fixedDeltaTime, null, RecalculateTargets, 0f, 1f);
	}

    private void RecalculateTargets() {
        var point = GetPoint();

        // Throws if particles is empty. Emission stops at 60% of the first system's duration and
        // the object is destroyed at 100%, so a 5 s duration gives 3 s and 5 s.
        float duration = particles[0].duration;

        // выключаю партиклы
        waitCooldownItem1 = CooldownManager.AddCooldown(duration * 0.6f, null, OnEndParticles, 0f, 1f);
        // чищу из памяти
        waitCooldownItem2 = CooldownManager.AddCooldown(duration, null, OnEnd, 0f, 1f);

        // Float2 and Float3 are truncated to int before spawning, so 3.9 becomes 3.
        unit = SpawnUnitManager.SpawnUnitOnGround((int)spellData.Float2, point, isEnemy, (int)spellData.Float3, true);
        unit.IsEnemy = isEnemy;
        transform.position = unit.View.bulletOut.transform.position;
        TargetManager.AddUnit(unit);

        waitCooldownItem4 = CooldownManager.AddCooldown(4*Time.fixedDeltaTime, null, RecalculateTargets2, 0f, Time.fixedDeltaTime);
    }

    private void RecalculateTargets2() {
        // Float4 is the pull radius; every controller within it that is not already targeting the
        // decoy is retargeted to it.
        var targets = TargetManager.GetAllControllersIntoRange(unit, spellData.Float4);
        foreach (var controller in targets) {
            if (controller.CurrentTarget!=unit)
                controller.SetTarget(unit);
        }
    }

    private Vector3 GetPoint() {
        var iSector = Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);
        var posSector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);

        // Picks whichever of the nearest island and the nearest sector is closer, and a tie or a
        // missing island goes to the sector. The result is that object's direction from the
        // origin, scaled to the sector radius plus 30 or to the island radius.
        if (iSector == null || Vector3.Distance(transform.position, iSector.transform.position) >= Vector3.Distance(transform.position, posSector.transform.position))
            return posSector.transform.position.normalized*(Profiles.CurrentPlanet.GetSectorsRadius() + 30);
        else
            return iSector.transform.position.normalized*Profiles.CurrentPlanet.GetIslandsRadius();
    }

    private void OnEndParticles() {

        foreach (var i in particles) {
            // Disabling emission stops new particles while existing ones finish their lifetime.
            i.enableEmission = false;
        }
    }

    private void OnEnd() {
        Destroy(gameObject);
    }
}
