/*
 * Uniformly scales a clan view so that the rectangle between two anchored corner markers fits
 * inside the screen as seen by the GUI camera. SetScale refreshes both markers' anchors and
 * converts the screen corners to world space. It then multiplies the current scale by the smaller
 * of the width and height ratios. This runs at Start, on every UIRoot resize, and on the first two
 * Update frames.
 */
using UnityEngine;

public class ScaleClan : MonoBehaviour
{
    public GameObject TopLeftGO;
    public GameObject BottomRightGO;
    public Camera GUICamera;
    private float lastScale = 1f;
    private int countUpdate = 3;

    void Start()
    {
        if(GUICamera == null)
        {
            GUICamera = NGUITools.FindInParents<Camera>(gameObject);
        }
        
        UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        // After this subscription, each UIRoot resize triggers SetScale through OnRes.
        uiRoot.OnResize += OnRes;
        SetScale();
    }
    
    void  OnRes()
    {
        SetScale();
    }
    
    public void SetScale()
    {
        // The anchors are updated first, so the markers' world positions reflect the current
        // screen before they are measured.
        TopLeftGO.GetComponent<UIAnchor>().Update();
        BottomRightGO.GetComponent<UIAnchor>().Update();
        if(GUICamera == null)
        {
            GUICamera = NGUITools.FindInParents<Camera>(gameObject);
        }
        
        Vector3 bottomLeftTargetPoint = GUICamera.ScreenToWorldPoint(new Vector3(0, Screen.height));
        Vector3 topRightTargetPoint = GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, 0));
        
        float currLocalHeight = TopLeftGO.transform.position.y - BottomRightGO.transform.position.y;
        float screenHeight = bottomLeftTargetPoint.y - topRightTargetPoint.y;
        // Both widths are left minus right and are therefore negative. The signs cancel in the
        // ratio below.
        float currLocalWidth = TopLeftGO.transform.position.x - BottomRightGO.transform.position.x;
        float screenWidth = bottomLeftTargetPoint.x - topRightTargetPoint.x;
        
        
        float scaleWidth = screenWidth / currLocalWidth;
        float scaleHeight = screenHeight / currLocalHeight;
        
        // For example, markers 2.0 world units wide against a screen 1.6 wide give a width ratio
        // of 0.8. With a height ratio of 0.9 and lastScale 1, the new scale is 0.8. The ratio is
        // applied on top of the scale already in effect.
        float newScale = Mathf.Min(scaleWidth, scaleHeight) * lastScale;

        if (Mathf.Abs(newScale - lastScale) > 0.01f)
        {
            lastScale = newScale;
            Scale(newScale);
        }
    }
    
    void Scale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    void Update()
    {
        // countUpdate starts at 3, so SetScale runs only on the first two frames. After that the
        // counter keeps falling and nothing more happens here.
        countUpdate--;
        if (countUpdate > 0)
        {
            SetScale();
        }
    }
}
