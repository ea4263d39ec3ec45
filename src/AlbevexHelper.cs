/*
 * Static helpers for the UI: a sprite cache, screen DPI and size estimates, conversion between
 * second counts and short duration strings in both directions, version-string packing, icon-name
 * builders, price colouring and a debug circle. The three sprite methods share one private static
 * dictionary, so a sprite stored by any of them is visible to the others, and none of them removes
 * an entry. The other helpers keep no state.
 */
using UnityEngine;
using System.Collections.Generic;
using ru.albevex.orbix.world.common;

public class AlbevexHelper
{
    /// <summary>
    /// Keys from GetNguiSprite and from SetCacheSprite share this one dictionary, so a cacheKey
    /// equal to some atlasName + spriteName reaches the same entry.
    /// </summary>
    static Dictionary<string, Sprite> nguiSpriteCache = new Dictionary<string, Sprite>();
    public static Sprite GetNguiSprite(string atlasName, string spriteName)
    {
        // Plain concatenation with no separator: atlas "ab" with sprite "c" and atlas "a" with
        // sprite "bc" both give "abc" and share one entry.
        string key = atlasName + spriteName;
        if (!nguiSpriteCache.ContainsKey(key))
        {
            // Runs only on a cache miss, so each pair is loaded from Resources and built once, and
            // later calls return the same Sprite object.
            GameObject prefabFile = Resources.Load(atlasName) as GameObject;
            // get atlas for building sprite
            UIAtlas uiAtlas = prefabFile.GetComponent<UIAtlas>();
            // get UISpriteData
            UISpriteData currentSprite = uiAtlas.GetSprite(spriteName);
            // get material
            Texture2D mainTexture = uiAtlas.texture as Texture2D;
            // create sprite       
            Sprite nguiSprite = Sprite.Create(mainTexture, new Rect(currentSprite.x, mainTexture.height - currentSprite.height - currentSprite.y, currentSprite.width, currentSprite.height), new Vector2(0.5f, 0.5f), 1f);

            // The rect's y treats the sprite's y as measured down from the texture top and turns
            // it into Sprite.Create's bottom-up y. For a texture 1024 high and a sprite at y 100
            // with height 50, the rect starts at 1024 - 50 - 100 = 874.
            nguiSpriteCache[key] = nguiSprite;
        }
        return nguiSpriteCache[key];
    }

    /// <summary>
    /// Wraps the whole texture in a centred sprite at one pixel per unit. The first call for a key
    /// wins: a later call with the same key leaves the stored sprite unchanged, even if it passes
    /// another texture.
    /// </summary>
    public static void SetCacheSprite(string cacheKey, Texture texture)
    {
        Texture2D mainTexture = texture as Texture2D;
        if(!nguiSpriteCache.ContainsKey(cacheKey))
        {
            Sprite icon = Sprite.Create(mainTexture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
            nguiSpriteCache[cacheKey] = icon;
        }
    }
    
    /// <summary>
    /// Returns null instead of throwing for a key that nothing has stored yet.
    /// </summary>
    public static Sprite GetCacheSprite(string cacheKey)
    {
        if(!nguiSpriteCache.ContainsKey(cacheKey))
        {
            return null;
        }
        return nguiSpriteCache[cacheKey];
    }

    public static int versionFromString(string appVersion)
    {
        string[] versions = appVersion.Split('.');
        int version = byte.Parse(versions[3]);
        version = version | byte.Parse(versions[2]) << 8;
        version = version | byte.Parse(versions[1]) << 16;
        version = version | byte.Parse(versions[0]) << 24;
        return version;
    }

    public static float ScreenDPI
    {
        get
        {
            float dpi = Screen.dpi;
            // Unity reports Screen.dpi as 0 when it cannot tell. The code then uses a platform
            // default: 160 on Android and iOS, 72 in the macOS editor and player, 96 everywhere
            // else.
            if (dpi < Mathf.Epsilon)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    dpi = 160f;
                }
                else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    dpi = 72f;
                }
                else
                {
                    dpi = 96f;
                }
            }

