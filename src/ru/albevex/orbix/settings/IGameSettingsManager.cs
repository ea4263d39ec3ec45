/*
 * Game settings: language with a change callback and an isSentToserver flag defaulting to false,
 * music and sound switches, and a short language code.
 */
using System;

namespace ru.albevex.orbix.settings
{
	public interface IGameSettingsManager
	{
		Action OnLanguageChanged { get; set; }

		void ChangeLanguage(LanguageType newLanguage, bool isSentToserver = false);

		void SetMusic(bool on);

		void SetSound(bool on);

		LanguageType GetLanguage();

		short GetShortLanguage();

		bool GetMusic();

		bool GetSound();
	}
}
