using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
    // The coloring prefabs (one per entry of Configs/ColoringsConfig) and the shapes they share:
    // sprites, tk2d buttons, pictures with their paint stages, screens.
    public static class Colorings
    {
        public const string PicnicPath = "Colorings/Picnic";
        public const string ShopPath = "Colorings/Shop";
        // Played by every picture's ColoringImageGroupSoundController when it is picked.
        public const string PickSound = "picture_activate";

        public static void RegisterPrefabs()
        {
            Resources.Register(PicnicPath, ColoringPicnic.Build());
            Resources.Register(ShopPath, ColoringShop.Build());
        }

        static readonly string[] PartNames = { "Art", "Root", "Body", "Base", "LeftShoulder", "RightShoulder" };

        // A tk2d sprite on a new child object; by default its sprite is named after the thing it is part
        // of and the object (e.g. "frog_eyes").
        internal static tk2dSprite Sprite(GameObject parent, string name, float x = 0, float y = 0, float alpha = 1, string sprite = null)
        {
            var owner = parent.transform;
            while (owner.parent != null && System.Array.IndexOf(PartNames, owner.name) >= 0) owner = owner.parent;
            var s = Add<tk2dSprite>(Obj(name, parent, x, y));
            s.SetSprite(sprite ?? (owner.name + "_" + name).ToLowerInvariant());
            s.color = new Color(1, 1, 1, alpha);
            return s;
        }

        // A tappable tk2d button: collider, tk2dUIItem and the button script with its inspector values.
        internal static T Button<T>(GameObject parent, string name, float x, float y, params (string, object)[] fields) where T : Component
        {
            var go = Obj(name, parent, x, y);
            Add<BoxCollider>(go);
            Add<tk2dUIItem>(go);
            return Add<T>(go, fields);
        }

        // Named points under a new object (waypoints, paths), at local positions.
        internal static List<Transform> Points(GameObject parent, string name, params (float x, float y)[] points)
        {
            var holder = Obj(name, parent);
            return points.Select((p, i) => Obj("P" + (i + 1), holder, p.x, p.y).transform).ToList();
        }

        // A picture: its group controller, pick button, camera pivot (zoomed to when painted), bubble
        // pivot and activation sound. Its stages are set by Stages once its sprites exist.
        internal static ColoringImageGroupController Picture(GameObject screen, string name, float x, float y, float zoom = 1.6f)
        {
            var go = Obj(name, screen, x, y);
            var pick = Button<ColoringPickGroupButton>(go, "PickButton", 0, 0);
            var group = Add<ColoringImageGroupController>(go,
                ("_pickButton", pick),
                ("_cameraPivot", Obj("CameraPivot", go).transform),
                ("_cameraZoom", zoom),
                ("_stateBubblePivot", Obj("BubblePivot", go, 1f, 1f, -1f).transform));
            Add<ColoringImageGroupSoundController>(Obj("Sound", go), ("_imageGroupController", group), ("_activationSound", PickSound));
            return group;
        }

        // One paint stage of a picture: the sprites the palette paints.
        internal static ColoringImagePaintController Stage(ColoringImageGroupController picture, string name, params tk2dSprite[] sprites) =>
            Add<ColoringImagePaintController>(Obj(name, picture.gameObject),
                ("_spritesForColoring", sprites.ToList()), ("_otherSprites", new List<tk2dSprite>()));

        internal static void Stages(ColoringImageGroupController picture, ColoringImagePaintController main, ColoringImagePaintController second = null)
        {
            Set(picture, "_mainImage", main);
            Set(picture, "_secondaryImage", second);
        }

        // A screen: its pictures (required, then optional ones trimmed to the total count), how many
        // become ad pictures, and the animation that leads to the next screen.
        internal static ColoringScreenController Screen(GameObject go, ColoringChangeScreenAnimation change, int count, int countOnFirstEnter,
            int ads, int adsOnFirstEnter, ColoringImageGroupController[] required, params ColoringImageGroupController[] optional) =>
            Add<ColoringScreenController>(go,
                ("_changeZoneAnim", change),
                ("_optionalScreenStagesCount", count),
                ("_optionalScreenStagesCountOnFirstEnter", countOnFirstEnter),
                ("_adsScreenStagesCount", ads),
                ("_adsScreenStagesCountOnFirstEnter", adsOnFirstEnter),
                ("_screenStages", required.ToList()),
                ("_optionalScreenStages", optional.ToList()));

        // The coloring's root: ColoringController with its screens and "well done" voice lines.
        internal static void Controller(GameObject root, params ColoringScreenController[] screens) =>
            Add<ColoringController>(root,
                ("_screens", screens.ToList()),
                ("_wellDoneLines", new List<string> { "voice_well_done_1", "voice_well_done_2", "voice_well_done_3" }));
    }
}
