// Stand-in for Unity's UnityEngine engine (no window): the device side: Screen (1280x720), SystemInfo,
// Handheld (movies are not played), Ping and WWW (they never reach the network), GUI and Gizmos (draw nothing),
// LayerMask (stable small layer numbers).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static float dpi { get { return 160f; } }
    }

    public static class SystemInfo
    {
        // A stable id: a hash of this machine's and user's names.
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    StringBuilder b = new StringBuilder();
                    foreach (byte x in h) b.Append(x.ToString("x2"));
                    return b.ToString();
                }
            }
        }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (not played)");
            return true;
        }
    }

    // Never sends anything: done at once with time 0.
    public sealed class Ping
    {
        public Ping(string address) { ip = address; }
        public bool isDone { get { return true; } }
        public int time { get { return 0; } }
        public string ip { get; private set; }
        public void DestroyPing() { }
    }

    // Never reaches the network: done at once with error "offline".
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "offline"; } }
        public string text { get { return ""; } }
        public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
        public void Dispose() { }
    }

    public class GUIContent
    {
        public GUIContent() { }
        public string text { get; set; }
    }
    public class GUIStyle { }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "Hero" };
        int mask;
        public int value { get { return mask; } set { mask = value; } }

        // Unity's built-in layers keep their numbers, and so does the heroes' (10, which the game's taps test); other names get
        // the next free number above those the game's code and the layouts set (8 floor, 10, 13, 17 NPCs, 20 icons) on first use.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            while (names.Count < 21) names.Add("");
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
