/*
 * Plain records serialized to JSON for the edit-mode unit lists.
 */
using System.Collections.Generic;

public class EditModUnitsSaveData
{
    public List<EditModUnitSaveData> Units;
}

public class EditModUnitSaveData
{
    public int Id;
    public int Level;
    public int Count;
}
