/*
 * Loads images from URLs in coroutines run on the MonoBehaviour passed to Init, so Init must be
 * called before RequestImage. Textures that download without error are cached by URL, and later
 * requests get them straight from the cache. A failed download logs the error and hands back the
 * avatar given to SetDefaultAvatar, which is null if none was set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Extensions;
using IoC;
using UnityEngine;

public class WebImageManager: IWebImageManager
{
	private Texture2D defaultAvatar;
	
	public void SetDefaultAvatar(Texture2D defaultAvatar)
	{
		this.defaultAvatar = defaultAvatar;
	}

	public void Init(MonoBehaviour monoBehaviour)
	{
		this.monoBehaviour = monoBehaviour;
	}

	public void RequestImage(string url, Action<Texture2D> callback)
	{
		monoBehaviour.StartCoroutine(RequestImageCoroutine(url, callback));
	}

	private MonoBehaviour monoBehaviour;
	
	readonly private Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

	private IEnumerator RequestImageCoroutine(string url, Action<Texture2D> callback)
	{
		Texture2D urlImage = null;
		
		// On a miss TryGetValue leaves urlImage null, so the code falls through to a fresh
		// download.
		cache.TryGetValue(url, out urlImage);

		if (urlImage != null)
		{
			callback(urlImage);

			yield break;
		}
		
		var www = new WWW(url);
		
		yield return www;

		// A texture is used only when the request reports no error.
		Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;

		if (texture != null)
		{
			cache[url] = texture;
			
			callback.TryCall(texture);
		}
		else
		{
			Debug.LogWarning(www.error);
			
			callback.TryCall(defaultAvatar);
		}
			
		www.Dispose();
	}
}
