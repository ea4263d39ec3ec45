using EZData;
using UnityEngine;

/// <summary>
/// Holds the references for a progress row: two sliders, name and added-value labels, an icon and a
/// background sprite.
/// </summary>
public class InfoProgressInformer : MonoBehaviour
{
	public UISlider FonSlider;
	public UISlider MainSlider;

	public UILabel NameLabel;
	public UILabel AddValueLabel;

	public UISprite IconSprite;
	public UISprite Background;
}
