using System.Collections.Generic;
using LitJson;

/// <summary>
/// Maps each asset name to its resource path, as listed in the resourceinfo file.
/// </summary>
public class RAssetMap : IManager
{
    public Dictionary<string, string> Assets { get; private set; }

    public RAssetMap()
    {
        Assets = new Dictionary<string, string>();
    }

    public void UnInit()
    {
        Assets.Clear();
    }
}

public static class RAssetMapLoader
{
    /// <summary>
    /// Reads the resourceinfo file, a JSON object of name to path, into the RAssetMap manager.
    /// </summary>
    public static void Deserialize(string path)
    {
        string text = FileUtils.ReadAllText(path);
        if (text == null)
        {
            LogUtils.LogError(StringUtils.LinkText("resourceinfo not found: ", path));
            return;
        }
        var map = ManagerCenter.Singleton.Get<RAssetMap>();
        foreach (var item in JsonMapper.ToObject<Dictionary<string, string>>(text))
        {
            map.Assets[item.Key] = item.Value;
        }
    }
}
