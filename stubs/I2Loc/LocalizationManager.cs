// Stand-in for I2 Localization (I2.Loc, an asset-store package): not the package; reads the project's I2Languages.csv.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    /// <summary>
    /// Answers terms in CurrentLanguage from I2Languages.csv (Key,Language1,...) beside the running assembly.
    /// </summary>
    public static class LocalizationManager
    {
        private static string[] _languages;
        private static Dictionary<string, string[]> _terms;

        public static string CurrentLanguage { get; set; } = "English";

        /// <summary>
        /// The term in the current language; null for an unknown term or language.
        /// </summary>
        public static string GetTranslation(string term)
        {
            if (_terms == null)
            {
                Load();
            }

            int column = Array.IndexOf(_languages, CurrentLanguage);
            return column > 0 && _terms.TryGetValue(term, out var row) && column < row.Length ? row[column] : null;
        }

        private static void Load()
        {
            // This stub reads a CSV file beside the assembly on the first lookup. I2 Localization
            // itself loads its terms from the project's language source assets instead.
            var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2Languages.csv"));
            _languages = SplitCsvLine(lines[0]);
            _terms = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0)
                {
                    var row = SplitCsvLine(lines[i]);
                    _terms[row[0]] = row;
                }
            }
        }

        private static string[] SplitCsvLine(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }

            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
