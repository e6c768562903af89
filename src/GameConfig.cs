using System;
using LitJson;
using UnityEngine;

/// <summary>
/// How the client runs: as the whole app, or embedded in a native app that it hands back to.
/// </summary>
public enum GameModel
{
    Unity,
    Native,
}

/// <summary>
/// Settings shipped in StreamingAssets/settings.json, and the resource version kept in PlayerPrefs.
/// </summary>
public class GameConfig : IManager
{
    private const string mVersionKey = "GameConfig.Version";

    private class Settings
    {
        public string ApiURL;
        public string UploadURL;
        public string model;
    }

    private readonly Settings mSettings;

    public GameConfig()
    {
        string text = FileUtils.ReadAllText(PathUtils.CombinePath(Application.streamingAssetsPath, "settings.json"));
        if (text == null)
        {
            LogUtils.LogError("settings.json not found in StreamingAssets!");
            text = "{}";
        }
        mSettings = JsonMapper.ToObject<Settings>(text);
    }

    /// <summary>
    /// Name of the script assembly, read by Global.strMethodName before any manager exists.
    /// </summary>
    public static string methodName
    {
        get
        {
            return "HotFix";
        }
    }

    public static GameConfig Singleton
    {
        get
        {
            return ManagerCenter.Singleton.Get<GameConfig>();
        }
    }

    public string ApiURL
    {
        get
        {
            return mSettings.ApiURL;
        }
    }

    public string UploadURL
    {
        get
        {
            return mSettings.UploadURL;
        }
    }

    /// <summary>
    /// The stored resource version while it belongs to this app's main version, else the app's.
    /// </summary>
    public string Version
    {
        get
        {
            string version = PlayerPrefs.GetString(mVersionKey);
            return CheckMainVersion(version) ? version : Application.version;
        }
    }

    public void UpdateVersion(string version)
    {
        PlayerPrefs.SetString(mVersionKey, version);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A hot-update version applies only to the app with the same major.minor, e.g. 2.2.1 to 2.2.0.
    /// </summary>
    public bool CheckMainVersion(string version)
    {
        return !string.IsNullOrEmpty(version) && MainVersion(version) == MainVersion(Application.version);
    }

    private static string MainVersion(string version)
    {
        string[] parts = version.Split('.');
        return parts.Length < 2 ? version : StringUtils.LinkText(parts[0], ".", parts[1]);
    }

    public GameModel GetModel()
    {
        return string.IsNullOrEmpty(mSettings.model) ? GameModel.Unity : (GameModel)Enum.Parse(typeof(GameModel), mSettings.model);
    }

    public void UnInit()
    {
    }
}
