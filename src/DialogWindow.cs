/*
 * Fills in and opens a reusable modal dialog. ShowDialog sets the labels, icons and button mode,
 * stores the caller's action and wires the buy button to it. For gem-priced dialogs a click first
 * compares the price with the profile's gem count and shows the insufficient-gems dialog instead
 * of running the action. OnEnable and OnDisable switch the root panel on and off, and disabling
 * also turns the main menu's GUI camera back on. The profile manager is injected in Start, or on
 * demand inside ShowDialog.
 */
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using System;
using UnityEngine;

public class DialogWindow : MonoBehaviour {
    public enum BtnType {
        PriceGem,
        Title,
        PriceResource
    }

    protected MainMenuController mmController { get { return MainMenuController.Instance; } }

    [IoC.Inject]
    public IUserProfileManager UserProfileManager { private get; set; }

	public UIAnchor DescAnchor;
	public UnityEngine.Vector2 DescOffsetOnShowIcon;
	public UILabel TitleLbl;
	public UILabel DescLbl;
	public UILabel PriceGemLbl;
	public UISprite GemIcon;
	public UILabel BtnTitle;
	public UILabel IconLabel;
	public UISprite BtnBkg;

	public UIEventListener onBuyBtn;

	/// <summary>
	/// Holds the action from the last ShowDialog call; onClickBtn runs it, and a null value makes
	/// the click do nothing.
	/// </summary>
	private Action onPressDelegat;
	public UISprite Icon;
	public GameObject root;
	public BackDialogBtn bg;
	public GameObject closeBtn;

	/// <summary>
	/// Injection happens in Start, or in ShowDialog if that is called before then.
	/// </summary>
	void Start() {
		MonoInjection.Inject(this);
	}

	void OnDisable()
	{
		// The null check lets the dialog close even when no MainMenuController instance exists.
		if (mmController != null)
			mmController.uiCameraGUI.enabled = true;
		root.GetComponent<UIPanel>().enabled = false;
	}

	void OnEnable()
	{
		root.GetComponent<UIPanel>(). enabled = true;
	}

	public void ShowDialog(string title, string desc, int price, Action onPress, bool isShowIcon = false, string iconName = "",
		float iconScaleFactor = 1f, BtnType btnType = BtnType.PriceGem, string btnTitle = "", bool useIconTitle = false, string iconTitle = "",
		string btnIconName = "MI_crystal", bool bgEnable = true, bool isShowClose = true, bool isShowBtn = true) {
		if (BtnBkg != null)
			BtnBkg.gameObject.SetActive(isShowBtn);
		closeBtn.SetActive(isShowClose);
		bg.enabled = bgEnable;
		var tween = root.GetComponent<TweenWindow>();
		tween.Tween();
	    iconScaleFactor = 0.7f;
		switch (btnType) {
			case BtnType.PriceGem:
			case BtnType.PriceResource:
				if(PriceGemLbl != null)
					PriceGemLbl.gameObject.SetActive(true);
				if (GemIcon != null)
					GemIcon.gameObject.SetActive(true);
				if(BtnTitle != null)
					BtnTitle.gameObject.SetActive(false);
				break;
			case BtnType.Title:
				if (PriceGemLbl != null)
					PriceGemLbl.gameObject.SetActive(false);
				if (GemIcon != null)
					GemIcon.gameObject.SetActive(false);
				if (BtnTitle != null)
					BtnTitle.gameObject.SetActive(true);
				if (BtnTitle != null)
					BtnTitle.text = btnTitle;
				break;
		}
		if (GemIcon != null)
		{
			GemIcon.spriteName = btnIconName;
			// MakePixelPerfect resets the sprite to its native size, so the scale is saved before
			// the call and put back after it, which keeps the button icon's scale unchanged.
			var buf = GemIcon.transform.localScale;
			GemIcon.MakePixelPerfect();
			GemIcon.transform.localScale = buf;
		}
		if (Icon != null)
		{
			Icon.enabled = isShowIcon;
			Icon.spriteName = iconName;
		}
		if (isShowIcon && Icon != null)
		{
			Icon.MakePixelPerfect();
			Icon.transform.localScale *= iconScaleFactor;
			// The pivot follows the icon title: top-right when a title is shown, otherwise
			// top-left.
			Icon.GetComponent<UIWidget>().pivot = useIconTitle ? UIWidget.Pivot.TopRight : UIWidget.Pivot.TopLeft;
		}
		if (useIconTitle)
			IconLabel.gameObject.SetActive(true);
		else
			IconLabel.gameObject.SetActive(false);
		IconLabel.text = iconTitle;
		onPressDelegat = onPress;
		TitleLbl.text = title;
		DescLbl.text = desc;
		PriceGemLbl.text = price.ToString();
		// Covers a call made before Start has run, because the gem colour and the click check
		// below both read UserProfileManager.
		if (UserProfileManager == null)
			MonoInjection.Inject(this);
		if(btnType == BtnType.PriceGem)
			PriceGemLbl.color = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
		else
		{
			PriceGemLbl.color = Color.white;
		}
		// Clearing first drops the handler left by the previous ShowDialog call, so a click runs
		// only this dialog's action.
		onBuyBtn.onClick = null;
		if (btnType == BtnType.PriceGem)
		{
			onBuyBtn.onClick += go =>
			{
				// The price is captured from this call, but the gem count is read at click time,
				// so gems gained or spent in the meantime count.
				if (price > UserProfileManager.GetGems())
				{
					mmController.ShowDialogUnsufficientGems(price);
				}
				else
					onClickBtn(go);
			};
		}
		else
			onBuyBtn.onClick += onClickBtn;
		((GemIcon.GetComponent<UIAnchor>())).enabled = true;

		((DescLbl.GetComponent<UIAnchor>())).enabled = true;

		((Icon.GetComponent<UIAnchor>())).enabled = true;
		((IconLabel.GetComponent<UIAnchor>())).enabled = true;
		gameObject.SetActive(true);
	}

	private void onClickBtn(GameObject go)
	{
		if (onPressDelegat != null)
			onPressDelegat();
	}
}
