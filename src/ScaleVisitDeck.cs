/*
 * Scales the object so that a deck of design width decWidth occupies the fraction pc of the
 * horizontal span between two markers. The label anchor is enabled once a scale has been applied.
 * SetScale runs at Start, and in the editor it runs again whenever the screen width changes.
 */
using UnityEngine;

public class ScaleVisitDeck : MonoBehaviour
{
    public GameObject TopLeftGO;
    public GameObject BottomRightGO;
    public UIAnchor lblAnchor;

    public int decWidth = 830;
    public float pc = 0.6f;

    public float lastScale = 1f;
    protected float lastWidth;
    protected bool IsInitScale = false;

    void OnEnable()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        SetScale();
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isEditor && lastWidth != Screen.width)
        {
            SetScale();
            lastWidth = Screen.width;
        }
    }

    public void SetScale()
    {

        float width = Mathf.Abs(TopLeftGO.transform.localPosition.x - BottomRightGO.transform.localPosition.x);
        
        // For example, a span of 1000 with pc 0.6 and decWidth 830 gives a scale of about 0.723.
        float currScale = width* pc / decWidth;
        
        if (Mathf.Abs(currScale - lastScale) > 0.01f || !IsInitScale)
        {
            IsInitScale = true;
            lastScale = currScale;
            transform.localScale = new Vector3(lastScale, lastScale, 1);

            // The anchor is enabled only after a scale has been applied, so it first positions the
            // label against scaled content.
            lblAnchor.enabled = true;
        }
    }
}
