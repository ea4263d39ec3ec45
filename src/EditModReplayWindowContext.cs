/*
 * Starts replays of test data from the edit mode. Every replay first caches the edited planet
 * through EditModeInfoWindow. Ids are indexes into the assets under Resources/TestData, and
 * ReplayAll and ReplayOne start only when the id is below the asset count.
 */
using EZData;
using ru.albevex.orbix.test;
using ru.albevex.orbix.unils.extensions;
using UnityEngine;

public class EditModReplayWindowContext : Context
{
	[IoC.Inject]
	public IReplayManager ReplayManager
	{
		protected get;
		set;
	}

	public Property<int> StartReplayAllIdProperty { get; } = new Property<int>();

	public int StartReplayAllId
	{
		get
		{
			return StartReplayAllIdProperty.GetValue();
		}
		set
		{
			StartReplayAllIdProperty.SetValue(value);
		}
	}

	public Property<int> ReplayOneIdProperty { get; } = new Property<int>();

	public int ReplayOneId
	{
		get
		{
			return ReplayOneIdProperty.GetValue();
		}
		set
		{
			ReplayOneIdProperty.SetValue(value);
		}
	}

	public void Init()
	{
		ReplayOneId = 0;
		StartReplayAllId = 0;
	}

	public void ReplayAll()
	{
		this.GetRootContext().EditModeInfoWindow.CacheCurrentPlanet();
		Object[] array = Resources.LoadAll("TestData");
		// With 5 TestData assets, Length - 1 is 4, so ids 0 to 4 pass this check.
		if (array.Length - 1 >= StartReplayAllId)
		{
			ReplayManager.PlayAllTest(StartReplayAllId);
		}
	}

	public void ReplayOne()
	{
		this.GetRootContext().EditModeInfoWindow.CacheCurrentPlanet();
		Object[] array = Resources.LoadAll("TestData");
		if (array.Length - 1 >= ReplayOneId)
		{
			ReplayManager.PlayTest(ReplayOneId);
		}
	}

	public void SaveLastReplay()
	{
		ReplayManager.SaveLastReplay();
	}

	public void ReplayLast()
	{
		this.GetRootContext().EditModeInfoWindow.CacheCurrentPlanet();
		Object[] array = Resources.LoadAll("TestData");
		// Plays the highest index; with an empty folder the value passed is -1.
		ReplayManager.PlayTest(array.Length - 1);
	}
}
