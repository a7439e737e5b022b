// Stand-ins for the ad SDK and its device plug-ins (interstitials, escape banner, ad settings,
// install check, web view): no ad service or device is rebuilt. Ads are on (the app is unpaid),
// nothing is installed, and what would be shown is printed.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AdInterstitial
{
    public static AdInterstitial Instance;
    public static bool IsExclusion;

    public AdInterstitial() { Instance = this; }

    public void Init() { Console.WriteLine("ad interstitial ready"); }
    public void StageSelectAdShow() { Console.WriteLine("ad interstitial shown"); }
}

public class AdEscapeBanner : MonoBehaviour
{
    public void Init() { Console.WriteLine("ad escape banner ready"); }
    public void Show() { Console.WriteLine("ad escape banner shown"); }
}

public static class AdUtility
{
    public static bool IsAd { get { return true; } }
}

public static class AdDebug
{
    public static void LogWarning(object message) { Debug.LogWarning(message); }
    public static void LogError(object message) { Debug.LogError(message); }
    public static void LogException(Exception exception) { Debug.LogException(exception); }
}

namespace AdExtension
{
    public static class AdExtensions
    {
        public static string StringBuild(params object[] objects)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object o in objects) sb.Append(o);
            return sb.ToString();
        }
    }
}

namespace Act
{
    /// <summary>The ad settings the ad server would deliver; a test may set others.</summary>
    public static class ActData
    {
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>
        {
            { "tool_top", "0" }, { "tool_bottom", "0" }, { "tool_bottom_ipad", "0" },
            { "reviewurl", "https://games.example/review" },
        };

        public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : string.Empty; }
    }
}

public static class DeviceInfo
{
    // A tablet's screen is squarer than a phone's.
    public static bool IsTablet { get { return (float)Math.Max(Screen.width, Screen.height) / Math.Min(Screen.width, Screen.height) < 1.5f; } }
}

public class InstallCheckPlugin : MonoBehaviour
{
    // There is no device to ask, so nothing is installed.
    public bool isInstalled(string package) { return false; }
}

public class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
        Console.WriteLine("webview ready");
    }

    public void SetVisibility(bool v) { Console.WriteLine("webview " + (v ? "shown" : "hidden")); }
    public void SetMargins(int left, int top, int right, int bottom) { Console.WriteLine("webview margins " + left + " " + top + " " + right + " " + bottom); }
    public void LoadURLWithData(string url) { Console.WriteLine("webview load " + url); }
}

public class UniWebView : MonoBehaviour { }

public struct UniWebViewEdgeInsets { }

public static class ServerExamination
{
    public static string BaseURL = "https://games.example/";
}

public static class Crypt
{
    // No decoder is written: the value is handed back as it is.
    public static string Decrypt(string value) { return value; }
}
