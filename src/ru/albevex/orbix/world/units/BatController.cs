/*
 * A low-flying air unit with one attack animation and a rotating falling death at half
 * FallingSpeed. It counts as grounded when it is close to a sector surface or within a band around
 * the island ring, and it then exposes a vulnerability point on that surface. Its sector is
 * whichever of the sector and its island is nearer, and each direction change mirrors the view on
 * Z.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.units.statesControllers;
using System;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.units
{
    public class BatController : BaseAirUnitController<TargetSelectorDistance, EnemiesTargetsProvider, BatStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 1;
        }

        public override int GetUnitId()
        {
            return 10;
        }

        public override float GetIdleAnimationTime()
        {
            return 1.083f;
        }

        public override bool IsFalingDeath()
        {
            return true;
        }

        public override bool IsRotateInFalingDeath()
        {
            return true;
        }
        public override float GetFalingDeathSpeed()
        {
            return GetUnitData().FallingSpeed / 2f;
        }

        public override void ChangeDirection()
        {
            base.ChangeDirection();
            View.InversionZ();
        }

        // fix to save last direction
        public override void ResetRotation()
        {
            // For any direction other than -1 the view is mirrored on Z before the base reset, so
            // the mirroring stays in step with direction.
            if(direction != -1)
            {
                View.InversionZ();
            }
            base.ResetRotation();
        }
        
        public override bool IsInTheAir()
        {
            SectorLayerType type = GetLayer();
            // The distance from the world origin, rounded to 2 decimals, is compared with the ring
            // radii below.
            var dist = (float)Math.Round(UnityEngine.Vector2.Distance(UnityEngine.Vector2.zero, GetPosition()), 2);
            // Over a sector, anything under SECTOR_RADIUS + 280 is grounded. Over an island, only
            // the band within 100 of ISLAND_RADIUS on either side is grounded.
            if (type == SectorLayerType.Sector && dist < Settings.SECTOR_RADIUS + 280f)
            {
                return false;
            }
            if (type == SectorLayerType.Island && dist < Settings.ISLAND_RADIUS + 100f && dist > Settings.ISLAND_RADIUS - 100f)
            {
                return false;
            }
            return true;
        }

        //Форсируем на атаку остров
        public override UnityEngine.Vector2 VulnerabilityCenter
        {
            get
            {
                // A grounded bat is targeted at a fixed radius along its direction from the
                // origin: SECTOR_RADIUS + 100 over a sector and ISLAND_RADIUS + 50 over an island.
                if (!IsInTheAir())
                {
                    SectorLayerType type = GetLayer();
                    if (type == SectorLayerType.Sector)
                        return (GetPosition() - UnityEngine.Vector3.zero).normalized * (Settings.SECTOR_RADIUS + 100f);
                    else
                        return (GetPosition() - UnityEngine.Vector3.zero).normalized * (Settings.ISLAND_RADIUS + 50f);
                }
                return GetPosition();
            }
        }

        public override IPlanetSector GetSector()
        {
            PlanetSector sector = UserPlanet.GetSectorByWorldPosition(GetPosition());
            PlanetSector island = UserPlanet.GetIsland(sector.Index);
            // The island wins only when it is strictly nearer than the sector; with no island or
            // equal rounded distances, the sector is used.
            if (island == null || (float)Math.Round(UnityEngine.Vector3.Distance(GetPosition(), island.transform.position), 2) >= (float)Math.Round(UnityEngine.Vector3.Distance(GetPosition(), sector.transform.position), 2))
            {
                return sector;
            }

            return island;
        }

        public override bool LowFlying
        {
            get
            {
                return true;
            }
        }


        protected override string GetDieSound()
        {
            return SoundTrigger.bats_death.ToString();
        }



        public override void PlayDropSound()
        {
            // Alternates between two idle sounds by the parity of the frame number.
            if (UnityEngine.Time.frameCount % 2 == 0)
            {
                SoundManager.PlayOnce(SoundTrigger.bats_idle, true);
            }
            else
                SoundManager.PlayOnce(SoundTrigger.bats_idle2, true);
        }
    }
}
