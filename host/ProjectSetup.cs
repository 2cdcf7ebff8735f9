using System.Collections.Generic;
using Localization;
using Store;
using TMPro;
using UnityEngine;
using Zenject;
using static Host.Build;

namespace Host
{
    // Small pieces the scenes and prefabs are made of (a tk2d sprite, a localized label, a tk2d button).
    public static class Parts
    {
        public const float CameraSize = 7.68f;   // half the view height in world units (1536 px at 100 px per unit)
        public static readonly Vector3 ScreenCover = new Vector3(6 * CameraSize, 2 * CameraSize, 1);   // a hit area over the whole view (up to 3:1)

        public static tk2dSprite Sprite(GameObject go, string spriteName, Color? color = null)
        {
            var sprite = go.AddComponent<tk2dSprite>();
            sprite.SetSprite(spriteName);
            if (color.HasValue) sprite.color = color.Value;
            return sprite;
        }

        public static GameObject SpriteObj(string name, GameObject parent, float x, float y, string spriteName)
        {
            var go = Obj(name, parent, x, y);
            Sprite(go, spriteName);
            return go;
        }

        // A TextMeshPro with fixed text (e.g. a language's own name).
        public static TextMeshPro Text(string name, GameObject parent, float x, float y, string text)
        {
            var tmp = Obj(name, parent, x, y).AddComponent<TextMeshPro>();
            tmp.text = text;
            return tmp;
        }

        // A TextMeshPro whose text comes from the language files through LocalizationLabel.
        public static TextMeshPro Label(string name, GameObject parent, float x, float y, string key)
        {
            var tmp = Text(name, parent, x, y, "");
            Add<LocalizationLabel>(tmp.gameObject, ("_key", key), ("_labels", new List<TextMeshPro> { tmp }));
            return tmp;
        }

        // A tk2d button: sprite (none when its name is null), tk2dUIItem and its hit area.
        public static GameObject Button(string name, GameObject parent, float x, float y, string spriteName)
        {
            var go = spriteName != null ? SpriteObj(name, parent, x, y, spriteName) : Obj(name, parent, x, y);
            go.AddComponent<tk2dUIItem>();
            go.AddComponent<BoxCollider>();
            return go;
        }

        // An orthographic camera as tk2d sets it up.
        public static Camera Camera(GameObject go)
        {
            var cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = CameraSize;
            go.AddComponent<tk2dCamera>();
            return cam;
        }
    }

    // The project context (what Zenject's ProjectContext prefab holds) and the prefabs loaded by path.
    public static class ProjectSetup
    {
        public const int LoadscreenLayer = 9;   // the load screen camera's layer: its blocking collider is seen through it
        private static GameObject _storeScreen, _popupCamera;

        public static void RegisterPrefabs()
        {
            Resources.Register("GUI/LoadscreenCameraPrefab", LoadscreenPrefab());
            Resources.Register("Sounds/SoundItemPoolObject", SoundItemPrefab());
            _storeScreen = StoreScreenPrefab();
            _popupCamera = PopupCameraPrefab();
        }

        // Installers and the singletons that live across scenes; installed before any awakes.
        public static void BuildContext()
        {
            using (Engine.DeferAwake())
            {
                var root = Obj("ProjectContext");
                Object.DontDestroyOnLoad(root);
                var context = root.AddComponent<ProjectContext>();
                var manager = Obj("LocalizationManager", root).AddComponent<LocalizationManager>();
                context.Installers = new List<MonoInstaller>
                {
                    Add<GlobalInstaller>(root, ("_connectionToStoreScreenPrefab", _storeScreen)),
                    Add<CatsColoringInstaller>(root),
                    Add<CommonPopupInstaller>(root, ("popupCameraPrefab", _popupCamera)),
                    Add<LocalizationInstaller>(root, ("localizationManager", manager)),
                };
                Add<LocalizationController>(Obj("LocalizationController", root), ("_useForceLang", false), ("_localeID", ""));
                Obj("SoundManager", root).AddComponent<SoundManager>();
                Obj("AdvertismentController", root).AddComponent<AdvertismentController>();
                Obj("RateController", root).AddComponent<RateController>();
                context.Install();
            }
        }

        // The load screen: a camera whose screen (character, tip) and blocking collider show while a scene loads.
        private static GameObject LoadscreenPrefab()
        {
            var root = Prefab("LoadscreenCamera");
            Parts.Camera(root).depth = 20;   // drawn over the scene and the popups
            root.AddComponent<tk2dUICamera>();
            var screen = Obj("Screen", root, 0, 0, 10);
            screen.SetActive(false);
            var blocker = screen.AddComponent<BoxCollider>();
            blocker.size = Parts.ScreenCover;
            Parts.Sprite(screen, "loadscreen_bg");
            var character = Parts.Sprite(Obj("Character", screen, 0, -1), "loadscreen_char_1");
            Add<LoadScreen>(screen, ("_charSprite", character),
                ("_charSpritesNames", new List<string> { "loadscreen_char_1", "loadscreen_char_2", "loadscreen_char_3" }));
            var tip = Parts.Text("Tip", screen, 0, -6, "");
            Add<LocalizationLabelLoadScreen>(tip.gameObject, ("_labels", new List<TextMeshPro> { tip }),
                ("_keys", new List<string> { "LoadScreen.Tip1", "LoadScreen.Tip2", "LoadScreen.Tip3" }));
            Add<LoadscreenManager>(root, ("_loadScreenDefaultState", false), ("_screen", screen), ("_collider", blocker),
                ("LoadScreenShowTime", 0.5f), ("LoadScreenHideTime", 0.5f));
            root.SetLayerRecursively(LoadscreenLayer);
            return root;
        }

        private static GameObject SoundItemPrefab()
        {
            var root = Prefab("SoundItemPoolObject");
            var source = root.AddComponent<AudioSource>();
            Add<SoundItemPoolObject>(root, ("_audioSource", source));
            return root;
        }

        // The store connection screen (GlobalInstaller makes it at start): shown while the store works.
        private static GameObject StoreScreenPrefab()
        {
            var root = Prefab("InAppController");
            var screen = Obj("ConnectionToStoreScreen", root, 0, 0, 5);
            screen.SetActive(false);
            Parts.Sprite(screen, "store_connection_bg");
            var label = Parts.Text("Label", screen, 0, 0, "");
            Add<InAppConnectionToStoreLabel>(label.gameObject, ("_labels", new List<TextMeshPro> { label }));
            Add<InAppController>(root, ("_connectionToStoreScreen", screen));
            return root;
        }

        // The popup camera: PopupManager puts the popups under it; the dummy dims the scene behind Normal popups.
        private static GameObject PopupCameraPrefab()
        {
            var root = Prefab("PopupCamera");
            var cam = Parts.Camera(root);
            cam.depth = 10;   // drawn over the scene
            var uiCamera = root.AddComponent<tk2dUICamera>();
            var dummy = Obj("Dummy", root, 0, 0, 90);
            var dummySprite = Parts.Sprite(dummy, "dummy", new Color(0, 0, 0, 0));
            var dummyCollider = dummy.AddComponent<BoxCollider>();
            dummyCollider.size = Parts.ScreenCover;
            dummyCollider.enabled = false;
            var popupCamera = Add<PopupCamera>(root, ("camera", cam), ("tk2dCamera", root.GetComponent<tk2dCamera>()),
                ("tk2dUiCamera", uiCamera), ("dummySprite", dummySprite), ("dummyCollider", dummyCollider));
            Add<PopupManager>(root, ("_popupCamera", popupCamera));
            root.SetLayerRecursively(Popups.Layer);
            return root;
        }
    }
}
