using System.Collections.Generic;
using Coloring.Animations;
using Coloring.Picnic;
using UnityEngine;
using static Host.Build;
using static Host.Colorings;

namespace Host
{
    // The Picnic coloring prefab: four screens side by side (30 units apart), the family's car that
    // drives from screen to screen (one PicnicCarController stage per screen change), the sky that pans
    // with the camera, and the scenery animals of each picture.
    public static class ColoringPicnic
    {
        public static GameObject Build()
        {
            var root = Prefab("Picnic");
            Add<BgSound>(Obj("Ambience", root), ("_sound", "ambience_picnic"));
            var sky = Obj("Sky", root, 0, 0, 5);
            Sprite(sky, "Cloud1", -4, 4);
            Sprite(sky, "Cloud2", 5, 3.5f);
            var s1 = Obj("Screen1", root, 0);
            var s2 = Obj("Screen2", root, 30);
            var s3 = Obj("Screen3", root, 60);
            var s4 = Obj("Screen4", root, 90);

            // Screen 1: the meadow where the family gets into the car.
            var sun = Picture(s1, "Sun", -6, 3.3f);
            var lasers = Sprite(sun.gameObject, "Lasers");
            Stages(sun, Stage(sun, "Main", Sprite(sun.gameObject, "Body"), lasers));
            Add<SunAnimController>(sun.gameObject, ("ColoringGroup", sun), ("lasers", lasers.transform), ("interval", 0.5f));

            var frog = Picture(s1, "Frog", -3.5f, -3.2f);
            Stages(frog, Stage(frog, "Main", Sprite(frog.gameObject, "Body")));
            Add<FrogAnimController>(frog.gameObject, ("ColoringGroup", frog), ("blinkingInterval", 2f),
                ("eyesSprite", Sprite(frog.gameObject, "Eyes", 0, 0.4f)), ("eyeBalls", Sprite(frog.gameObject, "EyeBalls", 0, 0.4f)));
            // Mirrored to face the meadow (set once its parts exist): its bubble's sign stays upright (ColoringBubbleSign).
            frog.transform.localScale = new Vector3(-1, 1, 1);

            // Two stages: the kite, then its tail.
            var kite = Picture(s1, "Kite", 3, 3);
            var kiteArt = Obj("Art", kite.gameObject);
            var kiteClip = Add<Animation>(kiteArt);
            kiteClip.clip = new AnimationClip { name = "kite" };
            Stages(kite, Stage(kite, "Main", Sprite(kiteArt, "Body")), Stage(kite, "Second", Sprite(kiteArt, "Tail", -0.5f, -1.5f)));
            Add<KiteAnimController>(kiteArt, ("ColoringGroup", kite), ("amplitude", 0.5f), ("time", 1f), ("anim", kiteClip));

            var butterfly = Picture(s1, "Butterfly", 0, 0);
            var flyArt = Obj("Art", butterfly.gameObject);
            var leftWing = Sprite(flyArt, "LeftWing", -0.3f);
            var rightWing = Sprite(flyArt, "RightWing", 0.3f);
            Stages(butterfly, Stage(butterfly, "Main", leftWing, rightWing));
            Add<ButterflyAnimController>(flyArt, ("ColoringGroup", butterfly), ("scale", 0.3f), ("speedWings", 2f), ("speedFly", 1f),
                ("wings", new List<Transform> { leftWing.transform, rightWing.transform }),
                ("way", Points(butterfly.gameObject, "Way", (1, 0.5f), (2, 0), (1, -0.5f), (0, 0))));

            var tree = Picture(s1, "Tree", 6.5f, -0.5f);
            var treeBird = Sprite(tree.gameObject, "Bird", 0.5f, 1.8f);
            Stages(tree, Stage(tree, "Main", Sprite(tree.gameObject, "Crown", 0, 1), Sprite(tree.gameObject, "Trunk", 0, -1), treeBird));
            Add<BirdFlipAnimController>(treeBird.gameObject, ("ColoringGroup", tree), ("minFlipTime", 1f), ("maxFlipTime", 2f));

            var papa = Cat(s1, "Papa", 0.5f, -3, 1);
            var mama = Cat(s1, "Mama", 2.5f, -3, 1);

            // The car, parked on screen 1 with the kittens in it; papa and mama get in when it leaves.
            var carGo = Obj("Car", root, -1, -2.5f);
            var carBase = Obj("Base", carGo);
            var carBody = Group(carBase, "Body", true, "Cabin", "Hood");
            var papaInCar = Sprite(carBase, "PapaInCar", -0.8f, 0.9f, 0);
            var mamaInCar = Sprite(carBase, "MamaInCar", 0.8f, 0.9f, 0);
            var korz = Cat(carBase, "Korz", -1.2f, 0.6f, 1);
            var candy = Cat(carBase, "Candy", 0, 0.6f, 1);
            var kompot = Cat(carBase, "Kompot", 1.2f, 0.6f, 1);
            var cargo = Group(carBase, "Cargo", true, "Suitcase", "Bag");
            var rack = Group(carBase, "Rack", true, "Rack");
            var wheels = new List<Transform> { Sprite(carGo, "WheelBack", -1.2f, -0.8f).transform, Sprite(carGo, "WheelFront", 1.2f, -0.8f).transform };
            var carWay = Points(root, "CarWay", (32, -2.5f), (62, -2.5f), (92, -2.5f));

            // Screen 2: the road where the car breaks down and papa fixes it.
            var fixer = Obj("PapaFixer", s2, 4, -2.5f);
            var fixClip = Add<Animation>(fixer);
            fixClip.clip = new AnimationClip { name = "papa_fix" };
            var papaFixer = Add<PapaFixerController>(fixer, ("anim", fixClip),
                ("sprites", new List<tk2dSprite> { Sprite(fixer, "Body", 0, 0, 0), Sprite(fixer, "Wrench", 0.6f, 0, 0) }));
            fixer.SetActive(false);

            var mole = Picture(s2, "Mole", -5, -3);
            var moleArt = Obj("Art", mole.gameObject);
            Stages(mole, Stage(mole, "Main", Sprite(moleArt, "Body"), Sprite(mole.gameObject, "Hill", 0, -0.5f)));
            Add<MoleAnimController>(moleArt, ("ColoringGroup", mole), ("offsetY", -1f), ("timeHide", 0.6f), ("time", 1f));

            var mosquito = Picture(s2, "Mosquito", -1, 2.5f);
            var mosqArt = Obj("Art", mosquito.gameObject);
            var mosqLeft = Sprite(mosqArt, "LeftWing", -0.2f, 0.2f);
            var mosqRight = Sprite(mosqArt, "RightWing", 0.2f, 0.2f);
            Stages(mosquito, Stage(mosquito, "Main", Sprite(mosqArt, "Body"), mosqLeft, mosqRight));
            Add<MosquitoAnimController>(mosqArt, ("ColoringGroup", mosquito), ("Speed", 1.5f), ("wingsWaveTime", 0.1f), ("wingsAngle", 30f),
                ("lWing", mosqLeft.transform), ("rWing", mosqRight.transform),
                ("way", Points(mosquito.gameObject, "Way", (1, 1), (2, 0), (1, -1), (0, 0))));

            var flower = Picture(s2, "Flower", 6, -3);
            Stages(flower, Stage(flower, "Main", Sprite(flower.gameObject, "Petals", 0, 0.5f), Sprite(flower.gameObject, "Stem")));

            // Screen 3: the forest with the fairy; grandpa rests there and blinks from the start.
            var fairy = Picture(s3, "Fairy", -4, 1.5f);
            var fairyArt = Obj("Art", fairy.gameObject);
            var dress = Sprite(fairyArt, "Dress");
            var dust = Add<ParticleSystem>(Obj("Dust", fairyArt, 0, -0.6f));
            Stages(fairy, Stage(fairy, "Main", dress, Sprite(fairyArt, "Wings", 0, 0.3f)));
            Add<FairyAnimController>(fairyArt, ("ColoringGroup", fairy), ("particles", dust),
                ("colorFromFrstSprite", dress), ("amplitude", 0.4f), ("Speed", 0.5f));

            var bird = Picture(s3, "Bird", 3, 3);
            var birdArt = Obj("Art", bird.gameObject);
            var leftShoulder = Obj("LeftShoulder", birdArt, -0.3f, 0.1f);
            var rightShoulder = Obj("RightShoulder", birdArt, 0.3f, 0.1f);
            var birdLeft = Sprite(leftShoulder, "Wing");
            var birdRight = Sprite(rightShoulder, "Wing");
            Stages(bird, Stage(bird, "Main", Sprite(birdArt, "Body"), birdLeft, birdRight));
            Add<ColoringFloatingBirdController>(birdArt, ("ColoringGroup", bird), ("Angle", 30f), ("wingShoulderAmplitude", 0.2f),
                ("time", 1f), ("waveDelay", 2f), ("waveTime", 1f),
                ("wings", new List<Transform> { birdLeft.transform, birdRight.transform }),
                ("wingsRoot", new List<Transform> { leftShoulder.transform, rightShoulder.transform }),
                ("way", Points(bird.gameObject, "Way", (0, 0.4f))));

            var bush = Picture(s3, "Bush", 6, -2.5f);
            Stages(bush, Stage(bush, "Main", Sprite(bush.gameObject, "Leaves"), Sprite(bush.gameObject, "Berries", 0.3f, 0.2f)));
            Character(s3, "Grandpa", 1, -3, false);

            // Screen 4: the picnic place where the car parks, the kittens get out and the picnic is unpacked.
            var parking = Obj("Parking", s4, 2, -1.5f);
            parking.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            var blanket = Group(s4, "Blanket", false, "Cloth", "Plates", "Basket");
            var kids = new List<CharacterPicnicAnimaController>
            {
                Character(s4, "Korz", -2, -3.5f, true), Character(s4, "Candy", -0.5f, -3.5f, true), Character(s4, "Kompot", 1, -3.5f, true),
            };

            var parrot = Picture(s4, "Parrot", -5, 2.5f);
            var parrotArt = Obj("Parrot", parrot.gameObject);
            var parrotRoot = Obj("Root", parrotArt);
            var parrotTail = Sprite(parrotRoot, "Tail", -0.5f, -0.3f);
            var parrotLeft = Sprite(parrotRoot, "LeftWing", -0.2f, 0.2f);
            var parrotRight = Sprite(parrotRoot, "RightWing", 0.2f, 0.2f);
            Stages(parrot, Stage(parrot, "Main", Sprite(parrotRoot, "Body"), parrotTail, parrotLeft, parrotRight));
            // The parrot flies onto the parked car: its way is in the car's own space.
            Add<ParrotAnimController>(parrotArt, ("ColoringGroup", parrot), ("_controller", parrot),
                ("tail", parrotTail.transform), ("lWing", parrotLeft.transform), ("rWing", parrotRight.transform), ("root", parrotRoot.transform),
                ("car", carGo.transform), ("button", parrot.GetComponentInChildren<BoxCollider>()),
                ("timeOfWay", 3f), ("timeWingWave", 0.5f), ("amplitudeY", 0.3f), ("angleWing", 30f), ("angleTail", 10f),
                ("way", Points(carGo, "ParrotWay", (-5, 4), (-2, 2.5f), (0, 1.5f))));

            // The music player dances and is carried to the car; its way's world points are read in the car's space.
            var player = Picture(s4, "Player", 5, -3.5f);
            var playerArt = Obj("Player", player.gameObject);
            var playerRoot = Obj("Root", playerArt);
            var notes = Add<ParticleSystem>(Obj("Notes", playerArt, 0, 1));
            Stages(player, Stage(player, "Main", Sprite(playerRoot, "Body"), Sprite(playerRoot, "Speakers", 0, 0.2f)));
            Add<PlayerAnimaController>(playerArt, ("ColoringGroup", player), ("_controller", player), ("root", playerRoot.transform),
                ("danceAngle", 15f), ("danceScaler", 1.2f), ("timeToDance", 1f), ("timeToWay", 2f),
                ("car", carGo.transform), ("button", player.GetComponentInChildren<BoxCollider>()), ("particles", notes),
                ("way", Points(root, "PlayerWay", (1.5f, 0.5f), (1, 1.2f))));

            var basket = Picture(s4, "Basket", 7, 1);
            Stages(basket, Stage(basket, "Main", Sprite(basket.gameObject, "Wicker")), Stage(basket, "Second", Sprite(basket.gameObject, "Apples", 0, 0.5f)));

            var car = Add<PicnicCarController>(carGo,
                ("cargo", new List<SpriteGroup> { cargo }), ("outCargo", new List<SpriteGroup> { blanket }), ("staticCargo", new List<SpriteGroup> { rack }),
                ("picnicCharacters", kids), ("wheel", wheels), ("basePart", carBase.transform), ("wps", carWay),
                ("papaInCar", papaInCar), ("mamaInCar", mamaInCar), ("korzInCar", korz), ("candyInCar", candy), ("kompotInCar", kompot),
                ("papaFirstScreen", papa), ("mamaFirstScreen", mama), ("papaFixer", papaFixer),
                ("parkingPoint", parking.transform), ("carspriteGroup", carBody),
                ("carPulseAmplitude", 0.1f), ("carPulseCount", 10), ("degreeForWheel", 720f), ("timeTransition", 4f), ("carSfx", "car_start"));

            ColoringChangeScreenAnimation Drive(GameObject screen, GameObject next) =>
                Add<ColoringChangeScreenFrstPicnicAnim>(screen, ("_car", car), ("newMainCameraPos", Obj("CameraPos", next).transform), ("skyParent", sky.transform));

            Controller(root,
                Screen(s1, Drive(s1, s2), 5, 4, 0, 0, new[] { sun, frog, kite, butterfly }, tree),
                Screen(s2, Drive(s2, s3), 3, 2, 1, 0, new[] { mole, mosquito }, flower),
                Screen(s3, Drive(s3, s4), 3, 2, 1, 0, new[] { fairy, bird }, bush),
                Screen(s4, null, 3, 3, 0, 0, new[] { parrot, player }, basket));
            return root;
        }

