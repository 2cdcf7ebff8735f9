/*
 * Builds each popup prefab in code and registers it under a Popups/ resource path, plus one
 * publisher-logo prefab per offered language. Most popups use Window, which creates a root holding
 * the PopupScreenWindow subclass and a Window child with background, localized title and close
 * button. Window returns all three, so callers can add content under the window and fill further
 * popup fields through Set. Settings is laid out fullscreen without Window. Popup prefabs go
 * through Register, which moves the whole finished tree to layer 8; logo prefabs are stored
 * directly and are not moved to that layer here.
 */
using System.Collections.Generic;
using Coloring.Animations;
using Store;
using TMPro;
using UnityEngine;
using static Host.Build;
using static Host.Parts;

namespace Host
{
    // One prefab per popup, registered under the path PopupsConfig gives for it.
    public static class Popups
    {
        public const int Layer = 8;   // the popup camera's layer: taps on popups are seen through it

        // The languages offered, with their own names.
        public static readonly (string code, string name)[] Languages =
        {
            ("en", "English"), ("ru", "Русский"), ("de", "Deutsch"), ("fr", "Français"), ("ar", "العربية"), ("vi", "Tiếng Việt"),
        };

        public static void RegisterPrefabs()
        {
            Register("Popups/PopupSettings", Settings());
            Register("Popups/PopupChooseLanguage", ChooseLanguage());
            Register("Popups/PopupConfirmExitFromGameplay", ConfirmExit());
            Register("Popups/PopupWatchAds", WatchAds());
            Register("Popups/PopupFullVersion", FullVersion());
            Register("Popups/PopupPushRequest", PushRequest());
            Register("Popups/PopupVoting", Voting());
            Register("Popups/PopupRecomend", Recomend());
            Register("Popups/PopupWin", Win());

            // The publisher logo of the settings popup, one per language (LocalizationObject asks for it by key).
            Resources.Register("Localization/Prefabs/PublisherLogo", LogoPrefab("PublisherLogo", "publisher_logo"));
            // The name half of each tuple is unused here: "de", for example, yields
            // Localization/Prefabs/PublisherLogo_de with sprite publisher_logo_de.
            foreach (var (code, _) in Languages)
                Resources.Register("Localization/Prefabs/PublisherLogo_" + code, LogoPrefab("PublisherLogo_" + code, "publisher_logo_" + code));
        }

        private static void Register(string path, GameObject prefab)
        {
            // The builder has finished the whole tree by now, so the recursive call reaches every
            // button, label and sprite created under the popup.
            prefab.SetLayerRecursively(Layer);
            Resources.Register(path, prefab);
        }

        private static GameObject LogoPrefab(string name, string spriteName)
        {
            var root = Prefab(name);
            Sprite(root, spriteName);
            return root;
        }

        // A window popup (PopupScreenWindow): the window slides in from below with its title and close button.
        private static (GameObject root, GameObject window, T popup) Window<T>(string name, string titleKey) where T : PopupScreenWindow
        {
            // The title sits at (0, 4.5) with the close button beside it at (7, 4.5). The popup is
            // on the root, so both sounds are on and the close button shows after 1 second.
            var root = Prefab(name);
            var window = Obj("Window", root);
            Sprite(window, "popup_window_bg");
            Label("Title", window, 0, 4.5f, titleKey);
            var close = Button("CloseButton", window, 7, 4.5f, "btn_close");
            close.AddComponent<PopupCloseButton>();
            var popup = Add<T>(root, ("_window", window.transform), ("_isShowSound", true), ("_isHideSound", true),
                ("_closeButton", close.transform), ("_closeButtonShowTime", 1f));
            return (root, window, popup);
        }

