/*
 * Sends tagged statistics requests to a stats server, with the protocol version, device id, login,
 * session key and town hall level attached to each one. Init must run first: it stores the
 * MonoBehaviour that hosts the coroutines, reads the fixed values and enables sending. Until then
 * SendTag does nothing. Each SendTag call re-reads the login, session and town hall level before
 * it starts the request coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using UnityEngine;

public class TagManager : ITagManager {


    [Inject]
    public IPlatformDependent PlatformDependent { protected get; set; }

    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public IProfiles Profiles { protected get; set; }

    private MonoBehaviour monoBehaviour;

    public void Init(MonoBehaviour monoBehaviour)
    {
        this.monoBehaviour = monoBehaviour;

        version = Settings.PROTOCOL_VERSION;
        uid = SystemInfo.deviceUniqueIdentifier;
        isInit = true;
    }

    public void SendTag(string str)
    {
        if (!isInit)
        {
            return;
        }

        profileId = PlatformDependent == null ? string.Empty : PlatformDependent.GetLogin();
        session = MainConnection == null ? string.Empty : MainConnection.GetSessinKey();

        if (Profiles != null && Profiles.UserPlanet != null)
        {
            var bld = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall);
            if (bld != null)
            {
                // When there is no planet or town hall, thLvl keeps its last value, which starts
                // out as an empty string.
                thLvl = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall).GetLevel().ToString();    
            }
        }
       
        monoBehaviour.StartCoroutine(Send(str));
    }

    private string version;
    private string uid;
    private string profileId;
    private string session;

    private string thLvl = string.Empty;

    /// <summary>
    /// The placeholders are not in argument order. Send passes the tag fifth, so it fills {4}, and
    /// it passes the level sixth, so it fills {5}. The constant 2 fills the client placeholder {6}.
    /// </summary>
    private string url =
        ru.albevex.orbix.settings.Settings.SERVER_URL_STAT + "?version={0}&uid={1}&profileId={2}&session={3}&lvl={5}&client={6}&tag={4}";

    private bool isInit;

    System.Collections.IEnumerator Send(string str)
    {
        // Yielding the WWW object keeps the coroutine alive until the request completes. The
        // response itself is never read.
        WWW www = new WWW(string.Format(url, version, uid, profileId, session, str, thLvl, 2));
        yield return www;
    }
}
