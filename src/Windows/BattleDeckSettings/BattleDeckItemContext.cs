/*
 * Deck slot in the battle cards window, with bindable TweenRotation and ChangeThisItem flags.
 * Selecting a slot hands it to the window's SelectDeckItem. A click while the window is in
 * ChangeWithItem mode marks this slot as the target, resets the mode, stops the rotation tweens,
 * stores the slot as SelectedDeckItem and then adds the card to the deck. Any other click uses the
 * base behaviour.
 */
using EZData;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

namespace src.Windows.BattleDeckSettings
{
	public class BattleDeckItemContext : BattleCardItemContext
	{

		private readonly global::EZData.Property<bool> _privateTweenRotationProperty = new global::EZData.Property<bool>();

		public global::EZData.Property<bool> TweenRotationProperty
		{
			get { return _privateTweenRotationProperty; }
		}

		public bool TweenRotation
		{
			get { return TweenRotationProperty.GetValue(); }
			set { TweenRotationProperty.SetValue(value); }
		}

		private readonly global::EZData.Property<bool> _privateChangeThisItemProperty = new global::EZData.Property<bool>();
		public global::EZData.Property<bool> ChangeThisItemProperty
		{
			get { return _privateChangeThisItemProperty; }
		}

		public bool ChangeThisItem
		{
			get { return ChangeThisItemProperty.GetValue(); }
			set { ChangeThisItemProperty.SetValue(value); }
		}

		public override void Init(bool isInfocard)
		{
			base.Init(isInfocard);

			// After the base setup, the rotation flag and the icon colour are reset.
			this.TweenRotation = false;
			IconColor = Color.white;
		}

		public override void MakeSelected()
		{
			this.GetRootContext().WindowBattleCards.SelectDeckItem(this);
		}

		public virtual void OnClick()
		{
			if (this.GetRootContext().WindowBattleCards.UseMode == BattleCardsUseMode.ChangeWithItem)
			{
				ChangeThisItem = true;
				this.GetRootContext().WindowBattleCards.UseMode = BattleCardsUseMode.None;
				this.GetRootContext().WindowBattleCards.StopTweenRotation();
				this.GetRootContext().WindowBattleCards.SelectedDeckItem = this;
				this.GetRootContext().WindowBattleCards.AddCardToDeck();
			}
			else
			{
				base.OnClick();
			}
		}
	}

}
