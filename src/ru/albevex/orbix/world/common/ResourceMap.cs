#region

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace ru.albevex.orbix.world.common
{
/**
 * holds amount of resources for each resource type - resource amount map
 */

public class ResourceMap : Dictionary<ResourceType, int>
{
	/// <summary>
	/// Shared mutable instance. Writing into it changes every caller that reads Zero.
	/// </summary>
	public static readonly ResourceMap Zero = new ResourceMap();

	/**
	 * default constructor
	 */

	public ResourceMap()
	{
	}

	/**
	 * Copy constructor - stores values from copy into new map
	 * 
	 * @param copy
	 *            - resource map to copy
	 */

	public ResourceMap(ResourceMap copy)
	{
		foreach (ResourceType resourceType in copy.Keys)
		{
			this[resourceType] = copy[resourceType];
		}
	}

	/**
	 * Recreate object from string.
	 * 
	 * @param cost
	 *            - string representation of resource map in format like
	 *            "1 gold, 2 wood, 1000 stone" is interpreted as
	 *            {gold:1,wood:2,stone:1000}
	 * @return new ResourceMap that corresponds to string.
	 */

	public static ResourceMap StringToResourceMap(string cost)
	{
		// Example: null, blank or the string "0" all give an empty map.
		if (string.IsNullOrEmpty(cost) || cost.Trim().Length == 0 || cost.Equals("0"))
		{
			return new ResourceMap();
		}
		string[] resources = cost.Split(new char[] { ',' });
		ResourceMap res = new ResourceMap();
		foreach (string res1 in resources)
		{
			string res2 = res1.Trim();
			if (res2.Length == 0)
			{
				continue;
			}
			// Each item must be "<amount> <TypeName>" separated by one space. A missing name
			// throws IndexOutOfRangeException, and a non-numeric amount throws FormatException.
			string[] keyValue = res2.Split(new char[] { ' ' });
			int i = int.Parse(keyValue[0]);
			// Zero or negative amounts are skipped. A repeated type keeps the last positive
			// amount.
			if (i > 0)
			{
				ResourceType type = ResourceType.FromString(keyValue[1]);
				res[type] = i;
			}
		}
		return res;
	}

	public void Add(ResourceMap other)
	{
		foreach (ResourceType res in other.Keys)
		{
			if (!ContainsKey(res))
			{
				this[res] = 0;
			}
			this[res] += other[res];
		}
	}

	/**
	 * Returns value for resource key in this map. If no such value - returns 0
	 * 
	 * @param key
	 *            - ResourceType to get
	 * @return value for key or 0
	 */

	new public int this[ResourceType key]
	{
		get
		{
			if (!ContainsKey(key))
			{
				return 0;
			}
			return base[key];
		}
		set
		{
			base[key] = value;
		}
	}

	/**
	 * creates new instance of ResourceMap with keys contained in collection,
	 * each map values set to 0
	 * 
	 * @param keys
	 *            - IEnumerable of ResourceType objects
	 * @return new ResourceMap with all keys.
	 */

	public static ResourceMap CreateWithKeys(IEnumerable keys)
	{
		ResourceMap resourceMap = new ResourceMap();
		foreach (ResourceType resourceType in keys)
		{
			resourceMap[resourceType] = 0;
		}
		return resourceMap;
	}

	/**
	 * Creates new instance with values of second substracted from values in
	 * first resource map
	 * 
	 * @param first
	 * @param second
	 * @return new instance of ResourceMap with first.val - second.val which
	 *         keys are from both maps
	 */

	public static ResourceMap Subtract(ResourceMap first, ResourceMap second)
	{
		ResourceMap res = new ResourceMap(first);
		foreach (ResourceType resourceType in second.Keys)
		{
			if (!res.ContainsKey(resourceType))
			{
				res[resourceType] = 0;
			}
			// Results can go negative. Example: {Gold:5} - {Gold:8, Wood:2} gives {Gold:-3,
			// Wood:-2}.
			res[resourceType] -= second[resourceType];
		}
		return res;
	}

	/**
	 * Creates new instance with values of second added to values in
	 * first resource map
	 * 
	 * @param first
	 * @param second
	 * @return new instance of ResourceMap with first.val + second.val value
	 */
	public static ResourceMap Add(ResourceMap first, ResourceMap second)
	{
		ResourceMap res = new ResourceMap(first);
		foreach (ResourceType resourceType in second.Keys)
		{
			if (!res.ContainsKey(resourceType))
			{
				res[resourceType] = 0;
			}
			res[resourceType] += second[resourceType];
		}
		return res;
	}

	/**
	 * Multiplies all resources by integer factor - creates new map with such
	 * multiple values
	 * 
	 * @param rm
	 *            - resource map
	 * @param factor
	 *            - int factor
	 * @return new ResourceMap with all resources_amount*factor
	 */

	public static ResourceMap Mult(ResourceMap rm, int factor)
	{
		ResourceMap res = new ResourceMap(rm);
		// The keys are copied first, because assigning through the indexer while enumerating Keys
		// would invalidate the enumerator.
		foreach (ResourceType resourceType in new List<ResourceType>(res.Keys))
		{
			// No overflow check. Large factors wrap around.
			res[resourceType] *= factor;
		}
		return res;
	}

	/**
	 * See Mult(ResourceMap rm, int factor) for explanation Calculations are
	 * made in floats - then round back to integers.
	 */

	public static ResourceMap Mult(ResourceMap rm, float factor)
	{
		ResourceMap res = new ResourceMap(rm);
		foreach (ResourceType resourceType in new List<ResourceType>(res.Keys))
		{
			// Mathf.RoundToInt rounds halves to even. Example: 5 * 0.5 = 2.5 rounds to 2.
			res[resourceType] = Mathf.RoundToInt(res[resourceType] * factor);
		}
		return res;
	}

	/**
	 * Checks if two maps are equal. Maps are equal if it's resource amount are
	 * equal for same resource types or if first not contains resource, second's
	 * resource is 0 and versa.
	 * 
	 * @param first
	 * @param second
	 * @return true if equals.
	 */

	public static bool Equals(ResourceMap first, ResourceMap second)
	{
		// Only the seven registered types are compared, and an absent key counts as 0.
		foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
		{
			if (first.ContainsKey(resourceType) && second.ContainsKey(resourceType))
			{
				if (first[resourceType] != second[resourceType])
				{
					return false;
				}
			}
			else if (!first.ContainsKey(resourceType))
			{
				if (second.ContainsKey(resourceType) && second[resourceType] != 0)
				{
					return false;
				}
			}
			else if (first.ContainsKey(resourceType) && first[resourceType] != 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Only keys in other are checked. A key missing from this counts as 0.
	/// </summary>
	public bool IsBiggerOrEqualTo(ResourceMap other)
	{
		foreach (ResourceType resourceType in other.Keys)
		{
			int n = other.ContainsKey(resourceType) ? other[resourceType] : 0;
			int m = ContainsKey(resourceType) ? this[resourceType] : 0;
			if (m < n)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Needs every key of other to be strictly greater here. An empty other returns true. Note that
	/// a &lt; b is not simply the negation of a &gt;= b.
	/// </summary>
	public bool IsBiggerThan(ResourceMap other) {
		foreach (ResourceType resourceType in other.Keys) {
			int m = ContainsKey(resourceType) ? this[resourceType] : 0;
			if (other[resourceType] >= m) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// True as soon as any key of other is strictly smaller than the amount here.
	/// </summary>
	public bool IsOneResourceBiggerThan(ResourceMap other)
	{
		foreach (ResourceType resourceType in other.Keys)
		{
			int m = ContainsKey(resourceType) ? this[resourceType] : 0;
			if (other[resourceType] < m) {
				return true;
			}
		}

		return false;
	}
	
	/**
	 * Returns true if all amounts in this map are 0.
	 */

	public bool IsZero()
	{
		foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
		{
			if (ContainsKey(resourceType) && this[resourceType] != 0)
			{
				return false;
			}
		}
		return true;
	}

	/**
	 * Creates new map which values are maximum of two maps over same resource
	 * types.
	 * 
	 * @param first
	 * @param second
	 */

	public static ResourceMap Max(ResourceMap first, ResourceMap second)
	{
		// Zero maxima are left out, so the result holds only nonzero entries.
		ResourceMap res = new ResourceMap();
		foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
		{
			int n1 = first.ContainsKey(resourceType) ? first[resourceType] : 0;
			int n2 = second.ContainsKey(resourceType) ? second[resourceType] : 0;
			int max = Mathf.Max(n1, n2);
			if (max != 0)
			{
				res[resourceType] = max;
			}
		}
		return res;
	}

	/**
	 * Returns server representation of the map
	 * 
	 * @return array of int amounts where ResourceTypes are in its order in
	 *         static class ResourceType
	 */

	public int[] ToServerArray()
	{
		// The size 7 matches the seven registered types. Positions follow the insertion order of
		// ResourceTypes: Gold, Fish, Bread, Meat, Wood, Stone, Iron.
		int[] array = new int[7];
		int i = 0;
		foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
		{
			array[i++] = this[resourceType];
		}

		return array;
	}

	public ResourcePair<int> GetFirstNonZero()
	{
		// "First" follows the dictionary's enumeration order. Returns null if every value is 0 or
		// the map is empty.
		foreach (KeyValuePair<ResourceType, int> resourceValuePair in this)
		{
			if (resourceValuePair.Value != 0)
			{
				return new ResourcePair<int>
				{
				  Resource = resourceValuePair.Key,
				  Value = resourceValuePair.Value
				};
			}
		}

		return null;
	}

	public ResourcePair<int> GetFirst()
	{
		foreach (KeyValuePair<ResourceType, int> resourceValuePair in this)
		{
			return new ResourcePair<int>
			{
				Resource = resourceValuePair.Key,
				Value = resourceValuePair.Value
			};
		}

		return null;
	}
	
	
	/**
	 * convert server representation of resource map (int[] array) into
	 * client-side ResourceMap
	 * 
	 * @param array
	 *            - array of size 7, containing amount of resource of n-th type in
	 *            n-th position
	 */

	public static ResourceMap FromServerArray(int[] array)
	{
		// Any length other than 7 returns null instead of throwing. A null array throws
		// NullReferenceException.
		if (array.Length != 7)
		{
			return null;
		}
		return new ResourceMap()
		{
		  {ResourceType.Gold, array[0]},
		  {ResourceType.Fish, array[1]},
		  {ResourceType.Bread, array[2]},
		  {ResourceType.Meat, array[3]},
		  {ResourceType.Wood, array[4]},
		  {ResourceType.Stone, array[5]},
		  {ResourceType.Iron, array[6]}
		};
	}

	public static ResourceMap operator +(ResourceMap first, ResourceMap second)
	{
		return Add(first, second);
	}

	public static ResourceMap operator -(ResourceMap first, ResourceMap second)
	{
		return Subtract(first, second);
	}

	public static ResourceMap operator -(ResourceMap first)
	{
		return ResourceMap.Mult(first, -1);
	}

	public static ResourceMap operator *(ResourceMap rm, int factor)
	{
		return ResourceMap.Mult(rm, factor);
	}

	public static ResourceMap operator *(int factor, ResourceMap rm)
	{
		return ResourceMap.Mult(rm, factor);
	}

	public static ResourceMap operator *(ResourceMap rm, float factor)
	{
		return ResourceMap.Mult(rm, factor);
	}

	public static ResourceMap operator *(float factor, ResourceMap rm)
	{
		return ResourceMap.Mult(rm, factor);
	}

	public static ResourceMap operator /(ResourceMap rm, int factor)
	{
		//invert operator
		return ResourceMap.Mult(rm, 1f/factor);
	}

	public static bool operator >=(ResourceMap first, ResourceMap second)
	{
		return first.IsBiggerOrEqualTo(second);
	}

	public static bool operator <=(ResourceMap first, ResourceMap second)
	{
		return second.IsBiggerOrEqualTo(first);
	}

	public static bool operator >(ResourceMap first, ResourceMap second)
	{
		return first.IsBiggerThan(second);
	}

	public static bool operator <(ResourceMap first, ResourceMap second)
	{
		return second.IsBiggerThan(first);
	}

	/// <summary>
	/// Same test as IsOneResourceBiggerThan, but returns the first matching type, or null.
	/// </summary>
	public ResourceType GetOneResourceBiggerThan(ResourceMap other)
	{
		foreach (ResourceType resourceType in other.Keys)
		{
			int m = ContainsKey(resourceType) ? this[resourceType] : 0;
			if (other[resourceType] < m)
			{
				return resourceType;
			}
		}
		return null;
	}

	public override string ToString()
	{
		string s = "[ ";
		foreach (ResourceType res in Keys)
		{
			s += res + ":" + this[res] + " ";
		}
		return s + "]";
	}

}
}
