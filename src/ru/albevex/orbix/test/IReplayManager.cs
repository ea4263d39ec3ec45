/*
 * Declares battle recording and playback for tests. OnBuidIsland, OnBuildDefenceBuilding,
 * OnDropUnit and OnUseSpell take a frame count alongside position and isEnemy, which ties each
 * recorded action to a moment in the fight. Playback starts in one of three ways: by test id, by a
 * run over all tests from startId (default 0), or from an IReplayStructure. Three parameterless
 * speed setters and a FixedUpdateCount getter go with playback.
 */
using UnityEngine;
using ru.albevex.orbix.external.models;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;

namespace ru.albevex.orbix.test{
	public interface IReplayManager  {
		bool IsRecordReplay{get;}
		IReplayStructure CurrentPlayReplay{get;}
		void StopReplay ();
		void SetSpeed1 ();
		void SetSpeed2 ();
		void SetSpeed4 ();
		bool IsPlayReplay { get; }
		int FixedUpdateCount{get;}
		void PlayTest (int id);
		void PlayAllTest (int startId = 0);
		void PlayReplay (IReplayStructure structure);
		void RecordTestReplay ();
		void SetPvpPalyerCount (int pvpPalyerCount);
		void OnAddGenerator (int index, float perSecond);
		void OnBuidIsland (int lvl, bool isEnemy, Vector2 pos, int useFrame);
		void OnBuildDefenceBuilding (int id, int lvl, int weaponId, int weaponLvl, int layerType, float posX, float posY, int frame, bool isEnemy );
		void OnDropUnit (UnitData unit,  Vector2 pos,  float elapsedTime,  int fixedUpdate, bool isEnemy);
		void OnUseSpell (SpellData spell, Vector2 pos,  float elapsedTime, int fixedUpdate, bool isEnemy);
		void OnEndRecord ();
		void AddPvpPlayer (int thLvl);
		void SaveLastReplay ();
		UnitDrop[] GetUnitDrop ();
		SpellUse[] GetSpellUse ();
		void Update ();
	}
}
