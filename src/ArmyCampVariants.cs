/*
 * For each army camp level in armyCamps, lists every mix of unit types whose total space exactly
 * fills that camp's troop capacity, logging each mix and collecting the mixes per camp. Units with
 * a BarracksLevel above the camp level are left out, and the capacity comes from the
 * ArmyBuildingData entry with TypeID 1 at that level. The search is depth-first over a stack of
 * partial ItemCollections: each popped collection is extended by one unit of every type, and a
 * sorted-id key keeps a mix that was already expanded from being pushed again, so the order in
 * which units were added never matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArmyCampVariants : MonoBehaviour
{
    private class ItemCollection
    {
        private int maxCapacity;
        private int currentCapacity;

        private List<Item> collection = new List<Item>();

        public ItemCollection(int capacity)
        {
            maxCapacity = capacity;
        }

        /// <summary>
        /// Rejects an item that would push the total weight past maxCapacity, so currentCapacity
        /// never exceeds it and CheckFilled is true only at an exact fill.
        /// </summary>
        public bool Add(Item x)
        {
            if (currentCapacity + x.weight > maxCapacity)
            {
                return false;
            }

            collection.Add(x);
            currentCapacity += x.weight;

            return true;
        }

        public bool Compare(ItemCollection collection)
        {
            return collection.ToString() == this.ToString();
        }

        public bool CheckFilled()
        {
            return currentCapacity >= maxCapacity;
        }

        public override string ToString()
        {
            // Each id is followed by a comma, so distinct sorted id lists such as 1,12 and 11,2
            // give distinct keys.
            return collection.OrderBy(x => x.id). Aggregate(string.Empty, (current, i) => current + i.id.ToString() + ",");
        }

        public ItemCollection Clone()
        {
            ItemCollection result = new ItemCollection(maxCapacity);
            foreach (var item in collection)
            {
                result.Add(item);
            }

            return result;
        }
    }

    private class Item
    {
        public string name;
        public int id;
        public int weight;
    }

    public int[] armyCamps;

    private DataProvider dataProvider;

    public void Do()
    {
        dataProvider  = FindObjectOfType<DataProvider>();

        List<List<ItemCollection>> result = new List<List<ItemCollection>>();

        foreach (var armyCamp in armyCamps)
        {
            List<Item> items = new List<Item>();
            foreach (var unitData in dataProvider.UnitData)
            {
                if (unitData.BarracksLevel > armyCamp) continue;
                items.Add(new Item(){id = unitData.TypeID, name = unitData.NameKey, weight = unitData.BarracksSpace});
            }

            int count = 0;

            // First throws InvalidOperationException if no army building with TypeID 1 has this
            // level.
            int maxCapacity = dataProvider.ArmyBuildingData.First(
                x => x.TypeID == 1
            && x.Level == armyCamp).TroopCapacity;

            List<ItemCollection> armyCampVariants = new List<ItemCollection>();
            HashSet<string> items2 = new HashSet<string>();
            Stack<ItemCollection> queue = new Stack<ItemCollection>();
            queue.Push(new ItemCollection(maxCapacity));

            while (queue.Count != 0)
            {
                ItemCollection collection = queue.Pop();
                // The key is recorded when a collection is popped, so a later clone with the same
                // sorted ids is not pushed again.
                items2.Add(collection.ToString());

                // A partial mix whose free space is smaller than every unit weight gets no
                // children and is dropped, not reported. For example, with capacity 3 and ids 1
                // and 2 weighing 1 and 2, only the keys 1,2, and 1,1,1, reach this branch.
                if (!collection.CheckFilled())
                {
                    foreach (var item in items)
                    {
                        ItemCollection clone = collection.Clone();
                        if (clone.Add(item) && !items2.Contains(clone.ToString()))
                        {
                            queue.Push(clone);
                        }
                    }
                }
                else
                {
                    Debug.Log("result " + (count++) + " " + collection);
                    armyCampVariants.Add(collection);
                }
            }
            result.Add(armyCampVariants);
        }
    }
}
