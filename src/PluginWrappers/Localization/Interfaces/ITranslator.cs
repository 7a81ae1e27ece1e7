namespace PluginWrappers.Localization.Interfaces
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Translates text keys into the current language and keeps that language.
    /// </summary>
    public interface ITranslator : IDisposable
    {
        event Action OnLanguageChange;

        SystemLanguage CurrentLanguage { get; }

        void Initialize();

        string Get(string key);

        void SetLanguage(SystemLanguage language);

        void SetLanguage(string language);
    }
}
