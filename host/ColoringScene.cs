using System.Collections.Generic;
using UnityEngine;
using Zenject;
using static Host.Build;
using static Host.Colorings;

namespace Host
{
    // The coloring scene (LevelId.Coloring): cameras, the coloring's game controller with the pivot
    // that takes the chosen coloring prefab, the UI (palettes, next, previous, cancel and home),
    // balloons, tutorial hand, music and banner. The GUI camera and its objects sit 100 units above
    // the scenery.
    public static class ColoringScene
    {
        const float GuiY = 100;
        static readonly (string name, Color color)[] Palette =
        {
            ("Red", new Color(0.9f, 0.2f, 0.2f, 1)), ("Yellow", new Color(1f, 0.85f, 0.2f, 1)),
            ("Green", new Color(0.3f, 0.8f, 0.3f, 1)), ("Blue", new Color(0.2f, 0.5f, 0.95f, 1)),
        };

        // Prefab assets the scene's inspector fields point at (made once, again after an engine reset).
        static GameObject _bubbleFree, _bubbleAds, _bubbleInApp, _baloon;
        static List<ParticleSystem> _pops;

        public static void Build()
        {
            GameObject coloring;
            using (Engine.DeferAwake())
            {
                if (_baloon == null) MakeAssets();

                var contextGo = Root("SceneContext", 0, 0);
                var context = Add<SceneContext>(contextGo);
                context.Installers = new List<MonoInstaller> { Add<CatsColoringSceneInstaller>(contextGo), Add<BackButtonInstaller>(contextGo) };
                Add<tk2dUIManager>(Root("tk2dUIManager", 0, 0));

                var mainCamera = Camera("MainCamera", 0);
                mainCamera.gameObject.tag = "MainCamera";
                var guiCamera = Camera("GUICamera", GuiY);
                Add<tk2dUICamera>(guiCamera.gameObject);
                Anchor(guiCamera, "LeftBottomAnchor", tk2dBaseSprite.Anchor.LowerLeft);
                Anchor(guiCamera, "RightTopAnchor", tk2dBaseSprite.Anchor.UpperRight);

                // In Unity the SceneContext installs first (its execution order) and the coloring prefab it
                // instantiates awakes at once, before the scene's own objects awake; the scene's coloring
                // objects therefore wait, inactive, until the context has installed.
                coloring = Root("Coloring", 0, 0);
                coloring.SetActive(false);
                var pivot = Obj("Pivot", coloring);
                BuildUI(coloring);

                var tutorial = Obj("Tutorial", coloring);
                var hand = Obj("Hand", tutorial);
                var circle = Sprite(hand, "Circle", sprite: "tutorial_circle");
                circle.transform.localScale = Vector3.zero;
                Add<ColoringTutorialHand>(hand, ("_handTransform", Sprite(hand, "Finger", sprite: "tutorial_hand").transform),
                    ("_circleTransform", circle.transform), ("_time", 0.6f));
                var tutor = Add<ColoringTutorialController>(tutorial, ("_tutorialObject", hand.transform), ("_showHelpTime", 10f));

                var baloons = Obj("Balloons", coloring, 0, GuiY, -20);
                var colors = new List<Color>();
                foreach (var (_, color) in Palette) colors.Add(color);
                var emitter = Add<BaloonEmitter>(baloons, ("_baloonSample", _baloon.GetComponent<Baloon>()), ("_palette", colors), ("_popEffectSamples", _pops));
                Bind(emitter);

                var melody = Add<AudioSource>(Obj("EndMelody", coloring));
                melody.clip = Resources.Load<AudioClip>("Sounds/music/end_melody");
                Add<BgMusicController>(Obj("Music", coloring), ("_soundId", new List<string> { "music_coloring_1", "music_coloring_2" }));
                Add<ColoringBannerController>(Obj("Banner", coloring));

                var game = Add<ColoringGameController>(coloring, ("_coloringPivot", pivot.transform), ("_endGameMelody", melody), ("_tutorialHand", tutor),
                    ("_bubbleFree", _bubbleFree.GetComponent<ColoringPickGroupButton>()),
                    ("_bubbleAds", _bubbleAds.GetComponent<ColoringPickGroupButton>()),
                    ("_bubbleInApp", _bubbleInApp.GetComponent<ColoringPickGroupButton>()));
                // Its RequireComponent puts a ColoringController beside it; the coloring's own one comes from
                // the prefab, so this one is left unchecked in the inspector (it never gets its bindings).
                coloring.GetComponent<ColoringController>().enabled = false;
                Bind(game);
                context.Install();
            }
            coloring.SetActive(true);
        }

