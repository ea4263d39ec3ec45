/*
 * Damages every non-ignored unit around the spell's position in repeated pulses for lifetime
 * seconds, plays the cloud particles and sound, then destroys itself. Each Pulse schedules the
 * next one through the cooldown manager and stores that cooldown, so OnDestroy can cancel it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.attack;
using IoC;
using Albevex.Common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;

public class ToxicSpell : SpellBase
{
    public List<ParticleSystem> particles;

    private float range;
    private float healingPCT;
    private float lifetime;
    private float frequency;
    private float elapsed;
    private float scaleFactor;
    private float tactDuration;

    private List<TargetTypeEnum> ignoreTargets;

    // соблюдать слово данное != 1, на сервере импульсы работают немного по другому.
    public float tackCount = 4;

    private const float MinAlpha = 0.2f;
    private const float MaxAlpha = 1.0f;

    // ссылка на последний кулдаун. Нужна для очистки последнего
    // кулдауна. Без этого, на удалении спелла, остаются кулдауны висеть.
    private ICooldownItem currentCooldown;

    // Флаг показывающий, что объект был удален.
    private bool isDestroyed = false;

    [IoC.Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    // Use this for initialization
    void Start()
    {
        MonoInjection.Inject(this);
        elapsed = 0;
        range = spellData.Range;
        healingPCT = spellData.Float2;
        lifetime = spellData.Float3;
        frequency = spellData.Float4;

        ignoreTargets = spellData.GetIgnoreTargets();

        // The first pulse hits at once, and later pulses come from the cooldown.
        Pulse();

        SoundManager.PlayOnce(SoundTrigger.toxic_cloud);

        tactDuration = lifetime / tackCount;

        foreach (ParticleSystem particle in particles)
        {
            particle.Play();
        }
    }

    void Pulse()
    {
        // Stops a pulse that a cooldown fires after the object is already destroyed.
        if (isDestroyed) return;
        List<ITargetBase> units = TargetManager.GetUnits(transform.position, range, true, !isEnemy);

        foreach (ITargetBase targetBase in units)
        {
            if (spellData.Ignore(targetBase.GetTagMask()))
            {
                continue;
            }

            // Each pulse takes a share of max HP, rounded up: MaxHp 500, healingPCT 0.2 and
            // frequency 4 give 25.
            float value = targetBase.MaxHp() * healingPCT / frequency;
            targetBase.SetDamage(Mathf.CeilToInt(value));

            if (targetBase is IUnitController)
            {
                IUnitController iUnit = (IUnitController)targetBase;
                iUnit.ShowIconEffect<SpellToxicMiniIconEffect>(1);
            }
        }

        // The next pulse is due after lifetime / (frequency - 0.1); lifetime 10 and frequency 4
        // give about 2.56 s, so pulses fall near 0, 2.56, 5.13 and 7.69 s before FixedUpdate ends
        // the spell at 10 s.
        currentCooldown = CooldownManager.AddCooldown(lifetime / (frequency - 0.1f), null, Pulse, 0f, Time.fixedDeltaTime);
    }

    void FixedUpdate()
    {
        // Lifetime is counted in fixed steps, and the object is destroyed on the first step at or
        // past it.
        elapsed += Time.fixedDeltaTime;

        if (elapsed >= lifetime)
        {
            Destroy(gameObject);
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
