/*
 * Restarts the Animator from normalized time zero each time this component is enabled, then
 * disables the component so the next enable repeats it.
 */
using UnityEngine;

public class RestartAnimation : MonoBehaviour {
    public Animator anim;
    void OnEnable () {
        anim.Play(0, -1, 0f);
        enabled = false;
    }
}
