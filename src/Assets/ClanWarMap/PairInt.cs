/*
 * Plain integer pair used for grid cell coordinates and neighbour offsets.
 */
using UnityEngine;

namespace Assets.ClanWarMap
{
	public struct PairInt
	{
		public int x, y;
		public PairInt(int x, int y)
		{
			this.x = x;
			this.y = y; 
		}
	}
}
