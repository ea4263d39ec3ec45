/*
 * Stores the language, music and sound choices as ints in local storage and reads them back with
 * defaults of English, music on and sound on. ChangeLanguage stores the choice, switches the
 * Localization language to the enum's name and sends SetLang only when asked. It fires
 * OnLanguageChanged only after that, so listeners find the new language already in place.
 */
using System;
using generated.com.albevex.orbix.messages.client;
using IoC;
using ru.albevex.orbix.network;

namespace ru.albevex.orbix.settings
{
    /// <summary>
    /// The player's language, music and sound choices, kept in local storage; the language goes to
    /// the server at login and, when asked, on change.
    /// </summary>
    public class GameSettingsManager : IGameSettingsManager
    {
        private const string LanguageKey = "Language";
        private const string MusicKey = "Music";
        private const string SoundKey = "Sound";

        [Inject]
        public ILocalDataManager LocalDataManager { private get; set; }
        [Inject]
        public IConnection MainConnection { private get; set; }
        [Inject]
        public ISoundManager SoundManager { private get; set; }

        public Action OnLanguageChanged { get; set; }

        public void ChangeLanguage(LanguageType newLanguage, bool isSentToserver = false)
        {
            LocalDataManager.SetValue(LanguageKey, (int)newLanguage);
            Localization.language = newLanguage.ToString();
            if (isSentToserver)
            {
                // The server gets the same number that is stored and that GetShortLanguage
                // returns.
                MainConnection.SendMessage(new SetLang { lang = (short)newLanguage });
            }
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }

        public void SetMusic(bool on)
        {
            // The value is stored as 1 or 0, and any nonzero value reads back as on. SetSound does
            // the same under its own key.
            LocalDataManager.SetValue(MusicKey, on ? 1 : 0);
            SoundManager.LoadState();
        }

        public void SetSound(bool on)
        {
            LocalDataManager.SetValue(SoundKey, on ? 1 : 0);
            SoundManager.LoadState();
        }

        public LanguageType GetLanguage()
        {
            return (LanguageType)LocalDataManager.GetValueInt(LanguageKey, (int)LanguageType.English);
        }

        public short GetShortLanguage()
        {
            return (short)GetLanguage();
        }

        public bool GetMusic()
        {
            return LocalDataManager.GetValueInt(MusicKey, 1) != 0;
        }

        public bool GetSound()
        {
            return LocalDataManager.GetValueInt(SoundKey, 1) != 0;
        }
    }
}
