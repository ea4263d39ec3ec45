/*
 * Shows an icon, text and background for an empty underground source, each fading in from
 * transparent to opaque. The informer hides itself while the game is in the attack state. Start
 * sets up the fades and the initial visibility, and OnGameModeChanged applies the same visibility
 * rule when the mode changes.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;

public class UndergroundSourceEmptyInformer : MonoBehaviour
{
    public UISprite Icon;

    public UILabel Text;

    public UISprite Bg;

    /// <summary>
    /// The fade length in seconds used for all three widgets.
    /// </summary>
    public float AlphaDuration = 0.5f;

    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    private void Start()
    {

        // Each widget gets its own new alpha tween from 0 to 1, so the three fade in together.
        TweenAlpha b = Icon.gameObject.AddComponent<TweenAlpha>();
        b.duration = AlphaDuration;
        b.from = 0;
        b.to = 1;

        b = Text.gameObject.AddComponent<TweenAlpha>();
        b.duration = AlphaDuration;
        b.from = 0;
        b.to = 1;

        b = Bg.gameObject.AddComponent<TweenAlpha>();
        b.duration = AlphaDuration;
        b.from = 0;
        b.to = 1;

        // Visibility is set last; in the attack state the whole object is deactivated right after
        // its tweens are added.
        gameObject.SetActive(mmController.GameState != GameState.Attack);
    }

    public void OnGameModeChanged(GameState mode)
    {
        // The same rule as in Start: visible in every state except Attack.
        gameObject.SetActive(mode != GameState.Attack);
    }
}
