/*
 * Represents one unit type in the donation popup and performs one donation per SendUnit call. Two
 * static counters set by PopUpSendTroopsContext.Init are shared by every instance: the sends left
 * to this player and the barracks space left on the request. SendUnit updates this item's counts
 * and lowers both counters. It then greys out each sibling that no longer fits, sends the request,
 * and closes the popup when no sends remain.
 */
using EZData;
using generated.com.albevex.orbix.clan.messages;
using IoC;
using ru.albevex.orbix.network;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model.buildings;
using UnityEngine;
using Color = UnityEngine.Color;
using  Albevex.Serialization;

public class PopUpUnitContext : Context
{
    public int unitType;
    public int memberId;
    public PopUpSendTroopsContext parentPopUp;
    /// <summary>
    /// Static, so one donation changes the limits seen by every item; Init must run before
    /// SendUnit.
    /// </summary>
    public static int unitsSendAllow;
    public static int unitsReceivedAllow;
    /// <summary>
    /// Once this is true, nothing here sets it back to false.
    /// </summary>
    public bool limitByRequester;
    [Inject] public IGameDataManager GameDataManager { private get; set; }
    [Inject] public IClanConnection ClanConnection { private get; set; }
    [Inject] public MainConnection MainConnection { private get; set; }
    [Inject] public IUserProfileManager UserProfileManager { private get; set; }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

	public PopUpUnitContext()
	{
	}
	
	#region Icon

	private readonly Property<string> _privateIconProperty = new Property<string>();

	public Property<string> IconProperty
	{
		get
		{
			return this._privateIconProperty;
		}
	}

	public string Icon
	{
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
	}
	#endregion Icon
	
	#region DonateCount

	private readonly Property<int> _privateDonateCountProperty = new Property<int>();

	public Property<int> DonateCountProperty
	{
		get
		{
			return this._privateDonateCountProperty;
		}
	}

	public int DonateCount
	{
        get { return DonateCountProperty.GetValue(); }
        set { DonateCountProperty.SetValue(value); }
	}
	#endregion DonateCount

    #region LeftCount

    private readonly Property<int> _privateLeftCountProperty = new Property<int>();

    public Property<int> LeftCountProperty
    {
        get
        {
            return this._privateLeftCountProperty;
        }
    }

    public int LeftCount
    {
        get { return LeftCountProperty.GetValue(); }
        // Setting LeftCount also recomputes both colors: zero left or a limited item gives black
        // and gray, otherwise white and a fixed custom color.
        set
        {
            LeftCountProperty.SetValue(value);
            Color = value == 0 || limitByRequester ? UnityEngine.Color.black: UnityEngine.Color.white;
            ColorLeftCount = value == 0 || limitByRequester
                ? UnityEngine.Color.gray
                : new UnityEngine.Color(73 / 255f, 150 / 255f, 220 / 255f, 255 / 255f);
        }
    }
    #endregion LeftCount
	
	#region Color

	private readonly Property<UnityEngine.Color> _privateColorProperty = new Property<Color>();

	public Property<UnityEngine.Color> ColorProperty
	{
		get
		{
			return this._privateColorProperty;
		}
	}
	
	public Color Color
	{
        get { return ColorProperty.GetValue(); }
        set { ColorProperty.SetValue(value); }
	}
	#endregion Color
	
	#region ColorLeftCount
	
	private readonly Property<UnityEngine.Color> _privateColorLeftCountProperty = new Property<Color>();
	
	public Property<UnityEngine.Color> ColorLeftCountProperty
	{
		get
		{
			return this._privateColorLeftCountProperty;
		}
	}
	
	public Color ColorLeftCount
	{
        get { return ColorLeftCountProperty.GetValue(); }
        set { ColorLeftCountProperty.SetValue(value); }
	}
	#endregion ColorLeftCount

    #region Methods

    public void SendUnit()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        // The tap sound plays even when the click is refused.
        if (limitByRequester || LeftCount == 0) return;
        // The returned army supplies the layer and sector that go into the request.
        var army = UserProfileManager.RemoveUnitFromArmyCamp(unitType);
        // Decrementing through the setter recolors this item when its count reaches zero.
        LeftCount = LeftCount - 1;
        DonateCount = DonateCount + 1;
        unitsSendAllow--;
        int level = UserProfileManager.GetUnitLevel(unitType);
        UnitData donateUnit = GameDataManager.GetUnit(unitType, level);
        // Space is looked up at the player's unit level. For example, 15 left minus a unit of
        // space 5 leaves 10, and below, any item needing more than 10 becomes limited.
        unitsReceivedAllow = unitsReceivedAllow - donateUnit.BarracksSpace;
        for (int i = 0; i < parentPopUp.Units.Count; i++)
        {
            var unitInList = parentPopUp.Units.GetItem(i);
            int unitLevel = UserProfileManager.GetUnitLevel(unitInList.unitType);
            if (unitsReceivedAllow < GameDataManager.GetUnit(unitInList.unitType, unitLevel).BarracksSpace)
            {
                // Siblings are greyed by setting Color directly rather than through LeftCount, so
                // their counts stay as they were.
                unitInList.Color = UnityEngine.Color.black;
                unitInList.ColorLeftCount = UnityEngine.Color.gray;
                unitInList.limitByRequester = true;
            }
        }
        // The layer value passes through int before being narrowed to byte, and unitType is also
        // narrowed to byte.
        this.MainConnection.SendMessage(new DonateTroopRequest() { memberId = memberId, layer = (byte)(int) army.ParentSector.GetSectorLayerType(), sectorId = army.ParentSector.GetId(), unitTypeId = (byte)unitType});
        parentPopUp.parentMessage.TroopsReceived += donateUnit.BarracksSpace;
        // YouAlreadyDonate is set, and the popup hidden, only when sends reach exactly zero.
        if (unitsSendAllow == 0)
        {
            parentPopUp.parentMessage.YouAlreadyDonate = true;
        }
        if (unitsSendAllow == 0)
        {
            mmController.HidePopUpSendTroops();
        }

    }

    #endregion
}
