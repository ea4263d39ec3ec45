/*
 * Tracks sector ownership during a PVP battle and drives the visible conquest of sectors. Terrain
 * maps each sector index to true when the local player owns it and false when the opponent does.
 * InitPlayerAndEnemyIndex must run before InitBattle, which fills the map, paints both camps and
 * places the camp limits. OnBattleBegan then starts Update, which logs a checksum, and
 * UpdateChangeType, which together with Growth converts one sector at a time outward from each
 * base. Placing or losing a building moves the camp limits through GetMaxMin*Building and
 * Move*Limit, while GrowthImidiatly and shamans flip whole runs of sectors at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ru.albevex.orbix.world.units;
using src;
using ru.albevex.orbix.test;
using System.Linq;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.model.buildings;
using Albevex.Common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.common;
using src.Interfaces;

namespace ru.albevex.orbix.attack{
	public class AttackTerrainManager : IAttackTerrainManager, IoC.IInitialize{
		[IoC.Inject]
		public IProfiles Profiles { private get; set; }
		[IoC.Inject]
		public ru.albevex.orbix.world.managers.IGameManager GameManager { private get; set; }
		[IoC.Inject]
		public ru.albevex.orbix.world.managers.ICooldownManager CooldownManager { private get; set; }
		[IoC.Inject]
		public IAttackManager AttackManager {private get; set;}
		[IoC.Inject]
		public ITargetManager TargetManager {private get; set;}
		[IoC.Inject]
		public ISectorUIManager SectorUIManager{private get; set;}
		[IoC.Inject]
		public ITestLogger TestLogger{protected get; set;}
		[IoC.Inject]
		public ISpawnUnitManager SpawnUnitManager {protected get; set;}
		[IoC.Inject]
		public ISoundManager SoundManager {protected get; set;}
		/// <summary>
		/// Ownership per absolute sector index: true means the local player owns it, false means
		/// the opponent does. InitBattle creates a key for every sector, so the index lookups
		/// elsewhere throw KeyNotFoundException if they run before that.
		/// </summary>
		public Dictionary<int,bool> Terrain = new Dictionary<int,bool>();
		private ru.albevex.orbix.world.managers.ICooldownItem cooldownUpdate;
		private ru.albevex.orbix.world.managers.ICooldownItem cooldownGrowth;
		private ru.albevex.orbix.world.managers.ICooldownItem cooldownSectorChange;
		public int enemyIndex {get; private set;}
		public int playerIndex {get; private set;}
		/// <summary>
		/// Camp limits are sector offsets counted from playerIndex, not absolute indices.
		/// SetCampLimits starts them at count - 1 (left) and 3 (right).
		/// </summary>
		protected int leftCampLimit;
		protected int rightCampLimit;
		/// <summary>
		/// The PP/MM pairs first hold the neighbours of each base. InitBattle then reuses them for
		/// the quarter-circle marks, and SetCampLimits reads those marks.
		/// </summary>
		private int enemyIndexPP;
		private int enemyIndexMM;
		private bool isInit = false;
		private int playerIndexPP;
		private int playerIndexMM;
		/// <summary>
		/// These are the default limit positions, roughly one quarter of the planet away from the
		/// player base on each side. MoveRightLimit and MoveLeftLimit fall back to them when the
		/// front is wide open.
		/// </summary>
		private int leftMidle;
		private int rightMidle;
		/// <summary>
		/// Holds the pending conversions, keyed by absolute sector index. There is at most one
		/// entry per sector, and Growth will not queue another sector on the same scan line while
		/// one is pending.
		/// </summary>
		private Dictionary<int, ChangePVPSector> changePVPSector = new Dictionary<int, ChangePVPSector>();
		/// <summary>
		/// A pending conversion gains step per eligible tick, so four increments reach total 1. It
		/// is applied on the next eligible tick after that.
		/// </summary>
		private float step = 0.25f;
		/// <summary>
		/// Minimum seconds between two progress ticks of the same pending sector, measured in fixed
		/// updates.
		/// </summary>
		private float deltaTime = 0.5f;
		/// <summary>
		/// Seconds between runs of the UpdateChangeType loop.
		/// </summary>
		private	float stepTime = 0.1f;
		private bool isFirst = true;

		private IUserPlanet planet{
			get{
				return Profiles.CurrentPlanet;
			}
		}

		public void OnInject() {
			GameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
			AttackManager.OnBattleEnded += OnBattleEnded;
			AttackManager.OnBattleBegan += OnBattleBegan;
		}
		/// <summary>
		/// For PVP this starts all three periodic jobs. Each one re-arms itself until isInit is
		/// false.
		/// </summary>
		private void OnBattleBegan(){
			TestLogger.AddLog("OnBattleBegan", "0");
			if(AttackManager.IsPVP){
				TestLogger.AddLog("OnBattleBegan", "1");
				Update();
                Growth();
				UpdateChangeType();
			}
		}
		/// <summary>
		/// Stops the rescheduling loops for PVP. Clearing isInit also makes any callback that is
		/// already queued return early.
		/// </summary>
		private void OnBattleEnded(){
			if(AttackManager.IsPVP){
                CooldownManager.RemoveCooldown (cooldownUpdate);
                CooldownManager.RemoveCooldown(cooldownSectorChange);
				isInit = false;
			}
		}
		/// <summary>
		/// The side that moves first sits at sector 0 and the other at sector 14. Both clients
		/// therefore see the same layout, with the roles swapped.
		/// </summary>
		public void InitPlayerAndEnemyIndex(bool first) {
            isFirst = first;
            if (first)
            {
                enemyIndex = 14;
                playerIndex = 0;
            }
            else
            {
                enemyIndex = 0;
                playerIndex = 14;
            }

            RootModel.instance.rootContext.AttackPVP.ConnectTH();
        }

        /// <summary>
        /// Both clients count the sectors of the side sitting at index 0. When playerIndex is 0
        /// that side owns the true entries, otherwise it owns the false ones. The two camp-limit
        /// offsets are then added, which gives a number both clients can compare.
        /// </summary>
        public int GetHesh() {
            int count = 0;
            foreach(KeyValuePair<int, bool> item in Terrain)
            {
                if (item.Value && playerIndex == 0)
                {
                    count++;
                }
                if (!item.Value && playerIndex != 0)
                {
                    count++;
                }
            }
            return count + leftCampLimit + rightCampLimit;
        }

        public string GetHeshString()
        {
            // Produces a readable dump of the same data as GetHesh: one ownership flag per sector
            // in dictionary order, then each pending conversion with its progress.
            string array = "[";
            foreach (KeyValuePair<int, bool> item in Terrain)
            {
                bool isPlayer = false;
                if (item.Value && playerIndex == 0)
                {
                    isPlayer = true;
                }
                if (!item.Value && playerIndex != 0)
                {
                    isPlayer = true;
                }
                array += string.Empty + isPlayer.ToString() + " , ";
            }
            string array2 = "/n [";
            foreach (KeyValuePair<int, ChangePVPSector> item2 in changePVPSector)
            {
                array2 += " id = " + item2.Key.ToString() + " lustChange = " + item2.Value.lustChange + " total = " + item2.Value.total + " ; ";
            }
            return array + "]" + array2 + "]";
        }

        /// <summary>
        /// Only a PVPPlanet in the Attack state is initialised. Otherwise isInit stays false, so
        /// the other methods never run on an empty Terrain map.
        /// </summary>
        public void InitBattle () {
			TestLogger.AddLog("InitBattle", "0");
			// Only a PVPPlanet is handled. Otherwise isInit stays false and every guarded method
			// does nothing.
			if(planet as PVPPlanet == null)
				return;
			TestLogger.AddLog("InitBattle", "1");
			if(GameManager.GetCurrentState() == GameState.Attack){
				isInit = true;
				TestLogger.AddLog("InitBattle", "3");
				// Everything starts as opponent territory. The Add*Terrain calls below then carve
				// out the player's base.
				for(int i = 0; i <  planet.GetSectorsCount(); i++){
					Terrain[i] = false;
				}

				enemyIndexPP = planet.NormalizeIndex (enemyIndex + 1);
				enemyIndexMM = planet.NormalizeIndex (enemyIndex - 1);
				playerIndexPP = planet.NormalizeIndex (playerIndex + 1);
				playerIndexMM = planet.NormalizeIndex (playerIndex - 1);

                // The two base buildings get their sides set before the terrain calls, because
                // Add*Terrain refuses to flip an island whose building belongs to the other side.
                planet.GetSector(enemyIndex).GetBuilding().IsEnemy = true;
                planet.GetSector(playerIndex).GetBuilding().IsEnemy = false;
                planet.GetSector(playerIndex).GetBuilding().GetGameObject().AddComponent<AttackGenerateManaBuilding>();
                
				// AddEnemyTerrain only acts on entries that are currently true, so on the freshly
				// reset map these five calls leave the entries unchanged.
				AddEnemyTerrain(enemyIndex);
				AddEnemyTerrain(enemyIndexPP);
				AddEnemyTerrain(enemyIndexMM);
				AddEnemyTerrain(planet.NormalizeIndex (enemyIndex + 2));
				AddEnemyTerrain(planet.NormalizeIndex (enemyIndex - 2));

				// Claims the player base and the two sectors on each side of it, unless an island
				// there holds an enemy building.
				AddPlayerTerrain(playerIndex);
				AddPlayerTerrain(playerIndexPP);
				AddPlayerTerrain(playerIndexMM);
				AddPlayerTerrain(planet.NormalizeIndex (playerIndex + 2));
				AddPlayerTerrain(planet.NormalizeIndex (playerIndex - 2));

				// Example with 28 sectors: quarter = 7, so playerIndexPP = 7 and playerIndexMM =
				// NormalizeIndex(-7), plus one. The enemy's marks are the player's marks swapped.
				int quarter = (int)(((float)planet.GetSectorsCount() / 4));
				playerIndexPP = planet.NormalizeIndex (playerIndex + quarter);
				playerIndexMM = planet.NormalizeIndex (playerIndex - quarter);
				enemyIndexPP = playerIndexMM;
				enemyIndexMM = playerIndexPP;
				playerIndexMM++;
				enemyIndexMM++;
                SetCampLimits();
				InitSectorView();
			}
		}

        public void SetCampLimits() {

            // The midpoints sit one sector past the quarter marks. Example with player 0, PP 7 and
            // MM 22: rightMidle = 8 and leftMidle = 23.
            leftMidle = planet.NormalizeIndex(playerIndex + playerIndexMM + 1);
            rightMidle = planet.NormalizeIndex(playerIndex + playerIndexPP + 1);


            // The starting offsets are count - 1 (one sector left of the base) and 3. Each angle
            // is 5π/count away from a full turn, which is two and a half sector widths. The second
            // player's limits are turned by π so that they surround its own base.
            leftCampLimit = planet.GetSectorsCount() - 1;
            rightCampLimit = 3;
            if (isFirst) {
                planet.SetRightCampLimit(Mathf.PI * 2 + (Mathf.PI * 5) / (float)planet.GetSectorsCount());
                planet.SetLeftCampLimit(Mathf.PI * 2 - (Mathf.PI * 5) / (float)planet.GetSectorsCount());
            }else {
                planet.SetRightCampLimit(Mathf.PI * 2 + (Mathf.PI * 5) / (float)planet.GetSectorsCount() + Mathf.PI);
                planet.SetLeftCampLimit(Mathf.PI * 2 - (Mathf.PI * 5) / (float)planet.GetSectorsCount() + Mathf.PI);
            }

            // Moving the limits to the midpoints splits the planet roughly in half, with no arrows
            // shown.
            MoveRightCampLimitToSector(rightMidle, false);
            MoveLeftCampLimitToSector(leftMidle, false);
        }
		
		/// <summary>
		/// A new planet discards the previous battle's ownership. InitBattle rebuilds it.
		/// </summary>
		private void OnBeforePlanetLoaded() {
			if(AttackManager.IsPVP){
				Terrain.Clear();
			}
		}
		
		/// <summary>
		/// Outside PVP every position counts as the player's. With showLock, a denied sector plays
		/// its locked effect so the player sees why placement failed.
		/// </summary>
		public bool IsPlayerTerrain(Vector2 worldPos, bool showLock = true) {
			if(AttackManager.IsPVP == false) return true;

			PlanetSector sector = planet.GetSectorByWorldPosition(worldPos);
			
			bool result = Terrain[sector.Index];
			
			if (showLock && !result) {
				sector.gameObject.GetComponent<SectorAppearanceManager>().ShowLockedSectorEffect();
			}
			
			return result;
		}

		public bool IsPlayerTerrain(int index) {
			return Terrain[index];
		}

		public bool IsEnemyTerrain(int index){
			return Terrain [index] == false;
		}
		
		public List<int> GetAllEnemyIndex() {
			List<int> result = new List<int>();
			foreach( var item in Terrain){
				if(item.Value == false){
					result.Add (item.Key);
				}
			}
			return result;
		}	

        /// <summary>
        /// Checksum logging loop. It reschedules itself through CooldownManager and stops as soon
        /// as isInit is false.
        /// </summary>
        public void Update()
        {
            if (isInit == false)
                return;
            CooldownManager.RemoveCooldown(cooldownGrowth);
            cooldownGrowth = CooldownManager.AddCooldown(2, null, this.Update, 0, 1f);
            TestLogger.AddLog("Update view GetHesh", GetHesh().ToString());
            TestLogger.AddLog("Update view GetHeshString", GetHeshString().ToString());
        }

		/// <summary>
		/// Paints the starting camps: type 2 for the player and type 4 for the opponent. All
		/// sectors are made unavailable. Example with player 0, right limit 8, left limit 23 and 28
		/// sectors: sectors 0–7 and (if NormalizeIndex(-1) is 27) 27 down to 22 become the
		/// player's, 14–21 and 13 down to 8 become the enemy's.
		/// </summary>
		private void InitSectorView(){
			changePVPSector.Clear();
            if (isInit == false)
                return;
			for(int i = playerIndex ; i <= planet.NormalizeIndex (playerIndex + rightCampLimit - 1); i++){
				PlanetSector itemSector = planet.GetSector(i);
				itemSector.ChangeType(2);
				itemSector.SetAvailable(false);
				AddPlayerTerrain(i);
			}

			for(int i = planet.NormalizeIndex (playerIndex - 1); i >= planet.NormalizeIndex (playerIndex + leftCampLimit - 1); i--){
				PlanetSector itemSector = planet.GetSector(i);
				itemSector.ChangeType(2);
				itemSector.SetAvailable(false);
				AddPlayerTerrain(i);
			}

			for(int i = planet.NormalizeIndex (enemyIndex ); i <= planet.NormalizeIndex (playerIndex + leftCampLimit- 2) ; i++){
				PlanetSector itemSector = planet.GetSector(i);
				itemSector.ChangeType(4);
				itemSector.SetAvailable(false);
				AddEnemyTerrain(i);
			}

			for(int i = planet.NormalizeIndex (enemyIndex - 1); i >= planet.NormalizeIndex (playerIndex + rightCampLimit ); i--){
				PlanetSector itemSector = planet.GetSector(i);
				itemSector.ChangeType(4);
				itemSector.SetAvailable(false);
				AddEnemyTerrain(i);
			}
		}

		private void PVPChangeType(int index, int typeId){
			// Dictionary.Add throws on a duplicate key, so callers must check ContainsKey first,
			// as Growth does. lustChange records the fixed-update count at which the conversion
			// was queued.
			changePVPSector.Add(index, new ChangePVPSector(){newType = typeId, total = 0, lustChange = SpawnUnitManager.FixedUpdateCount, isEnemy = typeId == 4});
		}

		private void UpdateChangeType(){
            if (isInit == false)
                return;
			TestLogger.AddLog("UpdateChangeType", "1");
			for(int i = 0; i < planet.GetSectorsCount(); i++){
				// A pending sector advances only when more than deltaTime seconds of fixed updates
				// have passed since its last tick. For example, with fixedDeltaTime 0.02 that
				// takes more than 25 fixed updates.
				if(changePVPSector.ContainsKey(i) && (SpawnUnitManager.FixedUpdateCount - changePVPSector[i].lustChange) * Time.fixedDeltaTime > deltaTime){
					TestLogger.AddLog("UpdateChangeType i", i.ToString());
					var unit = TargetManager.GetUnitsInSector(i, !changePVPSector[i].isEnemy, false);
					// A ShamanController among the units TargetManager returns for this sector,
					// using the inverted isEnemy flag, holds the conversion. Its progress and
					// timestamp stay unchanged.
					var shaman = unit.Find(x => x is ShamanController);
					if(shaman != null){
						TestLogger.AddLog("UpdateChangeType", "continue");
						continue;
					}
					// On the tick where total has reached 1, ownership is written first and then
					// the visual type is changed. After that the entry is dropped, so Growth can
					// queue the next sector.
					if(changePVPSector[i].total >= 1 ){
						
						PlanetSector itemSector = planet.GetSector(i);
						if(changePVPSector[i].newType == 2){
							AddPlayerTerrain(i);
						}
						if(changePVPSector[i].newType == 4){
							AddEnemyTerrain(i);
						}
						
						itemSector.ChangeType(changePVPSector[i].newType);
						changePVPSector.Remove(i);
					} else {
						changePVPSector[i].total += step;
						changePVPSector[i].lustChange = SpawnUnitManager.FixedUpdateCount;
						TestLogger.AddLog("UpdateChangeType total", changePVPSector[i].total.ToString());
						TestLogger.AddLog("UpdateChangeType lustChange", changePVPSector[i].lustChange.ToString());
					}
				} else {
					TestLogger.AddLog("UpdateChangeType ", "-1");
				}
			}
			TestLogger.AddLog("UpdateChangeType", "2");
            // Growth runs after every pass, so each finished conversion is followed by the next
            // one on the next run.
            Growth();
            CooldownManager.RemoveCooldown(cooldownSectorChange);
            cooldownSectorChange = CooldownManager.AddCooldown(stepTime, null, this.UpdateChangeType, 0, 1f);
		}

        /// <summary>
        /// index is shifted by playerIndex into the player-relative frame used by IsRight. The loop
        /// maps each offset i back with NormalizeIndex(playerIndex + i). Example with player 0 and
        /// enemy 14: a player building at 5 converts 1..5, and an enemy building at 5 converts
        /// 5..15.
        /// </summary>
        public void GrowthImidiatly(int index, bool isEnemy) {
            if (AttackManager.IsPVP == false)
                return;
            int tempIndex = planet.NormalizeIndex(playerIndex + index);

            int start = 0;
            int end = 0;
            bool isRight = IsRight(tempIndex);
            if (isRight)
            {
                start = isEnemy ? tempIndex : 1;
                end = isEnemy ? planet.NormalizeIndex(playerIndex + enemyIndex + 1) : tempIndex;
            }
            else
            {
                start = isEnemy ? planet.NormalizeIndex(playerIndex + enemyIndex + 1) : tempIndex;
                // On the left side, player growth runs up to GetSectorsCount(), so the last offset
                // is passed through NormalizeIndex.
                end = isEnemy ? tempIndex : planet.GetSectorsCount();
            }
            for (int i = start; i <= end ; i++)
            {
                int tempI = planet.NormalizeIndex(playerIndex + i);
                // Any pending gradual conversion in the range is cancelled, because the sector is
                // set outright here.
                if (changePVPSector.ContainsKey(tempI))
                {
                    changePVPSector.Remove(tempI);
                }
                PlanetSector itemSector = planet.GetSector(tempI);
                if (isEnemy)
                {
                    AddEnemyTerrain(tempI);
                } else {
                    AddPlayerTerrain(tempI);
                }
                itemSector.ChangeType(isEnemy ? 4 : 2);
            }
        }

        /// <summary>
        /// Each of the four scans walks outward from a base inside its camp limit and queues at
        /// most one sector, the first one whose type is not yet the owner's. A scan stops at a
        /// sector that is already pending, so each side grows one sector at a time per scan line.
        /// </summary>
        private void Growth(){
			
			for(int i = playerIndex + 1 ;i <= planet.NormalizeIndex (playerIndex + rightCampLimit - 1); i++){
				PlanetSector itemSector = planet.GetSector(i);
                    if ((Terrain[i] || itemSector.GetTypeId() != 2)){
                        
                        if (changePVPSector.ContainsKey(i)){
                            break;
                        }
                        if (itemSector.GetTypeId() != 2){
							TestLogger.AddLog("Growth right", i.ToString());					
							PVPChangeType(i, 2);					
							break;
						}
					}
			}
			
			for(int i = planet.NormalizeIndex (playerIndex - 1) ; i >= planet.NormalizeIndex (playerIndex + leftCampLimit - 1); i--){
				PlanetSector itemSector = planet.GetSector(i);
                    if ((Terrain[i] || itemSector.GetTypeId() != 2)){
                        if (changePVPSector.ContainsKey(i)){
                            break;
                        }
                        if (itemSector.GetTypeId() != 2){
							TestLogger.AddLog("Growth left", i.ToString());					
							PVPChangeType(i, 2);
							break;
						}
					}
			}
			    
			
			// The enemy scans use the same limit offsets, but count from the far side: up to
			// playerIndex + leftCampLimit - 2 and down to playerIndex + rightCampLimit.
			for(int i = planet.NormalizeIndex (enemyIndex + 1); i <= planet.NormalizeIndex (playerIndex + leftCampLimit- 2) ; i++){
				PlanetSector itemSector = planet.GetSector(i);
                    if ((!Terrain[i] || itemSector.GetTypeId() != 4)){
                        
                        if (changePVPSector.ContainsKey(i)){
                            break;
                        }
                        if (itemSector.GetTypeId() != 4){
							TestLogger.AddLog("Growth right", i.ToString());					
							PVPChangeType(i, 4);
							break;
						}
					}
			}
			
			for(int i = planet.NormalizeIndex (enemyIndex - 1); i >= planet.NormalizeIndex (playerIndex + rightCampLimit ); i--){
				PlanetSector itemSector = planet.GetSector(i);
                    if ((!Terrain[i] || itemSector.GetTypeId() != 4)){
                        if (changePVPSector.ContainsKey(i)){
                            break;
                        }
                        if (itemSector.GetTypeId() != 4){
							TestLogger.AddLog("Growth left", i.ToString());					
							PVPChangeType(i, 4);
							break;
						}
					}
			}
		}
		
		/// <summary>
		/// Works in player-relative offsets. On the right side, the opponent may build only beyond
		/// the player's farthest building and the player only before the opponent's nearest one.
		/// The left side mirrors this with the array order that GetMaxMinLeftBuilding returns.
		/// </summary>
		public bool CanBuild(int index, bool isEnemy){
			if(AttackManager.IsPVP == false)
				return true;
			
			PlanetSector itemSector = planet.GetSector(index);	
			int tempIndex = planet.NormalizeIndex (playerIndex + index);
			if(IsRight(tempIndex)){
				int[] rightMinMax = GetMaxMinRightBuilding(true);
				return (isEnemy ? tempIndex > rightMinMax[1] : tempIndex < rightMinMax[0]);
			}
            else {
				int[] leftMinMax = GetMaxMinLeftBuilding(true);
				return isEnemy ? tempIndex < leftMinMax[0] : tempIndex > leftMinMax[1];
			}
		}
		
		/// <summary>
		/// The limits are moved before the immediate growth, so the limit reflects the new
		/// building.
		/// </summary>
		public void AddBuilding(int index, bool isEnemy) {
			TestLogger.AddLog("AddBuilding index ", index.ToString());
			MoveLimits(index);
			GrowthImidiatly (index, isEnemy);
		}
		
		/// <summary>
		/// Only destructions during the Attack state move the limits.
		/// </summary>
		public void OnDestroyBuilding(int index) {
			if(GameManager.GetCurrentState() == GameState.Attack){
				TestLogger.AddLog("OnDestroyBuilding index ", index.ToString());
				MoveLimits(index);
			}
		}

		public void MoveLimits(int index){
            if (isInit == false)
                return;
			if(IsRight(planet.NormalizeIndex (playerIndex + index))){
				MoveRightLimit();
			} else {
				MoveLeftLimit();
			}
			
		}
		
		/// <summary>
		/// The right half is offsets 0 up to count / 2 - 1 with integer division. Example with 28
		/// sectors: 0..13.
		/// </summary>
		protected bool IsRight(int index) {
			return index < planet.GetSectorsCount() / 2;
		}
		/// <summary>
		/// Builds a short caller signature from the first five "at "-separated pieces of the
		/// current stack trace. Trailing frames are cut at a few known entry points, fixed folder
		/// prefixes are stripped, and every digit character is removed.
		/// </summary>
		private string GetStackTrace() {
			string stackTrace = Environment.StackTrace;
			string[] words = stackTrace.Split(new[] {"at "}, StringSplitOptions.None);
			int i = 0;
			stackTrace = string.Empty;
			foreach (var item in words) {
				i++;
				stackTrace += item;
				if(i >= 5){
					break;
				}
			}
			int update = stackTrace.IndexOf("at ru.albevex.orbix.attack.AttackManager.Update()");
			int replay = stackTrace.IndexOf("at ru.albevex.orbix.test.ReplayManager.Update()");
			int play = stackTrace.IndexOf("at ru.albevex.orbix.test.ReplayManager.PlayReplay(IReplayStructure structure)");
			int battle = stackTrace.IndexOf("at ru.albevex.orbix.attack.AttackManager.StartBattleCooldownForMission()");
			// A match at position 0 is not cut, because the check is > 0.
			if(update > 0)
				stackTrace = stackTrace.Remove(update);
			if(replay > 0)
				stackTrace = stackTrace.Remove(replay);
			if(play > 0)
				stackTrace = stackTrace.Remove(play);
			if(battle > 0)
				stackTrace = stackTrace.Remove(battle);
			stackTrace = stackTrace.Replace("orbix2dWw", "orbix2d");
			stackTrace = stackTrace.Replace("C:\\Users\\devuser\\Desktop\\Orbix2D\\orbix2d\\", string.Empty);
			stackTrace = stackTrace.Replace("C:\\git\\orbix\\orbix2d\\", string.Empty);
			stackTrace = stackTrace.Replace("C:\\Users\\devuser\\Desktop\\Orbix2D\\orbix2d - копия\\", string.Empty);
			stackTrace = stackTrace.Replace("E:\\Git\\orbixd ()\\", string.Empty);
			char[] charsToTrim = stackTrace.ToCharArray().Where(n => !System.Char.IsDigit(n)).ToArray();
			stackTrace = new string(charsToTrim);
			return stackTrace;
		}

		/// <summary>
		/// Only converts a sector that is currently the player's. It refuses when the sector's
		/// island carries a player building.
		/// </summary>
		public void AddEnemyTerrain(int index) {
			if(AttackManager.IsPVP == false){
				TestLogger.AddLog("Terrain index ", "0");
				return;
			}
			
			if(Terrain[index] == false){
				return;
			}
			PlanetSector sector = planet.GetIsland(index);		
			
			if(sector != null )
            {
                if(sector.GetBuilding() != null && sector.GetBuilding().IsEnemy == false)
                {
                    TestLogger.AddLog("Terrain index ", "2");
                    return;
                }
            }
            Terrain[index] = false;
            TestLogger.AddLog("Terrain index ", index.ToString() + " = " + (isFirst ?  false.ToString() : true.ToString()));
            // The island is removed from TargetManager before its IsEnemy flag changes and
            // re-added after the change.
            if(sector != null ){
				TargetManager.RemoveIsland ((IslandSector)sector);
				((IslandSector)sector).IsEnemy = true;		
				TargetManager.AddIsland ((IslandSector)sector);			
			}
			
			// If the lost sector is the one currently selected, any pending build on it is
			// cancelled, the selection is cleared and the card deck is shown again.
			if(SectorUIManager.GetSelectedSector() != null && SectorUIManager.GetSelectedSector().Index == index)
			{
				if(Profiles.CurrentPlanet.IsIslandPrototype)
				{
					SectorUIManager.CancelBuildIsland();

					Profiles.CurrentPlanet.SetSelectedSector(null);
                    RootModel.instance.rootContext.AttackPVP.ShowDeck = true;
				}
				else
				{
					SectorUIManager.CancelNewBuilding();
					Profiles.CurrentPlanet.SetSelectedSector(null);
                    RootModel.instance.rootContext.AttackPVP.ShowDeck = true;

                }
			}
        }

        /// <summary>
        /// Mirror of AddEnemyTerrain. It only converts an opponent sector and refuses when an
        /// island there carries an enemy building.
        /// </summary>
        public void AddPlayerTerrain(int index) {
			if(AttackManager.IsPVP == false){
				TestLogger.AddLog("Terrain index ", 0.ToString());
				return;
			}
			
			if(Terrain[index] == true){
				return;
			}
			PlanetSector sector = planet.GetIsland(index);		
			
			if(sector != null){
				if(sector.GetBuilding() != null && sector.GetBuilding().IsEnemy) {
					TestLogger.AddLog("Terrain index ", "2");
					return;
				}
			}
			Terrain[index] = true;
			TestLogger.AddLog("Terrain index ", index.ToString()  + " = " + (isFirst ? true.ToString() : false.ToString()));
			if(sector != null ){
				TargetManager.RemoveIsland ((IslandSector)sector);
				((IslandSector)sector).IsEnemy = false;	
				TargetManager.AddIsland ((IslandSector)sector);			
			}
		}
		
		/// <summary>
		/// Returns {min, max} in player-relative offsets over the right half. min is the nearest
		/// enemy building and starts at playerIndex + enemyIndex when none is found. max is the
		/// farthest player building and starts at 0. Prototype and construction-yard sectors count
		/// as empty, and an island's building is used when the sector itself has none.
		/// </summary>
		protected int[] GetMaxMinRightBuilding(bool ForCanBuild = false) {
			int max = 0;
			int min = planet.NormalizeIndex (playerIndex + enemyIndex);
			for(int i = playerIndex ; i <= planet.NormalizeIndex (enemyIndex-1) ; i++){					
				int tempI = planet.NormalizeIndex (playerIndex + i);
				IBuilding building = null;
                                
                
                if (!planet.GetSector(i).IsPrototype && !planet.GetSector(i).IsConstructionYard)
                {
                    building = planet.GetSector(i).GetBuilding();
                }

				if(building == null ){
                    if (planet.GetIsland(i) != null && !planet.GetIsland(i).IsPrototype && !planet.GetIsland(i).IsConstructionYard)
                    {
                        building = planet.GetIsland(i).GetBuilding();
                    }
                }
                					
				if(building != null){
					if(building.IsEnemy) {
						if(min == -1 || tempI < min){
							min = tempI;
						}
					} else if(max == -1 || tempI > max){
						max = tempI;
					}	
				}
			}
			// If a building already lies past the current right limit, the raw values are
			// returned.
			if(min < rightCampLimit || max >= rightCampLimit) {				
				return new[]{min , max};
			}
			// Otherwise, for limit moves, a front sector without a building of its own is treated
			// as island-held. The front then moves one step further, or two steps when the
			// neighbour is also empty.
			if(!ForCanBuild){
				if(planet.GetSector (planet.NormalizeIndex (playerIndex + min)).GetBuilding() == null && rightCampLimit <= min){
					if(planet.GetSector (planet.NormalizeIndex (playerIndex + min + 1)).GetBuilding() != null){
						min++;
					} else {
						TestLogger.AddLog("GetMaxMin ", "island");
						min += 2;
					}
				}
				if(planet.GetSector (planet.NormalizeIndex (playerIndex + max)).GetBuilding() == null && rightCampLimit > max ){
					if(planet.GetSector (planet.NormalizeIndex (playerIndex + max - 1)).GetBuilding() != null){
						max--;
					} else {
						TestLogger.AddLog("GetMaxMin ", "island");
						max -= 2;
					}
				}
			}
			return new[]{min , max};
        }

		/// <summary>
		/// Left-half counterpart that returns {max, min}. Here max is the nearest player building
		/// (smallest offset, starting at count) and min is the farthest enemy building (largest
		/// offset). The gap between the two sides is again [0] - [1].
		/// </summary>
		protected int[] GetMaxMinLeftBuilding(bool ForCanBuild = false) {
			int min = planet.NormalizeIndex (playerIndex + enemyIndex);
			int max = planet.GetSectorsCount();
			for(int i = enemyIndex ; i < planet.NormalizeIndex (playerIndex - 1) + 1; i++){		
				
				int tempI = planet.NormalizeIndex (playerIndex + i);
				IBuilding building = null;
                if (!planet.GetSector(i).IsPrototype && !planet.GetSector(i).IsConstructionYard)
                {
                    building = planet.GetSector(i).GetBuilding();
                }
                if (building == null ){
                    if (planet.GetIsland(i) != null && !planet.GetIsland(i).IsPrototype && !planet.GetIsland(i).IsConstructionYard)
                    {
                        building = planet.GetIsland(i).GetBuilding();
                    }
                }
					
				if(building != null){
					if(building.IsEnemy) {
						if(min == -1 || tempI > min){
							min = tempI;
						}
					} else if(max == -1 || tempI < max){
						max = tempI;
					}	
				}
			}
			if(min + 1 >= leftCampLimit || max + 1 < leftCampLimit) {
				return new[]{max , min};
			}
			if(!ForCanBuild){
				if(planet.GetSector (planet.NormalizeIndex (playerIndex + min)).GetBuilding() == null && leftCampLimit > min){
					if(planet.GetSector (planet.NormalizeIndex (playerIndex + min - 1)).GetBuilding() != null){
						min--;
					} else {
						TestLogger.AddLog("GetMaxMin ", "island");
						min -= 2;
					}
				}
				if(planet.GetSector (planet.NormalizeIndex (playerIndex + max)).GetBuilding() == null && leftCampLimit <= max + 1){
					if(planet.GetSector (planet.NormalizeIndex (playerIndex + max + 1)).GetBuilding() != null){
						max++;
					} else {
						TestLogger.AddLog("GetMaxMin ", "island");
						max += 2;
					}
				}
			}
			return new[]{max , min};
		}
		
		/// <summary>
		/// min is the enemy front and max is the player front, so min - max is the open gap.
		/// Example with max 3, min 12 and rightMidle 8: the gap is 9, neither front is within 2 of
		/// 8, so the limit goes to 8.
		/// </summary>
		protected void MoveRightLimit() {			
			 int[] maxMin = GetMaxMinRightBuilding();
			int max = maxMin[1];
			int min = maxMin[0];

			if(min < 0){
				min = planet.NormalizeIndex (playerIndex + enemyIndex);
			}

			
			if(min - max > 4){		
				TestLogger.AddLog("MoveLimit ", "1");
				if(max + 2 >= rightMidle ) {
					MoveRightCampLimitToSector(max + 3, false);
					return;
				}
				if(min - 2 <= rightMidle){
					MoveRightCampLimitToSector(min - 2, false);
					return;
				}
				MoveRightCampLimitToSector(rightMidle, false);
				return;
			}
			// With a gap of 3 or 4, the limit shifts by one sector when it sits next to either
			// front. For a gap of 3 this also depends on the ownership of the sector beyond it.
			if(min - max == 3){
				TestLogger.AddLog("MoveLimit ", "2");
				if(max + 1 == rightCampLimit && Terrain[planet.NormalizeIndex (playerIndex + rightCampLimit + 1)]) {
					MoveRightCampLimitToSector(rightCampLimit + 1, false);
					return;
				} else if(min == rightCampLimit && !Terrain[planet.NormalizeIndex (playerIndex + rightCampLimit - 1)]){
					MoveRightCampLimitToSector(rightCampLimit - 1, false);
					return;
				}
			}
			if(min - max == 4){
				TestLogger.AddLog("MoveLimit ", "3");
				if(max + 1 == rightCampLimit) {
					MoveRightCampLimitToSector(rightCampLimit + 1, false);
					return;
				} else if(min == rightCampLimit){
					MoveRightCampLimitToSector(rightCampLimit - 1, false);
					return;
				}
			}
			// For small gaps, the limit is clamped so that it never stands on the wrong side of a
			// building: it is pulled back to the enemy front or pushed to one past the player
			// front.
			if(min < rightCampLimit) {
				MoveRightCampLimitToSector(min, false);
				return;
			} else if(max >= rightCampLimit) {
				MoveRightCampLimitToSector(max + 1, false);
				return;
			}
			TestLogger.AddLog("MoveLimit ", "4");
		}
		
		protected void MoveLeftLimit() {			
			 // Unpacked from the left array, min is the player front and max is the enemy front.
			 // Because left offsets grow toward the player base, min - max is again the open gap.
			 int[] maxMin = GetMaxMinLeftBuilding();
			int max = maxMin[1];
			int min = maxMin[0];
			if(min < 0){
				// With no front found, min is placed past the last offset so that the gap counts
				// as wide.
				min = planet.GetSectorsCount() + 1;
			}
			if(min - max > 4){
				TestLogger.AddLog("MoveLimit ", "1");
				if(min - 1 <= leftMidle) {
					MoveLeftCampLimitToSector(min - 1, false);
					return;
				}
				if(max + 3 >= leftMidle){
					MoveLeftCampLimitToSector(max + 4, false);
					return;
				}
				MoveLeftCampLimitToSector(leftMidle, false);
				return;
			}
			if(min - max == 3){
				TestLogger.AddLog("MoveLimit ", "2");
				if(min + 1 == leftCampLimit && Terrain[planet.NormalizeIndex (playerIndex + leftCampLimit - 3)]) {
					MoveLeftCampLimitToSector(leftCampLimit -1, false);
					return;
				} else if(max + 2 == leftCampLimit && !Terrain[planet.NormalizeIndex (playerIndex + leftCampLimit)]){
					MoveLeftCampLimitToSector(leftCampLimit + 1, false);
					return;
				}
			}
			if(min - max == 4){
				TestLogger.AddLog("MoveLimit ", "3");
				if(min + 1 == leftCampLimit) {
					MoveLeftCampLimitToSector(leftCampLimit -1, false);
					return;
				} else if(max + 2 == leftCampLimit){
					MoveLeftCampLimitToSector(leftCampLimit + 1, false);
					return;
				}
			}
			// Mirrors the right-hand clamp: the limit moves to two past the enemy front or to one
			// past the player front.
			if(max + 1 >= leftCampLimit) {
				MoveLeftCampLimitToSector(max + 2, false);
				return;
			} else if(min + 1 < leftCampLimit){
				MoveLeftCampLimitToSector(min + 1, false);
				return;
			}
			
			TestLogger.AddLog("MoveLimit ", "4");
		}
		
		public void MoveLeftCampLimitToSector(int sector, bool showArrows = true) {
			if(leftCampLimit == sector){
				return;
			}
			// The planet is told the change in angle, not the new position. One sector is
			// 2π/count. Example with 28 sectors, moving the left limit from 27 to 23: range -4
			// gives 2π + 8π/28, which normalises to about 0.898 rad.
			int range = sector - leftCampLimit;
			leftCampLimit = sector;
			float angle = NormolizeAngle (2 * Mathf.PI - (Mathf.PI * range * 2) / planet.GetSectorsCount ());
			planet.SetLeftDeltaCampLimits(angle, showArrows, false);
			TestLogger.AddLog("MoveCampLimit " , planet.NormalizeIndex (playerIndex + sector).ToString() ) ;
		}
		
		public void MoveRightCampLimitToSector(int sector, bool showArrows = true) {
			if(rightCampLimit == sector){
				return;
			}
			int range = sector - rightCampLimit;
			rightCampLimit = sector;
			// Example with 28 sectors, moving the right limit from 3 to 8: range 5 gives 10π/28,
			// about 1.122 rad.
			float angle  = NormolizeAngle (Mathf.PI * range * 2 / planet.GetSectorsCount ());
			 
			planet.SetRightDeltaCampLimits(angle, showArrows, false);
			TestLogger.AddLog("MoveCampLimit " , planet.NormalizeIndex (playerIndex + sector).ToString() ) ;
		}
		
		/// <summary>
		/// Float % keeps the sign of the dividend, so results fall in (-2π, π]. For example, 4
		/// becomes about -2.28 and -4 stays -4.
		/// </summary>
		protected float NormolizeAngle(float angle){
			angle %= 2 * Mathf.PI;

			if(angle > Mathf.PI){
				angle -= Mathf.PI * 2;
			}
			return angle;
		}
		
		public bool IsFrontier(int index, bool isEnemy) {
			if(AttackManager.IsPVP == false){
				return false;
			}
			int nextIndex = planet.NormalizeIndex (index + 1);
			int before = planet.NormalizeIndex (index - 1);
			// A sector qualifies when it belongs to the side being attacked and exactly one of its
			// two neighbours belongs to the other side, so only the edge of a territory can flip.
			if(!isEnemy){
				if(!Terrain[index]){
					if( (!Terrain[nextIndex] && Terrain[before]) || 
					   (Terrain[nextIndex] && !Terrain[before])) {
						TestLogger.AddLog("IsFrontier index ", index.ToString() + " = " + true.ToString());
						return true;
					}
				}
			} else {
				if(Terrain[index]){
					if( (!Terrain[nextIndex] && Terrain[before]) || 
					   (Terrain[nextIndex] && !Terrain[before])) {
						TestLogger.AddLog("IsFrontier index ", index.ToString() + " = " + true.ToString());
						return true;
					}
				}
			}
			TestLogger.AddLog("IsFrontier index ", index.ToString() + " = " + false.ToString());
			return false;
		}

		public void TryGetShamanSector(int index, bool isEnemy){
			PlanetSector sector = planet.GetSector(index);
			PlanetSector island = planet.GetIsland(index);
			TestLogger.AddLog("TryGetShamanSector ", " island = " + (island != null).ToString() + "  !sector.IsPrototype = " + !sector.IsPrototype);
			// A sector or island that holds a real (non-prototype) building cannot be taken by a
			// shaman.
			if(sector.GetBuilding() != null && !sector.IsPrototype){
				TestLogger.AddLog("TryGetShamanSector ", "sector.GetBuilding() != null && !sector.IsPrototype");
				
				return;
			}
			if(island != null && island.GetBuilding() != null && !island.IsPrototype){
				TestLogger.AddLog("TryGetShamanSector ", "island != null && island.GetBuilding() != null && !island.IsPrototype");
				return;
			}
			TestLogger.AddLog("TryGetShamanSector index ", index.ToString());
			// These counts feed only the log lines before and after the capture. With isFirst,
			// true entries are counted as the player's.
			int countPlayer = 0;
			int countEnemy = 0;
			foreach(var item in Terrain){
				if(item.Value){
					if(isFirst){
						countPlayer++;
					} else {
						countEnemy++;
					}
				} else {
					if(isFirst){
						countEnemy++;
					} else {
						countPlayer++;
					}
				}
			}
			TestLogger.AddLog("TryGetShamanSector begin" , " countEnemy = " + countEnemy + " countPlayer = " + countPlayer);
			// An enemy shaman captures a player-owned frontier sector and, like a new building,
			// immediately converts the run toward its side.
			if(isEnemy && Terrain[index] && IsFrontier(index, isEnemy)){
				AddEnemyTerrain(index);
				GrowthImidiatly(index, isEnemy);
				SoundManager.PlayOnce(SoundTrigger.shaman_territory, true);
			}
			if(!isEnemy && !Terrain[index] && IsFrontier(index, isEnemy)){
				AddPlayerTerrain(index);
				GrowthImidiatly(index, isEnemy);
				SoundManager.PlayOnce(SoundTrigger.shaman_territory, true);
			}
			countPlayer = 0;
			countEnemy = 0;
			foreach(var item in Terrain){
				if(item.Value){
					if(isFirst){
						countPlayer++;
					} else {
						countEnemy++;
					}
				} else {
					if(isFirst){
						countEnemy++;
					} else {
						countPlayer++;
					}
				}
			}
			TestLogger.AddLog("TryGetShamanSector end" , " countEnemy = " + countEnemy + " countPlayer = " + countPlayer);
		}
	}
}
