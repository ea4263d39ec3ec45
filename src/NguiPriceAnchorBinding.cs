/*
 * Keeps a UIAnchor's horizontal pixel offset equal to half of an image widget's width. The offset
 * is recomputed each time the bound string property changes. The string's value is never read; its
 * change notification is used only as the trigger.
 */
using EZData;
using ru.albevex.orbix.external.models;
using UnityEngine;

public class NguiPriceAnchorBinding : NguiBinding
{
    public UIWidget image;

    private Property<string> property;
    private UIAnchor anchor;

    public override void Awake()
    {
        base.Awake();
        anchor = GetComponent<UIAnchor>();
    }

    protected override void Bind()
    {
        base.Bind();

        var context = GetContext(Path);
        if (context == null)
        {
            Debug.LogWarning("NguiPriceAnchorBinding.Bind context is null " + NguiUtils.GetPathDepth(Path));
            return;
        }
        property = context.FindProperty<string>(Path, this);
        property.OnChange += OnChange;
    }

    protected override void Unbind()
    {
        base.Unbind();
        // If Bind returned early on a null context, property is still null here, and there is
        // nothing to detach.
        if (property == null)
        {
            return;
        }
        property.OnChange -= OnChange;
        property = null;
    }

    protected override void OnChange()
    {
        base.OnChange();

        // For example, an image 120 pixels wide gives a pixelOffset of (60, 0).
        anchor.pixelOffset = new Vector2(image.width / 2f, 0);
    }
}
