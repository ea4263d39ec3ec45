/*
 * Enables the assigned UIAnchor when this object is enabled and switches it off after timeEnable
 * seconds, repeating the switch-off each time the timer fills again.
 */
using UnityEngine;

public class OnEnableAncher : MonoBehaviour
{
	public UIAnchor ancher;
	private float deltaTime;

	public float timeEnable = 0.1f;

	public void OnEnable()
	{
		this.ancher.enabled = true;
		this.deltaTime = 0f;
	}

	private void Update()
	{
		this.deltaTime += Time.deltaTime;
		if (this.deltaTime >= this.timeEnable)
		{
			this.ancher.enabled = false;
			this.deltaTime = 0f;
		}
	}
}
