/*
 * Static colour and sprite-name values shared by interface code. The colours are static readonly
 * because Color is a struct built at runtime and cannot be const, while the sprite names are const
 * strings.
 */
using UnityEngine;

/// <summary>
/// Shared interface colours (text states, resource colours) and the sprites of the enabled and disabled buttons.
/// </summary>
public static class GUIConfig
{
    public static readonly Color NORMAL = Color.white;
    /// <summary>
    /// Components are floats from 0 to 1, and this three-argument constructor sets alpha to 1.
    /// </summary>
    public static readonly Color RED = new Color(1f, 0.2f, 0.2f);
    public static readonly Color RED_2_COLOR = new Color(1f, 0.35f, 0.3f);
    public static readonly Color GREEN = new Color(0.4f, 1f, 0.3f);
    public static readonly Color GRAY = new Color(0.5f, 0.5f, 0.5f);

    public static readonly Color GOLD_COLOR = new Color(1f, 0.84f, 0f);
    public static readonly Color FISH_COLOR = new Color(0.35f, 0.7f, 1f);
    public static readonly Color BREAD_COLOR = new Color(0.9f, 0.7f, 0.35f);
    public static readonly Color MEAT_COLOR = new Color(0.85f, 0.3f, 0.3f);
    public static readonly Color WOOD_COLOR = new Color(0.6f, 0.4f, 0.2f);
    public static readonly Color STONE_COLOR = new Color(0.65f, 0.65f, 0.65f);
    public static readonly Color IRON_COLOR = new Color(0.5f, 0.6f, 0.7f);

    public const string GREEN_BTN_SPRITE = "btn_green";
    public const string GRAY_BTN_SPRITE = "btn_gray";
}
