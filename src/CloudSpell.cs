/*
 * Runs a damaging cloud spell. Start reads the settings from spellData, plays sound and particles,
 * and pulses once. Each pulse damages and freezes units in range, then schedules the next pulse
 * through CooldownManager. FixedUpdate destroys the object once its lifetime has passed, and
 * OnDestroy cancels the pending pulse.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.world.units;

public class CloudSpell : SpellBase
{

    private const float MinAlpha = 0.2f;
    private const float MaxAlpha = 1.0f;

    public List<ParticleSystem> particles;

    public float tackCount = 4f;

    private float range;
    private float damage;
    private float lifetime;
    private float frequency;
    private float elapsed;
    private float scaleFactor;
    private float freezeLifetime;
    private List<TargetTypeEnum> ignoreTargets;

    [Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    private ICooldownItem currentCooldown;
    private bool isDestroyed;

    void Start()
    {
        MonoInjection.Inject(this);
        elapsed = 0;
        range = spellData.Range;
        damage = spellData.Float2;
        lifetime = spellData.Cooldown;
        frequency = spellData.Float4;

        freezeLifetime = spellData.Float3;

        ignoreTargets = spellData.GetIgnoreTargets();

        Pulse();

        SoundManager.PlayOnce(SoundTrigger.thunder_cloud, true);

        foreach (var particle in particles)
        {
            particle.Play();
        }
    }

    void Pulse()
    {
        // A pulse that is already scheduled can fire after destruction, and this flag stops it
        // from acting.
        if (isDestroyed)
        {
            return;
        }

        var units = TargetManager.GetUnits(transform.position, this.range, true, !this.isEnemy);
        foreach (var target in units)
        {
            if (!spellData.Ignore(target.GetTagMask()))
            {
                // Only unit controllers are frozen, while every target that isn't ignored takes
                // damage.
                if (target is IUnitController)
                {
                    ((IUnitController)target).Freeze(this.freezeLifetime);
                }
                target.SetDamage((int)this.damage);
            }
        }
        // Spaces pulses so that frequency counts the first one from Start: lifetime 4 and
        // frequency 5 give a 1 second interval.
        currentCooldown = CooldownManager.AddCooldown(this.lifetime/(this.frequency - 1), null, Pulse, 0f, Time.fixedDeltaTime);
    }

    void FixedUpdate()
    {
        this.elapsed += Time.fixedDeltaTime;
        if (this.elapsed >= this.lifetime)
        {
            Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        isDestroyed = true;
        if (currentCooldown != null)
        {
            CooldownManager.RemoveCooldown(currentCooldown);
        }
    }
}
