/*
 * Reads levelup.txt when Instance is first created: each tab-separated line gives a long key, an
 * int xp and a name, so a line of 2, 150 and a name maps key 2 to xp 150.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace StaticData
{
    public class StaticDb
    {
        public static readonly StaticDb Instance = new StaticDb();

        public Dictionary<long, levelup> levelup = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "levelup.txt"))
            .Select(l => l.Split('\t')).ToDictionary(p => long.Parse(p[0]), p => new levelup { xp = int.Parse(p[1]), name = p[2] });
    }
}
