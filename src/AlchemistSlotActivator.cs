using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Toggles each listed object and component on both enable and disable, so every entry sits in one
/// state while this is active and the opposite state while it is inactive.
/// </summary>
public class AlchemistSlotActivator : MonoBehaviour
{
    public List<GameObject> viewEnable;
    public List<MonoBehaviour> components;

    public List<Transform> rotationReset;

    void OnEnable()
    {
        ChackView();
    }

    void OnDisable()
    {
        ChackView();
    }

    void ChackView()
    {
        foreach (var view in viewEnable)
        {
            // Flipping from activeSelf rather than activeInHierarchy means an object hidden by an
            // inactive parent is toggled from its own state here.
            view.SetActive(!view.activeSelf);
        }
        foreach (var view in components)
        {
            view.enabled = !view.enabled;
        }
        foreach (var r in rotationReset)
        {
            for (int i = 0; i < r.childCount; i++)
            {
                // new Quaternion() is all zeros, not Quaternion.identity; Unity treats it as no
                // rotation, but it is not a normalised value.
                r.GetChild(i).localRotation = new Quaternion();
            }
        }
    }
}
