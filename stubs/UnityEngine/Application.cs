// Stand-in for Unity (UnityEngine): not the engine; only the members this project calls.
// PlayerPrefs kept in a plain text file, and Application.systemLanguage from the machine's locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Saved settings, one "key TAB type TAB value" line each, in the file named by UNITY_PLAYERPREFS
    /// (else PlayerPrefs.txt beside the running assembly); written on every change, read lazily.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, (string Type, string Value)> _values;

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt") : path;
            }
        }

        private static Dictionary<string, (string Type, string Value)> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, (string Type, string Value)>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var parts in File.ReadAllLines(FilePath).Select(line => line.Split('\t', 3)))
                            _values[parts[0]] = (parts[1], parts[2]);
                    }
                }

                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.Type == "int" ? int.Parse(v.Value, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.Type == "string" ? v.Value : defaultValue;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value);

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        /// <summary>Forgets the in-memory copy (an app restart); the file is read again on next use.</summary>
        internal static void Drop() => _values = null;

        private static void Write() => File.WriteAllLines(FilePath, Values.Select(p => $"{p.Key}\t{p.Value.Type}\t{p.Value.Value}"));

        private static void Set(string key, string type, string value)
        {
            Values[key] = (type, value);
            Write();
        }
    }

    public enum SystemLanguage
    {
        English,
        German,
        Russian
    }

    public static class Application
    {
        /// <summary>Russian when LANG starts with "ru", else English.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru", StringComparison.Ordinal) ? SystemLanguage.Russian : SystemLanguage.English;
    }
}
