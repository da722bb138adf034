/*
 * Chooses where the pack bundle is fetched from and reads the saved pack version. Awake stores
 * either a local path, built with a two-letter code from the device language, or the fixed remote
 * URL. That string goes into a static field, shared by all instances. GetLocalVersion uses it as
 * the save key, so Awake must run before the version is read.
 */
using System;
using UnityEngine;

public class IAPsLoader : MonoBehaviour
{
    /// <summary>
    /// Version assumed when nothing has been saved under the bundle key.
    /// </summary>
    const int BUILT_IN_VERSION = 1;
    private const string VERSION_LASTCHECK = "packs_last_sync";
    private const bool FIXED_URL = true;

    /// <summary>
    /// One day in ticks, for spacing update checks.
    /// </summary>
    public const long TICKS_PER_CHECK = TimeSpan.TicksPerDay;	// 1 day
    private const string VERSION_REMOTE_SERVER_URL = "http://bundles.example/game/AssetBundles/packs/android/version.txt";
    private const string VERSION_LOCAL_SERVER_URL = "127.0.0.1/android/{0}/version.txt";

    private const string BUNDLE_REMOTE_SERVER_URL = "http://bundles.example/game/AssetBundles/packs/android/packs.unity3d";
    private const string BUNDLE_LOCAL_SERVER_URL = "127.0.0.1/android/{0}/packs.unity3d";
    
    static bool sync;

    [SerializeField]
    bool useLocalServer = true;
    [SerializeField]
    bool checkForUpdatesAutomatically = true;
    static string bundle_name = string.Empty;
    public static string BUNDLE_NAME { get { return bundle_name; } }

    /// <summary>
    /// Based on device language, not on region.
    /// </summary>
    static string getCountry()
    {
        return langToCode();
    }


    /// <summary>
    /// Maps Application.systemLanguage to a two-letter code. Unlisted languages and Unknown fall
    /// back to "en". For example, German yields "de", which fills the {0} slot of the local path.
    /// </summary>
    static string langToCode()
    {
        switch ( Application.systemLanguage )
        {
        case SystemLanguage.Afrikaans:
            return "af";
        case SystemLanguage.Arabic:
            return "ar";
        case SystemLanguage.Basque:
            return "eu";
        case SystemLanguage.Belarusian:
            return "be";
        case SystemLanguage.Bulgarian:
            return "bg";
        case SystemLanguage.Catalan:
            return "ca";
        case SystemLanguage.Chinese:
            return "zh";
        case SystemLanguage.Czech:
            return "cs";
        case SystemLanguage.Danish:
            return "da";
        case SystemLanguage.Dutch:
            return "nl";
        case SystemLanguage.English:
            return "en";
        case SystemLanguage.Estonian:
            return "et";
        case SystemLanguage.Faroese:
            return "fo";
        case SystemLanguage.Finnish:
            return "fi";
        case SystemLanguage.French:
            return "fr";
        case SystemLanguage.German:
            return "de";
        case SystemLanguage.Greek:
            return "el";
        case SystemLanguage.Hebrew:
            return "he";
        case SystemLanguage.Hungarian:
            return "hu";
        case SystemLanguage.Icelandic:
            return "is";
        case SystemLanguage.Indonesian:
            return "id";
        case SystemLanguage.Italian:
            return "it";
        case SystemLanguage.Japanese:
            return "ja";
        case SystemLanguage.Korean:
            return "ko";
        case SystemLanguage.Latvian:
            return "lv";
        case SystemLanguage.Lithuanian:
            return "lt";
        case SystemLanguage.Norwegian:
            return "no";
        case SystemLanguage.Polish:
            return "pl";
        case SystemLanguage.Portuguese:
            return "pt";
        case SystemLanguage.Romanian:
            return "ro";
        case SystemLanguage.Russian:
            return "ru";
        case SystemLanguage.SerboCroatian:
            return "sr";
        case SystemLanguage.Slovak:
            return "sk";
        case SystemLanguage.Slovenian:
            return "sl";
        case SystemLanguage.Spanish:
            return "es";
        case SystemLanguage.Swedish:
            return "sv";
        case SystemLanguage.Thai:
            return "th";
        case SystemLanguage.Turkish:
            return "tr";
        case SystemLanguage.Ukrainian:
            return "uk";
        case SystemLanguage.Vietnamese:
            return "vi";
        case SystemLanguage.ChineseSimplified:
            return "en";
        case SystemLanguage.Unknown:
        default:
            return "en";
        }
    }

    /// <summary>
    /// Keyed by BUNDLE_NAME, so a changed bundle location starts again from BUILT_IN_VERSION.
    /// </summary>
    public static int GetLocalVersion()
    {
        return SaveLoadData.loadInt(BUNDLE_NAME, BUILT_IN_VERSION);
    }

    void Awake()
    {
        // The last instance to wake decides the shared bundle_name.
        if (useLocalServer)
            bundle_name = string.Format(BUNDLE_LOCAL_SERVER_URL, getCountry());
        else bundle_name = BUNDLE_REMOTE_SERVER_URL;
    }
}
