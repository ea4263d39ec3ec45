/*
 * Pairs a ResourceType with an amount of any value type and can parse both from text.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
	/**
	 * Представляет пару значений: тип ресурса и количество.
	 */
	public class ResourcePair<T> where T : struct
	{
		public ResourcePair()
		{
		}

		public ResourceType Resource
		{
			get;
			set;
		}

		public T Value
		{
			get;
			set;
		}

		/// <summary>
		/// Expects text like "5 Wood". The part before the first space becomes T through
		/// Convert.ChangeType, and the next part goes through ResourceType.FromString. Input with
		/// no second word throws.
		/// </summary>
		public static ResourcePair<T> FromString(string str)
		{
			ResourcePair<T> resourcePair = new ResourcePair<T>();
			string[] vals = str.Split(' ');
			object val = Convert.ChangeType(vals[0], typeof (T));
			resourcePair.Value = (T) val;
			resourcePair.Resource = ResourceType.FromString(vals[1]);

			return resourcePair;
		}
	}
}
