// Stand-in for 2D Toolkit (tk2d): sprites, cameras, anchors, UI items and input switch, text mesh, animator. Not tk2d's code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The sprite's frame: only its name exists here (no atlas, no geometry).
public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    // Inspector fields: the host sets the starting sprite and colour; Instantiate copies them.
    [SerializeField] private string spriteName = "";
    [SerializeField] private Color _color = new Color(1f, 1f, 1f, 1f);

    private tk2dSpriteDefinition _definition;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    // Every name is taken: there is no sprite collection to check it against.
    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (_definition == null || _definition.name != spriteName)
                _definition = new tk2dSpriteDefinition { name = spriteName };
            return _definition;
        }
    }

    public bool SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

[Serializable]
public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { None, FitWidth, FitHeight, FitVisible, StretchToFit, ClosestMultipleOfTwo, PixelPerfect, Fill }

    // Recorded only: the stand-in camera keeps the orthographic size the host gave it.
    public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

// Sits on the same object as its Camera. Zoom divides the camera's orthographic size.
public class tk2dCamera : MonoBehaviour
{
    [SerializeField] private float zoomFactor = 1f;
    [SerializeField] private tk2dCameraResolutionOverride resolutionOverride = new tk2dCameraResolutionOverride();

    public Camera ScreenCamera => GetComponent<Camera>();

    public tk2dCameraResolutionOverride CurrentResolutionOverride => resolutionOverride;

    public float ZoomFactor
    {
        get { return zoomFactor; }
        set
        {
            var cam = ScreenCamera;
            if (cam != null && value > 0f && zoomFactor > 0f)
                cam.orthographicSize *= zoomFactor / value;
            zoomFactor = value;
        }
    }
}

// Keeps its object at a corner, edge middle or centre of a camera's view (plus a pixel offset), in
// Start and after every frame's updates. Its own z is kept.
public class tk2dCameraAnchor : MonoBehaviour
{
    [SerializeField] private tk2dBaseSprite.Anchor anchorPoint = tk2dBaseSprite.Anchor.UpperLeft;
    [SerializeField] private Camera anchorCamera;
    [SerializeField] private Vector2 anchorOffsetPixels;

    public tk2dBaseSprite.Anchor AnchorPoint { get { return anchorPoint; } set { anchorPoint = value; } }
    public Camera AnchorCamera { get { return anchorCamera; } set { anchorCamera = value; } }
    public Vector2 AnchorOffsetPixels { get { return anchorOffsetPixels; } set { anchorOffsetPixels = value; } }

    private void Start() => Reposition();

    private void LateUpdate() => Reposition();

    // The anchor camera, else a camera on a parent, else the main camera.
    private Camera ViewCamera()
    {
        if (anchorCamera != null) return anchorCamera;
        for (var t = transform.parent; t != null; t = t.parent)
        {
            var cam = t.GetComponent<Camera>();
            if (cam != null) return cam;
        }
        return Camera.main;
    }

    private void Reposition()
    {
        var cam = ViewCamera();
        if (cam == null) return;
        int column = (int)anchorPoint % 3, row = (int)anchorPoint / 3;   // column: left, center, right; row: lower, middle, upper
        var screen = new Vector3(column * 0.5f * cam.pixelWidth + anchorOffsetPixels.x,
                                 row * 0.5f * cam.pixelHeight + anchorOffsetPixels.y, 0f);
        var world = cam.ScreenToWorldPoint(screen);
        transform.position = new Vector3(world.x, world.y, transform.position.z);
    }
}

// Marks a camera that UI items are seen through.
public class tk2dUICamera : MonoBehaviour
{
    internal static readonly List<tk2dUICamera> Enabled = new List<tk2dUICamera>();

    static tk2dUICamera()
    {
        Engine.Resetting += () => Enabled.Clear();
    }

    private void OnEnable()
    {
        if (!Enabled.Contains(this)) Enabled.Add(this);
    }

    private void OnDisable() => Enabled.Remove(this);
}

