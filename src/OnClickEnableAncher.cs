/*
 * Turns the UIAnchor on for about timeEnable seconds after each click (0.1 by default), then
 * Update switches it off again.
 */
using UnityEngine;

public class OnClickEnableAncher : MonoBehaviour
{
    public UIAnchor ancher;

    private float deltaTime = 0f;
    public float timeEnable = 0.1f;

    public void OnClick()
    {
        ancher.enabled = true;
        deltaTime = 0f;
    }

    private void Update()
    {
        deltaTime += Time.deltaTime;
        if (deltaTime >= timeEnable)
        {
            ancher.enabled = false;
            deltaTime = 0f;
        }
    }
}
