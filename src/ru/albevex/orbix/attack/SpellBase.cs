/*
 * Abstract MonoBehaviour base for spells. It holds the spell data, the side flag and the services
 * that subclasses use, all set through property injection.
 */
using UnityEngine;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.attack
{

    public abstract class SpellBase : MonoBehaviour
    {
        protected SpellData spellData;
        protected bool isEnemy;

        [IoC.Inject]
        public IAttackManager AttackManager { protected get; set;}
        
        [IoC.Inject]
        public ITargetManager TargetManager { protected get; set;}

        [IoC.Inject]
        public IProfiles Profiles{ protected get; set;}
        
        [IoC.Inject]
        public ICooldownManager CooldownManager{ protected get; set;}

        [IoC.Inject]
        public ISoundManager SoundManager { protected get; set; }

        [IoC.Inject]
        public IGameManager GameManager{ protected get; set;}

        /// <summary>
        /// Must be called before the subclass's Start, because Start implementations read spellData
        /// and isEnemy.
        /// </summary>
        public void SetSpellData(SpellData data, bool isEnemy)
        {
            this.isEnemy = isEnemy;
            spellData = data;
        }
    }
} 
