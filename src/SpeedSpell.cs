/*
 * Applies a speed buff spell when its object starts. Start resolves the injected services and
 * reads range, lifetime, speed and attack speed from spellData, so SetSpellData must run before
 * Start. It plays the sound and particles and buffs each unit controller within range on the side
 * given by isEnemy. It then schedules its own destruction after the lifetime and turns the object
 * to match its angle on the planet.
 */
using System.Collections.Generic;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.units;
using UnityEngine;

public class SpeedSpell : SpellBase
{
    public ParticleSystem particle;

    private float range;
    private float lifetime;
    private float speedValue;
    private float attackSpeedValue;
    
    public SpriteRenderer[] borders;

	[IoC.Inject]
	public ISpawnUnitManager SpawnUnitManager{ protected get; set;}

    void Start()
    {
        MonoInjection.Inject(this);
        
        range = spellData.Range;
        lifetime = spellData.Float3;
        speedValue = spellData.Float2;
        attackSpeedValue = spellData.Float4;

        SoundManager.PlayOnce(SoundTrigger.speed_up, true);
        particle.Play();

        // Strict check: a unit counts only if its vulnerability centre lies within range times the
        // planet's sector arc length of this position. Non-unit targets are skipped by the
        // IUnitController test below.
        List<ITargetBase> allUnits = TargetManager.GetUnits(transform.position, range,  true, isEnemy);
            
        foreach (ITargetBase unit in allUnits)
        {
            if (unit is IUnitController)
            {
                (unit as IUnitController).AddBuffSpeedMultiplier(lifetime, speedValue, attackSpeedValue);
            }
        }

        CooldownManager.AddCooldown(lifetime, null, Remove, 0f, Time.fixedDeltaTime);


        float angle = Profiles.CurrentPlanet.GetAngleByCoords(transform.position);
        transform.rotation = Quaternion.Euler(0, 0, angle);



    }

    void Remove()
    {
        Destroy(this.gameObject);
    }
}
