/*
 * Serves three leaderboards: the league top, the global player top and the clan top. Each has a
 * cached list and a dirty flag. Setting a flag to true empties its cache and the matching window
 * list. A Get call sends a server request while its flag is dirty, and otherwise copies the cache
 * back into the window. Each response callback rebuilds the cache and the window list, clears the
 * flag and raises its event. The last league rank is also stored locally, and a rank change is
 * reported once through IsLeagueChanged.
 */
using IoC;
using Albevex.Serialization;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using System;
using System.Collections.Generic;
using generated.com.albevex.clanserver.messages.response;
using ru.albevex.orbix;
using UnityEngine;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.settings
{
    public class TopsDataManager : ITopsDataManager
    {
        [Inject]
        public ILocalDataManager LocalDataManager { private get; set; }

        [Inject]
        public network.IConnection MainConnection { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { private get; set; }

        [Inject]
        public ConvertServerType ConvertServerType { private get; set; }

        [Inject]
        public IGameManager GameManager { private get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        /// <summary>
        /// Read from the global root model on every access and never cached here.
        /// </summary>
        protected RootContext rootContext
        {
            get { return RootModel.instance.rootContext; }
        }

        /// <summary>
        /// Setting true empties both the cache and the league's list on screen, so the next
        /// GetLeagueTop asks the server. Setting false only clears the flag.
        /// </summary>
        public bool IsLeaguesDirty
        {
            get { return isLeaguesDirty; }
            set
            {
                if (value) //Если хотим сбросить данные
                {
                    cachedTopLeague.Clear();
                    if (rootContext != null && rootContext.MyLeague != null && rootContext.MyLeague.TopPlayers != null)
                        rootContext.MyLeague.TopPlayers.Clear();
                }
                isLeaguesDirty = value;
            }
        }

        /// <summary>
        /// Follows the same reset rule for the global player top and the clan window's player list.
        /// </summary>
        public bool IsTopPlayersDirty
        {
            get { return isTopPlayersDirty; }
            set
            {
                if(value) //Если хотим сбросить данные
                {
					cachedTopPlayers.Clear();
					if (rootContext != null && rootContext.ClanWindow != null && rootContext.ClanWindow.TopPlayers != null)
					    rootContext.ClanWindow.TopPlayers.Clear();
                }
                isTopPlayersDirty = value;
            }
        }
        /// <summary>
        /// Follows the same reset rule for the clan top.
        /// </summary>
        public bool IsTopClansDirty
        {
            get { return isTopClansDirty; }
            set
            {
                if (value) //Если хотим сбросить данные
                {
                    cachedTopClans.Clear();
                    if (rootContext != null && rootContext.ClanWindow != null && rootContext.ClanWindow.TopClans != null)
                        rootContext.ClanWindow.TopClans.Clear();
                }
                isTopClansDirty = value;
            }
        }

        /// <summary>
        /// These events are raised after each server response rebuilds its list, not when a cached
        /// copy is reloaded.
        /// </summary>
        public Action OnLeagueTopUpdate { get; set; }
        public Action OnTopPlayersChanged { get; set; }
        public Action OnTopClansChanged { get; set; }

        private List<TopPlayerContext> cachedTopLeague = new List<TopPlayerContext>();
        private List<TopPlayerContext> cachedTopPlayers = new List<TopPlayerContext>();
        private List<TopClanContext> cachedTopClans = new List<TopClanContext>();

        /// <summary>
        /// Field initializers run before this body, so the cache lists exist when the setters clear
        /// them. Starting dirty sends the first request of each top to the server.
        /// </summary>
        public TopsDataManager()
        {
            IsLeaguesDirty = true;
            IsTopPlayersDirty = true;
            IsTopClansDirty = true;
        }

        private bool isLeaguesDirty;
        private bool isTopPlayersDirty;
        private bool isTopClansDirty;

        #region Leagues

        private const string Prefix = "Leagues";
        private const string LastLeagueRankKey = "Leagues.LastLeagueRank";

        private bool isLeagueChanged = false;
        private int finishLeagueSeasonDate;

        /// <summary>
        /// When nothing is stored yet, this writes 0 and returns it.
        /// </summary>
        public int LoadLeagueRank()
        {
            return LocalDataManager.GetValueInt(LastLeagueRankKey, 0);
        }

        /// <summary>
        /// The player's league id is always updated, but the changed flag is raised only when the
        /// stored rank differs. A first call with rank 0 finds the default 0 and raises nothing.
        /// </summary>
        public void SaveLeagueRank(int rank)
        {
            rootContext.Player.LeagueId = rank;

            if (LoadLeagueRank() != rank)
            {
                isLeagueChanged = true;
                // Any non-zero rank counts as a completed league.
                RootModel.instance.rootContext.ClanWindow.IsCompleteLeague = rank != 0;
            }

            LocalDataManager.SetValue(LastLeagueRankKey, rank);
        }

        public void SetLeagueSeasonEndsInTime(int time)
        {
            finishLeagueSeasonDate = time;
        }
        #endregion

        #region Clans
        private int finishClanSeasonDate;
        /// <summary>
        /// Season chest flag from the last clan response, which is also pushed to the clan window.
        /// </summary>
        public bool haveChest = false;
        public void GetTopClans()
        {
            if (IsTopClansDirty)
                MainConnection.SendMessage(new generated.com.albevex.orbix.clan.messages.TopClansRequest_Twin { season = true }, GetTopClanCallback);
            else
                LoadCachedTopClans();
        }
        /// <summary>
        /// Responses of any other type are ignored.
        /// </summary>
        private void GetTopClanCallback(BasicCommand obj)
        {
            TopClansResponse e = obj as TopClansResponse;

            if (e == null) return;

			// The cache is not cleared here. It starts empty because a request only goes out while
			// the flag is dirty, and setting the flag emptied it.
			rootContext.ClanWindow.TopClans.Clear();

            // Places are 1-based: the clan at index 0 gets place 1.
            for (int i = 1; i <= e.clans.Length; i++)
            {
                var topClan = e.clans[i-1];

                var tca = new TopClanContext();

                tca.CurrentPlace = i;
                tca.ClanId = topClan.id;
                tca.Name = topClan.name;
				tca.Rating = topClan.seasonRating;
                tca.SetClanIcon(AlbevexHelper.GetClanIcon(topClan.emblem[0]));
                tca.CurrentMembers = topClan.size;
                // Every clan shows the same maximum size, taken from common game data.
                tca.MaxMembers = (int)GameDataManager.GetCommonData("ClanMaxSize");

                int oldPlace = e.oldPlaces[i-1];
                // An old place of zero means there was no earlier place, so it shows as no change.
                // Otherwise a positive value means the clan moved up: old place 5 and new place 2
                // give 3.
                if (oldPlace != 0)
                {
                    tca.DeltaPlace = oldPlace - i;
                }
                else
                {
                    tca.DeltaPlace = 0;
                }

				cachedTopClans.Add(tca);
                rootContext.ClanWindow.TopClans.Add(tca);
            }

            // Stored so that a later cached reload can restart the same countdown.
            finishClanSeasonDate = e.finishSeasonDate;
            haveChest = e.isClosedSeasonAwardPresent();
            SetClanSeasonEndTime();
            IsTopClansDirty = false;
            OnTopClansChanged.TryCall();
        }
        private void LoadCachedTopClans()
        {
            // Copies the cache into the window without a request, and recalculates the season
            // countdown from the stored end date.
            rootContext.ClanWindow.TopClans.Clear();

            foreach (var tca in cachedTopClans)
            {
                rootContext.ClanWindow.TopClans.Add(tca);
            }
            SetClanSeasonEndTime();
        }

        private void SetClanSeasonEndTime()
        {
            // Seconds left in the season: an end of 5000 and a current time of 4400 give 600. An
            // end date in the past gives a negative value.
            int endTime = finishClanSeasonDate - GameManager.GetCurrentTime();
            if (!rootContext.ClanWindow.IsRunCooldown())
            {
                rootContext.ClanWindow.StopCooldown();
            }
            rootContext.ClanWindow.StartCooldown(endTime);
            rootContext.ClanWindow.HaveChest = haveChest;
        }

        #endregion

        #region Players

        public void GetTopPlayers()
        {
            if (IsTopPlayersDirty)
                MainConnection.SendMessage(new generated.com.albevex.orbix.messages.client.GetTop{ global = true }, GetTopPlayersCallback);
            else
                LoadCachedBestPlayers();
        }

        private void GetTopPlayersCallback(BasicCommand obj)
        {
            var e = obj as generated.com.albevex.orbix.messages.server.GetTopResponse;
            if (e == null) return;

            rootContext.ClanWindow.TopPlayers.Clear();

            for (int i = 1; i <= e.top.Length; i++)
            {
                var topPlayer = e.top[i-1];

                TopPlayerContext tpc = this.ConvertServerType.ConvertRaitingProfileStructureToTopPlayerContext(topPlayer,i);

                cachedTopPlayers.Add(tpc);
                rootContext.ClanWindow.TopPlayers.Add(tpc);

                // Adds an empty spacer entry after place 10 and after every multiple of 50 except
                // 200. With 200 players, spacers follow places 10, 50, 100 and 150. Spacers go
                // into both the cache and the window list.
                if (i == 10 || (i%50 == 0 && i != 200))
                {
                    var tpc1 = new TopPlayerContext {IsEmpty = true};
                    rootContext.ClanWindow.TopPlayers.Add(tpc1);
                    cachedTopPlayers.Add(tpc1);
                }
            }
            IsTopPlayersDirty = false;
            OnTopPlayersChanged.TryCall();
        }
        #endregion

        #region LeaguesTops

        public void GetLeagueTop()
        {
            // Sends the same GetTop request as the player top, but without setting global.
            if (IsLeaguesDirty)
                MainConnection.SendMessage(new generated.com.albevex.orbix.messages.client.GetTop(), GetLeagueTopCallback);
            else
                LoadCachedLeagueTop();
        }

        private void LoadCachedBestPlayers()
        {

            rootContext.ClanWindow.TopPlayers.Clear();

            foreach (var tpc in cachedTopPlayers)
            {
                rootContext.ClanWindow.TopPlayers.Add(tpc);
            }
        }

        private void LoadCachedLeagueTop()
        {

            rootContext.MyLeague.TopPlayers.Clear();

            foreach (var tpc in cachedTopLeague)
            {
                rootContext.MyLeague.TopPlayers.Add(tpc);
            }
        }
        private void GetLeagueTopCallback(BasicCommand obj)
        {
            var e = obj as generated.com.albevex.orbix.messages.server.GetTopResponse;
            if (e == null) return;

            // Unlike the other callbacks, this one clears the cache before filling it.
            cachedTopLeague.Clear();
            rootContext.MyLeague.TopPlayers.Clear();

            for (int i = 1; i <= e.top.Length; i++)
            {
                var topPlayer = e.top[i - 1];

                TopPlayerContext tpc = this.ConvertServerType.ConvertRaitingProfileStructureToTopPlayerContext(topPlayer, i);

                Debug.Log(tpc);

                cachedTopLeague.Add(tpc);
                rootContext.MyLeague.TopPlayers.Add(tpc);
            }

            IsLeaguesDirty = false;
            OnLeagueTopUpdate.TryCall();
        }

        public string GetLeagueSeasonEndTime()
        {
            // Seconds from now to the stored season end, formatted by the helper.
            int leftInSeconds = finishLeagueSeasonDate - GameManager.GetCurrentTime();
            var time = AlbevexHelper.GetTime(leftInSeconds, true);
            return time;
        }

        /// <summary>
        /// Read and reset: returns true once per rank change, then false until the next change.
        /// </summary>
        public bool IsLeagueChanged()
        {
            var ret = this.isLeagueChanged;
            isLeagueChanged = false;
            return ret;
        }

        #endregion
    }
}
