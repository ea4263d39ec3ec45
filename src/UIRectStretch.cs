/*
 * Scales its transform every frame so content designed at size fills the screen, matched by width
 * or by height. Any other mode leaves the scale at 1.
 */
using UnityEngine;

public class UIRectStretch : MonoBehaviour
{
    public UIWidget.AspectRatioSource keepAspectRatio;
    public Camera cam;
    public Vector2 size;
    public Vector2 bounds;
    public float aspectRatio = 1f;

    private UIPanel panel;
    private UIRoot root;

    void Start()
    {
        ScreenSizeChanged();
        // The camera is found only after the first resize call, so the first call uses just an
        // inspector-assigned camera.
        cam = GetComponentInParent<Camera>();
    }

    void ScreenSizeChanged()
    {
        if (cam != null)
        {
            // Integer division halves the height, so 1081 becomes 540.
            cam.orthographicSize = Screen.height / 2;
        }
        bounds = new Vector2(Screen.width, Screen.height);
        aspectRatio = size.x / size.y;
        float adjustedHeight = 1;
        float scaleA = 1f;
        float scaleB = 1f;

        if (keepAspectRatio == UIWidget.AspectRatioSource.BasedOnWidth)
        {
            // With size 1920x1080 on a 1280x720 screen, width mode gives a scale of 0.667 on both
            // axes.
            scaleB = adjustedHeight * bounds.x / size.x;
            scaleA = scaleB;
        }
        else if (keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
        {
            scaleA = adjustedHeight * bounds.y / size.y;
            scaleB = scaleA;
        }

        transform.localScale = new Vector3(scaleB, scaleA, transform.localScale.z);
    }

    void Update()
    {
        // Runs every frame, so screen size changes apply at once.
        ScreenSizeChanged();
    }
}