        // Palettes slide in from the sides (their parents Left and Right are the show points), next and
        // previous slide between their show and hide points, cancel replaces home while painting.
        static ColoringUIController BuildUI(GameObject coloring)
        {
            var ui = Obj("UI", coloring, 0, GuiY);
            var leftPalette = Obj("Palette", Obj("Left", ui, -12f));
            var rightPalette = Obj("Palette", Obj("Right", ui, 12f));
            var next = Button<ColoringUINextButton>(ui, "NextButton", 12.5f, -6.6f,
                ("_showWP", Obj("NextShow", ui, 12.5f, -6.6f).transform), ("_hideWP", Obj("NextHide", ui, 16f, -6.6f).transform));
            var previous = Button<ColoringUIPreviousButton>(ui, "PreviousButton", -12.5f, -6.6f,
                ("_showWP", Obj("PreviousShow", ui, -12.5f, -6.6f).transform), ("_hideWP", Obj("PreviousHide", ui, -16f, -6.6f).transform));
            var home = Button<LevelChangerButton>(ui, "HomeButton", -12.5f, 6.6f, ("_levelId", LevelId.ColoringChoose));
            Add<tk2dSprite>(home.gameObject).SetSprite("btn_home");
            // Leaving a coloring offers an interstitial, in a free version only.
            home.gameObject.AddComponent<ShowInterstitialButton>();
            Add<ZenjectBinding>(home.gameObject, ("Components", new Component[] { home.GetComponent<tk2dUIItem>() }), ("Identifier", "BackButton"));
            var cancel = Button<ColoringUICancelPaintButton>(ui, "CancelButton", -12.5f, 6.6f);
            Add<tk2dSprite>(cancel.gameObject).SetSprite("btn_cancel");
            Add<tk2dSprite>(next.gameObject).SetSprite("btn_next");
            Add<tk2dSprite>(previous.gameObject).SetSprite("btn_previous");
            cancel.gameObject.SetActive(false);
            var leftPaints = Paints(leftPalette, 0, "paint_brush", "brush");
            var rightPaints = Paints(rightPalette, 2, "paint_pencil", "pencil");
            // The controller's object comes after its buttons: its OnEnable turns their colliders off.
            var controller = Add<ColoringUIController>(Obj("UIController", coloring),
                ("_paintLeftButtons", leftPaints), ("_paintRightButtons", rightPaints),
                ("_nextButton", next), ("_previousButton", previous), ("_homeButton", home.transform), ("_cancelColoringButton", cancel.transform),
                ("_leftPalete", leftPalette.transform), ("_rightPalete", rightPalette.transform),
                ("_showPoint", 0f), ("_hidePoint", 4.5f), ("_showPoint4x3", 2f));
            Bind(controller);
            return controller;
        }

        // Two paint buttons per palette, each a colour blot with its instrument (which flies to the picture).
        static List<ColoringUIPaintButton> Paints(GameObject palette, int first, string sound, string instrument)
        {
            var list = new List<ColoringUIPaintButton>();
            for (var i = first; i < first + 2; i++)
            {
                var (name, color) = Palette[i];
                var go = Obj(name, palette, 0, 2.25f - 4.5f * (i - first));
                Add<BoxCollider>(go);
                Add<tk2dUIItem>(go);
                Sprite(go, "Blot", sprite: "paint_blot").color = color;
                var tool = Sprite(go, "Instrument", 0.4f, 0.4f, sprite: instrument + "_" + name.ToLowerInvariant());
                list.Add(Add<ColoringUIPaintButton>(go, ("_color", color), ("_paintSoundID", sound), ("_instrument", tool)));
            }
            return list;
        }

        static GameObject Root(string name, float x, float y, float z = 0)
        {
            var go = new GameObject(name);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        // An orthographic camera with tk2dCamera, bound under its Zenject id (the object's name).
        static tk2dCamera Camera(string name, float y)
        {
            var go = Root(name, 0, y, -100);
            var tk = Parts.Camera(go).GetComponent<tk2dCamera>();
            Add<ZenjectBinding>(go, ("Components", new Component[] { tk }), ("Identifier", name));
            return tk;
        }

        // A corner of the camera's view, bound under its Zenject id (the object's name).
        static void Anchor(tk2dCamera camera, string name, tk2dBaseSprite.Anchor point)
        {
            var anchor = Add<tk2dCameraAnchor>(Obj(name, camera.gameObject, 0, 0, 100));
            anchor.AnchorPoint = point;
            anchor.AnchorCamera = camera.ScreenCamera;
            Add<ZenjectBinding>(anchor.gameObject, ("Components", new Component[] { anchor }), ("Identifier", name));
        }

        static void Bind(Component c) => Add<ZenjectBinding>(c.gameObject, ("Components", new Component[] { c }));

        static void MakeAssets()
        {
            _bubbleFree = Bubble("BubbleFree", "bubble_brush");
            _bubbleAds = Bubble("BubbleAds", "bubble_ads");
            _bubbleInApp = Bubble("BubbleInApp", "bubble_lock");

            _baloon = Prefab("Baloon");
            Add<BoxCollider>(_baloon);
            Add<tk2dUIItem>(_baloon);
            Add<Baloon>(_baloon, ("_sprite", Sprite(_baloon, "Sprite", sprite: "baloon")));
            // One pop effect per palette colour, in the palette's order.
            _pops = new List<ParticleSystem>();
            foreach (var (name, _) in Palette) _pops.Add(Add<ParticleSystem>(Prefab("BaloonPop" + name)));
        }

        // A picture's bubble: tapped like its pick button; its sign stays upright under a flipped picture.
        static GameObject Bubble(string name, string sign)
        {
            var go = Prefab(name);
            Add<BoxCollider>(go);
            Add<tk2dUIItem>(go);
            Sprite(go, "Back", sprite: "bubble");
            Add<ColoringBubbleSign>(Sprite(go, "Sign", sprite: sign).gameObject);
            Add<ColoringPickGroupButton>(go);
            return go;
        }
    }
}
