/*
 * Defines a fixed-position attack target that can forward damage to a linked target. Position
 * comes from the constructor. Most combat queries return constants: hp 1 of 1, multiplier 1 and an
 * empty tag mask. The level starts at 1 and can be changed by SetLvl. Also declares an exception
 * type with no members of its own.
 */
using System;
using IoC;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    /// <summary>
    /// Обширный объект, для хранения всей информации необходимой для взаимодействия с ним.
    /// </summary>
    public class TargetBase : ITargetBase
    {

        #region Props
        [Inject]
        public IProfiles Profiles { private get; set; }

        public float HPInPercent { get; private set; }

        private ITargetBase linkedTarget = null;

        /// <summary>
        /// Damage goes to the linked target only while it is not dying. Otherwise it is dropped.
        /// </summary>
        public void SetDamage(int damage)
        {
            if (linkedTarget != null && !linkedTarget.IsDying)
            {
                linkedTarget.SetDamage(damage);
            }
        }

        public bool IsEnemy { get; set; }
        public TargetTypeEnum TargetType { get; private set; }
        public float VulnerabilityRadius { get; private set; }
        public Vector2 VulnerabilityCenter { get; private set; }

        public Vector2 GraphicPosition { get; private set; }

        public bool IsDying { get; set; }
        /// <summary>
        /// Unavailability mirrors IsDying only.
        /// </summary>
        public bool IsUnvailableForAttack { get { return IsDying; } }
        public bool HasPointer { get; set; }

        public Transform Transform
        {
            // Taken from the linked target, so it relies on the two-argument constructor.
            get { return linkedTarget.Transform; }
        }

        public bool IsOnGround { get; private set; }
        public bool LowFlying { get; private set; }

        public SectorLayerType GetLayer()
        {
            throw new NotImplementedException();
        }

        public IPlanetSector GetSector()
        {
            throw new NotImplementedException();
        }

        public bool IsDynamic
        {
            get { return false; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The Vector3 is stored as a Vector2, dropping z. The graphic position starts at the same
        /// point.
        /// </summary>
        public TargetBase(Vector3 pos)
        {
            VulnerabilityCenter = pos;
            GraphicPosition = pos;
        }
        public TargetBase(Vector3 pos, ITargetBase linkedTarget)
        {
            VulnerabilityCenter = pos;
            GraphicPosition = pos;
            this.linkedTarget = linkedTarget;
        }

        public GameObject GetEffectParentGameObject()
        {
            // Effects attach to the current planet's object, so Profiles must be injected first.
            return Profiles.CurrentPlanet.GetGameObject();
        }

        public void SetPointer()
        {
        }

        public void OnTargetStateChanged()
        {
        }
        int lvl=1;
        public int CurrentHp()
        {
               return 1;

        }

        public int MaxHp()
        {
            return 1;

        }

        public int Level()
        {

            return lvl;
        }

        public bool IsInitialized()
        {
            return true;
        }

        public void AddBuffVulnerability(float duration, float value)
        {

        }

        public float GetVulnerabilityMultiplier()
        {
            return 1;
        }

        public void SetLvl(int val)
        {
            lvl = val;
        }

        public bool[] GetTagMask()
        {
            return new bool[0];
        }

        #endregion

    }
#region Exceptions
    public class UnitInfiniteStateLoopException : Exception
    {
    }
#endregion


}
