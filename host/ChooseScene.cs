using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using static Host.Build;
using static Host.Parts;

namespace Host
{
    // The ColoringChoose scene: the island pager with a play button per island, settings, reminders and close-app buttons, music.
    public static class ChooseScene
    {
        private const float PageOffset = -20.48f;   // the pager's step: island N sits at x = N * 20.48
        private static GameObject _bubble;

        public static void Build()
        {
            using (Engine.DeferAwake())
            {
                var contextObject = Obj("SceneContext");
                var context = contextObject.AddComponent<SceneContext>();
                context.Installers = new List<MonoInstaller> { contextObject.AddComponent<BackButtonInstaller>() };

                var cameraObject = Obj("MainCamera", (Transform)null, 0, 0, -10);
                cameraObject.tag = "MainCamera";
                var cam = Camera(cameraObject);
                cameraObject.AddComponent<tk2dUICamera>();
                Obj("UIManager").AddComponent<tk2dUIManager>();

                var ui = Obj("UI");   // within the view of a 4:3 screen too (half width 10.24)
                var settings = Button("SettingsButton", ui, 9.5f, 6.3f, "btn_settings");
                Add<PopupOpenButton>(settings, ("_popupId", PopupId.Settings));
                Add<ButtonPulse>(settings, ("_uiItem", settings.GetComponent<tk2dUIItem>()));
                var close = Button("CloseAppButton", ui, -9.5f, 6.3f, "btn_close_app");
                close.AddComponent<CloseAppButton>();
                Add<ZenjectBinding>(close, ("Components", new Component[] { close.GetComponent<tk2dUIItem>() }), ("Identifier", "CloseAppButton"));
                // Asks about reminders (the push request popup); its answer brings the player back to this chooser.
                Button("RemindersButton", ui, -9.5f, -6.3f, "btn_reminders").AddComponent<RateOpener>();
                var left = Button("LeftArrow", ui, -9.5f, 0, "arrow_left");
                var right = Button("RightArrow", ui, 9.5f, 0, "arrow_right");

                var islands = Obj("Islands");
                var scroll = Add<SoftClosingScroll>(islands, ("_camera", cam), ("_TK2DCamera", cameraObject.GetComponent<tk2dCamera>()),
                    ("_scrollableObject", islands.transform), ("_offset", PageOffset), ("_elemsCount", 2), ("_scrollLenght", -PageOffset),
                    ("_smoothScrollTime", 0.2f), ("_moveModel", Ease.OutCubic),
                    ("toRigthButton", right.GetComponent<tk2dUIItem>()), ("toLeftButton", left.GetComponent<tk2dUIItem>()));
                Set(scroll, "_items", new List<Transform>
                {
                    Island(islands, scroll, 0, ColoringID.Picnic, "Choose.Picnic").transform,
                    Island(islands, scroll, 1, ColoringID.shop, "Choose.Shop").transform,
                });

                Add<BgMusicController>(Obj("Music"), ("_soundId", new List<string> { "music_menu_1", "music_menu_2" }));
                context.Install();
            }
        }

        // An island page: its play button records the coloring and loads the coloring scene; progress stars above it.
        private static GameObject Island(GameObject islands, SoftClosingScroll scroll, int id, ColoringID coloring, string labelKey)
        {
            var island = Obj(coloring.ToString(), islands, id * -PageOffset, 0);
            Sprite(island, "island_" + coloring);
            var label = Label("Label", island, 0, 4.5f, labelKey);
            label.gameObject.AddComponent<LabelAnimation>();

            var play = Button("PlayButton", island, 0, -3.5f, "btn_play");
            var item = play.GetComponent<tk2dUIItem>();
            Add<ChooseColoringButton>(play, ("_coloringID", coloring));
            Add<LevelChangerButton>(play, ("_levelId", LevelId.Coloring));
            var buttonPlay = Add<ButtonPlay>(play, ("_uiItem", item), ("scalePulse", new Vector3(1.1f, 1.1f, 1f)),
                ("scaleDown", new Vector3(0.9f, 0.9f, 1f)), ("timePulse", 2f));
            Add<AnalyticsButton>(play, ("uiItem", item), ("category", "GAME"),
                ("steps", new List<string> { $"Location_{(int)coloring}_{coloring}", "Tap_play" }));
            // Only the island in view takes taps; IslandAnimation switches the collider as the pager moves.
            var hitArea = play.GetComponent<BoxCollider>();
            hitArea.enabled = id == 0;
            Add<IslandAnimation>(island, ("buttonPlay", buttonPlay), ("label", label.transform), ("_collider", hitArea),
                ("scroll", scroll), ("id", id), ("_isAvailable", true));

            var progress = Obj("Progress", island, 0, 2.5f);
            var steps = new List<IslandProgressData>();
            for (var i = 1; i <= 3; i++)
            {
                var star = Obj("Step" + i, progress, -2 + 2 * (i - 1), 0);
                var step = new IslandProgressData();
                Set(step, "_completeCount", i);
                Set(step, "_coloredSprites", new List<tk2dSprite> { Sprite(star, "progress_star", Color.black) });   // black: not yet reached
                Set(step, "_bubblePivot", Obj("BubblePivot", star, 0, 1).transform);
                steps.Add(step);
            }
            if (_bubble == null)
            {
                _bubble = Prefab("ProgressBubble");
                Sprite(_bubble, "progress_bubble");
            }
            var fireworks = Obj("Fireworks", island, 0, 3).AddComponent<ParticleSystem>();
            Add<IslandProgressVisualizer>(island, ("_coloringId", coloring), ("_progressData", steps), ("_currentIslandNumber", id),
                ("_bubble", _bubble.transform), ("_playButton", play.transform), ("_scroll", scroll),
                ("_effects", new List<ParticleSystem> { fireworks }));
            return island;
        }
    }
}
