/*
 * Initialised with a MonoBehaviour, it sends tags given as strings.
 */
using UnityEngine;

public enum TagType{None, Mechanical, Small};

public interface ITagManager 
{
	#region IManager implementation
	
	void Init(MonoBehaviour monoBehaviour);
	
	void SendTag(string str);

	#endregion
}
