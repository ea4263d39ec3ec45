using System;
using System.Text.RegularExpressions;
using EZData;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using UnityEngine;
using Object = System.Object;

public class NameInputBoxContext : Context {

	public NameInputBoxContext() {
	}

	[Inject]
	public ISoundManager SoundManager { private get; set; }

  [Inject]
  public IGameDataManager GameDataManager { private get; set; }

  [Inject]
  public IGameManager GameManager { private get; set; }

  [Inject]
  public ITutorialController TutorialController { private get; set; }

  [Inject]
  public IProfiles Profiles { private get; set; }

  [Inject]
  public IPlatformDependent PlatformDependent { private get; set; }


  readonly Property<string> _privateNameProperty = new Property<string>();
	public Property<string> NameProperty
	{
		get { return this._privateNameProperty; }
	}
	public string Name
	{
		get { return this.NameProperty.GetValue(); }
		set { this.NameProperty.SetValue(value); }
	}

	readonly Property<string> _privatePriceStrProperty = new Property<string>();
	public Property<string> PriceStrProperty
	{
		get { return this._privatePriceStrProperty; }
	}
	public string PriceStr
	{
		get { return this.PriceStrProperty.GetValue(); }
		set { this.PriceStrProperty.SetValue(value); }
	}
	
	readonly Property<bool> _privateIsFirstSetNameProperty = new Property<bool>();
	public Property<bool> IsFirstSetNameProperty
	{
		get { return this._privateIsFirstSetNameProperty; }
	}
	public bool IsFirstSetName
	{
		get { return this.IsFirstSetNameProperty.GetValue(); }
		set { this.IsFirstSetNameProperty.SetValue(value); }
	}
	
	readonly Property<bool> _privateIsAvalibleFreeRenameProperty = new Property<bool>();
	public Property<bool> IsAvalibleFreeRenameProperty
	{
		get { return this._privateIsAvalibleFreeRenameProperty; }
	}
	public bool IsAvalibleFreeRename
	{
		get { return this.IsAvalibleFreeRenameProperty.GetValue(); }
		set { this.IsAvalibleFreeRenameProperty.SetValue(value); }
	}

  MainMenuController mmController
  {
    get
    {
      return MainMenuController.Instance;
    }
  }

    public void Init(bool isFirstSetName)
    {
        IsFirstSetName = isFirstSetName;

        PriceStr = PlatformDependent.Billing.GetLocalizedPriceString(ProductOrderType.rename.ToString());

        string tempName = String.Empty;
        #if UNITY_IOS
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            var atIndex = tempName.IndexOf("@", StringComparison.Ordinal);

            if (atIndex != -1)
                tempName = tempName.Remove(atIndex);
        }
        #endif

        Name = !IsFirstSetName ? this.Profiles.UserProfile.Name : tempName;

        IsAvalibleFreeRename = GameManager.RenameAct > 0;
    }

    public void OnSaveClick()
    {

        if (Name == null)
        {
            Name = String.Empty;
        }
        Name = Regex.Replace(Name, @"\p{Cs}", String.Empty);

        var maxNameLength = (int) GameDataManager.GetCommonData("PlayerNameMaxLength");
        int minNameLength = Mathf.RoundToInt(GameDataManager.GetCommonData("PlayerNameMinLength"));
        if (Name.Length < minNameLength)
        {
            this.mmController.ShowMessageRed(Localization.Localize("PlayerNameTooShortMessage"));
            return;
        }
        var tempName = Name;
        if (tempName.Length > maxNameLength)
        {
            tempName = tempName.Substring(0, maxNameLength);
        }

        if (tempName != Profiles.UserProfile.Name)
        {
            this.GetRootContext().Player.viewModel.ChangeName(tempName);
        }

        this.mmController.Back();

        if (TutorialController.IsActive)
        {
            TutorialController.NextStep();
        }
        
    }
	

    public void CloseBtn()
    {
        if (IsFirstSetName)return;
        this.mmController.Back();
        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1, true);
    }

}