        // Fullscreen settings: sound switches, language, rate, more games, publisher and feedback links.
        private static GameObject Settings()
        {
            var root = Prefab("PopupSettings");
            var background = SpriteObj("Background", root, 0, 0, "settings_bg");
            // Unlike the window popups, Settings shows its close button after 0.5 seconds and
            // fades its background to alpha 1 (bgAlphaValue).
            var close = Button("CloseButton", root, 12, 6.5f, "btn_close");
            close.AddComponent<PopupCloseButton>();
            var title = Label("Title", root, 0, 6.5f, "Settings.Title");
            var decor = SpriteObj("TitleDecor", root, 0, 5.5f, "settings_title_en");
            // The title decoration starts on the English sprite; LocalizationSprite swaps it by
            // the settings_title key, acting on that same tk2dSprite.
            Add<LocalizationSprite>(decor, ("_key", "settings_title"), ("_sprites", new List<tk2dSprite> { decor.GetComponent<tk2dSprite>() }));

            // Both lists are filled by the local functions below, in creation order: the three
            // switches first, then the links. Texts starts with the title and collects every link
            // label and both author texts.
            var buttons = new List<Transform>();
            var texts = new List<TextMeshPro> { title };
            // Each switch sits at y 2.5 with On and Off child sprites named after its group, e.g.
            // SoundGroup.music gives btn_music_on and btn_music_off.
            GameObject Switch(string name, float x, SoundGroup group)
            {
                var go = Button(name, root, x, 2.5f, "btn_switch");
                var on = SpriteObj("On", go, 0, 0, $"btn_{group}_on");
                var off = SpriteObj("Off", go, 0, 0, $"btn_{group}_off");
                Add<SwitchSoundGroupButton>(go, ("activatedSprite", new List<GameObject> { on }),
                    ("deactivatedSprite", new List<GameObject> { off }), ("groups", new List<SoundGroup> { group }));
                buttons.Add(go.transform);
                return go;
            }
            Switch("MusicButton", -4, SoundGroup.music);
            Switch("SoundButton", 0, SoundGroup.sound);
            Switch("VoiceButton", 4, SoundGroup.voice);

            // A breathing link's sprite is a child with the ButtonBreath: the popup scales the button, the breath its sprite.
            GameObject Link(string name, float x, float y, string sprite, string key, bool breathes = false)
            {
                // A breathing link has no sprite of its own; its ButtonBreath does not start
                // itself, and the popup reaches it later through GetComponentInChildren as
                // _rateTweener or _moreGamesTweener.
                var go = Button(name, root, x, y, breathes ? null : sprite);
                if (breathes) Add<ButtonBreath>(SpriteObj("Sprite", go, 0, 0, sprite), ("_autoStart", false));
                // Every link carries a localized label 1.2 below it.
                texts.Add(Label("Label", go, 0, -1.2f, key));
                buttons.Add(go.transform);
                return go;
            }
            Add<PopupOpenButton>(Link("LanguageButton", -6, -1.5f, "btn_language", "Settings.Language"), ("_popupId", PopupId.ChooseLanguage));
            var rate = Link("RateButton", -2, -1.5f, "btn_rate", "Settings.Rate", true);
            rate.AddComponent<RateButton>();
            var moreGames = Link("MoreGamesButton", 2, -1.5f, "btn_more_games", "Settings.MoreGames", true);
            moreGames.AddComponent<AnotherAppsButton>();
            Link("FeedbackButton", 6, -1.5f, "btn_feedback", "Settings.Feedback").AddComponent<FeedbackButon>();
            var publisher = Link("PublisherButton", 0, -5, "btn_publisher", "Settings.Publisher");
            publisher.AddComponent<PublisherButton>();
            // The logo 0.5 above the publisher button asks for the PublisherLogo key, which
            // matches the logo prefabs registered in RegisterPrefabs.
            Add<LocalizationObject>(Obj("Logo", publisher, 0, 0.5f), ("_key", "PublisherLogo"));

            // The authors text exists twice, centred at y -6.5 and at x 9, and each copy is handed
            // to PopupSettings under its own field.
            var authors4x3 = Obj("Authors4x3", root, 0, -6.5f);
            texts.Add(Label("Text", authors4x3, 0, 0, "Settings.Authors"));
            var authors16x9 = Obj("Authors16x9", root, 9, -6.5f);
            texts.Add(Label("Text", authors16x9, 0, 0, "Settings.Authors"));

            Add<PopupSettings>(root, ("mainBG", background.GetComponent<tk2dSprite>()), ("bgAlphaValue", 1f),
                ("_closeButton", close.transform), ("_closeButtonShowTime", 0.5f),
                ("_authors4x3", authors4x3.transform), ("_authors16x9", authors16x9.transform),
                ("_buttons", buttons), ("_texts", texts),
                ("_rateTweener", rate.GetComponentInChildren<ButtonBreath>()),
                ("_moreGamesTweener", moreGames.GetComponentInChildren<ButtonBreath>()));
            return root;
        }

        // One button per language; the current one shows its check mark and the active colour.
        private static GameObject ChooseLanguage()
        {
            // Buttons fill two columns at x -4 and 4, with rows 2.2 apart from y 2: en is at (-4,
            // 2), ru at (4, 2), de at (-4, -0.2) and vi at (4, -2.4).
            var (root, window, _) = Window<PopupChooseLanguage>("PopupChooseLanguage", "Language.Title");
            var list = Obj("Languages", window);
            for (var i = 0; i < Languages.Length; i++)
            {
                var (code, name) = Languages[i];
                // Each button is named by its code and shows the language's own name as plain
                // text, not a localized key.
                var button = Button(code, list, -4 + 8 * (i % 2), 2 - 2.2f * (i / 2), "btn_language_bg");
                Text("Name", button, 0, 0, name);
                var check = SpriteObj("Check", button, 3, 0, "check_mark");
                // The state sprite is the button's own background, the check mark is the only
                // active-state object, and the inactive list is empty.
                Add<LocalizationChangerButton>(button, ("localizationCode", code), ("_stateSprite", button.GetComponent<tk2dSprite>()),
                    ("_activeStateObjects", new List<GameObject> { check }), ("_inativeStateObjects", new List<GameObject>()));
            }
            return root;
        }

