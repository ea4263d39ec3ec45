/*
 * Fits the attack menu to the rectangle spanned by two corner markers, minus the left and top
 * borders. It recomputes the layout whenever the parent UIRoot reports a resize. One uniform scale
 * comes from the available width divided by the background sprite's width. The background height,
 * the attack button and the ship strip are then sized from that scale.
 */
using UnityEngine;

public class ScaleAttackMenu : MonoBehaviour {

    public UISprite bgSprite;
    public UISprite bgShips;
    public GameObject attackBtn;
    public GameObject TopLeftGO;
    public GameObject BottomRightGO;

    public float lastScale = 1f;
    public float borderLeft = 91f;
    public float borderTop = 52f;
	
    private void OnEnable(){
    }

	void Start () {
        UIRoot UIR = NGUITools.FindInParents<UIRoot>(gameObject);
        UIR.OnResize += OnRes;
        SetScale();
	}
    void OnRes() {
        SetScale();
    }
	
    public void SetScale()
    {
        float borderBgWidth = Mathf.Abs(TopLeftGO.transform.localPosition.x - BottomRightGO.transform.localPosition.x) - borderLeft;//thw width bg
        float borderBgHeight = Mathf.Abs(TopLeftGO.transform.localPosition.y - BottomRightGO.transform.localPosition.y) - borderTop;//thw height bg
        float scale = GetFactor(borderBgWidth, bgSprite.width);
        // The layout is reapplied only when the scale moves by more than 0.01. Because lastScale
        // starts at 1, a first computed scale within 0.01 of 1 leaves the transform and all sizes
        // untouched.
        if (Mathf.Abs(scale - lastScale) > 0.01f)
        {
            
            lastScale = scale;
            transform.localScale = new Vector3(lastScale, lastScale, lastScale);
            transform.localPosition = new Vector3(TopLeftGO.transform.localPosition.x + borderLeft,
                                TopLeftGO.transform.localPosition.y - borderTop, 
                                TopLeftGO.transform.localPosition.z);
            
            
            // The height is divided by the node's own scale so that its on-screen height equals
            // the available height: 600 available at scale 1.5 gives a sprite height of 400.
            bgSprite.height = (int)(borderBgHeight / lastScale);
            
            //Scale btn attack
            float scaleBtn = GetFactor(bgSprite.height / 2, attackBtn.GetComponent<UISprite>().height)-0.1f;//y 
            
            // The button is first sized so its sprite fills half the background height. If its
            // child sprite at twice its width would then be wider than the available width, the
            // factor is taken from the width instead.
            if (attackBtn.transform.GetChild(0).gameObject.GetComponent<UISprite>().width * 2 * (scaleBtn-0.1f) > borderBgWidth)
            {
                scaleBtn = GetFactor(borderBgWidth, attackBtn.transform.GetChild(0).gameObject.GetComponent<UISprite>().width * 2)-0.1f; //x.
            }
            
            
            attackBtn.transform.localScale = new Vector3(scaleBtn, scaleBtn, scaleBtn);
            Vector3 attackPos = attackBtn.transform.localPosition;
            attackPos.y = -bgSprite.height * 0.75f;
            attackBtn.transform.localPosition = attackPos;

            //Scale ships
            float scaleShips = GetFactor(bgSprite.height / 2, bgShips.height);
            bgShips.transform.localScale = new Vector3(scaleShips, scaleShips, scaleShips);
            bgShips.width =  (int) (borderBgWidth * 1.2);
            

        }
    }

    void Scale(float scale)
    {
       
    }

    void Update()
    {
        
    }
    protected float GetFactor(float to, float from)
    {
        return to / from;
    }
}
