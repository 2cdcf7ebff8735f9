/*
 * Builds the shop coloring prefab in code. It creates a root with ambience sound, three screen
 * objects at x 0, 30 and 60, and a Chars group whose three kittens and waypoint lists go to
 * ShopCharsController. It then adds the paintable pictures of each screen. Each picture is made by
 * Picture first; its sprites are then created under it and wired as paint stages by Stages. The
 * screen-change components come last, once the CameraPos targets exist under the next screen, and
 * Controller lists the three screens in order.
 */
using System.Collections.Generic;
using Coloring.Picnic;
using Coloring.Shop;
using UnityEngine;
using static Host.Build;
using static Host.Colorings;

namespace Host
{
    // The shop coloring prefab: three screens side by side (30 units apart); the kittens walk along
    // with the camera to the second screen (ShopCharsController), the camera jumps to the third.
    public static class ColoringShop
    {
        public static GameObject Build()
        {
            var root = Prefab("Shop");
            Add<BgSound>(Obj("Ambience", root), ("_sound", "ambience_shop"));
            var s1 = Obj("Screen1", root, 0);
            var s2 = Obj("Screen2", root, 30);
            var s3 = Obj("Screen3", root, 60);

            // The kittens and the points they walk to, stage by stage (local positions under Chars).
            var chars = Obj("Chars", root);
            // Places a kitten under Chars at (x, -3) with a Body sprite and a Face sprite 0.8
            // above it, and returns its Animator; the controller takes both that Animator and its
            // transform.
            Animator Kitten(string name, float x)
            {
                var go = Obj(name, chars, x, -3);
                Sprite(go, "Body");
                Sprite(go, "Face", 0, 0.8f);
                return Add<Animator>(go);
            }
            // The kittens line up left of screen 1's centre, Candy in front at -3 and Kompot last
            // at -7.
            var candy = Kitten("Candy", -3);
            var corz = Kitten("Corz", -5);
            var kompot = Kitten("Kompot", -7);
            // Chars sits at the root's origin, so waypoint x values share the screens' units:
            // Candy's 28 and Corz's 26 lie on screen 2 (x 30), and 56 to 62 lie on screen 3 (x
            // 60). Kompot's two points are both on screen 3.
            var walk = Add<ShopCharsController>(chars,
                ("_candyTransform", candy.transform), ("_candyAnimator", candy),
                ("_corzTransform", corz.transform), ("_corzAnimator", corz),
                ("_KompotTransform", kompot.transform), ("_KompotAnimator", kompot),
                ("_candyWps", Points(chars, "CandyWay", (28, -3), (58, -3), (62, -3))),
                ("_corzWps", Points(chars, "CorzWay", (26, -3), (56, -3))),
                ("_KompotWps", Points(chars, "KompotWay", (53, -3), (55, -3))));

            // Screen 1: the street in front of the shop.
            var awning = Picture(s1, "Awning", 0, 3);
            // The awning has two stages: Main paints the stripes, and Second paints the fringe 0.8
            // below them, passed to Stages as the secondary image.
            Stages(awning, Stage(awning, "Main", Sprite(awning.gameObject, "Stripes")), Stage(awning, "Second", Sprite(awning.gameObject, "Fringe", 0, -0.8f)));

            var showcase = Picture(s1, "Showcase", -4, -1);
            Stages(showcase, Stage(showcase, "Main", Sprite(showcase.gameObject, "Frame"), Sprite(showcase.gameObject, "Cakes", 0, -0.3f)));

            var sun = Picture(s1, "Sun", -7, 3.5f);
            // The lasers sprite is kept because it is painted in the Main stage and also handed as
            // a transform to SunAnimController, which gets a 0.5 interval.
            var lasers = Sprite(sun.gameObject, "Lasers");
            Stages(sun, Stage(sun, "Main", Sprite(sun.gameObject, "Body"), lasers));
            Add<SunAnimController>(sun.gameObject, ("ColoringGroup", sun), ("lasers", lasers.transform), ("interval", 0.5f));

            var pigeon = Picture(s1, "Pigeon", 5, 4);
            var pigeonBody = Sprite(pigeon.gameObject, "Body");
            Stages(pigeon, Stage(pigeon, "Main", pigeonBody));
            // The flip controller sits on the body sprite's object rather than on the picture, and
            // gets a flip time range of 1 to 2 seconds.
            Add<BirdFlipAnimController>(pigeonBody.gameObject, ("ColoringGroup", pigeon),
                ("minFlipTime", 1f), ("maxFlipTime", 2f));

            // Screen 2: the fruit stall inside.
            var fruits = Picture(s2, "Fruits", -3, -1);
            Stages(fruits, Stage(fruits, "Main", Sprite(fruits.gameObject, "Apples"), Sprite(fruits.gameObject, "Pears", 0.6f)));
            var scales = Picture(s2, "Scales", 3, -1);
            Stages(scales, Stage(scales, "Main", Sprite(scales.gameObject, "Bowl"), Sprite(scales.gameObject, "Stand", 0, -0.6f)));
            var lamp = Picture(s2, "Lamp", 0, 3.5f);
            Stages(lamp, Stage(lamp, "Main", Sprite(lamp.gameObject, "Shade")));

            // Screen 3: the cash desk.
            var cashbox = Picture(s3, "Cashbox", -3, -1);
            Stages(cashbox, Stage(cashbox, "Main", Sprite(cashbox.gameObject, "Box"), Sprite(cashbox.gameObject, "Keys", 0, 0.4f)));
            var cake = Picture(s3, "Cake", 3, -1);
            Stages(cake, Stage(cake, "Main", Sprite(cake.gameObject, "Sponge")), Stage(cake, "Second", Sprite(cake.gameObject, "Cream", 0, 0.5f)));
            var vase = Picture(s3, "Vase", 0, 3);
            Stages(vase, Stage(vase, "Main", Sprite(vase.gameObject, "Pot"), Sprite(vase.gameObject, "Flowers", 0, 0.6f)));
            var candles = Picture(s3, "Candles", 6, 3);
            Stages(candles, Stage(candles, "Main", Sprite(candles.gameObject, "Wax"), Sprite(candles.gameObject, "Flames", 0, 0.5f)));

            // Screen 1 leaves by walking: its controller gets the kittens' walk controller and a
            // camera target at screen 2's origin.
            var walkOn = Add<ShopChangeScreenController>(s1, ("_charsController", walk), ("newMainCameraPos", Obj("CameraPos", s2).transform));
            var jump = Add<ColoringChangeScreenDemoAnimation>(s2, ("_newMainCameraPos", Obj("CameraPos", s3).transform));
            // Screen 1 has count 4, first-enter count 4 and no ads; screen 2 has 3 and 3 with one
            // ad picture. Screen 3 has no change animation because nothing follows it.
            Controller(root,
                Screen(s1, walkOn, 4, 4, 0, 0, new[] { awning, showcase, pigeon }, sun),
                Screen(s2, jump, 3, 3, 1, 1, new[] { fruits, scales }, lamp),
                Screen(s3, null, 3, 3, 0, 0, new[] { cashbox, cake }, vase, candles));
            return root;
        }
    }
}
