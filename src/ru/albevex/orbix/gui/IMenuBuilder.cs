/*
 * Menu loading contract with a loaded flag and a completion callback.
 */
using System;

namespace ru.albevex.orbix.gui
{
	public interface IMenuBuilder
	{
		bool isLoaded { get; }

		Action OnCompleat { get; set; }

		void LoadBeforePlanet();
	}
}
