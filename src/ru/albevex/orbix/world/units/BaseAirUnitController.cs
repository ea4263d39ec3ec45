/*
 * Base for flying unit controllers. Initialize records Height as the distance from the planet
 * center. The world position is cached, and CustomUpdate refreshes it from the view transform each
 * tick. Attack range is measured between graphic positions. A child UITweener is switched off
 * while a magnet pulls the unit and back on when the pull stops. Before the tween resumes,
 * Reinitialize syncs the physical position to the graphic one and restarts walking or idling.
 */
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public abstract class BaseAirUnitController<T, T1, T2> : BaseUnitController<T, T1, T2>, IAirUnitController where T : ITargetSelector where T1 : ITargetProvider where T2 : statesControllers.IStateController
    {
        /// <summary>
        /// Found among the children at initialization; every use checks it for null, because the
        /// prefab may have none.
        /// </summary>
        protected UITweener tweener;

        public override void Initialize()
        {
            base.Initialize();
            // Height is fixed from the position at this moment, so a unit 600 from the center
            // keeps Height 600.
            Height = Vector2.Distance(GetPlanetCenter(), GetPosition());
            InitTweenComponent();
        }

        public override void Act(bool isForceSpawn, bool isOnGround)
        {
            base.Act(isForceSpawn, isOnGround);
            // Starts walking or idling right after the base act, whatever the isOnGround flag
            // says.
            stateController.StartWalkOrIdle();
        }
        
        public override bool IsInTheAir()
        {
            return true;
        }

        public override bool CheckAttackDistance(ITargetBase target)
        {
            // Both positions are graphic, so the distance follows what is drawn on screen.
            return base.CheckAttackDistance(target, target.GraphicPosition, GraphicPosition, 0.1f);
        }

        public override void Reinitialize()
        {
            base.Reinitialize();
            SetPhysicalPositionByGraphicPosition();
            stateController.StartWalkOrIdle();
        }
        
        public override void StartMagnetMoving()
        {
            base.StartMagnetMoving();
            if (tweener != null)
            {
                tweener.enabled = false;
            }
        }

        public override void StopMagnetMoving()
        {
            // Reinitialize runs before the tweener is re-enabled, so the position is synced first.
            Reinitialize();
            if (tweener != null)
            {
                tweener.enabled = true;
            }
        }

        public override bool IsAirUnit()
        {
            return true;
        }

        protected void InitTweenComponent()
        {
            tweener = GetComponentInChildren<UITweener>();
        }

        public override void EnableTweener(bool val)
        {
            if (tweener != null)
            {
                tweener.enabled = val;
            }
        }
        
        /// <summary>
        /// Cached world position; zero x and y mark it as not yet read.
        /// </summary>
        private Vector3 _position = Vector3.zero;

        Transform _viewTransform;
        
        public override  Vector3 GetPosition()
        {
            // Zero x and y means no read has happened yet, so the transform is read on demand.
            if (_position.x==0 && _position.y == 0)
                UpdatePosition();
            return _position;
        }

        public Vector2 GraphicPosition
        {
            get { return GetPosition(); } 
        }
        
        public override void CustomUpdate()
        {
            // The position is refreshed before the base update, so the base logic sees this tick's
            // position.
            UpdatePosition();
            base.CustomUpdate();
        }

        private void UpdatePosition()
        {
            if(_viewTransform == null)
            {
                // The view transform is not taken while the unit is unavailable for attack, and
                // _position keeps its old value.
                if (GetTargetBase().IsUnvailableForAttack)
                    return ;

                // Cached once; later calls only copy its position.
                _viewTransform = View.baseGameObject.transform;
                
            }

            _position = _viewTransform.position;
        }
    }
}
