/*
 * Popup button with an empty click handler and a fixed sort priority of 4.
 */
using Assets.GUI.src.PopupSrc;

namespace src.PopupSrc
{
	public class PopUpOpenDeckSetting : PopupButtonBase
	{

		protected override void Click()
		{

		}

		public override int GetPriority()
		{
			return 4;
		}
	}
}
