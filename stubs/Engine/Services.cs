// Stand-in for the Unity engine's services: PlayerPrefs (kept in a plain file), Application,
// Debug, WWW (a real HTTP GET) and Social, the engine's sign-in and leaderboard service, which
// signs the local user in and keeps what is reported to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>
    /// Kept in the file that FilePath names: the PLAYERPREFS_FILE variable, else playerprefs.txt in
    /// the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(filePath)
                        ? File.ReadAllLines(filePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(filePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends the run.</summary>
        public static event Action quitting;

        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

        public static void Quit() { quitting?.Invoke(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Does the GET when made, through HttpClient, which honours the http_proxy variable; a failed
    /// request leaves an empty text.
    /// </summary>
    public class WWW
    {
        public string text { get; private set; } = "";

        public WWW(string url)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                Console.WriteLine("[www] " + url + ": " + e.Message);
            }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>The best score reported to each leaderboard.</summary>
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = Math.Max(score, scores.TryGetValue(board, out long best) ? best : long.MinValue);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double value, Action<bool> callback)
        {
            progress[achievementID] = value;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var board in scores)
                Console.WriteLine("[leaderboard] " + board.Key + ": " + board.Value);
        }

        public static void ShowAchievementsUI()
        {
            foreach (var achievement in progress)
                Console.WriteLine("[achievements] " + achievement.Key + ": " + achievement.Value + "%");
        }

        internal static void Reset()
        {
            localUser = new LocalUser();
            scores.Clear();
            progress.Clear();
        }
    }
}
