/*
 * Runs a healing zone. Start reads the settings and pulses once, and each pulse heals units in
 * range by applying negative damage, then schedules the next pulse through CooldownManager.
 * FixedUpdate keeps heal effects in step with who stands in range and fades the border sprites in
 * and out. At the end of the lifetime it cancels the pending pulse, stops the remaining effects
 * and destroys the object.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using IoC;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.units;

public class HealSpell : SpellBase
{
    private const float MinAlpha = 0.2f;
    private const float MaxAlpha = 1.0f;

    public ParticleSystem particle;

    public float tackCount = 4f;

    private float range;
    private float healing;
    private float lifetime;
    private float frequency;
    private float elapsed;
    private float scaleFactor;
    private float tactDuration;
    private List<TargetTypeEnum> ignoreTargets;

    private List<ITargetBase> oldTargets = new List<ITargetBase>();

    [Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    private ICooldownItem currentCooldown;
    public SpriteRenderer[] borders;
    private bool isDestroyed;

    void Start()
    {
        MonoInjection.Inject(this);
        elapsed = 0;
        range = spellData.Range;
        healing = spellData.Float2;
        // Lifetime comes from Float3 and pulses per second from Float4.
        lifetime = spellData.Float3;
        frequency = spellData.Float4;
        ignoreTargets = spellData.GetIgnoreTargets();
        this.Pulse();
        particle.emissionRate = frequency;
        SoundManager.PlayOnce(SoundTrigger.Spell_2, true);

        // There is one fade cycle per tact: lifetime 8 and tackCount 4 give 2 second cycles.
        this.tactDuration = this.lifetime / this.tackCount;
    }

    void Pulse()
    {
        if (isDestroyed)
        {
            return;
        }
        // Passes isEnemy unchanged, where the damaging spells pass !isEnemy; a null result becomes
        // an empty list.
        var units = TargetManager.GetUnits(transform.position, this.range, true, isEnemy);
        var targets = (units ?? Enumerable.Empty<ITargetBase>()).ToList();
        foreach (var target in targets)
        {
            if (!spellData.Ignore(target.GetTagMask()))
            {
                target.SetDamage(-(int)this.healing);
            } 
        }
        // Pulses at a fixed rate of frequency per second, so frequency 2 heals every 0.5 seconds.
        currentCooldown = CooldownManager.AddCooldown(1f / this.frequency, null, Pulse, 0f, Time.fixedDeltaTime);
    }

    void FixedUpdate()
    {
        var units = TargetManager.GetUnits(transform.position, this.range, true, isEnemy);
        var targets = (units ?? Enumerable.Empty<ITargetBase>()).ToList();


        foreach (var target in targets)
        {
            // Targets still in range are taken out of oldTargets, which leaves only those that
            // have left; new ones start the effect.
            if (oldTargets.Contains(target))
            {
                oldTargets.Remove(target);
            }
            else
            {
                if (!spellData.Ignore(target.GetTagMask()))
                {
                    (target as IBattleController).StartHealEffect();
                }
            }
        }
        foreach (var target in oldTargets)
        {
            if (!spellData.Ignore(target.GetTagMask()))
            {
                (target as IBattleController).StopHealEffect();
            }
        }
        // Replaces the previous set so that the next step compares against this one.
        oldTargets = targets.ToList();

        this.elapsed += Time.fixedDeltaTime;
        // Alpha follows a shifted sine from MinAlpha at the start of each tact to MaxAlpha halfway
        // through. Elapsed 0 gives 0.2, and elapsed 1 with 2 second tacts gives 1.0.
        float a = MinAlpha + (1f + Mathf.Sin((2 * Mathf.PI * elapsed / this.tactDuration) - (Mathf.PI / 2f))) * 0.5f * (MaxAlpha - MinAlpha);
        foreach (var border in borders)
        {
            Color c = border.color;
            c.a = a;
            border.color = c;
        }

        if (this.elapsed >= this.lifetime)
        {
            CooldownManager.RemoveCooldown(currentCooldown);
            foreach (var target in oldTargets)
            {
                if (!spellData.Ignore(target.GetTagMask()))
                {
                    (target as IBattleController).StopHealEffect();
                }
            }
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
