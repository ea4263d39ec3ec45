/*
 * Lays out the table's children in numeric name order, so "10" follows "9"; a non-integer name
 * makes int.Parse throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DTUITable : UITable
{
    public static int SortByNameInt(Transform a, Transform b)
    {
        return int.Parse(a.name).CompareTo(int.Parse(b.name));
    }

    protected override void Sort(List<Transform> list)
    {
        list.Sort(SortByNameInt);
    }
}
