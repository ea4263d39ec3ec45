/*
 * Lets the user edit the platform login and reconnect with it. Init loads the current login into
 * the bound Name, and OnSaveClick stores Name back before asking the game manager to reconnect.
 */
using EZData;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;

using UnityEngine;

public class ReloginContext : Context 
{
    [Inject] public IPlatformDependent PlatformDependent { private get; set; }
    [Inject] public IGameManager GameManager { private get; set; }

	public ReloginContext()
	{
	}

	#region Name

	private readonly Property<string> _privateNameProperty = new Property<string>();

	public Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}

	public string Name
	{
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
	}
	#endregion Name

    #region Methods

    public void Init()
    {
        Name = PlatformDependent.GetLogin();
    }

    /// <summary>
    /// SetLogin runs before Reconnect, so the edited login is stored before reconnecting starts.
    /// </summary>
    public void OnSaveClick()
    {
        PlatformDependent.SetLogin(Name);
        GameManager.Reconnect();
    }
	#endregion Methods
}
