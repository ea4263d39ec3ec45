/*
 * Shows one shop card from its ShopItemContext. It picks which of the info, lock, normal, shield
 * and treasure panels are active, then fills texts, colours and icons for the active ones. The
 * caller must set data before calling Bind. Treasure cards hide the info button and the info, lock
 * and normal panels. IsShowDescription shows the info panel in place of the lock, normal and
 * shield panels, while non-shield cards pick lock or normal by IsLock. In edit mode, editor-only
 * cards take their icon from a separately loaded atlas.
 */
using System;
using ru.albevex.orbix;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class ShopBind : MonoBehaviour
{
    public ShopItemContext data;

    public GameObject InfoBtn;
    public UISprite InfoBtnIcon;
    public NguiOnClickBinding InfoBtnClickBindingPath;
    public GameObject InfoCard;
    public GameObject LockCard;
    public GameObject NormalCard;
    public GameObject ShieldCard;
    public GameObject TreasureCard;
    public UILocalize InfoCardDescLock;
    public UILabel LockCardDescLock;
    public UILabel NormalCardBuildTime;
    public UILabel NormalCardCount;
    public UISprite iconEditor;
    public UISprite bg;
    public GameObject LockAndNormalGO;
    public UISprite LockAndNormalIcon;
    public UISprite LockAndNormalIconBd;
    public UILocalize LockAndNormalName;
    public UISprite ShieldIcon;
    public GameObject ShieldPrice;

    private UIAtlas guiAtalasEditorMode;

    public GameObject TutorialArrow;

    public void Bind()
    {
        if (Settings.IS_EDIT_MODE)
        {
            guiAtalasEditorMode = Resources.Load("GUIAtlasEditorMode", (typeof(UIAtlas))) as UIAtlas;
        }

        TutorialArrow.SetActive(data.IsShowArrow);

        // Each SetActive runs only when the wanted state differs from the object's current
        // activeInHierarchy value.
        if (InfoBtn.activeInHierarchy != !data.IsTreasureCard)
        {
            InfoBtn.SetActive(!data.IsTreasureCard);
        }

        if (InfoCard.activeInHierarchy != (data.IsShowDescription && !data.IsTreasureCard))
        {
            InfoCard.SetActive(data.IsShowDescription && !data.IsTreasureCard);
        }

        if (LockCard.activeInHierarchy != (data.IsLock && !data.IsShowDescription && !data.IsTreasureCard && !data.IsShieldCard))
        {
            LockCard.SetActive(data.IsLock && !data.IsShowDescription && !data.IsTreasureCard && !data.IsShieldCard);
        }

        if (NormalCard.activeInHierarchy != (!data.IsLock && !data.IsShowDescription && !data.IsTreasureCard && !data.IsShieldCard))
        {
            NormalCard.SetActive(!data.IsLock && !data.IsShowDescription && !data.IsTreasureCard && !data.IsShieldCard);
        }

        if (ShieldCard.activeInHierarchy != (data.IsShieldCard && !data.IsShowDescription))
        {
            ShieldCard.SetActive(data.IsShieldCard && !data.IsShowDescription);
        }

        if (TreasureCard.activeInHierarchy != data.IsTreasureCard )
        {
            TreasureCard.SetActive(data.IsTreasureCard);
        }

        // Island cards hide the icon background.
        if (data.IsIslandCard)
        {
            LockAndNormalIconBd.enabled = false;
        }
        else
        {
            LockAndNormalIconBd.enabled = true;
        }

        if (Settings.IS_EDIT_MODE)
        {
            if (data.IsEditorModeCard)
            {
                iconEditor.gameObject.SetActive(true);
                LockAndNormalIcon.gameObject.SetActive(false);
                iconEditor.atlas = guiAtalasEditorMode;
                iconEditor.spriteName = data.Icon;
                // Locked editor cards draw the icon black and unlocked ones white, keeping the
                // existing alpha.
                iconEditor.color = data.IsLock ? new Color(0f, 0f, 0f, iconEditor.color.a) : new Color(1f, 1f, 1f, iconEditor.color.a);
                iconEditor.MakePixelPerfect();
                LockAndNormalIconBd.enabled = false;
            }
            else
            {
                iconEditor.gameObject.SetActive(false);
                LockAndNormalIcon.gameObject.SetActive(true);
            }
        }


        LockCardDescLock.text = data.LockMessage;
        InfoCardDescLock.key = data.Description;
        InfoCardDescLock.OnLocalize();
        NormalCardBuildTime.text = data.BuildingTimeStr;
        NormalCardCount.text = String.Format("{0}/{1}", data.CurrentCount, data.MaxCount);
        // The background sprite switches between the inactive and active card sprites by IsLock.
        bg.spriteName = data.IsLock ? "shop_card_INactive" : "shop_card_active";

        // This reads the activeInHierarchy of panels toggled above, so it must stay after those
        // switches.
        if (LockAndNormalGO.activeInHierarchy != (NormalCard.activeInHierarchy || LockCard.activeInHierarchy))
        {
            LockAndNormalGO.SetActive(NormalCard.activeInHierarchy || LockCard.activeInHierarchy);
        }

        if (NormalCard.activeInHierarchy || LockCard.activeInHierarchy)
        {
            LockAndNormalIcon.color = data.IsLock ? new Color(0f, 0f, 0f, LockAndNormalIcon.color.a) : new Color(1f, 1f, 1f, LockAndNormalIcon.color.a);
            LockAndNormalIconBd.color = data.IsLock ? new Color(0f, 0f, 0f, LockAndNormalIcon.color.a) : new Color(1f, 1f, 1f, LockAndNormalIcon.color.a);
            LockAndNormalName.key = data.Name;
            LockAndNormalName.OnLocalize();
        }

        if (ShieldCard.activeInHierarchy)
        {
            ShieldIcon.color = data.IsLock ? new Color(0f, 0f, 0f, ShieldIcon.color.a) : new Color(1f, 1f, 1f, ShieldIcon.color.a);
            ShieldPrice.SetActive(!data.IsLock);
            // GemPrize is parsed with int.Parse, which throws on non-numeric text. The price
            // colour comes from comparing the price with the player's current gems.
            ShieldPrice.transform.Find("value").GetComponent<UILabel>().color = AlbevexHelper.GetColorPriceGem(int.Parse(data.GemPrize), this.GetRootModel().UserProfileManager.GetGems());
        }



        if (InfoBtn.activeInHierarchy)
        {
            // The info button shows a close icon while the description is open and an info icon
            // otherwise.
            InfoBtnIcon.spriteName = data.IsShowDescription ? "shop_close_info" : "shop_info";
        }
    }

}
