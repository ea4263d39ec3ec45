/*
 * Holds spell ids and unit id/count pairs filled in the inspector. It exposes the object through a
 * static field.
 */
using UnityEngine;

using System.Collections.Generic;

using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;

public class EditModeTestAttack : MonoBehaviour
{

    [SerializeField]
    public List<SpellCount> spells;
    [SerializeField]
    public List<UnitCount> units;
    public static EditModeTestAttack instance;

    void Start()
    {
        // The static reference is null until Start runs, and the last instance to start replaces
        // it.
        instance=this;
    }

    [System.Serializable]
    public class UnitCount
    {
        public int unitId = 0;
        public int unitCount = 0;
    }
    [System.Serializable]
    public class SpellCount
    {
        public int SpellId;
    }
}
