/*
 * Json.NET-populated description of a popup: its PopupId, PopupType, a Resources path and two tk2d
 * camera auto-scale modes. Private fields carry [JsonProperty] so JSON fills them. The read-only
 * properties carry [JsonIgnore] so serializing does not also write each value under its property
 * name.
 */
using Newtonsoft.Json;

public sealed class PopupData
{
    [JsonProperty]
    private PopupId _popupId;

    [JsonProperty]
    private PopupType _popupType;

    [JsonProperty]
    private string _resourcesPath;

    /// <summary>
    /// Field initializers run before deserialization, so JSON without the camera entries leaves
    /// both modes at FitHeight.
    /// </summary>
    [JsonProperty]
    private tk2dCameraResolutionOverride.AutoScaleMode _cameraFit = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;

    [JsonProperty]
    private tk2dCameraResolutionOverride.AutoScaleMode _cameraFit2x1 = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;

    [JsonIgnore]
    public PopupId PopupId {
        get {
            return _popupId;
        }
    }

    [JsonIgnore]
    public PopupType PopupType {
        get {
            return _popupType;
        }
    }

    [JsonIgnore]
    public tk2dCameraResolutionOverride.AutoScaleMode CameraFit {
        get {
            return _cameraFit;
        }
    }

    [JsonIgnore]
    public tk2dCameraResolutionOverride.AutoScaleMode CameraFit2x1 {
        get {
            return _cameraFit2x1;
        }
    }

    [JsonIgnore]
    public string ResourcesPath {
        get {
            return _resourcesPath;
        }
    }
}
