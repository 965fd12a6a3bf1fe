// The scene list: what each scene holds, wired as the scene would be; the popup prefabs; and the
// resources the scripts load (avatar models, face materials, the NetworkError panel). What is not
// registered here loads as a blank placeholder.
using System;
using System.Linq;
using DTT.ScrollRectExtensions;
using Ricimi;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Builds every scene and popup from code, the way the editor would have laid them out. Names
    /// given here are what the typed commands find and what show prints. Buttons are wired by
    /// method name, just as editor-set listeners would be. Register must run before the first scene
    /// load, because the scene builders read the popup fields it fills.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each name becomes a button under the shop's Accessories list, and also the name of that
        /// button's Icon sprite.
        /// </summary>
        public static readonly string[] Accessories = { "HatA", "GlassesA", "BackpackA", "ScarfA", "MustacheA", "FishmaceA" };
        /// <summary>
        /// These faces are sold in the shop; Face01 gets a material in Register but no shop button.
        /// </summary>
        public static readonly string[] Faces = { "Face02", "Face03", "Face04" };
        /// <summary>
        /// Button names in the battle, also passed as the argument to UISelect.Click, so they must
        /// match the strings UIGamePool.Beats compares.
        /// </summary>
        public static readonly string[] Picks = { "Scissors", "Rock", "Paper" };

        /// <summary>
        /// Filled in Register and handed to PopupOpeners when a scene is built; a scene built
        /// before Register would get nulls here.
        /// </summary>
        static GameObject nickPopup, startBattlePopup, rankingPopup, shopPopup, profilePopup, settingPopup, jumpEndPopup;

        public static void Register()
        {
            // For each avatar kind K the server lists, the model named "KA" is stored under the
            // resource path "K/KA".
            foreach (var kind in GameServer.Server.Avatars)
                Resources.assets[kind + "/" + kind + "A"] = EngineLoop.Asset(() => Model(kind + "A"));
            foreach (var face in Faces.Append("Face01"))
                Resources.assets["Face/" + face] = new Material { name = face };
            // The NetworkError panel is a canvas-less Image holding a fixed message label.
            Resources.assets["NetworkError"] = EngineLoop.Asset(() =>
            {
                var panel = Add<Image>("NetworkError", null);
                Label("Message", panel.transform, "Network error");
                return panel.gameObject;
            });
            // Each popup factory is handed to EngineLoop.Asset, and the result is kept for the
            // openers that MainScene and Single set up.
            nickPopup = EngineLoop.Asset(NickPopup);
            startBattlePopup = EngineLoop.Asset(StartBattlePopup);
            rankingPopup = EngineLoop.Asset(RankingPopup);
            shopPopup = EngineLoop.Asset(ShopPopup);
            profilePopup = EngineLoop.Asset(ProfilePopup);
            settingPopup = EngineLoop.Asset(SettingPopup);
            jumpEndPopup = EngineLoop.Asset(JumpEndPopup);
            // Keys are the exact names that LoadScene receives, from UIChangeScene.sceneName,
            // UIGamePool and Program.
            EngineLoop.scenes["00. Intro"] = Intro;
            EngineLoop.scenes["01. Main"] = MainScene;
            EngineLoop.scenes["02. Single"] = Single;
            EngineLoop.scenes["03. Battle"] = Battle;
        }

        static GameObject Make(string name, Transform parent)
        {
            var g = new GameObject(name);
            // Passing false keeps local values as set, so a localPosition or localScale assigned
            // later is relative to the parent; a null parent leaves the object at the root.
            g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>
        /// Creates a named child and returns the added component, so fields can be set in the same
        /// expression.
        /// </summary>
        static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

        static Text Label(string name, Transform parent, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        static T Wire<T>(T button, Object target, string method, object argument = null) where T : Button
        {
            // The optional argument reaches the method on each click; the battle picks use it to
            // pass their own name.
            button.onClick.AddPersistentListener(target, method, argument);
            // Returning the button lets a caller wire it and store it in a field in one statement.
            return button;
        }

        static PopupOpener Opener(GameObject g, GameObject popup)
        {
            // The opener keeps popupPrefab, which is the object opened when OpenPopup is called.
            var opener = g.AddComponent<PopupOpener>();
            opener.popupPrefab = popup;
            return opener;
        }

        static GameObject ClosablePopup(string name)
        {
            var g = Make(name, null);
            // Every popup built this way has a Close button calling Close on a Popup added to the
            // popup's root.
            Wire(Add<Button>("Close", g.transform), g.AddComponent<Popup>(), "Close");
            return g;
        }

        static Transform Bones(Transform t, string path)
        {
            // Creates one nested object per path segment, so "A/B/C" puts A under t, B under A and
            // C under B, then returns C, letting later chains branch from it.
            foreach (var part in path.Split('/')) t = Make(part, t).transform;
            return t;
        }

        /// <summary>An avatar model: the bones CharAttach looks up, the face mesh and an Animator.</summary>
        static GameObject Model(string skin)
        {
            var root = Make(skin, null);
            root.AddComponent<Animator>();
            // Every locator hangs off Chest_M, so the three chains below branch from the same
            // chest.
            var chest = Bones(root.transform, "Root_M/Spine1_M/Chest_M");
            Bones(chest, "Accessories_locator");
            Bones(chest, "Scapula_R/Shoulder_R/Elbow_R/Wrist_R/WeaponR_locator");
            Bones(chest, "Neck_M/Head_M/Head_Accessories_locator");
            // The face renderer sits at Mesh/Face01 under the root, beside the bone tree and not
            // inside it.
            Bones(root.transform, "Mesh/Face01").gameObject.AddComponent<SkinnedMeshRenderer>();
            return root;
        }

        static void Intro()
        {
            var canvas = Add<Canvas>("Canvas", null).transform;
            var intro = Add<Intro>("Intro", canvas);
            // Start both carries the UIChangeScene and is wired to it, so clicking it loads "01.
            // Main".
            intro.start = Add<AnimatedButton>("Start", intro.transform);
            var change = intro.start.gameObject.AddComponent<UIChangeScene>();
            change.sceneName = "01. Main";
            Wire(intro.start, change, "LoadScene");
            var panel = Add<Image>("TodayPanel", canvas);
            panel.gameObject.AddComponent<UIFadeInOut>();
            // The panel starts hidden; Intro keeps it in uiToday along with the nick label inside
            // it.
            panel.gameObject.SetActive(false);
            intro.uiToday = panel.gameObject;
            intro.todayNick = Label("TodayNick", panel.transform);
            // Today is a root outside the canvas, so show prints it with its world position.
            intro.today = Make("Today", null);
            Make("BackgroundMusic", null).AddComponent<BackgroundMusic>();
            Make("AdMobManager", null).AddComponent<AdMobManager>();
        }

        static void MainScene()
        {
            var canvas = Add<Canvas>("Canvas", null).transform;
            var main = Add<Main>("Main", canvas);
            // Main's own object carries the nick popup's opener and a UIChangeScene with no scene
            // name set.
            Opener(main.gameObject, nickPopup);
            main.gameObject.AddComponent<UIChangeScene>();
            main.unitPosition = Make("UnitPosition", null);
            main.leftButton = Wire(Add<Button>("Left", canvas), main, "Left");
            main.rightButton = Wire(Add<Button>("Right", canvas), main, "Right");
            Wire(Add<Button>("Single", canvas), main, "SingleGame");
            // The Battle button runs Main.BattleGame and also carries the opener for the
            // start-battle popup, which Main keeps as battleButton.
            var battle = Wire(Add<Button>("Battle", canvas), main, "BattleGame");
            main.battleButton = Opener(battle.gameObject, startBattlePopup);
            // Four buttons, each calling OpenPopup on its own opener; the button shares its name
            // with the popup it opens.
            foreach (var (name, popup) in new[] { ("Ranking", rankingPopup), ("Shop", shopPopup), ("Profile", profilePopup), ("Setting", settingPopup) })
            {
                var button = Add<Button>(name, canvas);
                Wire(button, Opener(button.gameObject, popup), "OpenPopup");
            }
        }

        static GameObject NickPopup()
        {
            var g = Make("NickPopup", null);
            // Unlike the ClosablePopup ones, this popup has no Close button, so only OK leads on.
            g.AddComponent<Popup>();
            var ui = g.AddComponent<UIInputNickName>();
            ui.input = Add<InputField>("Input", g.transform);
            ui.button = Wire(Add<Button>("OK", g.transform), ui, "SendNickName");
            return g;
        }

        static GameObject StartBattlePopup()
        {
            var g = ClosablePopup("StartBattlePopup");
            // The UIChangeScene sits on the popup itself, with no scene name set.
            g.AddComponent<UIChangeScene>();
            var ui = g.AddComponent<UIStartGamePopup>();
            ui.coinText = Label("Gold", g.transform);
            ui.itemText = Label("Items", g.transform);
            ui.buyItem = Wire(Add<Button>("Buy", g.transform), ui, "BuyItem");
            ui.startButton = Wire(Add<Button>("Start", g.transform), ui, "BattleGame");
            return g;
        }

        static GameObject RankingItem()
        {
            var item = Add<UIRankingItem>("RankingItem", null);
            item.ranking = Label("Place", item.transform);
            item.nation = Add<Image>("Flag", item.transform);
            item.nick = Label("Nick", item.transform);
            item.score = Label("Score", item.transform);
            return item.gameObject;
        }

        static GameObject RankingPopup()
        {
            // The ranking row becomes its own asset first, and both lists below share it as their
            // element prefab.
            var item = EngineLoop.Asset(RankingItem).GetComponent<UIRankingItem>();
            var g = Make("RankingPopup", null);
            var ui = g.AddComponent<UIRankingPopup>();
            ui.ranking = Label("MyRank", g.transform);
            ui.score = Label("MyScore", g.transform);
            ui.nick = Label("MyNick", g.transform);
            foreach (var name in new[] { "ThisWeekList", "LastWeekList" })
            {
                var list = Add<UIRanking>(name, g.transform);
                list.elementPrefab = item;
                // Both lists start hidden and are then found again by name, since the loop keeps
                // no reference to them.
                list.gameObject.SetActive(false);
            }
            ui.rankingList = g.transform.Find("ThisWeekList").gameObject;
            ui.prevRankingList = g.transform.Find("LastWeekList").gameObject;
            Wire(Add<Button>("ThisWeek", g.transform), ui, "thisWeek");
            Wire(Add<Button>("LastWeek", g.transform), ui, "prevWeek");
            // Exit is wired to a Popup created in the same expression and is also stored as
            // ui.exit.
            ui.exit = Wire(Add<Button>("Exit", g.transform), g.AddComponent<Popup>(), "Close");
            return g;
        }

        static void ShopItem(string name, Transform list)
        {
            var button = Add<Button>(name, list);
            // The icon sprite is named after the item, so show prints the item name in angle
            // brackets; the Value label starts empty.
            Add<Image>("Icon", button.transform).sprite = new Sprite { name = name };
            Label("Value", button.transform);
        }

        static GameObject ShopPopup()
        {
            var g = ClosablePopup("ShopPopup");
            var ui = g.AddComponent<UIShop>();
            ui.model = Make("Model", g.transform);
            ui.buyButton = Wire(Add<Button>("Buy", g.transform), ui, "Buy");
            var accessories = Add<UIAccShop>("Accessories", g.transform);
            foreach (var name in Accessories) ShopItem(name, accessories.transform);
            ui.faceShop = Add<UIFaceShop>("Faces", g.transform);
            foreach (var name in Faces) ShopItem(name, ui.faceShop.transform);
            // Drag is the object that drag commands target in the shop.
            Add<UIDrag>("Drag", g.transform);
            return g;
        }

        static GameObject ProfilePopup()
        {
            var g = ClosablePopup("ProfilePopup");
            var ui = g.AddComponent<UIProfilePopup>();
            ui.gold = Label("Gold", g.transform);
            ui.nick = Label("Nick", g.transform);
            ui.uuid = Label("DeviceId", g.transform);
            ui.recode = Label("Record", g.transform);
            // Four sprites, Picture0 to Picture3, shared by the avatar picker below.
            ui.allSprite = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Picture" + i }).ToArray();
            ui.avater = Add<Image>("Picture", g.transform);
            Wire(ui.avater.gameObject.AddComponent<Button>(), ui, "OpenSelectAvatar");
            ui.selectAavatar = Add<Image>("Pictures", g.transform).gameObject;
            for (int i = 0; i < ui.allSprite.Length; i++)
                Add<Image>(i.ToString(), ui.selectAavatar.transform).gameObject.AddComponent<Button>().GetComponent<Image>().sprite = ui.allSprite[i];
            // The picker stays hidden until the wired OpenSelectAvatar runs.
            ui.selectAavatar.SetActive(false);
            return g;
        }

        static GameObject SettingPopup()
        {
            var g = ClosablePopup("SettingPopup");
            var ui = g.AddComponent<UISettingPopup>();
            ui.music = Add<Slider>("Music", g.transform);
            ui.sound = Add<Slider>("Sound", g.transform);
            return g;
        }

        static GameObject JumpEndPopup()
        {
            var g = Make("JumpEndPopup", null);
            g.AddComponent<Popup>();
            g.AddComponent<UIChangeScene>();
            var ui = g.AddComponent<UIJumpEndPopup>();
            ui.goldText = Label("Gold", g.transform);
            // Exit runs UIJumpEndPopup.Exit and Retry runs Restart; the two are stored as okButton
            // and cancelButton.
            ui.okButton = Wire(Add<Button>("Exit", g.transform), ui, "Exit");
            ui.cancelButton = Wire(Add<Button>("Retry", g.transform), ui, "Restart");
            return g;
        }

        static Transform Block(Transform parent)
        {
            var block = Add<BoxCollider>("Block", parent);
            block.gameObject.AddComponent<MeshRenderer>().material = new Material { name = "Block" };
            block.gameObject.AddComponent<BlockColor>();
            // A half-height box; the Block material name shows up in show output.
            block.transform.localScale = new Vector3(1, 0.5f, 1);
            return block.transform;
        }

        static void Single()
        {
            var canvas = Add<Canvas>("Canvas", null).transform;
            var jump = Add<Jump>("Jump", null);
            Opener(jump.gameObject, jumpEndPopup);
            jump.jumpButton = Add<Button>("JumpButton", canvas);
            var power = Add<Image>("Power", jump.jumpButton.transform);
            power.fillAmount = 0;
            jump.jumpButton.gameObject.AddComponent<UIJumpButton>().power = power;
            jump.point = Label("Point", canvas);
            jump.objectMove = Add<Camera>("Camera", null).gameObject;
            // The camera is the object the Jump script moves.
            jump.objectMove.transform.position = new Vector3(-5, 6, -4);
            // The player drops at x -5, z 3 and stands at y 1.75, the top of the first block.
            var blocks = Make("Blocks", null);
            blocks.transform.position = new Vector3(-5, 2, 3);
            // The first block's centre lands at y 2 - 0.5 = 1.5 in world space.
            Block(blocks.transform).localPosition = new Vector3(0, -0.5f, 0);
            var pool = Add<BlockPool>("BlockPool", null);
            pool.startPosition = blocks;
            // Five more blocks are parked inactive under the pool, so show skips them until they
            // are switched on.
            for (int i = 0; i < 5; i++) Block(pool.transform).gameObject.SetActive(false);
            jump.tiles = Enumerable.Range(0, 3).Select(i => Make("Tile" + i, null)).ToArray();
            // The tiles sit along z at 0, 30 and 60, all at x -5.
            for (int i = 0; i < 3; i++) jump.tiles[i].transform.position = new Vector3(-5, 0, 30 * i);
            var coin = Add<BoxCollider>("Coin", null);
            coin.isTrigger = true;
            coin.gameObject.AddComponent<Coin>();
            // The coin template is a zero-size trigger that CoinManager holds.
            coin.transform.localScale = Vector3.zero;
            Add<CoinManager>("CoinManager", null).coin = coin.gameObject;
            var ocean = Add<BoxCollider>("Ocean", null);
            ocean.isTrigger = true;
            ocean.gameObject.AddComponent<Ocean>();
            // The ocean is a trigger 100000 long along z, spanning the whole run.
            ocean.transform.localScale = new Vector3(100, 2, 100000);
        }

        static void Battle()
        {
            var canvas = Add<Canvas>("Canvas", null).transform;
            Label("Ready", canvas, "READY").gameObject.AddComponent<UIReady>();
            var countDown = Label("CountDown", canvas);
            // The countdown component writes to the label it sits on.
            countDown.gameObject.AddComponent<UICountDown>().text = countDown;
            var select = Add<UISelect>("Select", canvas);
            // Each pick button calls UISelect.Click with its own name, e.g. the Rock button passes
            // "Rock".
            foreach (var pick in Picks) Wire(Add<Button>(pick, select.transform), select, "Click", pick);
            Add<StartPosition>("StartPosition", null);
            var pool = Make("GamePool", null);
            // StartPosition stays at the origin, while the pool sits 3 ahead on z and turned 180
            // degrees about y, so the opponent built under it faces the player.
            pool.transform.position = new Vector3(0, 0, 3);
            pool.transform.localRotation = Quaternion.Euler(0, 180, 0);
            pool.AddComponent<UIGamePool>();
        }
    }
}
