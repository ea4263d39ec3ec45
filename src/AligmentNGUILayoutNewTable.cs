/*
 * SpriteResize shrinks a bound NGUI sprite so it fits inside width by height while keeping its
 * aspect ratio. It leaves sprites that already fit at their native size. AligmentUiNewTable
 * rescales its own transform on enable and again every frame, so that countItems items fit across
 * the parent widget's current width.
 */
using UnityEngine;

public class SpriteResize : NguiSpriteBinding
{
    public int width;
    public int height;

    /// <summary>
    /// Runs after the base binding has handled the change, so the sizing below works on the sprite
    /// that was just applied.
    /// </summary>
    protected override void OnChange()
    {
        base.OnChange();
        if (_UiSpriteReceiver != null)
        {
            // MakePixelPerfect resets the widget to the sprite's native size, so every fit starts
            // from native dimensions rather than from the last shrunk size.
            _UiSpriteReceiver.MakePixelPerfect();
            if (_UiSpriteReceiver.height > height || _UiSpriteReceiver.width > width)
            {
                float scale;
                // The side that overflows by the larger ratio sets the scale. For example, 200x100 into
                // 100x100 overflows width by 100 and height by 0, so scale = 0.5 and the result is
                // 100x50.
                if ((long)_UiSpriteReceiver.height * width >= (long)_UiSpriteReceiver.width * height)
                {
                    scale = (float)height / (float)_UiSpriteReceiver.height;
                }
                else
                {
                    scale = (float)width / (float)_UiSpriteReceiver.width;
                }

                // The int casts truncate, so a result can fall one pixel short of the limit.
                _UiSpriteReceiver.width = (int)(_UiSpriteReceiver.width * scale);
                _UiSpriteReceiver.height = (int)(_UiSpriteReceiver.height * scale);
            }
        }
    }
}

public class AligmentUiNewTable : MonoBehaviour
{
    public UIWidget parant;
    public int itemSize = 1;
    public int paddingSize = 1;
    public int countItems = 4;

    void OnEnable()
    {
        Resize();
    }

    void Update()
    {
        Resize();
    }

    void Resize()
    {
        // Four paddings are subtracted whatever countItems is. For example, a parent 420 wide with
        // padding 5 and 4 items gives (420 - 20) / 4 = 100; with itemSize 95 the old width is 100,
        // so the scale is 1.
        var newSizeParant = (parant.localSize.x - 4 * paddingSize) / countItems;

        var oldWidth = (itemSize + paddingSize);
        var scale = newSizeParant / oldWidth;
        transform.localScale = new Vector3(scale, scale, 1);
    }
}
