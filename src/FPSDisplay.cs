/*
 * Shows the frame rate in the attached UILabel, recomputed about every half second and coloured by
 * threshold.
 */
using UnityEngine;

public class FPSDisplay:MonoBehaviour {
    
    private UILabel _label;
    
    private int _frames;
    
    private float _lastTime;
    
    
    public FPSDisplay() {
    }
    
    private void Start() {
        _label = (UILabel)base.GetComponent<UILabel>();
        return;
    }
    
    private void OnEnable() {
        // Restarting the window on enable keeps time spent disabled out of the first reading.
        this._lastTime = Time.time;
        this._frames = 0;
        return;
    }
    
    private void LateUpdate() {
        _frames = _frames + 1;
        float elapsed = Time.time - _lastTime;
        // 40 frames over 0.8 s gives "FPS: 50.00" in green; above 15 and up to 30 is yellow, and
        // 15 or less is red.
        if (elapsed > 0.5f) {
            float fps = _frames / (Time.time - _lastTime);
            _label.text = string.Format("FPS: {0:F2}", fps);
            if (fps > 30f) {
                _label.color = Color.green;
            } else if (fps > 15f) {
                _label.color = Color.yellow;
            } else {
                _label.color = Color.red;
            }
            this._lastTime = Time.time;
            this._frames = 0;
        }
        return;
    }
}
