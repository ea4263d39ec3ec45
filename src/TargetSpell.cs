/*
 * Marks the nearest opposing target for a fixed time: it makes that target more vulnerable, orders
 * nearby friendly units to prioritise it, and when the cooldown ends it releases those units and
 * destroys itself. A static reference keeps at most one such spell alive, since each new instance
 * destroys the previous one in Awake. OnDestroy removes the cooldown, so destroying the spell
 * early stops any further target updates.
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

public class TargetSpell : SpellBase
{
    private float range;
    private float duration;

    /// <summary>
    /// Units that have already been given the priority target, so each one is set and shown the
    /// icon once, and all of them are reset in OnEnd.
    /// </summary>
    private List<IBattleController> affectedUnits;

    private static TargetSpell currentTargetSpell;

    // Для того, чтобы корректно остановить таймер, когда объект удаляется
    protected ICooldownItem waitCooldownItem;

    // Цель для атаки
    private ITargetBase target;

    private void Awake()
    {
        MonoInjection.Inject(this);

        // Устанавливаем статическую ссылку, для того, чтобы одновременно существовал только 1 спелл
        if (currentTargetSpell != null)
        {
            Destroy(currentTargetSpell.gameObject);
        }
        currentTargetSpell = this;
    }

    void OnDestroy()
    {
        if (CooldownManager != null)
        {
            CooldownManager.RemoveCooldown(waitCooldownItem);
        }
        // Only the current instance clears the static reference, so an older spell destroyed from
        // Awake does not erase the newer one.
        if (currentTargetSpell == this)
        {
            currentTargetSpell = null;
        }
    }


    private void Start()
    {
        MonoInjection.Inject(this);

        SoundManager.PlayOnce(SoundTrigger.goal_indication);

        // duration must be set before FindClosestTarget runs, because it is used there for the
        // vulnerability buff.
        range = spellData.Range;
        duration = spellData.Float2;

        target = FindClosestTarget();

        if (target == null)
        {
            Debug.LogWarning("Failed to find target");
            Destroy(gameObject);
            return;
        }

        Vector3 pos = target.Transform.position;

        transform.position = target.GraphicPosition;

        affectedUnits = new List<IBattleController>();
            
        if (target is IUnitController)
        {
            // Добавляем цели в качестве дочернего объекта, для того чтобы всегда быть на нужной позиции
            transform.parent = (target as IUnitController).Transform;
            transform.localPosition = Vector3.zero;
        }
            
        // UpdateTargets and OnEnd are handed to a cooldown lasting duration, and UpdateTargets
        // also runs once right away so nearby units react at once.
        waitCooldownItem = CooldownManager.AddCooldown(duration, UpdateTargets, OnEnd);
        UpdateTargets();
    }

    /// <summary>
    /// Adds friendly units, meaning player units for a player spell and enemy units otherwise, that
    /// are within range of the marked target, skipping unattackable ones and baits. Range is
    /// counted in sector arc lengths, so range 3 with arc length 0.5 means 1.5 world units. Nothing
    /// is done if the target is gone or unattackable.
    /// </summary>
    private void UpdateTargets()
    {
        if (target == null || target.IsUnvailableForAttack)
        {
            return;
        }
        
        Vector3 pos = target.Transform.position;
        
        List<ITargetBase> units = !isEnemy ? TargetManager.GetAllPlayerUnits() : TargetManager.GetAllEnemyUnits();

        foreach (ITargetBase targetBase in units)
        {
            if (targetBase.IsUnvailableForAttack)
            {
                continue;
            }
            
            IBattleController unit = targetBase as IBattleController;

            // Проверяем расстояние
            if (Vector3.Distance(targetBase.VulnerabilityCenter, pos) > range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
            {
                continue;
            }

            if (targetBase != null && targetBase.TargetType == TargetTypeEnum.Bait)
            {
                continue;
            }

            if (affectedUnits.IndexOf(unit) == -1)
            {
                unit.SetPriorityTarget(target, true);
                affectedUnits.Add(unit);
                
                IUnitController iUnit = unit as IUnitController;
                if (iUnit != null)
                {
                    // The icon lasts only for the remaining time: duration 10 with 4 seconds
                    // elapsed shows it for 6.
                    iUnit.ShowIconEffect<SpellTargetMiniIconEffect>(duration - waitCooldownItem.ElapsedTime);
                }
            }
        }
    }

    private void OnEnd()
    {
        // Возвращаем наших юнитов к выбору цели в соответствии с приоритетами
        foreach (IBattleController unit in affectedUnits)
        {
            // Units that can no longer be attacked themselves are left unchanged.
            if (unit.GetTargetBase().IsUnvailableForAttack)
            {
                continue;
            }
            unit.SetPriorityTarget(null, true);
        }

        // Destroying the object runs OnDestroy, which removes the cooldown and clears the static
        // reference.
        Destroy(gameObject);
    }

    /// <summary>
    /// Находит ближайший вражеский юнит
    /// </summary>
    private ITargetBase FindClosestTarget()
    {
        float minDist = float.MaxValue;
        ITargetBase closestTarget = null;

        // По списку движущихся юнитов
        List<ITargetBase> allEnemyTargets = isEnemy ? TargetManager.GetAllPlayerTargets() : TargetManager.GetAllEnemyTargets();
        foreach (ITargetBase enemyTargetBase in allEnemyTargets)
        {
            if (enemyTargetBase.IsUnvailableForAttack)
            {
                continue;
            }
            
            // The squared distance is enough for finding the minimum, and minDist holds squared
            // values.
            float sqrDist = ((Vector2)transform.position - enemyTargetBase.VulnerabilityCenter).sqrMagnitude;
            if (sqrDist < minDist)
            {
                minDist = sqrDist;
                closestTarget = enemyTargetBase;
            }
        }

        if (closestTarget != null)
        {
            // The chosen target gets the vulnerability buff for duration, with spellData.Float3 as
            // its second argument.
            closestTarget.AddBuffVulnerability(duration, spellData.Float3);
        }
        
        return closestTarget;
    }
}
