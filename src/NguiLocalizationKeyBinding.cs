/*
 * Writes each bound string into a sibling UILocalize component as its key, then triggers
 * relocalization, awaking first if needed.
 */
using UnityEngine;

[System.Serializable]
public class NguiLocalizationKeyBinding : NguiTextBinding {

private UILocalize _localize;

	public NguiLocalizationKeyBinding () {
	}

	public override void Awake ()
	{
		if (this.isAwake)
			return;

		base.Awake ();

		this._localize = base.GetComponent<UILocalize> ();
	}

	protected override void ApplyNewValue (string newValue)
	{
		// The value may arrive before Unity calls Awake, when _localize is still unassigned.
		if (!isAwake)
			Awake ();

		this._localize.key = newValue;

		this._localize.OnLocalize ();
	}
}
