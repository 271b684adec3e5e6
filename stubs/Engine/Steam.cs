// Stand-in for the Steam wrapper's stats interface: SetAchievement keeps the id, Update stores the
// kept ids and prints each newly stored one. No Steam client is reached.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamInterface
    {
        public static readonly SteamStats Stats = new SteamStats();

        public static void Update() { Stats.Store(); }
    }

    public class SteamStats
    {
        readonly HashSet<string> kept = new HashSet<string>();

        public readonly HashSet<string> Stored = new HashSet<string>();

        public void SetAchievement(string id) { kept.Add(id); }

        internal void Store()
        {
            foreach (string id in kept)
                if (Stored.Add(id))
                    Console.WriteLine("[steam] achievement " + id);
            kept.Clear();
        }

        internal void Reset()
        {
            kept.Clear();
            Stored.Clear();
        }
    }
}