        private static GameObject ConfirmExit()
        {
            var (root, window, _) = Window<PopupConfirmExitFromGameplay>("PopupConfirmExitFromGameplay", "ConfirmExit.Title");
            // Yes loads the ColoringChoose level; No only closes the popup.
            var yes = Button("YesButton", window, -3, -2, "btn_yes");
            Label("Label", yes, 0, 0, "ConfirmExit.Yes");
            Add<LevelChangerButton>(yes, ("_levelId", LevelId.ColoringChoose));
            var no = Button("NoButton", window, 3, -2, "btn_no");
            Label("Label", no, 0, 0, "ConfirmExit.No");
            no.AddComponent<PopupCloseButton>();
            return root;
        }

        // The watch-ads button is wired in the inspector: its item sends WatchAdsButtonClick to the popup.
        private static GameObject WatchAds()
        {
            var (root, window, popup) = Window<PopupWatchAds>("PopupWatchAds", "WatchAds.Title");
            var ads = Button("AdsButton", window, -3, -2, "btn_watch_ads");
            Label("Label", ads, 0, -1.2f, "WatchAds.Watch");
            var item = ads.GetComponent<tk2dUIItem>();
            item.sendMessageTarget = root;
            item.SendMessageOnClickMethodName = "WatchAdsButtonClick";
            // The enabled ads button starts inactive, and its disabled sprite sits at the same
            // spot; the popup gets both to choose between.
            ads.SetActive(false);
            var adsDisabled = SpriteObj("AdsButtonDisabled", window, -3, -2, "btn_watch_ads_disabled");
            Set(popup, "_adsButtonEnabled", ads.transform);
            Set(popup, "_adsButtonDisabled", adsDisabled.transform);
            // The buy button takes the right-hand slot here and the left one in FullVersion.
            BuyButton(window, 3, -2);
            return root;
        }

        private static GameObject FullVersion()
        {
            var (root, window, _) = Window<PopupFullVersion>("PopupFullVersion", "FullVersion.Title");
            Label("Body", window, 0, 1.5f, "FullVersion.Body");
            BuyButton(window, -3, -2);
            // The same offer priced per day over a year.
            var subscribe = Button("SubscribeButton", window, 3, -2, "btn_subscribe");
            // The subscribe button sells the same FullVersion product with a 12-month count, an
            // empty price text 1.2 below and a tk2dTextMesh 2 below for the per-day price.
            Add<InAppPurchaseSubscribeButton>(subscribe, ("_productType", InAppProduct.FullVersion),
                ("_priceTextMeshes", new List<TextMeshPro> { Text("Price", subscribe, 0, -1.2f, "") }), ("_monthCount", 12),
                ("_pricePerDayLabel", Obj("PricePerDay", subscribe, 0, -2).AddComponent<tk2dTextMesh>()));
            var restore = Button("RestoreButton", window, 0, -4.5f, "btn_restore");
            Label("Label", restore, 0, 0, "FullVersion.Restore");
            restore.AddComponent<InAppRestorePurchasesButton>();
            return root;
        }

        /// <summary>
        /// Shared by WatchAds and FullVersion: a FullVersion purchase button whose price text
        /// starts empty, 1.2 below it.
        /// </summary>
        private static void BuyButton(GameObject window, float x, float y)
        {
            var buy = Button("BuyButton", window, x, y, "btn_buy");
            var price = Text("Price", buy, 0, -1.2f, "");
            Add<InAppPurchaseProductButton>(buy, ("_productType", InAppProduct.FullVersion),
                ("_priceTextMeshes", new List<TextMeshPro> { price }));
        }

        private static GameObject PushRequest()
        {
            var (root, window, _) = Window<PopupPushRequest>("PopupPushRequest", "Push.Title");
            Label("Body", window, 0, 1.5f, "Push.Body");
            var yes = Button("YesButton", window, -3, -2, "btn_yes");
            Label("Label", yes, 0, 0, "Push.Yes");
            // Each answer has its own button script, and neither is a plain close button.
            yes.AddComponent<PopupPushRequestYesButton>();
            var no = Button("NoButton", window, 3, -2, "btn_no");
            Label("Label", no, 0, 0, "Push.No");
            no.AddComponent<PopupPushRequestNoButton>();
            return root;
        }

