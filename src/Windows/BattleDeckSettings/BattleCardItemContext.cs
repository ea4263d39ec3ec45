/*
 * Builds the bindable view model for one card on the battle deck screen, for four card kinds told
 * apart by Type: 0 unit, 1 spell, 2 weapon, 3 island. Each typed Init stores its data record and
 * sets EnoughCard. It then gets a status code from the matching Get*UpdateStatus and fills the
 * card-count progress. Last, it calls the shared Init(bool), which fills price, icon, name, mana
 * and colors and ends in AddByStatus. The next-level and first-level lookups fall back to the
 * current record when game data has no such level, and the status, progress and price logic all
 * depend on that fallback. Click handlers pass selection, use mode and info display on to the root
 * context's WindowBattleCards and WindowInfoCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using IoC;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace src.Windows.BattleDeckSettings
{
	public class BattleCardItemContext : Context
	{
		/// <summary>
		/// Set through the IoC container; the status methods read the town hall level from it, and
		/// InitPrice reads stored resources from it.
		/// </summary>
		[Inject]
		public IUserProfileManager UserProfileManager { private get; set; }

		[Inject]
		public IGameDataManager GameDataManager { protected get; set; }

		[Inject]
		public IBattleDeckManager BattleDeckManager { protected get; set; }

		/// <summary>
		/// Reads MainMenuController.Instance on every access; OnClickInfo uses it to switch the
		/// menu state.
		/// </summary>
		protected MainMenuController mmController
		{
			get
			{
				return MainMenuController.Instance;
			}
		}

		/// <summary>
		/// Looks up the unit one level above unitData. When GameDataManager returns null (no such
		/// level), it returns unitData itself. GetUnitUpdateStatus relies on this to detect the top
		/// level. Because of it, progress and price at the top level show the current record's own
		/// research values.
		/// </summary>
		protected UnitData nextLevelUnitData
		{
			get
			{
				UnitData nextLevelUnitData = GameDataManager.GetUnit(unitData.TypeID, unitData.Level + 1);
				if (nextLevelUnitData == null)
					nextLevelUnitData = unitData;
				return nextLevelUnitData;
			}
		}

		/// <summary>
		/// Level 1 record of the same unit type, or unitData when level 1 is not found. Its
		/// MinTHLevel and ResearcherLevel gate whether the card is open at all.
		/// </summary>
		protected UnitData firstLevelUnitData
		{
			get
			{
				UnitData nextLevelUnitData = GameDataManager.GetUnit(unitData.TypeID, 1);
				if (nextLevelUnitData == null)
					nextLevelUnitData = unitData;
				return nextLevelUnitData;
			}
		}

		/// <summary>
		/// Same next-level lookup and fallback as for units, keyed by spellData.TypeID;
		/// GetSpellUpdateStatus reads a returned spellData as "no higher level".
		/// </summary>
		protected SpellData nextLevelSpellData
		{
			get
			{
				SpellData nextLevelSpellData = GameDataManager.GetSpell(spellData.TypeID, spellData.Level + 1);
				if (nextLevelSpellData == null)
					nextLevelSpellData = spellData;
				return nextLevelSpellData;
			}
		}

		protected SpellData firstLevelSpellData
		{
			get
			{
				SpellData nextLevelSpellData = GameDataManager.GetSpell(spellData.TypeID, 1);
				if (nextLevelSpellData == null)
					nextLevelSpellData = spellData;
				return nextLevelSpellData;
			}
		}

		/// <summary>
		/// Next weapon level, falling back to weaponData itself at the top level; Init(WeaponData)
		/// reads its ResearchCardCount before the status is computed.
		/// </summary>
		protected WeaponData nextLevelWeaponData
		{
			get
			{
				WeaponData nextLevelWeaponData = GameDataManager.GetWeapon(weaponData.TypeID, weaponData.Level + 1);
				if (nextLevelWeaponData == null)
					nextLevelWeaponData = weaponData;
				return nextLevelWeaponData;
			}
		}

		protected WeaponData firstLevelWeaponData
		{
			get
			{
				WeaponData nextLevelWeaponData = GameDataManager.GetWeapon(weaponData.TypeID, 1);
				if (nextLevelWeaponData == null)
					nextLevelWeaponData = weaponData;
				return nextLevelWeaponData;
			}
		}

		/// <summary>
		/// Walks up from the current weapon level while the level above exists and returns the
		/// highest record found. Example: current level 3, levels 4 and 5 exist, 6 is missing, so
		/// the loop runs twice and returns level 5. If no higher level exists, it returns the
		/// current-level lookup.
		/// </summary>
		public WeaponData lastLvlWeaponData
		{
			get
			{
				int lastLevel = weaponData.Level;
				WeaponData lastWeaponData = GameDataManager.GetWeapon(weaponData.TypeID, weaponData.Level);
				while (GameDataManager.GetWeapon(weaponData.TypeID, lastLevel + 1) != null)
				{
					lastLevel++;
					lastWeaponData = GameDataManager.GetWeapon(weaponData.TypeID, lastLevel);
				};
				return lastWeaponData;
			}
		}

		/// <summary>
		/// Islands are looked up by level only, with no TypeID, so the next island is
		/// GetIsland(islandData.Level + 1), falling back to islandData.
		/// </summary>
		protected IslandData nextLevelIslandData
		{
			get
			{
				IslandData nextLevelIslandData = GameDataManager.GetIsland(islandData.Level + 1);
				if (nextLevelIslandData == null)
					nextLevelIslandData = islandData;
				return nextLevelIslandData;
			}
		}

		protected IslandData firstLevelIslandData
		{
			get
			{
				IslandData nextLevelIslandData = GameDataManager.GetIsland(1);
				if (nextLevelIslandData == null)
					nextLevelIslandData = islandData;
				return nextLevelIslandData;
			}
		}

		/// <summary>
		/// Most values from here on pair a read-only EZData Property, which the UI binds to, with a
		/// plain accessor that reads and writes through GetValue and SetValue.
		/// </summary>
		private readonly Property<bool> _privateMaxGroupStatusUseProperty = new Property<bool>();
		public Property<bool> MaxGroupStatusUseProperty {
			get {
				return _privateMaxGroupStatusUseProperty;
			}
		}
		public bool MaxGroupStatusUse {
			get { return MaxGroupStatusUseProperty.GetValue(); }
			set { MaxGroupStatusUseProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateStatusUseProperty = new Property<bool>();
		public Property<bool> StatusUseProperty {
			get {
				return _privateStatusUseProperty;
			}
		}
		public bool StatusUse {
			get { return StatusUseProperty.GetValue(); }
			set { StatusUseProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsMaxLvlProperty = new Property<bool>();
		public Property<bool> IsMaxLvlProperty {
			get {
				return _privateIsMaxLvlProperty;
			}
		}
		public bool IsMaxLvl {
			get { return IsMaxLvlProperty.GetValue(); }
			set { IsMaxLvlProperty.SetValue(value); }
		}
		private readonly Property<string> _privateIconProperty = new Property<string>();
		public Property<string> IconProperty {
			get {
				return _privateIconProperty;
			}
		}
		public string Icon {
			get { return IconProperty.GetValue(); }
			set { IconProperty.SetValue(value); }
		}
		private readonly Property<string> _privateIconSmallProperty = new Property<string>();
		public Property<string> IconSmallProperty {
			get {
				return _privateIconSmallProperty;
			}
		}
		public string IconSmall {
			get { return IconSmallProperty.GetValue(); }
			set { IconSmallProperty.SetValue(value); }
		}
		private readonly Property<string> _privateIconBgProperty = new Property<string>();
		public Property<string> IconBgProperty {
			get {
				return _privateIconBgProperty;
			}
		}
		public string IconBg {
			get { return IconBgProperty.GetValue(); }
			set { IconBgProperty.SetValue(value); }
		}
		private readonly Property<Color> _privateIconColorProperty = new Property<Color>();
		public Property<Color> IconColorProperty {
			get {
				return _privateIconColorProperty;
			}
		}
		public Color IconColor {
			get { return IconColorProperty.GetValue(); }
			set { IconColorProperty.SetValue(value); }
		}
		private readonly Property<Color> _privateBgColorProperty = new Property<Color>();
		public Property<Color> BgColorProperty {
			get {
				return _privateBgColorProperty;
			}
		}
		public Color BgColor {
			get { return BgColorProperty.GetValue(); }
			set { BgColorProperty.SetValue(value); }
		}
		private readonly Property<Color> _privateBtnUseColorProperty = new Property<Color>();
		public Property<Color> BtnUseColorProperty {
			get {
				return _privateBtnUseColorProperty;
			}
		}
		public Color BtnUseColor {
			get { return BtnUseColorProperty.GetValue(); }
			set { BtnUseColorProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();
		public Property<bool> IsEmptyProperty {
			get {
				return _privateIsEmptyProperty;
			}
		}
		public bool IsEmpty {
			get { return IsEmptyProperty.GetValue(); }
			set { IsEmptyProperty.SetValue(value); }
		}
		private readonly Property<float> _privateManaProperty = new Property<float>();
		public Property<float> ManaProperty {
			get {
				return _privateManaProperty;
			}
		}
		public float Mana {
			get { return ManaProperty.GetValue(); }
			set { ManaProperty.SetValue(value); }
		}
		private readonly Property<string> _privateCardCountProperty = new Property<string>();
		public Property<string> CardCountProperty {
			get {
				return _privateCardCountProperty;
			}
		}
		public string CardCount {
			get { return CardCountProperty.GetValue(); }
			set { CardCountProperty.SetValue(value); }
		}
		private readonly Property<float> _privateCardPcntProperty = new Property<float>();
		public Property<float> CardPcntProperty {
			get {
				return _privateCardPcntProperty;
			}
		}
		public float CardPcnt {
			get { return CardPcntProperty.GetValue(); }
			set { CardPcntProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateShowCardPcntProperty = new Property<bool>();
		public Property<bool> ShowCardPcntProperty {
			get {
				return _privateShowCardPcntProperty;
			}
		}
		public bool ShowCardPcnt {
			get { return ShowCardPcntProperty.GetValue(); }
			set { ShowCardPcntProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsEnoughCardProperty = new Property<bool>();
		public Property<bool> IsEnoughCardProperty {
			get {
				return _privateIsEnoughCardProperty;
			}
		}
		public bool IsEnoughCard {
			get { return IsEnoughCardProperty.GetValue(); }
			set { IsEnoughCardProperty.SetValue(value); }
		}
		private readonly Property<int> _privateStatusProperty = new Property<int>();
		public Property<int> StatusProperty {
			get {
				return _privateStatusProperty;
			}
		}
		public int Status {
			get { return StatusProperty.GetValue(); }
			set { StatusProperty.SetValue(value); }
		}
		private readonly Property<int> _privateLevelProperty = new Property<int>();
		public Property<int> LevelProperty {
			get {
				return _privateLevelProperty;
			}
		}
		public int Level {
			get { return LevelProperty.GetValue(); }
			set { LevelProperty.SetValue(value); }
		}
		private readonly Property<string> _privateLevelStrProperty = new Property<string>();
		public Property<string> LevelStrProperty {
			get {
				return _privateLevelStrProperty;
			}
		}
		public string LevelStr {
			get { return LevelStrProperty.GetValue(); }
			set { LevelStrProperty.SetValue(value); }
		}
		private readonly Property<Color> _privateLevelStrColorProperty = new Property<Color>();
		public Property<Color> LevelStrColorProperty {
			get {
				return _privateLevelStrColorProperty;
			}
		}
		public Color LevelStrColor {
			get { return LevelStrColorProperty.GetValue(); }
			set { LevelStrColorProperty.SetValue(value); }
		}
		private readonly Property<string> _privateBgLevelProperty = new Property<string>();
		public Property<string> BgLevelProperty {
			get {
				return _privateBgLevelProperty;
			}
		}
		public string BgLevel {
			get { return BgLevelProperty.GetValue(); }
			set { BgLevelProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsValidForUpdateProperty = new Property<bool>();
		public Property<bool> IsValidForUpdateProperty {
			get {
				return _privateIsValidForUpdateProperty;
			}
		}
		public bool IsValidForUpdate {
			get { return IsValidForUpdateProperty.GetValue(); }
			set { IsValidForUpdateProperty.SetValue(value); }
		}
		private readonly Property<string> _privateNotAvailibleProperty = new Property<string>();
		public Property<string> NotAvailibleProperty {
			get {
				return _privateNotAvailibleProperty;
			}
		}
		public string NotAvailible {
			get { return NotAvailibleProperty.GetValue(); }
			set { NotAvailibleProperty.SetValue(value); }
		}
		private readonly Property<string> _privateNameProperty = new Property<string>();
		public Property<string> NameProperty {
			get {
				return _privateNameProperty;
			}
		}
		public string Name {
			get { return NameProperty.GetValue(); }
			set { NameProperty.SetValue(value); }
		}
		private readonly Property<Color> _privateNotAvailibleColorProperty = new Property<Color>();
		public Property<Color> NotAvailibleColorProperty {
			get {
				return _privateNotAvailibleColorProperty;
			}
		}
		public Color NotAvailibleColor {
			get { return NotAvailibleColorProperty.GetValue(); }
			set { NotAvailibleColorProperty.SetValue(value); }
		}
		private readonly Property<Color> _privateStatusColorProperty = new Property<Color>();
		public Property<Color> StatusColorProperty {
			get {
				return _privateStatusColorProperty;
			}
		}
		public Color StatusColor {
			get { return StatusColorProperty.GetValue(); }
			set { StatusColorProperty.SetValue(value); }
		}
		private readonly Collection<PriceContext> _privateUpgradePriceCol = new Collection<PriceContext>(false);
		public Collection<PriceContext> UpgradePriceCol {
			get {
				return _privateUpgradePriceCol;
			}
		}
		protected readonly Property<string> _privatePriceValProperty = new Property<string>();
		public Property<string> PriceValProperty {
			get {
				return _privatePriceValProperty;
			}
		}
		public string PriceVal {
			get { return PriceValProperty.GetValue(); }
			set { PriceValProperty.SetValue(value); }
		}
		private readonly Property<string> _privatePriceIconProperty = new Property<string>();
		public Property<string> PriceIconProperty {
			get {
				return _privatePriceIconProperty;
			}
		}
		public string PriceIcon {
			get { return PriceIconProperty.GetValue(); }
			set { PriceIconProperty.SetValue(value); }
		}
		private readonly Property<Color> _privatePriceColorProperty = new Property<Color>();
		public Property<Color> PriceColorProperty {
			get {
				return _privatePriceColorProperty;
			}
		}
		public Color PriceColor {
			get { return PriceColorProperty.GetValue(); }
			set { PriceColorProperty.SetValue(value); }
		}
		private readonly Property<string> _privateBarrakSpaseProperty = new Property<string>();
		public Property<string> BarrakSpaseProperty {
			get {
				return _privateBarrakSpaseProperty;
			}
		}
		public string BarrakSpase {
			get { return BarrakSpaseProperty.GetValue(); }
			set { BarrakSpaseProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateEnoughCardProperty = new Property<bool>();
		public Property<bool> EnoughCardProperty {
			get {
				return _privateEnoughCardProperty;
			}
		}
		public bool EnoughCard {
			get { return EnoughCardProperty.GetValue(); }
			set { EnoughCardProperty.SetValue(value); }
		}
		private readonly Property<int> _privateRareCardProperty = new Property<int>();
		public Property<int> RareCardProperty {
			get {
				return _privateRareCardProperty;
			}
		}
		public int RareCard {
			get { return RareCardProperty.GetValue(); }
			set { RareCardProperty.SetValue(value); }
		}
		private readonly Property<string> _privateBgRareCardProperty = new Property<string>();
		public Property<string> BgRareCardProperty {
			get {
				return _privateBgRareCardProperty;
			}
		}
		public string BgRareCard {
			get { return BgRareCardProperty.GetValue(); }
			set { BgRareCardProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
		public Property<bool> IsSelectedProperty {
			get {
				return _privateIsSelectedProperty;
			}
		}
		public bool IsSelected {
			get { return IsSelectedProperty.GetValue(); }
			set { IsSelectedProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsInfoCardProperty = new Property<bool>();
		public Property<bool> IsInfoCardProperty {
			get {
				return _privateIsInfoCardProperty;
			}
		}
		public bool IsInfoCard {
			get { return IsInfoCardProperty.GetValue(); }
			set { IsInfoCardProperty.SetValue(value); }
		}
		private readonly Property<int> _privateTypeProperty = new Property<int>();
		public Property<int> TypeProperty {
			get {
				return _privateTypeProperty;
			}
		}
		public int Type {
			get { return TypeProperty.GetValue(); }
			set { TypeProperty.SetValue(value); }
		}
		private readonly Property<int> _privateCountProperty = new Property<int>();
		public Property<int> CountProperty {
			get {
				return _privateCountProperty;
			}
		}
		public int Count {
			get { return CountProperty.GetValue(); }
			set { CountProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateIsDarkProperty = new Property<bool>();
		public Property<bool> IsDarkProperty {
			get {
				return _privateIsDarkProperty;
			}
		}
		public bool IsDark {
			get { return IsDarkProperty.GetValue(); }
			set { IsDarkProperty.SetValue(value); }
		}
		private readonly Property<bool> _privateRestartUpgradeAnimationProperty = new Property<bool>();
		public Property<bool> RestartUpgradeAnimationProperty {
			get {
				return _privateRestartUpgradeAnimationProperty;
			}
		}
		public bool RestartUpgradeAnimation {
			get { return RestartUpgradeAnimationProperty.GetValue(); }
			set { RestartUpgradeAnimationProperty.SetValue(value); }
		}
		/// <summary>
		/// Only the record that matches Type is assigned by the typed Init that was called; the
		/// switch statements on Type read only that one.
		/// </summary>
		public UnitData unitData;

		public SpellData spellData;

		public WeaponData weaponData;

		public IslandData islandData;

		/// <summary>
		/// Copied from the record's TypeID by every typed Init.
		/// </summary>
		public int id;
		public int SortId;
		/// <summary>
		/// Fills a spell card. EnoughCard must be set before GetSpellUpdateStatus, because that
		/// method reads it to choose status 4. Status must be set before the StatusUse line and
		/// before Init(bool), whose price, icon and color steps read it.
		/// </summary>
		public void Init(SpellData data, bool isInfocard = false) {
			spellData = data;
			id = spellData.TypeID;
			Type = 1;
			EnoughCard = BattleDeckManager.GetSpellCardCount(data.TypeID) >= nextLevelSpellData.ResearchCardCount;
			Status = GetSpellUpdateStatus();
			// A card can be put to use only when it is not already in the deck and its status is
			// neither 1 nor 2; Init(bool) later forces this to true for info cards.
			StatusUse = !BattleDeckManager.IsInDeck(spellData.TypeID, 1) && Status != 2 && Status != 1;
			// Status 5 means no higher level exists, so only the raw card count is shown and the
			// bar is full.
			if(Status == 5) {
				CardCount = BattleDeckManager.GetSpellCardCount(nextLevelSpellData.TypeID).ToString();
				CardPcnt = 1;
			} else {
				CardCount = BattleDeckManager.GetSpellCardCount(nextLevelSpellData.TypeID) + "/" + nextLevelSpellData.ResearchCardCount;
				// The integer quotient picks the cap. With 12 cards against 5 required, 12 / 5 = 2
				// > 1, so the value is 1. With 3 against 5, 3 / 5 = 0, so the float ratio 0.6 is
				// used. A ResearchCardCount of 0 makes the integer division throw.
				CardPcnt = BattleDeckManager.GetSpellCardCount(nextLevelSpellData.TypeID) / nextLevelSpellData.ResearchCardCount > 1 ? 1 : (float)BattleDeckManager.GetSpellCardCount(nextLevelSpellData.TypeID) / (float)nextLevelSpellData.ResearchCardCount;
			}
			// At status 5 CardPcnt was set to 1, so IsEnoughCard is true there too.
			IsEnoughCard = CardPcnt >= 1;
			// The progress bar is shown only when the player holds at least one card of this type.
			ShowCardPcnt = BattleDeckManager.GetSpellCardCount(firstLevelSpellData.TypeID) > 0;
			LevelStr = Localization.Get("LevelLbl", true) + " " + data.Level.ToString();
			Level = data.Level;
			RareCard = data.RareCard;
			BgRareCard = GetSpriteBgRareCard(data.RareCard);
			BgLevel = GetBgLevel(data.RareCard);
			Init(isInfocard);
		}

		/// <summary>
		/// Shared second stage, run at the end of every typed Init. It expects Type, Status,
		/// RareCard and the matching data record to be set already, because InitPrice, InitIcon,
		/// the switches below and AddByStatus all read them. For an info card, StatusUse is forced
		/// on whatever the status.
		/// </summary>
		public virtual void Init(bool isInfocard) {
			IsEmpty = false;
			IsInfoCard = isInfocard;
			if(IsInfoCard) {
				StatusUse = true;
			}
			InitPrice();
			InitIcon();
	
			// Unit mana is GetManaCost(1), while spells use StartManaCost and weapons and islands
			// use ManaCost. A Type outside 0–3 leaves Name and Mana unchanged.
			switch(Type) {
			case 0:
				Name = Localization.Localize(unitData.NameKey);
				Mana = unitData.GetManaCost(1);
				break;
			case 1:
				Name = Localization.Localize(spellData.NameKey);
				Mana = spellData.StartManaCost;
				break;
			case 2:
				Name = Localization.Localize(weaponData.NameKey);
				Mana = weaponData.ManaCost;
				break;
			case 3:
				Name = Localization.Localize(islandData.NameKey);
				Mana = islandData.ManaCost;
				break;
			}
	
			// Colors are reset to white first, so that AddByStatus can darken them for statuses 2
			// and 6 on a reused context.
			BgColor = Color.white;
			IconColor = Color.white;
			LevelStrColor = GetLevelStrColor(RareCard);
			StatusColor = Status == 1 ? GUIConfig.RED_2_COLOR : Color.white;
			AddByStatus(Status);
		}

		/// <summary>
		/// Maps rarity 1, 2 and 3 to the rare, epic and legendary card background sprite names; any
		/// other value, including 0 or a negative one, gets the common sprite.
		/// </summary>
		public static string GetSpriteBgRareCard(int rareCard) {
			switch(rareCard) {
			case 1:
				return "CardLayer5Rare";
			case 2:
				return "CardLayer5Epic";
			case 3:
				return "CardLayer5Legendary";
			default:
				return "CardLayer5Common";
			}
		}

		/// <summary>
		/// Same rarity mapping as GetSpriteBgRareCard, for the level background sprite names.
		/// </summary>
		public static string GetBgLevel(int rareCard) {
			switch(rareCard) {
			case 1:
				return "CardLayer3Rare";
			case 2:
				return "CardLayer3Epic";
			case 3:
				return "CardLayer3Legendary";
			default:
				return "CardLayer3Common";
			}
		}

		/// <summary>
		/// Colour of the level label per rarity, as RGB on the 0–1 scale. For example, rarity 1
		/// gives (82/255, 220/255, 1) ≈ (0.32, 0.86, 1.0). Unknown rarities get white.
		/// </summary>
		public static Color GetLevelStrColor(int rareCard) {
			switch(rareCard) {
			case 1:
				return new Color(82f / 255f, 220f / 255f, 1f);
			case 2:
				return new Color(220f / 255f, 153f / 255f, 1f);
			case 3:
				return new Color(1f, 182f / 255f, 87f / 255f);
			default:
				return Color.white;
			}
		}

		/// <summary>
		/// Fills a unit card. Count takes the unit's MaxGroupsCount, while weapons and islands set
		/// 0. The card count is read once into cardCnt for EnoughCard, and read again from
		/// BattleDeckManager for the progress text.
		/// </summary>
		public void Init(UnitData data, bool isInfocard = false) {
			unitData = data;
			id = unitData.TypeID;
			Type = 0;
			Count = unitData.MaxGroupsCount;
			int blockId = data.TypeID;

			int cardCnt = BattleDeckManager.GetUnitCardCount(blockId);
			int nextCardCnt = nextLevelUnitData.ResearchCardCount;
			EnoughCard = cardCnt >= nextCardCnt;
			Status = GetUnitUpdateStatus();
			StatusUse = !BattleDeckManager.IsInDeck(unitData.TypeID, 0) && Status != 2 && Status != 1;

			// Same progress rules as the spell overload: status 5 shows only the count with a full
			// bar; otherwise it shows "have/required" with a ratio capped as above.
			if(Status == 5) {
				CardCount = BattleDeckManager.GetUnitCardCount(nextLevelUnitData.TypeID).ToString();
				CardPcnt = 1;
			} else {
				CardCount = BattleDeckManager.GetUnitCardCount(nextLevelUnitData.TypeID) + "/" + nextLevelUnitData.ResearchCardCount;
				CardPcnt = BattleDeckManager.GetUnitCardCount(nextLevelUnitData.TypeID) / nextLevelUnitData.ResearchCardCount > 1 ? 1 : (float)BattleDeckManager.GetUnitCardCount(nextLevelUnitData.TypeID) / (float)nextLevelUnitData.ResearchCardCount;
			}

			IsEnoughCard = CardPcnt >= 1;
			ShowCardPcnt = BattleDeckManager.GetUnitCardCount(firstLevelUnitData.TypeID) > 0;
			LevelStr = Localization.Get("LevelLbl", true) + " " + data.Level.ToString();
			Level = data.Level;
			RareCard = data.RareCard;
			BgRareCard = GetSpriteBgRareCard(data.RareCard);
			BgLevel = GetBgLevel(data.RareCard);
			Init(isInfocard);
		}

		/// <summary>
		/// Fills a weapon card with the same sequence as the spell overload. EnoughCard first, then
		/// status, StatusUse and progress, then the rarity visuals, then Init(bool).
		/// </summary>
		public void Init(WeaponData data, bool isInfocard = false) {
			weaponData = data;
			id = weaponData.TypeID;
			Type = 2;
			Count = 0;
			EnoughCard = BattleDeckManager.GetWeaponCardCount(data.TypeID) >= nextLevelWeaponData.ResearchCardCount;

			Status = GetWeaponUpdateStatus();
			StatusUse = !BattleDeckManager.IsInDeck(weaponData.TypeID, 2) && Status != 2 && Status != 1;

			if(Status == 5) {
				CardCount = BattleDeckManager.GetWeaponCardCount(nextLevelWeaponData.TypeID).ToString();
				CardPcnt = 1;
			} else {
				CardCount = BattleDeckManager.GetWeaponCardCount(nextLevelWeaponData.TypeID) + "/" + nextLevelWeaponData.ResearchCardCount;
				CardPcnt = BattleDeckManager.GetWeaponCardCount(nextLevelWeaponData.TypeID) / nextLevelWeaponData.ResearchCardCount > 1 ? 1 : (float)BattleDeckManager.GetWeaponCardCount(nextLevelWeaponData.TypeID) / (float)nextLevelWeaponData.ResearchCardCount;
			}
			IsEnoughCard = CardPcnt >= 1;
			ShowCardPcnt = BattleDeckManager.GetWeaponCardCount(firstLevelWeaponData.TypeID) > 0;
			LevelStr = Localization.Get("LevelLbl", true) + " " + weaponData.Level.ToString();
			Level = weaponData.Level;
			RareCard = weaponData.RareCard;
			BgRareCard = GetSpriteBgRareCard(weaponData.RareCard);
			BgLevel = GetBgLevel(weaponData.RareCard);
			Init(isInfocard);
		}

		/// <summary>
		/// Fills an island card. Islands have a single shared card count with no type id, so every
		/// count read below calls GetIslandCardCount() without arguments.
		/// </summary>
		public void Init(IslandData data, bool isInfocard = false) {
			islandData = data;
			id = islandData.TypeID;
			Type = 3;
			Count = 0;
			EnoughCard = BattleDeckManager.GetIslandCardCount() >= nextLevelIslandData.ResearchCardCount;

			Status = GetIslandUpdateStatus();
			StatusUse = !BattleDeckManager.IsInDeck(islandData.TypeID, 2) && Status != 2 && Status != 1;

			if(Status == 5) {
				CardCount = BattleDeckManager.GetIslandCardCount().ToString();
				CardPcnt = 1;
			} else {
				CardCount = BattleDeckManager.GetIslandCardCount() + "/" + nextLevelIslandData.ResearchCardCount;
				CardPcnt = BattleDeckManager.GetIslandCardCount() / nextLevelIslandData.ResearchCardCount > 1 ? 1 : (float)BattleDeckManager.GetIslandCardCount() / (float)nextLevelIslandData.ResearchCardCount;
			}

			IsEnoughCard = CardPcnt >= 1;
			ShowCardPcnt = BattleDeckManager.GetIslandCardCount() > 0;
			LevelStr = Localization.Get("LevelLbl", true) + " " + islandData.Level.ToString();
			Level = islandData.Level;
			RareCard = islandData.RareCard;
			BgRareCard = GetSpriteBgRareCard(islandData.RareCard);
			BgLevel = GetBgLevel(islandData.RareCard);
			Init(isInfocard);
		}

		/// <summary>
		/// Picks the icon sprites by Type. A unit whose status is 1 shows the fixed AskSignIconGrey
		/// sprite instead of its own icon with the "_normal" suffix.
		/// </summary>
		protected void InitIcon() {
			switch(Type) {
				case 0:
					Icon = Status != 1 ? unitData.Icon + "_normal" : "AskSignIconGrey";
					break;
				case 1:
					Icon = spellData.Icon;
					break;
				case 2:
					// The weapon's large icon comes from the building that GameDataManager matches
					// to this weapon type and the player's weapon level map. The weapon's own Icon
					// becomes IconSmall, and its background is derived from that small icon.
					BuildingData b = GameDataManager.GetBuildingDataForWeapon(weaponData.TypeID, UserProfileManager.GetWeaponLevelMap());
					Icon = b.Icon;
					IconSmall = weaponData.Icon;
					IconBg = weaponData.GetBgSmallIcon(IconSmall);
					break;
				case 3:
					Icon = islandData.Icon;
					break;
			}
		}
	
		/// <summary>
		/// Applies status visuals after Init(bool) has reset the colors. StatusColor reads the
		/// Status property, while the other checks read the status argument; Init passes Status, so
		/// they agree there. Status 2 blacks out the icon and background and shows the "NotFound"
		/// text. Status 1 shows the required town hall level, and status 6 shows the required
		/// researcher level. Because it is virtual, derived cards can change these visuals.
		/// </summary>
		public virtual void AddByStatus(int status) {
			StatusColor = Status == 1 ? GUIConfig.RED_2_COLOR : Color.white;
			if(status == 2) {
				IconColor = Color.black;
			}
			// The use button is drawn white only when StatusUse is true, so info cards, which
			// force StatusUse on, always get a white button.
			BtnUseColor = StatusUse ? Color.white : Color.black;
			// The message uses the first level's MinTHLevel, the same threshold that
			// GetUnitUpdateStatus and its siblings compare for status 1; it fills placeholder {0}
			// of the "OpenOnBuildingLvl" text.
			if(status == 1) {
				int level;
				switch(Type) {
				case 0:
					level = firstLevelUnitData.MinTHLevel;
					break;
				case 1:
					level = firstLevelSpellData.MinTHLevel;
					break;
				case 2:
					level = firstLevelWeaponData.MinTHLevel;
					break;
				case 3:
					level = firstLevelIslandData.MinTHLevel;
					break;
				default:
					level = 0;
					break;
				}
				NotAvailible = string.Format(Localization.Get("OpenOnBuildingLvl", true), level);
			}
			// Weapons and islands share the armory message key. A Type outside 0–3 leaves the key
			// empty and the level 0.
			if(status == 6) {
				string localizationKey = string.Empty;
				int resLevel;
				switch(Type) {
				case 0:
					localizationKey = "CardItemsBarrackBlock";
					resLevel = firstLevelUnitData.ResearcherLevel;
					break;
				case 1:
					localizationKey = "CardItemsAlchimestBlock";
					resLevel = firstLevelSpellData.ResearcherLevel;
					break;
				case 2:
					localizationKey = "CardItemsArmoryBlock";
					resLevel = firstLevelWeaponData.ResearcherLevel;
					break;
				case 3:
					localizationKey = "CardItemsArmoryBlock";
					resLevel = firstLevelIslandData.ResearcherLevel;
					break;
				default:
					resLevel = 0;
					break;
				}
				NotAvailible = string.Format(Localization.Get(localizationKey, true), resLevel);
			}
			// The first half holds only for status 2, so the background goes black for statuses 2
			// and 6.
			if(((status > 1) && (status < 3)) || (status == 6)) {
				BgColor = Color.black;
			}
			if(status == 2) {
				NotAvailible = Localization.Get("NotFound", true);
			}
		}
	
		/// <summary>
		/// PriceVal shows the amount of the first entry in the next-level ResearchCost map. At the
		/// top level the fallback makes this the current level's cost. Type must be 0–3, or First()
		/// runs on null and throws. An empty cost map also makes First() throw.
		/// </summary>
		private void InitPrice() {
			ResourceMap upgradePrice = null;
			switch(Type) {
			case 0:
				upgradePrice = ResourceMap.StringToResourceMap(nextLevelUnitData.ResearchCost);
				break;
			case 1:
				upgradePrice = ResourceMap.StringToResourceMap(nextLevelSpellData.ResearchCost);
				break;
			case 2:
				upgradePrice = ResourceMap.StringToResourceMap(nextLevelWeaponData.ResearchCost);
				break;
			case 3:
				upgradePrice = ResourceMap.StringToResourceMap(nextLevelIslandData.ResearchCost);
				break;
			}
			// Only the first resource pair is shown in PriceVal; the whole map is still used for
			// the affordability check below.
			KeyValuePair<ResourceType, int> price = upgradePrice.First();
			PriceVal = price.Value.ToString();
			switch(Type) {
			case 0:
				// Upgrade is offered only at status 0, and only when the stored resources compare
				// >= the whole parsed next-level cost using ResourceMap's operator.
				IsValidForUpdate = Status == 0 && UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(nextLevelUnitData.ResearchCost);
				break;
			case 1:
				IsValidForUpdate = Status == 0 && UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(nextLevelSpellData.ResearchCost);
				break;
			case 2:
				IsValidForUpdate = Status == 0 && UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(nextLevelWeaponData.ResearchCost);
				break;
			case 3:
				IsValidForUpdate = Status == 0 && UserProfileManager.GetStored() >= ResourceMap.StringToResourceMap(nextLevelIslandData.ResearchCost);
				break;
			}
		}

		/// <summary>
		/// Checks run in a fixed order, so the first match wins. 5: no next level. 1: town hall
		/// below the first level's MinTHLevel. 2: no cards and still level 1. 3: town hall below
		/// the next level's MinTHLevel. 4: EnoughCard is false. 0: upgradable. For example, a
		/// level-1 unit with no cards but an allowed town hall gets 2, while the same unit with a
		/// town hall that is too low gets 1. EnoughCard must already be set.
		/// </summary>
		public int GetUnitUpdateStatus() {
			bool isEmpty = BattleDeckManager.GetUnitCardCount(unitData.TypeID) == 0 && unitData.Level == 1;
			// True when nextLevelUnitData handed back unitData because no higher level exists.
			if(nextLevelUnitData == unitData) {
				return 5;
			}
			if(UserProfileManager.Townhall.GetLevel() < firstLevelUnitData.MinTHLevel) {
				return 1;
			}
			if(isEmpty) {
				return 2;
			}
			if(UserProfileManager.Townhall.GetLevel() < nextLevelUnitData.MinTHLevel) {
				return 3;
			}
			if(!EnoughCard) {
				return 4;
			}
	
			return 0;
		}

		/// <summary>
		/// Same ordered checks as GetUnitUpdateStatus, applied to spell data and spell card counts.
		/// </summary>
		public int GetSpellUpdateStatus() {
			bool isEmpty = BattleDeckManager.GetSpellCardCount(spellData.TypeID) == 0 && spellData.Level == 1;
			if(nextLevelSpellData == spellData) {
				return 5;
			}
			if(UserProfileManager.Townhall.GetLevel() < firstLevelSpellData.MinTHLevel) {
				return 1;
			}
			if(isEmpty) {
				return 2;
			}
			if(UserProfileManager.Townhall.GetLevel() < nextLevelSpellData.MinTHLevel) {
				return 3;
			}
			if(!EnoughCard) {
				return 4;
			}
	
			return 0;
		}

		/// <summary>
		/// Same ordered checks as GetUnitUpdateStatus, applied to weapon data and weapon card
		/// counts.
		/// </summary>
		public int GetWeaponUpdateStatus() {
			bool isEmpty = BattleDeckManager.GetWeaponCardCount(weaponData.TypeID) == 0 && weaponData.Level == 1;
			if(nextLevelWeaponData == weaponData) {
				return 5;
			}
			if(UserProfileManager.Townhall.GetLevel() < firstLevelWeaponData.MinTHLevel) {
				return 1;
			}
			if(isEmpty) {
				return 2;
			}
			if(UserProfileManager.Townhall.GetLevel() < nextLevelWeaponData.MinTHLevel) {
				return 3;
			}
			if(!EnoughCard) {
				return 4;
			}
	
			return 0;
		}

		/// <summary>
		/// Same ordered checks, using the shared island card count and level-only island lookups.
		/// </summary>
		public int GetIslandUpdateStatus() {
			bool isEmpty = BattleDeckManager.GetIslandCardCount() == 0 && islandData.Level == 1;
			if(nextLevelIslandData == islandData) {
				return 5;
			}
			if(UserProfileManager.Townhall.GetLevel() < firstLevelIslandData.MinTHLevel) {
				return 1;
			}
			if(isEmpty) {
				return 2;
			}
			if(UserProfileManager.Townhall.GetLevel() < nextLevelIslandData.MinTHLevel) {
				return 3;
			}
			if(!EnoughCard) {
				return 4;
			}
	
			return 0;
		}

		/// <summary>
		/// For a deck card, any running use mode is stopped first. Then the click toggles
		/// selection: an already selected card clears every selection, and any other card becomes
		/// the selected one. Info cards ignore the click.
		/// </summary>
		public virtual void OnClick() {
			if(IsInfoCard == false) {
				this.GetRootContext().WindowBattleCards.StopUseMode();
				if(IsSelected) {
					this.GetRootContext().WindowBattleCards.UnselectAll();
				} else {
					MakeSelected();
				}
			}
		}

		/// <summary>
		/// Virtual so that derived cards can change how selection reaches WindowBattleCards.
		/// </summary>
		public virtual void MakeSelected() {
			this.GetRootContext().WindowBattleCards.SelectItem(this);
		}
	
		/// <summary>
		/// Switches the main menu to the info card window and hands it this card's record and
		/// Status. It then restarts the battle cards' upgrade animation.
		/// </summary>
		public void OnClickInfo() {
			mmController.ChangeState(MainMenuState.WindowInfoCard, true, false);
			switch(Type) {
			case 0:
				this.GetRootContext().WindowInfoCard.Init(unitData, Status);
				break;
			case 1:
				this.GetRootContext().WindowInfoCard.Init(spellData, Status);
				break;
			case 2:
				this.GetRootContext().WindowInfoCard.Init(weaponData, Status);
				break;
			case 3:
				this.GetRootContext().WindowInfoCard.Init(islandData, Status);
				break;
			}
			this.GetRootContext().WindowBattleCards.RestartUpgradeAnimation();
			// Only the first item of the info window's CardItems is checked. The item is changed
			// only when it is offered for upgrade.
			BattleCardItemContext context = this.GetRootContext().WindowInfoCard.CardItems.GetItem(0);
			if(context != null && context.IsValidForUpdate) {
				// Setting false before true makes the bound value change even when it was already
				// true, so anything bound to the change runs again.
				context.RestartUpgradeAnimation = false;
				context.RestartUpgradeAnimation = true;
			}
		}
	
		/// <summary>
		/// Info cards do nothing here. Any other card is selected first. Statuses 1 and 2 stop
		/// after selection, so a card that is locked by town hall level or has no cards never
		/// enters use mode.
		/// </summary>
		public virtual void OnClickAdd() {
			if(IsInfoCard) {
				return;
			}
			MakeSelected();
			if((Status == 1) || (Status == 2)) {
				return;
			}
			this.GetRootContext().WindowBattleCards.StarUseMode(this);
		}
	}
}
