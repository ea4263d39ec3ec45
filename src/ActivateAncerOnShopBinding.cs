/*
 * Each time the source binding raises OnClear, this calls the anchor component's OnEnable again;
 * the subscription is made in Start.
 */
using UnityEngine;

public class ActivateAncerOnShopBinding : MonoBehaviour {

	public BufferNguiItemsSourceBinding source;
	public OnEnableAncher ancherSource;
	void Start ()
	{
	    source.OnClear += SourceOnClear;
	}

	private void SourceOnClear()
	{
		ancherSource.OnEnable();		
		
	}
}
