using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads JSON text assets from Resources.
/// </summary>
public static class FileManager
{
    private const string ConfigsFolder = "Configs/";

    /// <summary>
    /// With inConfigs the name is looked up under Configs/, e.g. "PopupsConfig" reads
    /// Configs/PopupsConfig; otherwise the name is the full Resources path. Missing files give
    /// default.
    /// </summary>
    public static T LoadConfigFromResources<T>(string name, bool inConfigs)
    {
        var path = inConfigs ? ConfigsFolder + name : name;
        var asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError($"FileManager: no config at Resources/{path}");
            return default(T);
        }

        return JsonConvert.DeserializeObject<T>(asset.text);
    }
}
