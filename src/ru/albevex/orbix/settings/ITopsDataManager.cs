/*
 * Declares league rank load and save, plus void fetches for the league, player and clan tops, each
 * paired with a settable dirty flag and an Action. Season end time is set as an int but read back
 * as a string.
 */
using System;
namespace ru.albevex.orbix.settings{

	public interface ITopsDataManager
	{
		int LoadLeagueRank ();
		void SaveLeagueRank (int rank);


		bool IsLeagueChanged ();

		Action OnLeagueTopUpdate {get;set;}

		bool IsLeaguesDirty {get;set;}

		bool IsTopPlayersDirty {get;set;}
		Action OnTopPlayersChanged {get;set;}

		bool IsTopClansDirty {get;set;}
		Action OnTopClansChanged {get;set;}

		void GetLeagueTop ();
		void GetTopPlayers ();
		void GetTopClans ();

		string GetLeagueSeasonEndTime ();

		void SetLeagueSeasonEndsInTime (int time);
	}
}
