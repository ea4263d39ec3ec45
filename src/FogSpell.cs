/*
 * Creates a timed smoke patch that gives an attack range buff to defense buildings, townhalls and
 * unit controllers in range. It then removes itself after the buff's lifetime.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units;

public class FogSpell : SpellBase
{
    public List<ParticleSystem> particles;

    private float range;
    private float lifetime;
    private float rangeMulti;

    [Inject]
    public ISpawnUnitManager SpawnUnitManager { protected get; set; }

    public SpriteRenderer[] borders;

    void Start()
    {
        MonoInjection.Inject(this);
        range = spellData.Range;
        // Buff duration and range multiplier come from Float2 and Float3, and the same lifetime
        // later schedules Remove.
        lifetime = spellData.Float2;
        rangeMulti = spellData.Float3;

        SoundManager.PlayOnce(SoundTrigger.smoke_screen, true);

        foreach (var particle in particles)
        {
            particle.Play();
        }
        // Targets are picked only once, here at Start, so units or buildings that arrive later get
        // no buff.
        var buildings = TargetManager.GetBuildings(transform.position, range, !this.isEnemy);
        foreach (var target in buildings)
        {
            // Defense buildings and townhalls are checked separately, and each forwards the buff
            // to its main controller.
            var building = target as IDefenseBuilding;
            if (building != null)
            {
                building.MainController.AddBuffAttackRange(lifetime, rangeMulti);
            }
            else
            {
                var townhall = target as TownhallBuilding;
                if (townhall != null)
                {
                    townhall.MainController.AddBuffAttackRange(lifetime, rangeMulti);
                }
            }
        }
        var units = TargetManager.GetUnits(transform.position, this.range, true, !this.isEnemy);
        foreach (var target in units)
        {
            var controller = target as IUnitController;
            if (controller != null)
            {
                controller.AddBuffAttackRange(lifetime, rangeMulti);
            }
        }
        this.CooldownManager.AddCooldown(lifetime, null, Remove, 0f, Time.fixedDeltaTime);
        // Rotates around z by the angle of this position on the planet.
        float angle = Profiles.CurrentPlanet.GetAngleByCoords(transform.position);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    private void Remove()
    {
        Destroy(this.gameObject);
    }
}
