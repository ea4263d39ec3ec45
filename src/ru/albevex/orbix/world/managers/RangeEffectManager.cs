/*
 * Shows a defense building's range effect while that building's sector is selected, and hides it
 * otherwise. Initialize injects dependencies, binds the manager to one building and subscribes to
 * weapon use, terrain selection and terrain deselection. Any game state change calls Dispose,
 * which drops the building and effect references and removes every subscription. The effect is
 * created on the first qualifying selection. Later selections reuse the same effect and restart
 * it.
 */
using IoC;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.managers
{
    public class RangeEffectManager:IInitialize
    {
        [Inject]
        public src.Interfaces.ISectorUIManager SectorUiManager { private get; set; }

        [Inject]
        public IEffectFactory EffectFactory { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public IBattleDeckManager BattleDeckManager { private get; set; }

        public void OnInject()
        {
            // Any game state change tears this manager down through Dispose.
            this.GameManager.OnGameStateChanged += OnGameStateChanged;
        }

        void OnGameStateChanged(GameState state)
        {
            Dispose();
        }

        private IBuilding currentBuilding;
 
        private DefenseBuildingRangeEffect range;

        public void Initialize(IContainer container, IBuilding building)
        {
            // Injection has to happen before the subscriptions below, because they read the
            // injected managers.
            container.Inject(this);
            currentBuilding = building;

            // Weapon use goes through the same handler as terrain selection, so using a weapon
            // re-checks the selected sector and can show the range.
            BattleDeckManager.OnWeaponUse += OnTerrainSelected;

            SectorUiManager.OnTerrainSelected += OnTerrainSelected;
            SectorUiManager.OnTerrainUnselected += OnTerrainUnselected;
        }

        private void OnTerrainUnselected()
        {
            // The effect is only stopped, not discarded, so a later selection can play it again.
            if (SectorUiManager.GetSelectedSector() != currentBuilding.ParentSector && range != null)
            {
                RemoveRangeEffect();
            }
        }

        private void OnTerrainSelected()
        {
            // The range is shown only for a built building (level not 0) that is in Ready state
            // and sits on the selected sector.
            if (SectorUiManager.GetSelectedSector() == currentBuilding.ParentSector && currentBuilding.GetLevel() != 0 && currentBuilding.GetState() == BuildingState.Ready)
            {
                CreateRange();
                
            }
        }

        public void CreateRange()
        {
            IBuildingWithRange rangedBuilding = currentBuilding as IBuildingWithRange;
            
            if (range == null)
            {
                // For a building without range data, the new effect is stopped at once but kept.
                // Later calls for that building therefore take the else branch.
                range = EffectFactory.CreateEffect<DefenseBuildingRangeEffect>(currentBuilding.GetGameObject());
                
                if (rangedBuilding == null)
                {
                    RemoveRangeEffect();
                    return;
                }

                // Blind spot and attack range are given in sectors and are converted to ground
                // distance by multiplying by the arc length per sector. For example, a blind spot
                // of 1 and a range of 5 with an arc length of 2 become 2 and 10.
                range.SetRange(rangedBuilding.GetBlindSpot() * currentBuilding.ParentSector.Planet.GetSectorArcLengthAtGround(),
                    rangedBuilding.GetAttackRange() * currentBuilding.ParentSector.Planet.GetSectorArcLengthAtGround());
                range.Play();
            }
            else
            {
                if (rangedBuilding != null)
                {
                    range.SetRange(rangedBuilding.GetBlindSpot() * currentBuilding.ParentSector.Planet.GetSectorArcLengthAtGround(),
                        rangedBuilding.GetAttackRange() * currentBuilding.ParentSector.Planet.GetSectorArcLengthAtGround());
                }
                // Stopping before Play restarts an effect that already exists, so it appears again
                // with the refreshed range.
                RemoveRangeEffect();
                range.Play();
            }
        }

        private void RemoveRangeEffect()
        {
            if (range != null)
            {
                range.Stop();
            }
        }

        public void Dispose()
        {
            // The effect is dropped here without a call to Stop.
            range = null;
            currentBuilding = null;

            BattleDeckManager.OnWeaponUse -= OnTerrainSelected;

            SectorUiManager.OnTerrainSelected -= OnTerrainSelected;
            SectorUiManager.OnTerrainUnselected -= OnTerrainUnselected;

            this.GameManager.OnGameStateChanged -= OnGameStateChanged;
        }
    }
}
