/*
 * Backs the clan creation and editing form, holding name, description, icon, type and minimum
 * rating as bindable properties. It validates them, then either creates a clan through the clan
 * connection or applies edits to the selected clan and the player's own clan. Type selection
 * cycles only through types 1 and 3, and the minimum rating moves in steps of 100. Name changes
 * recolor the action button, and the gold creation price is read from common data three seconds
 * after injection.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using generated.com.albevex.clanserver.messages.request;
using IoC;
using ru.albevex.orbix.network;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using src.Interfaces;
using UnityEngine;

// Управление окном создания клана
public class ClanCreateFormContext : EZData.Context, IInitialize
{

    [Inject]
    public IClanConnection clanConnection { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { private get; set; }

    [Inject]
    public IActionManager ActionManager { protected get; set; }

    [Inject]
    public ISectorUIManager SectorUIManager { protected get; set; }

    [Inject]
    public ClanContext myClan { private get; set; }

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    private readonly EZData.Property<string> _privateBtnSpriteProperty = new EZData.Property<global::System.String>();
    public EZData.Property<string> BtnSpriteProperty
    {
        get { return _privateBtnSpriteProperty; }
    }
    public string BtnSprite
    {
        get
        {
            return BtnSpriteProperty.GetValue();
        }
        set
        {
            BtnSpriteProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Filled with thirty icon entries; each entry writes its icon back into this form when picked.
    /// </summary>
    private readonly EZData.Collection<ClanCreateFormSymbolContext> _privateSymbolsCol = new EZData.Collection<ClanCreateFormSymbolContext>(false);
    public EZData.Collection<ClanCreateFormSymbolContext> SymbolsCol
    {
        get { return _privateSymbolsCol; }
    }

    private readonly EZData.Property<int> _privateClanCreatePriceGoldProperty = new EZData.Property<global::System.Int32>();
    public EZData.Property<int> ClanCreatePriceGoldProperty
    {
        get { return _privateClanCreatePriceGoldProperty; }
    }
    public int ClanCreatePriceGold
    {
        get
        {
            return ClanCreatePriceGoldProperty.GetValue();
        }
        set
        {
            ClanCreatePriceGoldProperty.SetValue(value); 
        }
    }

    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<global::System.String>();
    public EZData.Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value); 
        }
    }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<global::System.String>();
    public EZData.Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value); 
        }
    }

    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<global::System.String>();
    public EZData.Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public string Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value); 
        }
    }

    private readonly EZData.Property<string> _privateClanTypeStrProperty = new EZData.Property<global::System.String>();
    public EZData.Property<string> ClanTypeStrProperty
    {
        get { return _privateClanTypeStrProperty; }
    }
    public string ClanTypeStr
    {
        get
        {
            return ClanTypeStrProperty.GetValue();
        }
        set
        {
            ClanTypeStrProperty.SetValue(value); 
        }
    }

    private readonly EZData.Property<int> _privateMinResourcesProperty = new EZData.Property<global::System.Int32>();
    public EZData.Property<int> MinResourcesProperty
    {
        get { return _privateMinResourcesProperty; }
    }
    public int MinResources
    {
        get
        {
            return MinResourcesProperty.GetValue();
        }
        set
        {
            MinResourcesProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Set to 120000 in the constructor, separately from ClanCreatePriceGold, which comes from
    /// common data.
    /// </summary>
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<global::System.Int32>();
    public EZData.Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }
    public int Price
    {
        get
        {
            return PriceProperty.GetValue();
        }
        set
        {
            PriceProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Current type selection; the constructor resets it to 0 and steps it once, so the form starts
    /// on type 1.
    /// </summary>
    private int ClanTypeId = 1;

    public ClanCreateFormContext()
    {
        Price = 120000;
        MinResources = 0;
        // Trace: 0 becomes 1 in NextTypeInner, which is neither above 3 nor 2, so ClanTypeStr
        // starts as the type 1 text.
        ClanTypeId = 0;
        NextTypeInner();

        Icon = AlbevexHelper.GetClanIcon(1);

        // Builds 30 entries for icon ids 1 through 30.
        for (byte i = 1; i <= 30; i++)
        {
            SymbolsCol.Add(new ClanCreateFormSymbolContext()
            {
                Icon = AlbevexHelper.GetClanIcon(i)
            });
        }

        // Subscribing and then calling the handler once sets BtnSprite for the initial null Name,
        // which gives the gray sprite.
        NameProperty.OnChange += OnChangeName;
        OnChangeName();
    }

    /// <summary>
    /// Copies an existing clan into the form. SetClanType takes the id as given, so a type 2 clan
    /// shows type 2 here even though NextType and BackType never land on it.
    /// </summary>
    public void Init(ClanContext clan)
    {
        Name = clan.Name;
        Description = clan.Description;
        Icon = clan.IconName;
        SetClanType(clan.ClanTypeId);
        MinResources = clan.MinRating;
    }

    /// <summary>
    /// Green once the name has at least 3 characters, gray otherwise; this only changes the sprite,
    /// while Create and Edit rely on IsValidForm.
    /// </summary>
    private void OnChangeName()
    {
        BtnSprite = IsValidName() ? GUIConfig.GREEN_BTN_SPRITE : GUIConfig.GRAY_BTN_SPRITE;
    }

    /// <summary>
    /// Runs on the menu controller's coroutine runner; after a fixed 3-second wait the gold price
    /// is read once and not refreshed.
    /// </summary>
    public void OnInject()
    {
        mmController.PublicStartCoratine(AfterLoadCommonData());
    }

    private System.Collections.IEnumerator AfterLoadCommonData()
    {
        yield return new WaitForSeconds(3);
        ClanCreatePriceGold = (int)GameDataManager.GetCommonData("ClanCreatePriceGold");
    }

    //Открыть следующий выбор типа клана
    public void NextType()
    {
        // Steps 1 to 3 with 2 skipped, and 3 to 4, which wraps to 1; starting from 2 after Init it
        // moves to 3.
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        ClanTypeId++;
        if (ClanTypeId > 3)
        {
            ClanTypeId = 1;
        }
        if (ClanTypeId == 2)
        {
            ClanTypeId = 3;
        }
        SetClanType(ClanTypeId);
    }

    /// <summary>
    /// Same stepping as NextType without the sound, for the constructor.
    /// </summary>
    private void NextTypeInner()
    {
        ClanTypeId++;
        if (ClanTypeId > 3)
        {
            ClanTypeId = 1;
        }
        if (ClanTypeId == 2)
        {
            ClanTypeId = 3;
        }
        SetClanType(ClanTypeId);
    }

    //Открыть предыдущий выбор типа клана
    public void BackType()
    {
        // Steps 3 to 2, which is skipped to 1, and 1 to 0, which wraps to 3, so only types 1 and 3
        // are reachable; from 2 it moves to 1.
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        ClanTypeId--;
        if (ClanTypeId < 1)
        {
            ClanTypeId = 3;
        }
        if (ClanTypeId == 2)
        {
            ClanTypeId = 1;
        }
        SetClanType(ClanTypeId);
    }

    /// <summary>
    /// Keeps the id and its localized text together; an id outside 1 to 3 gives empty text.
    /// </summary>
    private void SetClanType(int id)
    {
        ClanTypeId = id;
        ClanTypeStr = ClanContext.GetClanTypeStr(id);
    }

    //Открыть следующий выбор количества побед
    public void NextMinResources()
    {
        // No upper limit.
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        MinResources += 100;
    }

    //Открыть предыдущий выбор количества побед
    public void BackMinResources()
    {
        // The decrement is skipped at 0, so starting from 0 the buttons never go below it.
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        if (MinResources != 0)
        {
            MinResources -= 100;    
        }
    }

    //Выбрать символику
    public void OpenSelectFlag()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        this.GetRootContext().ClanWindow.ChangeState(ClanWindowContext.PageTypeEnum.GetSymbol);
    }

    //Создать клан
    public void Create()
    {
        // Proceeds only if the form validates and SectorUIManager.CreateClan also returns true;
        // CreateClanInModel then validates again.
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        if (IsValidForm() && SectorUIManager.CreateClan())
        {
            CreateClanInModel();
        }
    }

    /// <summary>
    /// Needs a clan building, then builds a fresh ClanContext from the form and hands it to the
    /// clan connection with the OnCreate login type and ClanModel.OnClanEnterAccountReceived as
    /// callback. Setting ClanTypeId on the new context also fills its ClanType text through that
    /// context's change handler.
    /// </summary>
    public void CreateClanInModel()
    {
        if (IsValidForm())
        {
            if (this.GetRootContext().Player.HaveClanBuilding == false)
            {
                mmController.ShowMessageRed(Localization.Localize("JoinNoClanMsg"));
                return;
            }
            var clan = new ClanContext();
            clan.Name = Name;
            clan.Description = Description;
            clan.SetClanIcon(Icon);
            Debug.LogWarning("ClanTypeId = " + ClanTypeId);
            clan.ClanTypeId = ClanTypeId;
            clan.MinRating = MinResources;
            clanConnection.Initialize(this.GetRootModel(), ClanLoginType.OnCreate, clan, this.GetRootModel().ClanModel.OnClanEnterAccountReceived);
        }
    }

    //Разрешить изменения
    public void Edit()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        // On success the values go to the selected clan, the window goes back, a
        // ChangeClanInfoRequest is sent, and the same values are copied onto the root MyClan,
        // which may be the same object as the selected clan.
        var clan = this.GetRootContext().ClanWindow.SelectedClan;
        if (Name == null)
        {
            Name = string.Empty;
        }
        // \p{Cs} matches UTF-16 surrogate code units, so characters outside the Basic Multilingual
        // Plane, such as most emoji, are removed.
        Name = Regex.Replace(Name, @"\p{Cs}", string.Empty);
        if (Description == null)
            Description = string.Empty;
        Description = Regex.Replace(Description, @"\p{Cs}", string.Empty);
        if (IsValidForm() == true)
        {
            clan.Name = Name;
            clan.Description = Description;
            clan.SetClanIcon(Icon);
            clan.ClanTypeId = ClanTypeId;
            clan.MinRating = MinResources;
            this.GetRootContext().ClanWindow.Back();

            // The icon is sent as its numeric id in a one-byte array; the request carries
            // description, emblem, join rating and type, but no name.
            var symbolId = AlbevexHelper.GetClanIconId(clan.IconName);
            clanConnection.SendMessage(new ChangeClanInfoRequest()
            {
                description = clan.Description,
                emblem = new byte[] {symbolId},
                joinRating = clan.MinRating,
                type = (short)clan.ClanTypeId,
            });

            this.GetRootContext().MyClan.Name = Name;
            this.GetRootContext().MyClan.Description = Description;
            this.GetRootContext().MyClan.SetClanIcon(Icon);
            this.GetRootContext().MyClan.ClanTypeId = ClanTypeId;
            this.GetRootContext().MyClan.MinRating = MinResources;
        }
    }

    private bool IsValidName()
    {
        return Name != null && Name.Length >= 3;
    }

    /// <summary>
    /// Also normalizes the form: a null Name or Description becomes empty, surrogates are stripped,
    /// and the cleaned values are written back, which fires the name change handler. Example: "Ab"
    /// followed by one emoji is four UTF-16 units, but only two after stripping, so it is rejected
    /// with the name-too-short message.
    /// </summary>
    private bool IsValidForm()
    {
        if (Name == null)
        {
            Name = string.Empty;
        }
        Name = Regex.Replace(Name, @"\p{Cs}", string.Empty);
        if (Description == null)
            Description = string.Empty;
        Description = Regex.Replace(Description, @"\p{Cs}", string.Empty);
        if (string.IsNullOrEmpty(Name) || IsValidName() == false)
        {
            mmController.ShowMessageRed(Localization.Localize("ClanNameTooShortMessage"));
            return false;
        }
        return true;
    }

}
