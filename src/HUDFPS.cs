/*
 * Draws the smoothed frame time and frame rate as a white label in the top-left corner, with the
 * font sized from the screen height.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour {
	private float deltaTime = 0.0f;
	
	void Update()
	{
		// Exponential moving average: each frame moves the estimate 10% of the way toward the
		// latest frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	
	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(0, 0, w, h * 2 / 70);
		style.alignment = TextAnchor.UpperLeft;
		// Integer math: a 1080-pixel-high screen gives a 30-pixel font.
		style.fontSize = h * 2 / 70;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);                 
	}
}