        // Rate: five stars; a low rating turns them into a feedback form (input and send button).
        private static GameObject Voting()
        {
            var (root, window, popup) = Window<PopupVoting>("PopupVoting", "Rate.Title");
            var starsRoot = Obj("Stars", window, 0, 1);
            var stars = new List<tk2dUIItem>();
            var filled = new List<GameObject>();
            // Stars run from Star1 at x -6 to Star5 at x 4, 2.5 apart. Each empty-star button gets
            // a Filled child, so stars and filledStars line up by index.
            for (var i = 1; i <= 5; i++)
            {
                var star = Button("Star" + i, starsRoot, -6 + 2.5f * (i - 1), 0, "star_empty");
                filled.Add(SpriteObj("Filled", star, 0, 0, "star_filled"));
                stars.Add(star.GetComponent<tk2dUIItem>());
            }
            var input = Button("Input", window, 0, -1, "input_bg");
            var inputText = Text("Text", input, 0, 0, "");
            var placeholder = Label("Placeholder", input, 0, 0, "Rate.Placeholder");
            // The placeholder label's object is passed as the text shown while the input is empty.
            var field = Add<TextMeshProInput>(input, ("channelInputField", inputText), ("emptyDisplayText", placeholder.gameObject));
            var send = Button("SendButton", window, 0, -4, "btn_send");
            Label("Label", send, 0, 0, "Rate.Send");
            Add<PopupVotingSendButton>(send, ("_popupVoting", popup));
            // The send button and its disabled sprite share the spot (0, -4).
            var sendDisabled = SpriteObj("SendButtonDisabled", window, 0, -4, "btn_send_disabled");
            Set(popup, "sendButton", send.transform);
            Set(popup, "sendButtonDisabled", sendDisabled.transform);
            Set(popup, "input", field);
            Set(popup, "filledStars", filled);
            Set(popup, "stars", stars);
            return root;
        }

        // Recommends the other coloring: the filler of the chosen coloring shows.
        private static GameObject Recomend()
        {
            var (root, window, popup) = Window<PopupRecomend>("PopupRecomend", "Recomend.Title");
            var fillers = new List<PopupRecommendFiller>();
            // Fillers for both colorings sit stacked at (0, 1), with sprites named from the enum,
            // e.g. recomend_Picnic and recomend_shop; the popup shows the one matching the chosen
            // coloring.
            foreach (var id in new[] { ColoringID.Picnic, ColoringID.shop })
                fillers.Add(new PopupRecommendFiller { ColoringId = id, Filler = SpriteObj(id.ToString(), window, 0, 1, "recomend_" + id).transform });
            Set(popup, "_fillers", fillers);
            var download = Button("DownloadButton", window, 0, -3.5f, "btn_download");
            Label("Label", download, 0, 0, "Recomend.Download");
            download.AddComponent<PopupRecomendTransitionButton>();
            return root;
        }

        // Win: the cat mews (faces fade, animation plays), fruits wander, decorations shake.
        private static GameObject Win()
        {
            var (root, window, popup) = Window<PopupWin>("PopupWin", "Win.Title");
            var character = SpriteObj("Character", window, 0, 0.5f, "win_cat");
            // The animator sits on the cat sprite, and the two faces are its children at x -1 and
            // 1.
            var animator = character.AddComponent<tk2dSpriteAnimator>();
            var faces = new List<tk2dSprite>
            {
                SpriteObj("FaceLeft", character, -1, 1, "win_face").GetComponent<tk2dSprite>(),
                SpriteObj("FaceRight", character, 1, 1, "win_face").GetComponent<tk2dSprite>(),
            };
            var fruits = Obj("Fruits", window, 0, -2);
            var fruitList = new List<Transform>();
            // Holders sit at x -3, 0 and 3 under Fruits, and each sprite child is what the popup
            // moves.
            for (var i = 0; i < 3; i++)   // each fruit wanders around its holder's spot
                fruitList.Add(SpriteObj("Sprite", Obj("Fruit" + (i + 1), fruits, -3 + 3 * i, 0), 0, 0, "fruit_" + (i + 1)).transform);
            var deco = Obj("Deco", window);
            var decoList = new List<Transform>();
            // Two stars at (-5, 3) and (5, 3) are handed to the decoration animation.
            for (var i = 0; i < 2; i++) decoList.Add(SpriteObj("Star" + (i + 1), deco, -5 + 10 * i, 3, "win_star").transform);
            Add<PopupWinDecoAnimation>(deco, ("objts", decoList));
            var next = Button("NextButton", window, 0, -4.5f, "btn_next");
            // The next button only closes the popup.
            next.AddComponent<PopupCloseButton>();
            Set(popup, "_idleFaces", faces);
            Set(popup, "_animator", animator);
            Set(popup, "_miuSound", "miu");
            Set(popup, "_fruites", fruitList);
            return root;
        }
    }
}
