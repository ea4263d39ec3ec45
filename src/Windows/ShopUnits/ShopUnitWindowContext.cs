/*
 * Backs the unit shop window by mirroring one army camp's shop units, training queue and troop
 * space into data-bound properties and collections that the window's views read. Init must run
 * first: it fetches the camp from SectorUIManager, rebuilds the shop list when levels changed and
 * rebuilds the visible queue. The queue callbacks and user actions then patch that state in place
 * and refresh derived values through RecalculateTroopsCount and RecalculateTotalTime. StartTrain
 * and RecalculateTotalTime push results out through the OnStartProgressBar and OnTotalTimeChanged
 * actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using EZData;
using IoC;
using JetBrains.Annotations;
using UnityEngine;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.constructions;
using src.Interfaces;

namespace src.Windows.ShopUnits {
    public class ShopUnitWindowContext : Context, IArmyCampListener {
        /// <summary>
        /// Holds the unit shown on the info card; it stays null until OpenUnitInfo sets it and is
        /// read and written through CurrentUnit.
        /// </summary>
        public readonly VariableContext<UnitInfoContext> CurrentUnitEzVariableContext =
            new VariableContext<UnitInfoContext>(initValue: null);

        /// <summary>
        /// Backing stores for the public Property wrappers below; each value accessor goes through
        /// GetValue and SetValue on these.
        /// </summary>
        private readonly Property<bool> _privateIsShowArrowOverPikmenProperty = new Property<bool>();
        private readonly Property<bool> _privateIsShowArrowOverBoostBuyUnitProperty = new Property<bool>();
        private readonly Property<bool> _privateIsUnitInfoProperty = new Property<bool>();
        private readonly Property<bool> _privateIsCampsFullProperty = new Property<bool>();
        private readonly Property<bool> _privateIsQueueTooLongProperty = new Property<bool>();
        private readonly Property<bool> _privateIsStoppedProperty = new Property<bool>();
        private readonly Property<int> _privateTroopsCountProperty = new Property<int>();
        private readonly Property<int> _privateTrainingTroopsCountProperty = new Property<int>();
        private readonly Property<int> _privateTroopsCapacityProperty = new Property<int>();
        /// <summary>
        /// Shop entries built by Init, one per sold unit with a non-zero cost.
        /// </summary>
        private readonly Collection<ShopUnitContext> _privateUnits = new Collection<ShopUnitContext>();
        /// <summary>
        /// Mirrors the camp's training queue as one entry per unit type carrying its queued count.
        /// </summary>
        private readonly Collection<QueueUnitContext> _privateVisibleQueue = new Collection<QueueUnitContext>();
        private readonly Property<bool> _privateShowQueueProperty = new Property<bool>();
        private readonly Property<int> _privateGemsRequiredProperty = new Property<int>();

        /// <summary>
        /// Camp the window shows, set by Init and cleared by Dispose; the recalculation methods
        /// dereference it, so Init must run before them.
        /// </summary>
        private IArmyCampBuilding currentArmyCamp;
        /// <summary>
        /// Level sum seen at the last shop rebuild; the starting -1 makes the first Init rebuild
        /// unless the computed sum is itself -1.
        /// </summary>
        private int oldLevelSumm = -1;

        [Inject]
        public IGameDataManager GameDataManager { get; private set; }

        [Inject]
        public IUserProfileManager UserProfileManager { get; private set; }

        [Inject]
        public ISectorUIManager SectorUIManager { get; private set; }

        [Inject]
        public ITutorialController TutorialController { get; private set; }

        [Inject] public IResourceHelper ResourceHelper { protected get; set; }

        /// <summary>
        /// Invoked through TryCall by StartTrain with the elapsed and required time of the entry
        /// starting training.
        /// </summary>
        public Action<int, int> OnStartProgressBar { get; set; }

        /// <summary>
        /// Invoked through TryCall with the remaining total queue time whenever
        /// RecalculateTotalTime runs with its event enabled.
        /// </summary>
        public Action<int> OnTotalTimeChanged { get; set; }

        private MainMenuController mmController {
            get { return MainMenuController.Instance; }
        }

        public Property<bool> IsShowArrowOverPikmenProperty {
            get { return _privateIsShowArrowOverPikmenProperty; }
        }

        public bool IsShowArrowOverPikmen {
            get { return IsShowArrowOverPikmenProperty.GetValue(); }
            set { IsShowArrowOverPikmenProperty.SetValue(value); }
        }

        public Property<bool> IsShowArrowOverBoostBuyUnitProperty {
            get { return _privateIsShowArrowOverBoostBuyUnitProperty; }
        }

        public bool IsShowArrowOverBoostBuyUnit {
            get { return IsShowArrowOverBoostBuyUnitProperty.GetValue(); }
            set { IsShowArrowOverBoostBuyUnitProperty.SetValue(value); }
        }

        public Property<bool> IsUnitInfoProperty {
            get { return _privateIsUnitInfoProperty; }
        }

        public bool IsUnitInfo {
            get { return IsUnitInfoProperty.GetValue(); }
            set { IsUnitInfoProperty.SetValue(value); }
        }

        public Property<bool> IsCampsFullProperty {
            get { return _privateIsCampsFullProperty; }
        }

        public bool IsCampsFull {
            get { return IsCampsFullProperty.GetValue(); }
            set { IsCampsFullProperty.SetValue(value); }
        }

        public Property<bool> IsQueueTooLongProperty {
            get { return _privateIsQueueTooLongProperty; }
        }

        public bool IsQueueTooLong {
            get { return IsQueueTooLongProperty.GetValue(); }
            set { IsQueueTooLongProperty.SetValue(value); }
        }

        public Property<bool> IsStoppedProperty {
            get { return _privateIsStoppedProperty; }
        }

        public bool IsStopped {
            get { return IsStoppedProperty.GetValue(); }
            set { IsStoppedProperty.SetValue(value); }
        }

        public Property<int> TroopsCountProperty {
            get { return _privateTroopsCountProperty; }
        }

        public int TroopsCount {
            get { return TroopsCountProperty.GetValue(); }
            set { TroopsCountProperty.SetValue(value); }
        }

        public Property<int> TrainingTroopsCountProperty {
            get { return _privateTrainingTroopsCountProperty; }
        }

        public int TrainingTroopsCount {
            get { return TrainingTroopsCountProperty.GetValue(); }
            set { TrainingTroopsCountProperty.SetValue(value); }
        }

        public Property<int> TroopsCapacityProperty {
            get { return _privateTroopsCapacityProperty; }
        }

        public int TroopsCapacity {
            get { return TroopsCapacityProperty.GetValue(); }
            set { TroopsCapacityProperty.SetValue(value); }
        }

        public Collection<ShopUnitContext> Units {
            get { return _privateUnits; }
        }

        public Collection<QueueUnitContext> VisibleQueue {
            get { return _privateVisibleQueue; }
        }

        public Property<bool> ShowQueueProperty {
            get { return _privateShowQueueProperty; }
        }

        public bool ShowQueue {
            get { return ShowQueueProperty.GetValue(); }
            set { ShowQueueProperty.SetValue(value); }
        }

        public UnitInfoContext CurrentUnit {
            get { return CurrentUnitEzVariableContext.Value; }
            set { CurrentUnitEzVariableContext.Value = value; }
        }

        public Property<int> GemsRequiredProperty {
            get { return _privateGemsRequiredProperty; }
        }

        public int GemsRequired {
            get { return GemsRequiredProperty.GetValue(); }
            set { GemsRequiredProperty.SetValue(value); }
        }

        /// <summary>
        /// Elapsed time of the camp's current training; needs Init to have set the camp.
        /// </summary>
        public int GetCurrentUnitTime() {
            return currentArmyCamp.CurrentTime;
        }

        /// <summary>
        /// Looks the unit up at the level the player has reached for it, so BuildTime and
        /// BarracksSpace follow upgrades.
        /// </summary>
        private UnitData GetUnitData(int unitId) {
            var knownLevel = UserProfileManager.GetUnitLevel(unitId);
            return GameDataManager.GetUnit(unitId, knownLevel);
        }

        /// <summary>
        /// Same level lookup as GetUnitData, but for the unit's training cost.
        /// </summary>
        private ResourceMap GetUnitCostData(int unitId) {
            var knownLevel = UserProfileManager.GetUnitLevel(unitId);
            return GameDataManager.GetUnitCost(unitId, knownLevel);
        }

        /// <summary>
        /// Adds the camp level and every unit level into one number, so any upgrade changes it;
        /// e.g. camp 3 with units at levels 2 and 1 gives 6.
        /// </summary>
        private int GetLevelSumm(IArmyCampBuilding armyCamp) {
            var sum = currentArmyCamp.GetLevel();
            var levels = UserProfileManager.GetUnitsLevelMap();
            foreach (var level in levels) {
                sum += level;
            }

            return sum;
        }


        /// <summary>
        /// Rebuilds the window state from the camp; OnBackBtnClick calls it again after the info
        /// card closes.
        /// </summary>
        public void Init() {
            IsUnitInfo = false;
            currentArmyCamp = SectorUIManager.GetBuilding<IArmyCampBuilding>();
            var levelSumm = GetLevelSumm(currentArmyCamp);

            // The shop list is rebuilt only when the level sum moved, so reopening the window
            // without upgrades keeps the existing entries.
            if (oldLevelSumm != levelSumm) {
                var allUnits = GameDataManager.GetAllUnits(UserProfileManager.GetUnitsLevelMap());
                Units.Clear();

                foreach (var unit in allUnits) {
                    var unitId = unit.TypeID;
                    // Units with no non-zero cost resource are skipped, as are units not marked
                    // IsSold; the first non-zero resource supplies the shown price and resource
                    // icon.
                    var cost = GetUnitCostData(unitId).GetFirstNonZero();
                    if (cost == null) continue;

                    if (!unit.IsSold) continue;
                    // An entry is locked while the camp level is below its BarracksLevel, e.g.
                    // camp level 3 and BarracksLevel 4 gives IsLocked true with RequiredLevel 4.
                    Units.Add(new ShopUnitContext
                    {
                        Price = cost.Value,
                        ResourceIcon = cost.Resource.ToString(),
                        Icon = unit.Icon,
                        IsLocked = unit.BarracksLevel > currentArmyCamp.GetLevel(),
                        RequiredLevel = unit.BarracksLevel,
                        Window = this,
                        Data = unit,
                        Level = unit.Level
                    });
                }

                oldLevelSumm = levelSumm;
            }

            // The queue is rebuilt every time from the camp's ordered keys, each entry taking the
            // queued count for its type.
            VisibleQueue.Clear();
            foreach (var unitTypeId in currentArmyCamp.TrainingQueue.orderedKeyList) {
                UnitData unit = GetUnitData(unitTypeId);
                VisibleQueue.Add(new QueueUnitContext(unit, currentArmyCamp.TrainingQueue[unitTypeId], this));
                RecalculateQueueIconVisibility();
            }


            // Troop counts are computed before the check below because IsCampsFull is set inside
            // RecalculateTroopsCount.
            RecalculateTotalTime();
            RecalculateTroopsCount();

            // Resumes the progress bar for the front entry from the camp's elapsed time when the
            // camp still has room.
            if (VisibleQueue.Count != 0 && !IsCampsFull) {
                StartTrain(VisibleQueue.GetItem(0), currentArmyCamp.CurrentTime);
            }

            TroopsCapacity = currentArmyCamp.GetTroopsCapacity();
            ShowQueue = !(VisibleQueue.Count == 0);
            if (!TutorialController.IsActive) {
                IsShowArrowOverBoostBuyUnit = false;
                IsShowArrowOverPikmen = false;
            }
        }

        public void OnTroopsCountChanged(int troops) {
            RecalculateTroopsCount();
        }

        /// <summary>
        /// Refreshes the gem price without firing OnTotalTimeChanged, so a subscriber that starts a
        /// countdown on that event is not restarted every tick.
        /// </summary>
        public void OnTick() {
            RecalculateTotalTime(false);
        }

        /// <summary>
        /// A type already queued only gets its count raised; a new type is appended with count 1
        /// and the five-icon limit is reapplied.
        /// </summary>
        public void OnUnitAddToQueue(int id) {
            var have = false;
            //add new unit
            for (int i = 0; i < VisibleQueue.Count; i++) {
                QueueUnitContext q = VisibleQueue.GetItem(i);
                if (q.Data.TypeID == id) {
                    q.Count++;
                    have = true;
                    break;
                }
            }

            if (!have) {
                VisibleQueue.Add(new QueueUnitContext(GetUnitData(id), 1, this));
                RecalculateQueueIconVisibility();
            }

            RecalculateTroopsCount();
            ShowQueue = true;
        }

        /// <summary>
        /// First throws if no queue entry has this id, so the entry must already be in
        /// VisibleQueue; training starts only if its BarracksSpace fits the free space, e.g. space
        /// 5 with 3 free leaves the bar untouched.
        /// </summary>
        public void OnTrainingStart(int id, float elapsedTime) {
            var current = VisibleQueue.Items.First(item => item.Data.TypeID == id);
            if (current.Data.BarracksSpace <= currentArmyCamp.GetAvailableSpace()) {
                StartTrain(current, (int) elapsedTime);
            }
        }

        /// <summary>
        /// Lowers the matching entry's count, removes the entry when it reaches zero, and hides the
        /// queue panel once nothing is left.
        /// </summary>
        public void OnUnitRemoveFromQueue(int id) {
            for (int i = 0; i < VisibleQueue.Count; i++) {
                QueueUnitContext q = VisibleQueue.GetItem(i);
                if (q.Data.TypeID == id) {
                    q.Count--;
                    if (q.Count == 0) {
                        VisibleQueue.Remove(i);
                        RecalculateQueueIconVisibility();

                        if (VisibleQueue.Count <= 0) {
                            ShowQueue = false;
                        }
                    }
                }
            }
            RecalculateTroopsCount();
            RecalculateTotalTime();
        }

        public void OnTrainingQueueClear() {
            VisibleQueue.Clear();
            ShowQueue = false;
            RecalculateTroopsCount();
            RecalculateTotalTime();
        }

        /// <summary>
        /// Drops the camp reference, so methods that read currentArmyCamp need another Init
        /// afterwards.
        /// </summary>
        public void Dispose() {
            if (currentArmyCamp != null) {
                VisibleQueue.Clear();
                currentArmyCamp = null;
            }
        }

        #region internal events and other

        /// <summary>
        /// Ignored while the main menu is in DialogWindow state; otherwise records the unit as the
        /// camp's FutureTrainingUnit and refreshes time and gem price.
        /// </summary>
        public void AddUnit(UnitData unit) {
            if (mmController.CurrentState == MainMenuState.DialogWindow) {
                return;
            }

            currentArmyCamp.FutureTrainingUnit = unit;
            RecalculateTotalTime();
        }

        /// <summary>
        /// Total is BuildTime times queued count summed over all types, minus the current
        /// training's elapsed time; e.g. 3 units of 20 and 1 of 30 with 15 elapsed gives 90 - 15 =
        /// 75, and GemsRequired becomes the gem price for 75.
        /// </summary>
        private void RecalculateTotalTime(bool withEvent = true) {
            var time = 0;
            if (currentArmyCamp == null) {
                Debug.LogError("currentArmyCamp == null");
            }

            if (currentArmyCamp.TrainingQueue == null) {
                Debug.LogError("currentArmyCamp.TrainingQueue == null");
            }

            if (currentArmyCamp.TrainingQueue.orderedKeyList == null) {
                Debug.LogError("currentArmyCamp.TrainingQueue.orderedKeyList == null");
            }

            foreach (var unitTypeId in currentArmyCamp.TrainingQueue.orderedKeyList) {
                var unit = GetUnitData(unitTypeId);
                time += unit.BuildTime*currentArmyCamp.TrainingQueue[unitTypeId];
            }

            time -= currentArmyCamp.CurrentTime;
            GemsRequired = ResourceHelper.GetTimeGemPrice(time);
            if (withEvent) {
                OnTotalTimeChanged.TryCall(time);
            }
        }

        /// <summary>
        /// Counts space used by trained units and by queued units separately, then derives each
        /// shop entry's availability and the camp flags from them.
        /// </summary>
        private void RecalculateTroopsCount() {
            TroopsCount = 0;
            TrainingTroopsCount = 0;
            // Each trained unit adds its BarracksSpace once, while queued types add space times
            // count, e.g. 4 queued of space 2 add 8.
            foreach (var unitId in currentArmyCamp.Units) {
                UnitData data = GetUnitData(unitId);
                TroopsCount += data.BarracksSpace;
            }

            foreach (var unitTypeId in currentArmyCamp.TrainingQueue.orderedKeyList) {
                TrainingTroopsCount += GetUnitData(unitTypeId).BarracksSpace * currentArmyCamp.TrainingQueue[unitTypeId];
            }

            // E.g. 18 queued troop space plus a unit of space 5 against capacity 25 gives 23 <=
            // 25, so that unit stays available.
            for (int i = 0; i < Units.Count; i++) {
                ShopUnitContext u = Units.GetItem(i);
                // A unit is available when its BarracksSpace fits the camp capacity together with
                // the queued troops. Troops already in the camp are not counted: the queue may wait
                // while the camp is full (IsStopped).
                u.IsAvailable = TrainingTroopsCount + u.Data.BarracksSpace <= currentArmyCamp.GetTroopsCapacity();
            }

            // IsStopped below asks whether the front queued unit fits, so space 5 with 3 free
            // stops training even though the camp is not full.
            IsCampsFull = currentArmyCamp.GetAvailableSpace() <= 0;
            IsQueueTooLong = currentArmyCamp.GetTroopsCapacity() < TroopsCount;
            if (currentArmyCamp.TrainingQueue.Count != 0) {
                var id = currentArmyCamp.TrainingQueue.First().Key;
                var level = UserProfileManager.GetUnitLevel(id);
                IsStopped = currentArmyCamp.GetAvailableSpace() < GameDataManager.GetUnit(id, level).BarracksSpace;
            }
            else {
                // With an empty queue nothing waits, so stopped simply follows the full flag.
                IsStopped = IsCampsFull;
            }
        }


        /// <summary>
        /// Only the first five queue entries are shown; with seven entries, indexes 5 and 6 get
        /// IsVisible false.
        /// </summary>
        private void RecalculateQueueIconVisibility() {
            for (int i = 0; i < VisibleQueue.Count; i++) {
                QueueUnitContext unit = VisibleQueue.GetItem(i);
                unit.IsVisible = i < 5;
            }
        }

        /// <summary>
        /// Recalculates first so IsStopped reflects current space; only then does the entry get its
        /// BuildTime and elapsed time and the progress bar start.
        /// </summary>
        private void StartTrain(QueueUnitContext current, int elapsedTime = 0) {
            RecalculateTroopsCount();
            RecalculateTotalTime();
            if (!IsStopped) {
                current.RequiredTime = current.Data.BuildTime;
                current.CurrentTime = elapsedTime;
                OnStartProgressBar.TryCall(current.CurrentTime, current.RequiredTime);
            }
        }

        /// <summary>
        /// The visible queue is not touched here; only total time and gem price are refreshed.
        /// </summary>
        public void RemoveUnit(UnitData data) {
            RecalculateTotalTime();
        }

        /// <summary>
        /// Plays the tap sound, then either opens the insufficient-gems dialog with the required
        /// amount or deducts GemsRequired from the profile.
        /// </summary>
        public void BoostTraining() {
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            if (GemsRequired > UserProfileManager.GetGems()) {
                mmController.ShowDialogUnsufficientGems(GemsRequired);
            }
            else {
                UserProfileManager.ChangeGems(-GemsRequired);
            }
        }

        public void BoostUnvailableClick() {
            mmController.ShowMessageRed(Localization.Get("TrainWithGemNoSpaceMessage"));
        }

        /// <summary>
        /// CurrentUnit is set before IsUnitInfo turns on, so handlers of
        /// IsUnitInfoProperty.OnChange already see the new unit.
        /// </summary>
        public void OpenUnitInfo(UnitData unit) {
            CurrentUnit = new UnitInfoContext(unit);
            IsUnitInfo = true;
        }

        /// <summary>
        /// Init sets IsUnitInfo false again and refreshes the shop and queue from the camp.
        /// </summary>
        public void OnBackBtnClick() {
            mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            IsUnitInfo = false;
            Init();
        }

        #endregion
    }
}
