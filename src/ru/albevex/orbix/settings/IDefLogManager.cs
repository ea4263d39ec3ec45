/*
 * Defence log store with loading, saving from a BattleInfo array, and list access.
 */
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.structures;

namespace ru.albevex.orbix.settings
{
	public interface IDefLogManager
	{
		void LoadDefenceLogs();

		void SaveDefenceLogs(BattleInfo[] newLogs);

		List<BattleInfo> GetDefenceLog();
	}
}
