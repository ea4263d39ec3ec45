/*
 * Shows or hides this GameObject to match the bound boolean value.
 */
using System;
using UnityEngine;


[Serializable]
[AddComponentMenu("NGUI/NData/Bool Active Binding")]
public class NguiActiveBinding : NguiBooleanBinding
{
    protected override void ApplyNewValue(bool newValue)
    {
        gameObject.SetActive(newValue);
    }

    
}
