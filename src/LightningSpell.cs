/*
 * Strikes one target with a lightning bolt drawn from a point above the planet surface down to
 * that target, or to the bare surface when no target is found. Start injects dependencies and runs
 * Play. Play reads the spell settings, picks the target through GetTarget, places the bolt's start
 * and end transforms and schedules two callbacks on CooldownManager: DoDamage at half the bolt's
 * lifetime and Remove at twice it. DoDamage checks the target again when it fires, so a target
 * that became unavailable in between takes no damage.
 */
using DigitalRuby.ThunderAndLightning;
using UnityEngine;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.managers;

public class LightningSpell : SpellBase
{
    public LightningBoltPrefabScriptBase effect;
    /// <summary>
    /// Distance above the surface point at which the bolt's start transform is placed.
    /// </summary>
    public float heightAwayFromSurface;

    public float range = 50;
    public float damage = 10;
    private List<ITargetBase> affectedTargets;
    private ITargetBase affectedTarget;
    private Vector3 pointOnPlanetSurface;
    private Vector3 direction;
    public Transform start;
    public Transform end;
    public GameObject effectSmoke;
    /// <summary>
    /// Seconds a hit unit stays frozen, read from spellData.Float4 in Play.
    /// </summary>
    private float lifetime;
    private float multiplicateDamage = 0;

    [Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    protected virtual void Start()
    {
        MonoInjection.Inject(this);
        Play();
    }

    private void Play()
    {
        SoundManager.PlayOnce(SoundTrigger.discharge_activation);
        range = spellData.Range;
        damage = spellData.Float2;
        multiplicateDamage = spellData.Float3;
        lifetime = spellData.Float4;
        affectedTargets = new List<ITargetBase>();

        // находим цель, куда "упадет" удар
        affectedTarget = GetTarget(transform.position);

        // находим поверхность
        var sphereSize = Settings.SECTOR_RADIUS + 100;
        // Standing over an island, or hitting an air unit, switches the surface radius from the
        // sector value to the island value.
        var island = Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);
        if (island != null)
        {
            sphereSize = Settings.ISLAND_RADIUS + 30;
        }
        if(affectedTarget != null && affectedTarget is IAirUnitController)
        {
            sphereSize = Settings.ISLAND_RADIUS + 30;
        }

        // направление
        var pos = transform.position;
        // Direction from the planet center to the spell, flattened to the XY plane before
        // normalizing. For example, a spell at (30, 40) over a center at the origin gives (0.6,
        // 0.8, 0), and every placement below lies on that ray.
        var direction = pos - (Vector3)Profiles.CurrentPlanet.GetCenter();
        direction.z = 0;
        direction.Normalize();
        this.direction = direction;

        // точка на поверхности планеты
        pointOnPlanetSurface = direction * sphereSize;

        // включаем эффект
        effect.gameObject.SetActive(true);

        // проставляем старт
        start.position = direction * (sphereSize + heightAwayFromSurface);


        //проставляем конец
        end.position = pointOnPlanetSurface;
        // With a bolt lifetime of 1 second, damage lands at 0.5 s and the object is destroyed at 2
        // s.
        var time = effect.LifeTime * 2;
        if (affectedTarget != null)
        {
            // With a target, the bolt ends at the target's drawn position instead of the computed
            // surface point.
            end.position = affectedTarget.GraphicPosition;
        }

        // удаляемся
        CooldownManager.AddCooldown(time, null, Remove, 0f, Time.fixedDeltaTime);

        CooldownManager.AddCooldown(effect.LifeTime / 2, null, DoDamage, 0f, Time.fixedDeltaTime);
    }

    private void DoDamage()
    {
        // The target is chosen once in Play, so this check skips the hit if the target became
        // unavailable before the strike or if the end or smoke objects are gone.
        if (end != null && effectSmoke != null && affectedTarget != null && !affectedTarget.IsUnvailableForAttack)
        {
            effectSmoke.transform.position = end.position;
            // Smoke sits at the impact point and faces the bolt's start.
            effectSmoke.transform.LookAt(start);
            effectSmoke.SetActive(true);
            // Units in a falling state are not frozen but still take the damage below.
            if (affectedTarget is IUnitController && !((IUnitController)affectedTarget).IsInState<IFallingState>())
            {
                ((IUnitController)affectedTarget).Freeze(lifetime);
            }
            if (affectedTarget is ITownHallBuilding)
            {
                // Town halls take half damage, so 10 becomes 5. The int cast below truncates, so
                // 7.5 deals 7.
                damage = damage / 2;
            }

            affectedTarget.SetDamage((int)damage);
        }
    }

    /// <summary>
    /// Returns the target for the sector at pos. An opposing building comes first; otherwise the
    /// attackable unit with the highest current HP is chosen. On an island the search falls back to
    /// the island itself, while over a plain sector it can return null.
    /// </summary>
    public ITargetBase GetTarget(Vector2 pos)
    {
        ITargetBase affectedTarget = null;
        var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(pos);
        var island = Profiles.CurrentPlanet.GetIsland(sector.Index);

        if (island != null)
        {
            // A building counts only when its IsEnemy differs from this spell's side.
            affectedTarget = island.GetBuilding() != null && island.GetBuilding().IsEnemy != isEnemy ? island.GetBuilding() : null;
            if (affectedTarget == null)
            {
                var affectedUnits = TargetManager.GetUnitsInSector(sector.Index, !isEnemy);
                foreach (var unit in affectedUnits)
                {
                    if (unit != null && !unit.IsUnvailableForAttack)
                    {
                        // On islands, only units on the island layer or air units qualify.
                        if (unit.GetLayer() == SectorLayerType.Island || unit is IAirUnitController)
                        {
                            if (affectedTarget == null)
                            {
                                affectedTarget = unit;
                            }
                            else
                            {
                                // Only a strictly higher HP replaces the current pick, so ties
                                // keep the unit met first.
                                if (affectedTarget.CurrentHp() < unit.CurrentHp())
                                {
                                    affectedTarget = unit;
                                }
                            }
                        }
                    }
                }
                if (affectedTarget == null)
                {
                    // With no building or unit to hit, the island sector itself becomes the
                    // target.
                    affectedTarget = island as IslandSector;
                }
            }
        }
        else
        {
            affectedTarget = sector.GetBuilding() != null && sector.GetBuilding().IsEnemy != isEnemy ? sector.GetBuilding() : null;
            if (affectedTarget == null)
            {
                var affectedUnits = TargetManager.GetUnitsInSector(sector.Index, !isEnemy);
                foreach (var unit in affectedUnits)
                {
                    // Over a plain sector, any attackable unit qualifies regardless of layer.
                    if (unit != null && !unit.IsUnvailableForAttack)
                    {
                        if (affectedTarget == null)
                        {
                            affectedTarget = unit;
                        }
                        else
                        {
                            if (affectedTarget.CurrentHp() < unit.CurrentHp())
                            {
                                affectedTarget = unit;
                            }
                        }
                    }
                }
            }
        }

        return affectedTarget;
    }

    private void Remove()
    {
        Destroy(gameObject);
    }
}