public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager _instance;

    static tk2dUIManager()
    {
        Engine.Resetting += () => _instance = null;
    }

    public static tk2dUIManager Instance => _instance;

    [SerializeField] private bool inputEnabled = true;

    // While false, no tap reaches any item (SimulateClick still works).
    public bool InputEnabled
    {
        get { return inputEnabled; }
        set { inputEnabled = value; }
    }

    private void Awake() => _instance = this;

    private void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

    // The enabled UI camera on the control's layer, else the first enabled UI camera, else the main camera.
    public Camera GetUICameraForControl(GameObject go)
    {
        Camera first = null;
        foreach (var uiCamera in tk2dUICamera.Enabled)
        {
            if (uiCamera == null) continue;
            var cam = uiCamera.GetComponent<Camera>();
            if (cam == null || !cam.enabled) continue;
            if (go != null && uiCamera.gameObject.layer == go.layer) return cam;
            if (first == null) first = cam;
        }
        return first != null ? first : Camera.main;
    }

    // Host: where a touch on the object lands: its position seen through its UI camera (the screen's middle without one).
    public Vector2 HostScreenPoint(GameObject go)
    {
        var cam = GetUICameraForControl(go);
        return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : new Vector2(Screen.width / 2f, Screen.height / 2f);
    }

    // Host: the collider a touch at the screen point reaches. UI cameras drawn in front (higher depth) come first; of the
    // enabled colliders of active objects seen through a camera, the nearest (lowest z) whose box holds the point takes it.
    // Boxes are not rotated.
    public Collider HostHit(Vector2 screenPoint)
    {
        var colliders = Engine.Roots().SelectMany(root => root.GetComponentsInChildren<Collider>()).Where(c => c.enabled).ToList();
        var cameras = tk2dUICamera.Enabled.Select(u => u.GetComponent<Camera>()).Where(c => c != null && c.enabled);
        foreach (var cam in cameras.OrderByDescending(c => c.depth))
        {
            var point = cam.ScreenToWorldPoint(screenPoint);
            var hit = colliders.Where(c => GetUICameraForControl(c.gameObject) == cam && Holds(c, point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            if (hit != null) return hit;
        }
        return null;
    }

    private static bool Holds(Collider collider, Vector3 point)
    {
        var box = collider as BoxCollider;
        var centre = collider.transform.TransformPoint(box != null ? box.center : Vector3.zero);
        var size = Vector3.Scale(box != null ? box.size : Vector3.one, collider.transform.lossyScale);
        return Mathf.Abs(point.x - centre.x) <= Mathf.Abs(size.x) / 2f && Mathf.Abs(point.y - centre.y) <= Mathf.Abs(size.y) / 2f;
    }
}

public class tk2dUIItem : MonoBehaviour
{
    // Send-message wiring as set in the inspector: each named method of the target runs by GameObject.SendMessage.
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnClickUIItem;

    // A press and release on the item, whatever the input state.
    public void SimulateClick()
    {
        Press();
        ReleaseInside();
    }

    // Host: a tap on this item. Not taken (false) while UI input is off, the object is inactive in
    // the hierarchy, or its collider is not the one the touch reaches (disabled, or another lies in front).
    // Press and release are each logged on exception.
    public bool HostTap()
    {
        if (!HostPress()) return false;
        HostRelease();
        return true;
    }

    // Host: a finger put down on this item (taken under the same rules as a tap) and held, e.g. for a drag;
    // HostRelease lifts it.
    public bool HostPress()
    {
        var manager = tk2dUIManager.Instance;
        if (manager == null || !manager.InputEnabled || !gameObject.activeInHierarchy) return false;
        var hitArea = GetComponent<Collider>();
        if (hitArea != null && manager.HostHit(manager.HostScreenPoint(gameObject)) != hitArea) return false;
        Engine.Safe(Press);
        return true;
    }

    public void HostRelease() => Engine.Safe(ReleaseInside);

    private void Press()
    {
        OnDown?.Invoke();
        Send(SendMessageOnDownMethodName);
    }

    private void ReleaseInside()
    {
        OnUp?.Invoke();
        Send(SendMessageOnUpMethodName);
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        Send(SendMessageOnClickMethodName);
        OnRelease?.Invoke();
        Send(SendMessageOnReleaseMethodName);
    }

    private void Send(string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName);
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] private string _text = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }
}

// Records the clip it was told to play; no frames are shown.
public class tk2dSpriteAnimator : MonoBehaviour
{
    public string CurrentClipName { get; private set; }
    public bool Playing { get; private set; }

    public void Play(string name)
    {
        CurrentClipName = name;
        Playing = true;
    }

    public void StopAndResetFrame() => Playing = false;
}
