// Stand-in for the NGUI plug-in's helpers: NGUITools, NGUIMath, RealTime, BetterList and Localization
// (keys are looked up in the selected language's table; a key with no entry comes back as itself).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return NguiUtils.GetComponentInParents<T>(go);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}

public static class NGUIMath
{
	public static float Lerp(float from, float to, float factor)
	{
		return from * (1f - factor) + to * factor;
	}

	// Moves a share of the way that grows with strength and time, so repeated calls ease into the target.
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		return Mathf.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * deltaTime));
	}

	// Returns how far the velocity carries this frame and slows the velocity down.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		Vector3 offset = velocity * deltaTime;
		velocity *= Mathf.Exp(-strength * deltaTime);
		return offset;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, false);
	}

	// Bounds of the widgets below trans (their rectangles by width, height and pivot) in trans's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled)
				continue;
			int p = (int)w.pivot;
			float left = -(p % 3) * 0.5f * w.width;
			float bottom = -(2 - p / 3) * 0.5f * w.height;
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3(left + (i & 1) * w.width, bottom + (i >> 1) * w.height, 0f);
				Vector3 point = trans.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (any)
					bounds.Encapsulate(point);
				else
					bounds = new Bounds(point, Vector3.zero);
				any = true;
			}
		}
		return bounds;
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class BetterList<T>
{
	readonly List<T> mList = new List<T>();

	public void Add(T item)
	{
		mList.Add(item);
	}

	public void Clear()
	{
		mList.Clear();
	}

	public T[] ToArray()
	{
		return mList.ToArray();
	}
}

// The tables are the text assets in Resources/Localization, one per language (named after it), with one
// "key = value" line per entry.
public static class Localization
{
	static Dictionary<string, Dictionary<string, string>> mTables;
	static Dictionary<string, string> mTable;
	static string mLanguage;
	static readonly HashSet<string> mWarned = new HashSet<string>();

	static Dictionary<string, Dictionary<string, string>> tables
	{
		get
		{
			if (mTables != null)
				return mTables;
			mTables = new Dictionary<string, Dictionary<string, string>>();
			foreach (TextAsset asset in Resources.LoadAll<TextAsset>("Localization"))
			{
				Dictionary<string, string> table = new Dictionary<string, string>();
				foreach (string line in asset.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
						table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
				}
				mTables[asset.name] = table;
			}
			return mTables;
		}
	}

	public static string[] knownLanguages
	{
		get { return new List<string>(tables.Keys).ToArray(); }
	}

	// An unknown language leaves every key untranslated.
	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			tables.TryGetValue(value ?? "", out mTable);
		}
	}

	// Until a language is set, the first known language is used.
	public static string Get(string key, bool warnIfMissing = true)
	{
		if (mLanguage == null && tables.Count > 0)
			language = knownLanguages[0];
		string value;
		if (key != null && mTable != null && mTable.TryGetValue(key, out value))
			return value;
		// A missing key is reported once per language.
		if (warnIfMissing && mTable != null && mWarned.Add(mLanguage + "/" + key))
			Debug.LogWarning("Localization key not found: '" + key + "' for language " + mLanguage);
		return key;
	}

	public static string Localize(string key)
	{
		return Get(key);
	}
}
