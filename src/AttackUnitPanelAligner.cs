/*
 * On each enable, stretches the background and then waits for the end of the frame so that the
 * stretch has taken effect. It then sizes the panel's clip region to the background width minus
 * one grid cell per available spell. It moves the panel back to the x position recorded in Awake
 * and clears the clip offset.
 */
using System.Collections;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class AttackUnitPanelAligner : NguiVisibilityBinding
{
    public UIGrid grid;
    public UIWidget background;
    public UIStretch backgroundUIStretch;
    private UIPanel panel;
    private float? startOffsetX;

    protected override void ApplyNewValue(bool newValue)
    {
        base.ApplyNewValue(newValue);
    }

    public override void Awake()
    {
        base.Awake();
        panel = GetComponent<UIPanel>();
        // Records the first x position once, so each alignment restores it rather than building on
        // an earlier shift.
        if (startOffsetX == null)
            startOffsetX = panel.transform.localPosition.x;
    }

    private void OnEnable()
    {
        StartCoroutine(Align());
    }

    private IEnumerator Align()
    {
        backgroundUIStretch.enabled = true;
        backgroundUIStretch.Update();
        // Waits until the stretch has resized the background before its width is read.
        yield return new WaitForEndOfFrame();

        var width = background.width;
        var spellCount = this.GetRootContext().Attack.AvailableSpells.Count;

        // For example, width 800, cellWidth 100 and 3 spells give a clip width of 500 centred at x
        // = (800 - 300) / 2 - 15 = 235.
        panel.baseClipRegion = new Vector4((width - grid.cellWidth * spellCount) / 2f - 15, panel.finalClipRegion.y, width - grid.cellWidth * spellCount, panel.finalClipRegion.w);

        panel.transform.localPosition = new Vector3(startOffsetX.Value, panel.transform.localPosition.y, panel.transform.localPosition.z);
        panel.clipOffset = new Vector2(0, 0);
    }
}
