/*
 * Initialised with a MonoBehaviour, it fetches textures by url into callbacks and takes a default
 * avatar texture.
 */
using System;
using UnityEngine;

public interface IWebImageManager
{
	void Init(MonoBehaviour monoBehaviour);

	void SetDefaultAvatar(Texture2D defaultAvatar);

	void RequestImage(string url, Action<Texture2D> callback);
}