        // A cat that blinks (PicnicCatsCommonAnim) and fades with its body.
        static PicnicCatsCommonAnim Cat(GameObject parent, string name, float x, float y, float alpha)
        {
            var go = Obj(name, parent, x, y);
            return Add<PicnicCatsCommonAnim>(go, ("isPlaying", true),
                ("otherSprites", new List<tk2dSprite> { Sprite(go, "Body", 0, 0, alpha) }),
                ("catEyesOpen", Sprite(go, "EyesOpen", 0, 0.5f, alpha)), ("catEyesClosed", Sprite(go, "EyesClosed", 0, 0.5f, 0)),
                ("pupilsLeft", Sprite(go, "PupilLeft", -0.15f, 0.5f, alpha)), ("pupilsRight", Sprite(go, "PupilRight", 0.15f, 0.5f, alpha)));
        }

        // Sprites that fade in and out together (SpriteGroup).
        static SpriteGroup Group(GameObject parent, string name, bool shown, params string[] sprites)
        {
            var go = Obj(name, parent);
            var list = new List<tk2dBaseSprite>();
            for (var i = 0; i < sprites.Length; i++) list.Add(Sprite(go, sprites[i], i * 0.8f, 0, shown ? 1 : 0));
            return Add<SpriteGroup>(go, ("_sprites", list), ("_isShowed", shown), ("_timeShowHide", 1f));
        }