            return dpi;
        }
    }

    public static float ScreenDiagonal
    {
        get
        {
            // Divides only the width in pixels by the DPI, which gives the width in inches: 1080
            // pixels at 160 dpi is 6.75.
            return (Screen.width / ScreenDPI);
        }
    }

    public static bool IsPhone
    {
        get
        {
            // 720 pixels at 160 dpi gives 4.5 and counts as a phone; 1080 at 160 gives 6.75 and
            // does not.
            return ScreenDiagonal <= 6f;
        }
    }

    /// <summary>
    /// Quotes the keys of text like {a=1, b=2}: it becomes {a":1, b":2}, then {"a":1, b":2}, then
    /// {"a":1, "b":2}. Values stay unquoted, and a space anywhere, even inside a value, also gets a
    /// quote after it.
    /// </summary>
    public static string CorrectJson(string str)
    {
        string replaced = str.Replace("=", "\":");
        string replaced2 = replaced.Replace("{", "{\"");
        string replaced3 = replaced2.Replace(" ", " \"");

        return replaced3;
    }


    public static string GetTime(int sec, bool isLocalization = true, string format = "{0}{1}{2}{3}")
    {
        string DayPref = isLocalization ? Localization.Localize(LocalizationKeyMap.Day_Pref) : "{0}d";
        string HourPref = isLocalization ? Localization.Localize(LocalizationKeyMap.Hour_Pref) : "{0}h";
        string MinPref = isLocalization ? Localization.Localize(LocalizationKeyMap.Min_Pref) : "{0}m";
        string SecPref = isLocalization ? Localization.Localize(LocalizationKeyMap.Sec_Pref) : "{0}s";


        // Without this check every unit below would be zero and skipped, giving empty pieces; with
        // the fallback patterns this returns "0s ".
        if (sec == 0)
        {
            return string.Format(SecPref + " ", 0);
        }

        int _seconds = 0;
        int _minutes = 0;
        int _hours = 0;
        int _days = 0;

        // Units are split with float arithmetic. Minutes are not reduced by whole days, but
        // minutes and seconds are only shown when days is 0. For example, 3725 gives 0 days, 1
        // hour, (3725 - 3600) / 60 = 2 minutes and 3725 - 120 - 3600 = 5 seconds.
        _days = (int)((float)sec / 60.0f / 60.0f / 24.0f);

        _hours = (int)(((float)sec - _days * 60.0f * 60.0f * 24.0f) / 60.0f / 60.0f);

        _minutes = (int)(((float)sec - _hours * 60.0f * 60.0f) / 60.0f);

        _seconds = sec - _minutes * 60 - _hours * 60 * 60;

        string strDay = string.Empty;
        string strHour = string.Empty;
        string strMin = string.Empty;
        string strSec = string.Empty;

        // From one day up, only days and a non-zero hour count appear, so 90061 gives "1d 1h "
        // with the fallbacks. Below a day each non-zero unit appears: 3725 gives "1h 2m 5s " and
        // 3600 gives "1h ". The pieces fill format's {0} to {3}.
        if (_days >= 1)
        {
            strDay = string.Format(DayPref + " ", _days);
            if (_hours != 0)
            {
                strHour = string.Format(HourPref + " ", _hours);
            }
        }
        else
        {
            if (_hours != 0)
            {
                strHour = string.Format(HourPref + " ", _hours);
            }
            if (_minutes != 0)
            {
                strMin = string.Format(MinPref + " ", _minutes);
            }
            if (_seconds != 0)
            {
                strSec = string.Format(SecPref + " ", _seconds);
            }
        }

        return string.Format(format, strDay, strHour, strMin, strSec);
    }

    /// <summary>
    /// Each space-separated token is an integer followed by the unit d, h, m or s in either case,
    /// and the tokens add up: "2h 30m" gives 7200 + 1800 = 9000. A token with another final letter
    /// adds nothing, but its number must still parse. An empty token, left by a doubled or trailing
    /// space, makes Substring throw.
    /// </summary>
    public static int GetSecondsFromTimeString(string timeString)
    {
        int seconds = 0;

        string[] times = timeString.Split(' ');

        foreach (string item in times)
        {
            int currentTimestemp = int.Parse(item.Substring(0, item.Length - 1));
            switch (item.ToLower()[item.Length - 1])
            {
                case 'd':
                    seconds += currentTimestemp * 24 * 60 * 60;
                    break;
                case 'h':
                    seconds += currentTimestemp * 60 * 60;
                    break;
                case 'm':
                    seconds += currentTimestemp * 60;
                    break;
                case 's':
                    seconds += currentTimestemp;
                    break;
                default:
                    break;
            }
        }

        return seconds;
    }

    public static string GetClanIcon(byte id)
    {
        return string.Format("clan_icons/clan_icon_{0}", id);
    }

    /// <summary>
    /// Strips the path prefix and parses what remains, so "clan_icons/clan_icon_7" gives 7. When
    /// that is not a number from 0 to 255, it logs an error and returns 0, because TryParse leaves
    /// 0 on failure.
    /// </summary>
    public static byte GetClanIconId(string clanIcon)
    {
        byte iconId = 0;
        if (byte.TryParse(clanIcon.Replace("clan_icons/clan_icon_", string.Empty), out iconId))
        {
            return iconId;
        }
        else
        {
            Debug.LogError("неправильный формат клановой иконки");
        }

        return iconId;
    }
    /// <summary>
    /// Возвращает имя иконки для лиги в топе по ее id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetLeagueIconNameBig(byte id)
    {
        return string.Format("league_big_{0}", id);
    }

    public static string GetLeagueIconNameSmall(byte id)
    {
        return string.Format("league_small_{0}", id);
    }

	public static string GetLeagueIconNameMedium(byte id)
	{
		return string.Format("league_medium_{0}", id);
	}


    public static string GetTimeSingle(int sec)
    {
        // Keeps the text before the first space of the localized GetTime result, which is its
        // largest shown unit, so 3725 seconds gives its hour piece alone. When IndexOf finds no
        // space (-1) or a leading one (0), the whole string is kept.
        string _curentTime = AlbevexHelper.GetTime(sec);

        int indexOf = _curentTime.IndexOf(" ");

        if (indexOf <= 0)
            indexOf = _curentTime.Length;

        _curentTime = _curentTime.Substring(0, indexOf);

        return _curentTime;
    }

    public static string GetTimeSingle(float sec)
    {
        // The cast truncates toward zero, so 59.9 is treated as 59.
        return GetTimeSingle((int)sec);
    }

    public static Color GetColorPriceGem(int gem, int PlayerGems)
    {
        // Red only when the price exceeds the gems; an equal amount shows white.
        if (gem > PlayerGems)
            return GUIConfig.RED;
        else
            return Color.white;
    }

    public static Color GetPriceColor(int price, ResourceType resourceType, ResourceMap Stored)
    {
        // Same rule, measured against the stored amount of the given resource type.
        if (price > Stored[resourceType])
            return GUIConfig.RED;
        else
            return Color.white;
    }
   
	/// <summary>
	/// Раута з кружком, кол-во отрезков шоб получилось 360
	/// </summary>
	/// <param name="center">Центр, относительно которого строиться кружоче</param>
	/// <param name="radius">Радиус кружоче</param>
	/// <param name="color">Цвет линюев</param>
    public static void DrawCircle(Vector2 center, float radius, Color color, float angleStep = 10f)
    {
        // Steps from -180 to 180 degrees inclusive and draws each chord to the next step, so a
        // 10-degree step draws 37 segments, the last overlapping the first. angleStep must be
        // positive or the loop never ends. Lines are drawn at z -8.
        for (float angle = -180f; angle <= 180f; angle += angleStep)
        {
            float x1 = center.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
            float y1 = center.y + radius * Mathf.Sin(angle * Mathf.Deg2Rad);

            float x2 =  center.x + radius * Mathf.Cos((angle + angleStep) * Mathf.Deg2Rad);
            float y2 =  center.y + radius * Mathf.Sin((angle + angleStep) * Mathf.Deg2Rad);

            Debug.DrawLine(new Vector3(x1, y1, -8f), new Vector3(x2, y2, -8f), color);
        }
    }
}
