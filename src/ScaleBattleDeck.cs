/*
 * Fits a deck panel into the area between two corner markers. The width between the markers' local
 * x positions, less borderLeft, divided by the background sprite's width gives a uniform scale.
 * The object is then moved to the top-left marker, inset by the two borders. The background height
 * is set so that, once scaled, it fills the remaining vertical space. When a drag-scroll widget is
 * assigned, its height, the collider, the clip region and the scroll panel are resized and
 * recentred to match. SetScale runs at Start, and in the editor it runs again whenever the screen
 * width changes.
 */
using UnityEngine;

public class ScaleBattleDeck : MonoBehaviour
{
    public UISprite bgSprite;
    public UIWidget dragScrollWidget;
    public BoxCollider dragScrollBoxCollider;
    public UIPanel scrollPanel;
    public UIAnchor contentAnchor;
    public GameObject TopLeftGO;
    public GameObject BottomRightGO;
    public float lastScale = 1f;
    public float borderLeft = 91;
    public float borderTop = 52;
    protected float lastWidth;
    /// <summary>
    /// Forces the first SetScale to apply even when the computed scale lies within 0.01 of the
    /// initial lastScale of 1.
    /// </summary>
    protected bool IsInitScale = false;

    void OnEnable()
    {
        
    }
    
    void Start()
    {
        SetScale();
    }
    
    void Update()
    {
        // This re-check happens only in the editor. lastWidth starts at 0, so the first editor
        // frame always runs SetScale again.
        if (Application.isEditor && lastWidth != Screen.width)
        {
            SetScale();
            lastWidth = Screen.width;
        }
    }
    
    public void SetScale()
    {
        float width = Mathf.Abs(TopLeftGO.transform.localPosition.x - BottomRightGO.transform.localPosition.x) - borderLeft;
        float height = Mathf.Abs(TopLeftGO.transform.localPosition.y - BottomRightGO.transform.localPosition.y) - borderTop;
        
        // For example, markers 1091 units apart with borderLeft 91 give a width of 1000. Against a
        // sprite 800 wide, the scale is 1.25.
        float currScale = width / (float)bgSprite.width;
        
        // Changes of 0.01 or less are ignored after the first application, which avoids reapplying
        // near-identical layouts.
        if (Mathf.Abs(currScale - lastScale) > 0.01f || !IsInitScale)
        {
            IsInitScale = true;
            lastScale = currScale;
            transform.localScale = new Vector3(lastScale, lastScale, 1);
            transform.localPosition = new Vector3(TopLeftGO.transform.localPosition.x + borderLeft, TopLeftGO.transform.localPosition.y - borderTop, TopLeftGO.transform.localPosition.z);
            
            // The sprite height is in unscaled local units, so the available height is divided by
            // the scale. For example, a height of 500 at scale 1.25 gives 400.
            bgSprite.height = (int)(height / lastScale);
            
            // The collider and scroll panel are used without their own null checks, so they must
            // be assigned whenever this widget is.
            if(dragScrollWidget != null){
                dragScrollWidget.height = bgSprite.height;
                
                Vector3 boxSize = dragScrollBoxCollider.size;
                boxSize.y = bgSprite.height;
                dragScrollBoxCollider.size = boxSize;

                Vector4 panelSize = scrollPanel.baseClipRegion;
                panelSize.w = bgSprite.height;
                scrollPanel.baseClipRegion = panelSize;

                Vector3 localScrollPos = dragScrollBoxCollider.transform.localPosition;
                // The height is an int, so halving it truncates: 400 gives -200, and 401 also
                // gives -200. This places the collider's centre half the content height below the
                // top.
                localScrollPos.y = -bgSprite.height/2;
                dragScrollBoxCollider.gameObject.transform.localPosition = localScrollPos;

                localScrollPos = scrollPanel.transform.localPosition;
                localScrollPos.y = -bgSprite.height/2;
                scrollPanel.transform.localPosition = localScrollPos;
            }
        }
    }
}
