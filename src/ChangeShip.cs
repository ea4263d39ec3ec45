/*
 * Switches which ship variant is shown under each object in ObjList, and runs from the component's
 * context menu in the editor. For a single colour it hides every direct child of each listed
 * object, then turns on only the child whose name matches the colour. All instead turns every
 * direct child on. Null entries in ObjList are skipped.
 */
using UnityEngine;
using System.Linq;
using System;

public class ChangeShip : MonoBehaviour
{
    public enum SHIP_TYPE
    {
        Brown,
        Gold,
        Red,
        Blue,
        Purple,
        All,
    }

    public GameObject[] ObjList;
    public SHIP_TYPE ShipType;

    [ContextMenu("ChangeShip")]
    void ChangeShipByNum()
    {
        switch (ShipType)
        {
            case SHIP_TYPE.Brown:
                ChangeDef("Brown");
                break;
            case SHIP_TYPE.Gold:
                ChangeDef("Gold");
                break;
            case SHIP_TYPE.Red:
                ChangeDef("Red");
                break;
            case SHIP_TYPE.Blue:
                ChangeDef("Blue");
                break;
            case SHIP_TYPE.Purple:
                ChangeDef("Purple");
                break;
            case SHIP_TYPE.All:
                // All only activates children and hides none first, so every variant becomes
                // visible at once.
                for (int j = 0; j < ObjList.Count(); j++)
                {
                    if (ObjList[j] != null)
                        ActivateChildren(ObjList[j]);
                }
                break;
            default: break;
        }
    }

    void DeactivateChildren(GameObject g)
    {
        int childs = g.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            g.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void ActivateChildren(GameObject g)
    {
        int childs = g.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            g.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    void ChangeDef(string shipPref)
    {
        for (int i = 0; i < ObjList.Count(); i++)
        {
            if (ObjList[i] != null)
            {
                DeactivateChildren(ObjList[i]);
                // Find matches a direct child by name, for example "Red". If no child has that
                // name, the object is left with all its children hidden.
                var g = ObjList[i].transform.Find(shipPref);
                if (g != null)
                    g.gameObject.SetActive(true);
            }
        }
    }
}
