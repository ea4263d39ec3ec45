/*
 * Holds a player's profile state (name, currencies, clan, league, resources and per-item level
 * arrays), filled from a server UserProfileStructure by InitFromStructure. Subclasses supply the
 * profile manager through InitializeManager and GetProfileManager, and InitFromStructure calls
 * InitializeManager before it passes the island level to that manager. The resource map and the
 * level arrays stay unset until InitFromStructure or the SetXLevels methods run, so the per-index
 * setters and SetResourceValue depend on that order.
 */
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using IoC;
using ru.albevex.orbix.world;
		
namespace ru.albevex.orbix.world.model
{
	public abstract class BaseProfile : IUserProfile
	{
		public IUserPlanet Planet { get; private set; }

		public void SetPlanet(IUserPlanet planet)
		{
			Planet = planet;
		}

		/// <summary>
		/// Created only in InitFromStructure; GetResourceValue tolerates it being null, but
		/// SetResourceValue indexes it directly.
		/// </summary>
		private ResourceMap resources;
		private SocialLink[] socialLinks;

		private PlanetType currentType = PlanetType.MAIN;

		protected BaseProfile()
		{
		}

		/// <summary>
		/// Must create whatever GetProfileManager returns, since InitFromStructure uses that
		/// manager right after calling this.
		/// </summary>
		protected abstract void InitializeManager();

		public abstract IProfileManager GetProfileManager();

		public void InitFromStructure(UserProfileStructure profile)
		{
			SetUnitLevels(profile.planet.unitsLevels);
			SetSpellLevels(profile.planet.spellsLevels);
			SetWeaponLevels(profile.planet.weaponsLevels);

			Name = profile.name;
			ProfileId = profile.profileId;
			Experience = profile.experience;

			resources = new ResourceMap
			{
				{ResourceType.Gold, profile.gold},
				{ResourceType.Fish, profile.fish},
				{ResourceType.Bread, profile.bread},
				{ResourceType.Meat, profile.meat},
				{ResourceType.Wood, profile.wood},
				{ResourceType.Stone, profile.stone},
				{ResourceType.Iron, profile.iron}
			};

			Cups = profile.cups;
			Gems = profile.gem;
			Rating = profile.cups;
			StarsToChestLastTime = profile.starsToChestLastTime;
			// The stored value is in seconds: a structure value of 2 becomes 2 * 60 * 60 = 7200.
			StarsToChestCoolDownInHours = profile.starsToChestCoolDownInHours * 60 * 60;
			Stars = profile.stars;
			Experience = profile.experience;
			// Without clan membership, ClanId becomes -1 and ClanName and ClanIcon keep their
			// previous values.
			if (profile.clanMember != null)
			{
				ClanId = profile.clanMember.clanId;
				ClanName = profile.clanMember.clanName;
				// Only the first emblem entry picks the icon; a null or empty emblem leaves
				// ClanIcon unchanged.
				if (profile.clanMember.clanEmblem != null && profile.clanMember.clanEmblem.Length > 0)
				{
					ClanIcon = AlbevexHelper.GetClanIcon(profile.clanMember.clanEmblem[0]);
				}
			}
			else
			{
				ClanId = -1;

			}

			LeagueId = profile.leagueRank;
			socialLinks = profile.socialLinks;

			InitializeManager();
			GetProfileManager().SetIslandLevel(profile.planet.islandsLevel);
		}

		public string GetSocialNetStringId(int type)
		{
			// Returns the stringId of the first link whose socialNet equals type, or null when
			// there are no links or none match.
			if (socialLinks == null) return null;
			foreach (SocialLink l in socialLinks)
			{
				if (l.socialNet == type) return l.stringId;
			}
			return null;
		}


		public string Name { get; set; }

		public string DisplayName { get; set; }

		public string ServerId { get; private set; }

		public int ProfileId { get; private set; }

		public void ChangePlanet(PlanetType selectType)
		{
			currentType = selectType;
		}

		public int Experience { get; set; }

		public int Rating { get; set; }

		public int Gems { get; set; }

		public int LoginTime { get; private set; }

		public int ClanId { get; set; }

		public string ClanName { get; set; }

		public string ClanIcon { get; set; }

		public int LeagueId { get; set; }

		public int Cups { get; set; }

		public int[] UnitLevels { get; protected set; }

		public int[] SpellLevels { get; protected set; }

		public int[] WeaponLevels { get; protected set; }
		public int IslandLevel { get; protected set; }

		public int Stars { get; set; }

		public int StarsToChestLastTime { get; set; }

		public int StarsToChestCoolDownInHours { get; set; }

	

		private string UnitsLevelsToStr()
		{
			string result = "[";
			if (UnitLevels != null)
			{
				foreach (int l in UnitLevels)
				{
					result += l + ", ";
				}
			}
			result += "]";
			return result;
		}

		public void SetWeaponLevels(byte[] levels)
		{
			// A null array becomes twelve entries of level 1; otherwise each byte is widened into
			// a newly allocated int array of the same length, so later level changes do not write
			// into the caller's array.
			if (levels == null)
				levels = new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
			WeaponLevels = new int[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				WeaponLevels[i] = levels[i];
			}
		}

		public void SetSpellLevels(byte[] levels)
		{
			if (levels == null)
				levels = new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
			SpellLevels = new int[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				SpellLevels[i] = levels[i];
			}
		}


		public void SetUnitLevels(byte[] levels)
		{
			if (levels == null)
				levels = new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
			UnitLevels = new int[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				UnitLevels[i] = levels[i];
			}
		}

		/// <summary>
		/// Same defaulting and copying as the byte overload, for callers that already hold int
		/// levels.
		/// </summary>
		public void SetUnitLevels(int[] levels)
		{
			if (levels == null)
				levels = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
			UnitLevels = new int[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				UnitLevels[i] = levels[i];
			}
		}

		/// <summary>
		/// The index is the item id; it must be below the length set by the matching SetXLevels
		/// call, or the array access throws.
		/// </summary>
		public void AddUnitLevel(int unitId)
		{
			UnitLevels[unitId]++;
		}

		public void AddSpellLevel(int id)
		{
			SpellLevels[id]++;
		}

		public void AddWeaponLevel(int id)
		{
			WeaponLevels[id]++;
		}

		public void AddIslandLevel()
		{
			IslandLevel++;
		}

		public void SetUnitLevel(int unitId, int lvl)
		{
			UnitLevels[unitId] = lvl;
		}
		public void SetSpellLevel(int id, int lvl)
		{
			SpellLevels[id] = lvl;
		}
		public void SetWeaponLevel(int id, int lvl)
		{
			WeaponLevels[id] = lvl;
		}
		public void SetIslandLevel(int lvl)
		{
			IslandLevel = lvl;
		}


		public ResourceMap GetResources()
		{
			return resources;

		}

		public int GetResourceValue(ResourceType type)
		{
			// A missing map and a missing key both read as 0.
			if (resources != null && resources.ContainsKey(type)) return resources[type];
			return 0;
		}

		public void SetResourceValue(ResourceType type, int value)
		{
			resources[type] = value;
		}
	}
}