        // A character with its own blink, body pendulum and tail; a hidden one fades in with its sprite
        // group when the car has parked, a shown one starts idling at once.
        static CharacterPicnicAnimaController Character(GameObject parent, string name, float x, float y, bool hidden)
        {
            var go = Obj(name, parent, x, y);
            var body = Obj("Body", go);
            var alpha = hidden ? 0 : 1;
            var face = Sprite(body, "Face", 0, 0.8f, alpha);
            var pupils = new List<tk2dSprite> { Sprite(body, "PupilLeft", -0.15f, 0.85f, alpha), Sprite(body, "PupilRight", 0.15f, 0.85f, alpha) };
            var tail = Sprite(go, "Tail", -0.6f, -0.4f, alpha);
            var shown = new List<tk2dBaseSprite> { Sprite(body, "Torso", 0, 0, alpha), face, tail };
            shown.AddRange(pupils);
            var group = hidden ? Add<SpriteGroup>(go, ("_sprites", shown), ("_isShowed", false), ("_timeShowHide", 1f)) : null;
            return Add<CharacterPicnicAnimaController>(go, ("spriteGroup", group), ("baseEyeFace", face),
                ("closedEyeFace", Sprite(body, "FaceClosed", 0, 0.8f, 0)), ("pupils", pupils), ("bodyPivot", body.transform), ("tail", tail.transform),
                ("eyesBlinkCD", 3f), ("anglePendulum", 10f), ("timePendulum", 1.5f), ("tailAngle", 20f), ("tailTime", 2f));
        }
    }
}
