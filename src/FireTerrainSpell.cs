/*
 * Lays a burning patch on the planet surface that damages whatever stands on it. Start attaches it
 * to the nearer of island or sector, destroying an earlier patch found there. It then snaps the
 * patch onto that surface's radius, schedules its removal after the lifetime, and begins pulsing.
 * Each pulse damages nearby units and buildings and reschedules itself, and OnDestroy cancels both
 * scheduled callbacks.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using System.Collections.Generic;
using IoC;


public class FireTerrainSpell : SpellBase
{
    public List<ParticleSystem> particles;

    private float lifetime;

    private ICooldownItem RemoveCooldown;
    private ICooldownItem PulseCooldown;
    private bool isDestroyed;
    private List<TargetTypeEnum> ignoreTargets;
    private float damage;
    private float frequency;

    private Transform parant;

    void Start()
    {
        MonoInjection.Inject(this);

        // Chooses between island and sector with the same distance test that GetPosition uses.
        if (IsInIsland())
        {
            var island = this.Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);

            // Only the first patch found under this island is destroyed before this one takes its
            // place.
            var father = island.GetComponentsInChildren<FireTerrainSpell>();
            if (father != null && father.Length > 0)
            {
                Destroy(father[0].gameObject);
            }
            transform.parent = island.transform;
            parant = transform.parent;
        }
        else
        {
            var sector = this.Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);

            var father = sector.GetComponentsInChildren<FireTerrainSpell>();
            if (father != null && father.Length > 0)
            {
                Destroy(father[0].gameObject);
            }
            transform.parent = sector.transform;
            parant = transform.parent;
        }

        ignoreTargets = spellData.GetIgnoreTargets();
        lifetime = spellData.Cooldown;
        damage = spellData.Float2;
        frequency = spellData.Float4;

        RemoveCooldown = CooldownManager.AddCooldown(lifetime, null, Remove, 0f, Time.fixedDeltaTime);

        foreach (var particle in particles)
        {
            particle.Play();
        }
        // Position and rotation are snapped after reparenting, and the rotation is read at the
        // snapped position.
        transform.position = GetPosition();
        transform.rotation = GetRotation();
        Pulse();
    }

    private Quaternion GetRotation()
    {
        var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);
        return sector.transform.rotation;
    }

    private Vector3 GetPosition()
    {
        var island = this.Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);
        var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);

        // The island wins only if it exists and is strictly closer than the sector; ties go to the
        // sector.
        if (island == null || Vector3.Distance(transform.position, island.transform.position) >= Vector3.Distance(transform.position, sector.transform.position))
        {
            // Projects onto the sector ring, 50 units inside its radius; the island branch uses 80
            // units inside the islands' radius.
            return sector.transform.position.normalized * (Profiles.CurrentPlanet.GetSectorsRadius() - 50);
        }
        else
        {
            return island.transform.position.normalized * (Profiles.CurrentPlanet.GetIslandsRadius() - 80);
        }
    }

    private bool IsInIsland()
    {
        var island = this.Profiles.CurrentPlanet.GetIslandByWorldPosition(transform.position);
        var sector = Profiles.CurrentPlanet.GetSectorByWorldPosition(transform.position);

        if (island == null || Vector3.Distance(transform.position, island.transform.position) >= Vector3.Distance(transform.position, sector.transform.position))
        {
            return false;
        }

        return true;
    }


    public void Remove()
    {
        Destroy(this.gameObject);
    }

    public void OnDestroy()
    {
        isDestroyed = true;
        // Both cooldowns are removed together, and any Pulse call still pending is also blocked by
        // isDestroyed.
        if (CooldownManager != null)
        {
            CooldownManager.RemoveCooldown(RemoveCooldown);
            CooldownManager.RemoveCooldown(PulseCooldown);
        }
    }

    void Pulse()
    {
        if (isDestroyed)
        {
            return;
        }
        // Units within 0.5 and buildings within 1 are hit, gathered into one list.
        var targets = TargetManager.GetUnits(transform.position, 0.5f, true, !this.isEnemy);
        var targets2 = TargetManager.GetBuildings(transform.position, 1f, !this.isEnemy);
        targets.AddRange(targets2);

        foreach (var target in targets)
        {
            if (!spellData.Ignore(target.GetTagMask()))
            {
                target.SetDamage((int)this.damage);
            }
        }
        // The interval is lifetime over (frequency - 1), counting the first pulse from Start:
        // lifetime 10 and frequency 6 give 2 seconds.
        this.PulseCooldown = CooldownManager.AddCooldown(this.lifetime / (this.frequency - 1), null, Pulse, 0f, Time.fixedDeltaTime);
    }
}
