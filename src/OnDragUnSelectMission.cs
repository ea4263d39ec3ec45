/*
 * Any drag on this object clears the mission window's selection through the root context.
 */
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class OnDragUnSelectMission : MonoBehaviour {


	void OnDrag( Vector2 delta )
	{
		this.GetRootContext().MissionWin.UnSelect();
	}
}
