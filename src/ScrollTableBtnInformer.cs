/*
 * Holds inspector references to a scroll-table button's background, icon and two labels, with no
 * behaviour of its own.
 */
using UnityEngine;


public class ScrollTableBtnInformer : MonoBehaviour
{
    public UISprite Bg;
    public UISprite Icon;
    public UILabel Label;
    public UILabel LabelUnit;




}
