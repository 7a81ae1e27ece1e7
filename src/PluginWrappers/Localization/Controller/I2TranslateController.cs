/*
 * Wraps the I2 Localization manager to translate keys and switch the game language, storing the
 * chosen name in PlayerInfo.Instance.Language, which Initialize reads back. Only English and
 * Russian are recognised, and any other language or name maps to English in both directions.
 * Initialize uses the stored name, or the device language when none is stored. Both SetLanguage
 * overloads end in the SystemLanguage one, which updates the manager, raises OnLanguageChange only
 * on a real change, and writes the name to PlayerInfo.
 */
namespace PluginWrappers.Localization.Controller
{
    using System;
    using General;
    using I2.Loc;
    using Interfaces;
    using UnityEngine;

    public class I2TranslateController : ITranslator
    {
        private static I2TranslateController _instance;

        private const string English = "English";
        private const string Russian = "Russian";

        private const SystemLanguage DefaultLanguage = SystemLanguage.English;

        private I2TranslateController()
        {
        }

        public static I2TranslateController Instance => _instance ?? (_instance = new I2TranslateController());

        public event Action OnLanguageChange;

        /// <summary>
        /// Converts the manager's name on every read, so any name other than the two known ones
        /// reads as English.
        /// </summary>
        public SystemLanguage CurrentLanguage => ToSystemLanguage(LocalizationManager.CurrentLanguage);

        public void Initialize()
        {
            if (string.IsNullOrEmpty(PlayerInfo.Instance.Language))
            {
                SetLanguage(Application.systemLanguage);
            }
            else
            {
                SetLanguage(PlayerInfo.Instance.Language);
            }
        }

        public string Get(string key)
        {
            return LocalizationManager.GetTranslation(key);
        }

        public void SetLanguage(SystemLanguage language)
        {
            var languageName = FromSystemLanguage(language);
            // The check keeps OnLanguageChange from firing when nothing changes. For example,
            // SetLanguage(SystemLanguage.German) maps to "English" and raises no event if English
            // is already current.
            if (LocalizationManager.CurrentLanguage != languageName)
            {
                LocalizationManager.CurrentLanguage = languageName;
                OnLanguageChange?.Invoke();
            }

            // PlayerInfo is written whenever its stored name differs, even if the manager already
            // had this language.
            if (PlayerInfo.Instance.Language != languageName)
                PlayerInfo.Instance.Language = languageName;
        }

        public void SetLanguage(string language)
        {
            SetLanguage(ToSystemLanguage(language));
        }

        private string FromSystemLanguage(SystemLanguage systemLanguage)
        {
            switch (systemLanguage)
            {
                case SystemLanguage.English:
                    return English;
                case SystemLanguage.Russian:
                    return Russian;
                default:
                    // The enum name of DefaultLanguage is "English", so every unsupported language
                    // gets the English name.
                    return DefaultLanguage.ToString();
            }
        }

        private SystemLanguage ToSystemLanguage(string currentLanguage)
        {
            switch (currentLanguage)
            {
                case Russian:
                    return SystemLanguage.Russian;
                case English:
                    return SystemLanguage.English;
                default:
                    return DefaultLanguage;
            }
        }

        public void Dispose()
        {
            // Drops all OnLanguageChange subscribers, but the cached singleton itself stays in
            // _instance.
            OnLanguageChange = null;
        }
    }
}
