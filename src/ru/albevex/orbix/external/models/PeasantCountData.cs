/*
 * Maps a town hall level to an integer count.
 */
using System;

namespace ru.albevex.orbix.external.models
{
	[Serializable]
    public class PeasantCountData
    {
        public int THLevel;
		public int Count;
    }
}
