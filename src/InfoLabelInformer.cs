/*
 * Holds the references for one info row: its line widget, name and value labels, and anchor.
 */
using UnityEngine;

public class InfoLabelInformer : MonoBehaviour {

	public UIWidget LineGO;
	public UILabel NameLabel;
	public UILabel ValueLabel;
	public UIAnchor ancher;
}
