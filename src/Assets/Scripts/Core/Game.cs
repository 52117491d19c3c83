/*
 * Singleton that reads localization.txt from streaming assets when constructed, one tab-separated
 * key and text per line, and returns the key unchanged when it has no text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;

namespace Core
{
    public class Game : Singleton<Game>
    {
        public int Gift { get; set; }

        Dictionary<string, string> m_strings = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "localization.txt"))
            .Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);

        public string LocalizeString(string key)
        {
            string text;
            return m_strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
