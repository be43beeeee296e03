// The host's part: scene 0 (menu), scene 1 (game) and the prefabs the scripts load by path, built
// in code from the project's own components. Art and sound are blank placeholders; the data
// (levels, quests, animals) is plain and small.
using System;
using CTRL;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Scene 0 and scene 1 are built by Menu and Game when the engine loads them; each wires the
    /// project's components to one another through public fields, and the objects the game loads by
    /// path come from the factories registered in RegisterPrefabs.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The order matters: index i of Animals lines up with the spawner area in areas[i], the
        /// kill row, the battle button, the map blip and the prefab of that name, and the levels
        /// and spawner counts below follow the same order. areas holds exactly three entries, so a
        /// fourth animal needs a fourth area.
        /// </summary>
        public static readonly string[] Animals = { "long0", "long1", "long2" };

        public static void Register()
        {
            // Scene builders are handed over as delegates, so nothing of a scene exists until the
            // engine loads that index; prefab factories, by contrast, are registered at once,
            // before scene 0 loads.
            Engine.RegisterScene(0, Menu);
            Engine.RegisterScene(1, Game);
            RegisterPrefabs();
        }

        // Objects that keep across scenes: settings, quests, saved prefs and sound.
        static void Persistent()
        {
            // Persistent is called only from Menu, so these objects are created whenever scene 0
            // is built.
            Constants constants = Add<Constants>(Obj("Constants", null));
            // All three mushroom recover values are 1, and enemyKinds follows the length of
            // Animals.
            constants.recoverFromRedMushroom = 1;
            constants.recoverFromBlueMushroom = 1;
            constants.recoverFromGreenMushroom = 1;
            constants.enemyKinds = Animals.Length;
            // The num values (2, 1, 1) match the spawner counts that Game sets for the same
            // animals, and targetname uses the animal names.
            constants.levels = new[]
            {
                new Level { index = 1, targetname = "long0", num = 2, title = "Hunt the long0", icon = new Sprite("long0") },
                new Level { index = 2, targetname = "long1", num = 1, title = "Hunt the long1", icon = new Sprite("long1") },
                new Level { index = 3, targetname = "long2", num = 1, title = "Hunt the long2", icon = new Sprite("long2") },
            };
            // Every ObjectName used by the quests below appears in this list, each with a blank
            // sprite named after it.
            string[] names = { "long0", "long1", "long2", "RedRushroom", "BlueRushroom", "GreenRushroom", "Eat", "Drink", "PowerAttack" };
            constants.objectsname = Array.ConvertAll(names, n => new Constants.ObjectInfo { name = n, icon = new Sprite(n) });

            Quests quests = Add<Quests>(Obj("Quests", null));
            // Quest arguments run type, text, object name, count and exp: the last random quest
            // asks for 2 Eat and gives 30 exp.
            quests.quests = new[]
            {
                Quest(Quests.QuestType.KillTypeQuest, "Kill a long0", "long0", 1, 20),
                Quest(Quests.QuestType.Task, "Drink water", "Drink", 1, 10),
                Quest(Quests.QuestType.FindTypeQuest, "Find a red mushroom", "RedRushroom", 1, 10),
                Quest(Quests.QuestType.EatTypeQuest, "Eat a body", "Eat", 1, 15),
                Quest(Quests.QuestType.Task, "Use a power attack", "PowerAttack", 1, 30),
            };
            quests.questsRandom = new[]
            {
                Quest(Quests.QuestType.KillTypeQuest, "Kill a long1", "long1", 1, 25),
                Quest(Quests.QuestType.KillTypeQuest, "Kill a long2", "long2", 1, 30),
                Quest(Quests.QuestType.FindTypeQuest, "Find a blue mushroom", "BlueRushroom", 1, 10),
                Quest(Quests.QuestType.FindTypeQuest, "Find a green mushroom", "GreenRushroom", 1, 10),
                Quest(Quests.QuestType.EatTypeQuest, "Eat two bodies", "Eat", 2, 30),
            };

            // UserPrefs also has static fields, which Host.Launch resets to their first-launch
            // values on every launch.
            Add<UserPrefs>(Obj("UserPrefs", null));

            // The three sources hang under one SoundManager object and are handed to its fields;
            // the clips are blank and are mostly named after their field.
            GameObject sound = Obj("SoundManager", null);
            AudioSource effects = Add<AudioSource>(Obj("GameEffects", sound.transform));
            AudioSource run = Add<AudioSource>(Obj("RunSound", sound.transform));
            AudioSource music = Add<AudioSource>(Obj("BGMusic", sound.transform));
            // Only BGMusic loops, which is what makes Host.Screen report it as the music source
            // while it plays.
            music.loop = true;
            SoundManager sm = Add<SoundManager>(sound);
            sm.gamePlayEffectsSource = effects;
            sm.RunAudioSource = run;
            sm.BackgroundSoundSource = music;
            sm.levelUp = Clip("LevelUp");
            sm.QuestComplete = Clip("QuestComplete");
            sm.WaterSound = Clip("WaterSound");
            sm.WaterSplash = Clip("WaterSplash");
            sm.Attack = Clip("Attack");
            sm.Eat = Clip("Eat");
            sm.Run = Clip("Run");
            sm.Trot = Clip("Trot");
            sm.Roar = Clip("Roar");
            sm.ButtonPress = Clip("Click");
            sm.menuBGSound = Clip("MenuMusic");
            sm.long0 = Clip("long0");
            sm.long1 = Clip("long1");
            sm.long2 = Clip("long2");
        }

        static Quests.Quest Quest(Quests.QuestType type, string detail, string objectName, int number, int exp)
        {
            return new Quests.Quest { type = type, Detail = detail, ObjectName = objectName, NumberOfObject = number, Exp = exp };
        }

        /// <summary>
        /// The canvas is a root Panel scaled uniformly: 1 in the menu and 0.005 in the game.
        /// Host.Visible measures positions in the root's own space, so the scale does not change
        /// what counts as on screen.
        /// </summary>
        static GameObject Canvas(float scale)
        {
            GameObject canvas = Panel("Canvas", null);
            canvas.transform.localScale = new Vector3(scale, scale, scale);
            return canvas;
        }

        static void Menu()
        {
            Persistent();
            Transform canvas = Canvas(1f).transform;

            GameObject menuObject = Panel("MainMenu", canvas);
            MainMenu menu = Add<MainMenu>(menuObject);
            Transform m = menuObject.transform;
            // Each menu button passes its own name as the argument, so press WildPlay calls
            // OnMenuButtonClick with WildPlay.
            Btn("WildPlay", m, menu, "OnMenuButtonClick", "WildPlay");
            Btn("Adventrues", m, menu, "OnMenuButtonClick", "Adventrues");
            Btn("Battles", m, menu, "OnMenuButtonClick", "Battles");
            Btn("MoreGame", m, menu, "OnMenuButtonClick", "MoreGame");
            // Plus and Minus are kept in fields, and only Plus starts shown.
            menu.plusBtn = Btn("Plus", m, menu, "OnMenuButtonClick", "Plus").gameObject;
            menu.minusBtn = Btn("Minus", m, menu, "OnMenuButtonClick", "Minus").gameObject;
            menu.minusBtn.SetActive(false);

            menu.SetPnl = Panel("SetPnl", m, active: false);
            // SetPnl starts inactive and with zero scale; Host.Visible treats a zero x scale as
            // hidden, so the panel and its tabs stay off the printed screen, even once activated,
            // until something gives it a scale.
            menu.SetPnl.transform.localScale = Vector3.zero;
            Transform set = menu.SetPnl.transform;
            // Each tab is a menu button whose id differs from its object name, such as KillBtn
            // sending KillInfo.
            menu.upgradeBtn = Tab("UpgradeBtn", set, menu, "Upgrade");
            menu.killBtn = Tab("KillBtn", set, menu, "KillInfo");
            menu.settingBtn = Tab("SettingBtn", set, menu, "Setting");
            menu.moregameBtn = Tab("MoreGameBtn", set, menu, "MoreGameInfo");

            // The upgrade, kill, setting and more-game panels all start inactive under SetPnl.
            GameObject upgradeObject = Panel("UpgradeUI", set, active: false);
            UpgradeUI upgrade = Add<UpgradeUI>(upgradeObject);
            upgrade.totalMeat = Label("Meat", upgradeObject.transform);
            upgrade.hpLevel = Label("HpLevel", upgradeObject.transform);
            upgrade.powerLevel = Label("PowerLevel", upgradeObject.transform);
            upgrade.speedLevel = Label("SpeedLevel", upgradeObject.transform);
            // The three upgrade buttons share one method and differ only in the argument Health,
            // Power or Speed.
            Btn("UpgradeHealth", upgradeObject.transform, upgrade, "OnUpgradeButtonClick", "Health");
            Btn("UpgradePower", upgradeObject.transform, upgrade, "OnUpgradeButtonClick", "Power");
            Btn("UpgradeSpeed", upgradeObject.transform, upgrade, "OnUpgradeButtonClick", "Speed");
            menu.upgradeui = upgrade;

            GameObject killObject = Panel("KillInfo", set, active: false);
            KillInfo kill = Add<KillInfo>(killObject);
            kill.totalKill = Label("TotalKills", killObject.transform);
            kill.totalMeat = Label("TotalMeat", killObject.transform);
            // One kill row per animal, named after it and in the order of Animals, each with a
            // KillsNum label that starts at 0.
            kill.enemies = Array.ConvertAll(Animals, a =>
            {
                GameObject row = Panel(a, killObject.transform, width: 200, height: 30);
                Label("KillsNum", row.transform, "0");
                return row;
            });
            menu.killinfo = kill;

            GameObject settingObject = Panel("SettingUI", set, active: false);
            SettingUI setting = Add<SettingUI>(settingObject);
            setting.soundSld = Bar("SoundSlider", settingObject.transform, 1);
            setting.musicSld = Bar("MusicSlider", settingObject.transform, 1);
            // The slider value itself is not passed on: each listener only calls the matching
            // SettingUI method when the value changes, as Host's slider command does.
            setting.soundSld.onValueChanged.AddListener(v => setting.ChangeSoundVolumn());
            setting.musicSld.onValueChanged.AddListener(v => setting.ChangeMusicVolumn());
            // The four sound and music buttons send their own names to OnButtonPress.
            foreach (string id in new[] { "MusicOn", "MusicOff", "SoundOn", "SoundOff" }) Btn(id, settingObject.transform, setting, "OnButtonPress", id);
            menu.settingui = setting;

            menu.moregameui = Panel("MoreGameUI", set, active: false);
            Btn("MoreInfo", menu.moregameui.transform, menu, "OnMenuButtonClick", "MoreInfo");

            // AdventureUI and BattlesUI are active but built at x 1000, so Host.Visible reports
            // them only once they move within the screen width.
            GameObject adventureObject = Panel("AdventureUI", canvas, 1000, 0);
            AdventureUI adventure = Add<AdventureUI>(adventureObject);
            adventure.Levels = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                // Level buttons pass the level number as an int, 1 to 3, not as a string.
                Button level = Btn("Level" + (i + 1), adventureObject.transform, adventure, "OnLevelButtonClick", i + 1);
                // The pass, unpass and lock pictures all start hidden.
                Picture("LevelPass", level.transform, false);
                Picture("LevelUnPass", level.transform, false);
                Picture("LevelLock", level.transform, false);
                adventure.Levels[i] = level.transform;
            }
            Btn("Back", adventureObject.transform, adventure, "OnBackButtonClick");
            menu.adventureui = adventure;

            GameObject battlesObject = Panel("BattlesUI", canvas, 1000, 0);
            BattlesUI battles = Add<BattlesUI>(battlesObject);
            foreach (string a in Animals) Btn(a, battlesObject.transform, battles, "OnAnimalButtonClick", a);
            Btn("Back", battlesObject.transform, battles, "OnBackButtonClick");
            menu.battlesui = battles;

            GameObject dailyObject = Panel("DailyReward", canvas);
            DailyReward daily = Add<DailyReward>(dailyObject);
            // Seven days, with a reward of 50 times the day: day 1 gives 50 and day 7 gives 350.
            daily.items = new DailyRewardItem[7];
            for (int i = 0; i < 7; i++)
            {
                GameObject itemObject = Panel("Day" + (i + 1), dailyObject.transform, width: 100, height: 100);
                DailyRewardItem item = Add<DailyRewardItem>(itemObject);
                item.day = i + 1;
                item.reward = 50 * (i + 1);
                item.day_Text = Label("DayText", itemObject.transform);
                item.reward_Text = Label("RewardText", itemObject.transform);
                item.selected_Image = Picture("Selected", itemObject.transform, false);
                daily.items[i] = item;
            }
            Btn("Claim", dailyObject.transform, daily, "OnClaimRewards");
            // TipInfo starts hidden and holds a message text and an OK button.
            daily.TipInfo = Panel("TipInfo", dailyObject.transform, active: false);
            Label("TipText", daily.TipInfo.transform);
            Btn("OK", daily.TipInfo.transform, daily, "OnOkClick");
            // DailyReward is handed the MainMenu panel object built above.
            daily.MainMenu = menuObject;
        }

        static GameObject Tab(string name, Transform parent, MainMenu menu, string id)
        {
            Button b = Btn(name, parent, menu, "OnMenuButtonClick", id);
            Picture("On", b.transform, false);
            // Off starts shown and On hidden, for every tab.
            Picture("Off", b.transform);
            return b.gameObject;
        }

        static void Game()
        {
            // The camera starts at (400, 5, 370), 10 m behind the player's start at (400, 0, 380)
            // along z and 5 m up.
            GameObject cameraObject = Obj("Main Camera", null, 400, 5, 370);
            cameraObject.tag = "MainCamera";
            Add<Camera>(cameraObject);
            SmoothFollow follow = Add<SmoothFollow>(cameraObject);
            TouchCamera touch = Add<TouchCamera>(cameraObject);

            // Both the spawner and the map reach this terrain, the spawner through its field and
            // the map through GameObject.Find on the name Terrain, which is why it is built before
            // Hud.
            GameObject terrain = Obj("Terrain", null);
            terrain.tag = "Terrain";
            terrain.layer = LayerMask.NameToLayer("Terrain");
            Add<Terrain>(terrain);

            GameObject water = Obj("Water", null, 420, 0, 380);
            water.tag = "Water";
            // The water box is 20 by 20 around (420, 0, 380), spanning x 410 to 430; the player's
            // capsule of radius 2 at x 400 reaches only x 402, so the player starts 8 m short of
            // it along x.
            Collider<BoxCollider>(water, true, Vector3.zero).size = new Vector3(20, 4, 20);

            // The HUD's manager first: its Start hides the HUD before GameManager.Start may show it.
            Transform canvas = Canvas(0.005f).transform;
            GameObject uiObject = Panel("UI", canvas);
            UIReferenceManager ui = Add<UIReferenceManager>(uiObject);

            // Managers before the spawners: their Awake prepares what the spawners use.
            GameObject managers = Obj("Managers", null);
            GameManager game = Add<GameManager>(Obj("GameManager", managers.transform));
            game.delay = 1;
            QuestManager quest = Add<QuestManager>(Obj("QuestManager", managers.transform));
            Add<SetTargetInMap>(Obj("SetTargetInMap", managers.transform));
            Add<ResourceManager>(Obj("ResourceManager", managers.transform));
            RushroomSpawner mushrooms = Add<RushroomSpawner>(Obj("RushroomSpawner", managers.transform));
            mushrooms.terrainObject = terrain.transform;
            // These loads work because Host.Launch registers the prefab factories before any scene
            // is built.
            mushrooms.red = Resources.Load<GameObject>("Mushrooms/Red");
            mushrooms.blue = Resources.Load<GameObject>("Mushrooms/Blue");
            mushrooms.green = Resources.Load<GameObject>("Mushrooms/Green");
            mushrooms.redAmount = mushrooms.blueAmount = mushrooms.greenAmount = 3;

            // The player is built before Hud, which gives the big map the player's transform, and
            // before the camera is told to follow its FollowTarget child.
            GameObject player = Player();
            game.Player = player;
            follow.target = player.transform.Find("FollowTarget");

            GameObject uiCamera = Obj("UICamera", canvas);
            uiCamera.tag = "UICamera";
            Add<Camera>(uiCamera);
            // The touch area is a full-size panel under the canvas, read through the UI camera
            // created just above.
            touch.TouchBox = (RectTransform)Panel("TouchBox", canvas).transform;
            touch.camera = uiCamera.GetComponent<Camera>();
            GameObject hud = Panel("InGameHud", canvas);
            hud.tag = "InGameHud";

            ui.ingamehud = hud;
            // Hud finds the GameManager through GameManager.Instance() rather than through a
            // parameter, so it is called after that component is added; it returns the
            // LevelManager object.
            ui.LevelMgr = Hud(ui, player, quest);

            game.miniMap = Panel("MiniMap", canvas, 330, 150, 150, 150);
            // The pause panel sits at y 500, so Host.Visible shows it only on a screen taller than
            // 500 pixels.
            ui.PausePnl = Panel("PausePnl", canvas, 0, 500);
            foreach (string id in new[] { "Continue", "MainMenu", "RePlay" }) Btn(id, ui.PausePnl.transform, game, "OnButtonClick", id);

            GameObject over = Panel("GameOverInfo", canvas, 1000, 0);
            GameOverInfo info = Add<GameOverInfo>(over);
            // Each result panel starts hidden, and its buttons send their own names to
            // GameManager.OnButtonClick; RePlay and MainMenu recur across panels, so pressing them
            // needs a path end such as GameOver/RePlay.
            info.gameover = Result("GameOver", over.transform, game, "RePlay", "MainMenu", "Upgrade");
            info.adventurecomplete = Result("AdventureComplete", over.transform, game, "NextLevel", "MainMenu", "RePlay");
            info.adventurefailure = Result("AdventureFailure", over.transform, game, "RePlay", "MainMenu", "Upgrade");
            info.youwin = Result("YouWin", over.transform, game, "RePlay", "MainMenu");
            info.youlost = Result("YouLost", over.transform, game, "RePlay", "MainMenu", "Upgrade");
            ui.OverInfo = info;

            GameObject tip = Panel("TipLevelInfo", canvas, 1000, 0);
            TipLevelInfo tipInfo = Add<TipLevelInfo>(tip);
            tipInfo.level = Label("LevelText", tip.transform);
            tipInfo.title = Label("Title", tip.transform);
            tipInfo.icon = Picture("Icon", tip.transform);
            tipInfo.content = Label("Content", tip.transform);
            // This Continue sends the same id as the pause panel's Continue.
            Btn("Continue", tip.transform, game, "OnButtonClick", "Continue");
            ui.levelInfo = tipInfo;

            // FreeView starts hidden, with Start and WatchVideo buttons.
            ui.FreeView = Panel("FreeView", canvas, active: false);
            Btn("Start", ui.FreeView.transform, game, "OnButtonClick", "Start");
            Btn("WatchVideo", ui.FreeView.transform, game, "OnButtonClick", "WatchVideo");

            GameObject hints = Panel("OtherTutorials", canvas);
            OtherTutorials other = Add<OtherTutorials>(hints);
            // Each of the three hints gets an OK button, HintOK, calling OnNext.
            other.tutorials = new[]
            {
                Step("PowerAttackHint", hints.transform, "Tap Power Attack near an enemy, then tap the mark.", "HintOK", other, "OnNext"),
                Step("DrinkHint", hints.transform, "Hold Drink to drink.", "HintOK", other, "OnNext"),
                Step("NeedDrinkHint", hints.transform, "You are thirsty: find water.", "HintOK", other, "OnNext"),
            };

            // Spawner areas, each with its blip on the big map.
            Vector3[] areas = { new Vector3(400, 0, 392), new Vector3(440, 0, 380), new Vector3(360, 0, 380) };
            // ui.Map is set inside Hud, so this must come after it; each blip is found by the
            // name, animal plus Blip, that Hud gave its panel.
            LevelMap map = ui.Map.GetComponent<LevelMap>();
            map.maps = new LevelMap.AreaBlip[Animals.Length];
            for (int i = 0; i < Animals.Length; i++)
            {
                GameObject area = Obj(Animals[i] + "Area", null, areas[i].x, areas[i].y, areas[i].z);
                area.tag = "Area";
                Collider<BoxCollider>(area, true, Vector3.zero).size = new Vector3(10, 4, 10);
                Spawner spawner = Add<Spawner>(area);
                // The first area spawns 2 and the others 1, matching the level counts in
                // Persistent; level is the 1-based index.
                spawner.num = i == 0 ? 2 : 1;
                spawner.level = i + 1;
                spawner.range = 10;
                map.maps[i] = new LevelMap.AreaBlip { area = area.transform, blip = (RectTransform)map.Map.Find(Animals[i] + "Blip") };
            }
        }

        static GameObject Player()
        {
            // The player starts at (400, 0, 380), inside none of the area boxes or the water.
            GameObject player = Obj("Player", null, 400, 0, 380);
            player.tag = "Player";
            Add<Rigidbody>(player);
            // One trigger capsule: it reaches bodies, water and mushrooms.
            Collider<CapsuleCollider>(player, true, new Vector3(0, 1, 0)).radius = 2;
            Add<Animator>(player);
            Add<PlayerHealthSystem>(player);
            Add<PlayerStatsSystem>(player);
            Add<PlayerCollisionSystem>(player);
            Controller controller = Add<Controller>(player);
            controller.SprintSpeed = 6;
            Obj("FollowTarget", player.transform, 0, 1.5f, 0);
            // Three points 2 m ahead of the player: one centred and one 1 m to either side.
            Obj("PointA", player.transform, 0, 0, 2);
            Obj("PointB", player.transform, 1, 0, 2);
            Obj("PointC", player.transform, -1, 0, 2);
            // The foot effect holds a Dust particle child and starts off, like the water, speed
            // and level-up effects.
            GameObject foot = Obj("FootEffect", player.transform);
            Add<ParticleSystem>(foot);
            Add<ParticleSystem>(Obj("Dust", foot.transform));
            foot.SetActive(false);
            controller.FootEffect = foot;
            controller.WaterEffect = Obj("WaterEffect", player.transform);
            controller.WaterEffect.SetActive(false);
            controller.SpeedEffect = Obj("SpeedEffect", player.transform);
            controller.SpeedEffect.SetActive(false);
            GameObject levelUp = Obj("LevelUpEffect", player.transform);
            controller.levelUp = Add<ParticleSystem>(levelUp);
            levelUp.SetActive(false);
            GameObject range = Obj("Range", player.transform);
            // A 40 m trigger sphere carries ActiveObjectInRange and a 6 m one carries
            // ActiveSpawnInRange; both move with the player.
            Collider<SphereCollider>(range, true, Vector3.zero).radius = 40;
            Add<ActiveObjectInRange>(range);
            GameObject spawnRange = Obj("SpawnRange", player.transform);
            // At the start this sphere reaches z 386, while long0Area's box, 10 m across at z 392,
            // begins at z 387, so moving just over 1 m toward +z reaches it; the other two areas
            // have their edges 35 m away.
            Collider<SphereCollider>(spawnRange, true, Vector3.zero).radius = 6;
            Add<ActiveSpawnInRange>(spawnRange);
            return player;
        }

        // The in-game HUD under the UIReferenceManager; returns the LevelManager object.
        static GameObject Hud(UIReferenceManager ui, GameObject player, QuestManager quest)
        {
            Transform root = ui.transform;
            GameManager game = GameManager.Instance();

            GameObject controls = Panel("Controlls", root);
            // The CanvasGroup lets the whole control set be faded or locked at once; Host.Visible
            // and Host's lock check both look for it.
            Add<CanvasGroup>(controls);
            ControllerUI controllerUI = Add<ControllerUI>(controls);
            Transform c = controls.transform;
            // Attack calls AttackButton with no argument, while the other controls share
            // onButtonPress with their names as ids.
            Button attack = Btn("Attack", c, controllerUI, "AttackButton");
            Button jump = Btn("JumpAttack", c, controllerUI, "onButtonPress", "JumpAttack");
            Button roar = Btn("Roar", c, controllerUI, "onButtonPress", "Roar");
            Button sprint = Btn("Sprint", c, controllerUI, "onButtonPress", "Sprint");
            ui.Sprint = Picture("SprintOff", sprint.transform);
            ui.Sprint_Up = Picture("SprintOn", sprint.transform, false);
            Button power = Btn("PowerAttack", c, controllerUI, "onButtonPress", "PowerAttack");
            // The Lock button sits hidden under PowerAttack and, when shown, is a separate press
            // target named Lock.
            Btn("Lock", power.transform, controllerUI, "OnLockButtonPress", "PowerAttack").gameObject.SetActive(false);
            Label("Count", power.transform);
            // Eat and Drink are sliders, not buttons, so press cannot reach them; the hold and
            // release commands act on input-manager buttons of those names instead.
            Slider eat = Bar("Eat", c);
            Slider drink = Bar("Drink", c);
            Button mapButton = Btn("Map", c, game, "OnButtonClick", "Map");
            Button pause = Btn("Pause", c, game, "OnButtonClick", "Pause");
            Button questButton = Btn("Quest", c, game, "OnButtonClick", "Quest");
            Image blood = Picture("BloodSplash", c, false);
            Image claw = Picture("ClawSplash", c, false);
            // Buttons gathers the Image of each control plus the two splash pictures, twelve in a
            // fixed order.
            ui.Buttons = new[]
            {
                attack.GetComponent<Image>(), jump.GetComponent<Image>(), roar.GetComponent<Image>(), sprint.GetComponent<Image>(),
                power.GetComponent<Image>(), eat.GetComponent<Image>(), drink.GetComponent<Image>(), mapButton.GetComponent<Image>(),
                pause.GetComponent<Image>(), questButton.GetComponent<Image>(), blood, claw,
            };

            GameObject stats = Panel("Stats", root);
            Add<CanvasGroup>(stats);
            // The four stat bars all start full, at 1.
            PlayerSelectionSystem selection = Add<PlayerSelectionSystem>(stats);
            selection.health = Bar("Health", stats.transform, 1);
            selection.hungry = Bar("Hunger", stats.transform, 1);
            selection.thirsty = Bar("Thirst", stats.transform, 1);
            selection.speed = Bar("Stamina", stats.transform, 1);
            Label("LevelText", Panel("Level", stats.transform, width: 100, height: 30).transform, "Lvl : 1");
            GameObject levelObject = Panel("LevelManager", stats.transform, width: 200, height: 30);
            // Tagged LevelManager and returned from Hud to become ui.LevelMgr.
            levelObject.tag = "LevelManager";
            LevelManager level = Add<LevelManager>(levelObject);
            level.XpFill = Bar("XpFill", levelObject.transform);
            level.XpText = Label("XpText", levelObject.transform);
            // Huds holds the two CanvasGroup panels, controls and stats.
            ui.Huds = new[] { controls, stats };

            GameObject right = Panel("Right", root);
            GameObject bigMap = Panel("BigMap", right.transform);
            Add<ScrollRect>(bigMap);
            LevelMap levelMap = Add<LevelMap>(bigMap);
            // The map area is 400 by 400 and holds one 20 by 20 blip per animal, named with Blip
            // appended, which Game looks up later.
            GameObject mapArea = Panel("Map", bigMap.transform, width: 400, height: 400);
            levelMap.Map = (RectTransform)mapArea.transform;
            foreach (string a in Animals) Label("Label", Panel(a + "Blip", mapArea.transform, width: 20, height: 20).transform);
            GameObject playerBlip = Panel("PlayerBlip", mapArea.transform, width: 20, height: 20);
            Panel("Arrow", playerBlip.transform, width: 10, height: 10);
            levelMap.PlayerBlip = (RectTransform)playerBlip.transform;
            levelMap.Player = player.transform;
            // GameObject.Find needs the Terrain object that Game builds before calling Hud.
            levelMap.TerrainObject = GameObject.Find("Terrain").transform;
            Btn("CloseMap", bigMap.transform, ui, "ToggleMap");
            ui.Map = bigMap;

            // The quest panel starts hidden with three mission rows, each holding a Discription
            // text, a Num text on an Icon picture and another Num under Data/Exp.
            GameObject questPanel = Panel("QuestPnl", root, active: false);
            QuestStats questStats = Add<QuestStats>(questPanel);
            questStats.Missions = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject mission = Panel("Mission" + (i + 1), questPanel.transform, width: 400, height: 60);
                Label("Discription", mission.transform);
                Label("Num", Picture("Icon", mission.transform).transform);
                Label("Num", Obj("Exp", Obj("Data", mission.transform).transform).transform);
                questStats.Missions[i] = mission;
            }
            ui.QuestPnl = questPanel;
            quest.stats = questStats;

            GameObject tutorialObject = Obj("Tutorials", root);
            Tutorials tutorials = Add<Tutorials>(tutorialObject);
            GameObject steps = Panel("TutorialPanel", tutorialObject.transform);
            tutorials.tutorials = new[]
            {
                Step("MoveStep", steps.transform, "Use the joystick to move.", "Next", tutorials, "OnNextClick"),
                Step("AttackStep", steps.transform, "Tap Attack to bite an enemy in front.", "Next", tutorials, "OnNextClick"),
            };
            // These five controls are the ones handed to the tutorial to hide.
            tutorials.hide = new[] { attack.gameObject, jump.gameObject, roar.gameObject, sprint.gameObject, power.gameObject };
            return levelObject;
        }

        static GameObject Result(string name, Transform parent, GameManager game, params string[] buttons)
        {
            GameObject panel = Panel(name, parent, active: false);
            foreach (string id in buttons) Btn(id, panel.transform, game, "OnButtonClick", id);
            return panel;
        }

        static void RegisterPrefabs()
        {
            foreach (string a in Animals)
            {
                // Each factory builds the animal whose name its path ends with.
                string name = a;
                Resources.Register("Prefabs/" + name, () => Animal(name));
            }
            // Effect prefabs are bare named objects.
            Resources.Register("Effects/bloodSpread", () => Obj("bloodSpread", null));
            Resources.Register("Effects/Red", () => Obj("Red", null));
            Resources.Register("Effects/Blue", () => Obj("Blue", null));
            Resources.Register("Effects/Green", () => Obj("Green", null));
            Resources.Register("Mushrooms/Red", () => Mushroom("RedRushroom"));
            Resources.Register("Mushrooms/Blue", () => Mushroom("BlueRushroom"));
            Resources.Register("Mushrooms/Green", () => Mushroom("GreenRushroom"));
            Resources.Register("UIPrefabs/GetPoints", () =>
            {
                // These UI prefabs are built at the root, and Host.Screen prints any root object
                // with a RectTransform as a tree of its own.
                GameObject go = Panel("GetPoints", null, width: 100, height: 30);
                Label("Points", go.transform);
                return go;
            });
            Resources.Register("UIPrefabs/EnemyHealthBar", () =>
            {
                GameObject go = Panel("EnemyHealthBar", null, width: 100, height: 20);
                GameObject bar = Panel("Bar", go.transform, width: 100, height: 20);
                HealthSystem health = Add<HealthSystem>(bar);
                health.health = Add<Slider>(bar);
                // The enemy health bar holds a HealthSystem with its Slider on the same object and
                // three pack pictures.
                health.healthPacks = new[] { Picture("Pack1", bar.transform), Picture("Pack2", bar.transform), Picture("Pack3", bar.transform) };
                return go;
            });
            Resources.Register("UIPrefabs/PowerAttackTarget", () =>
            {
                GameObject go = Panel("PowerAttackTarget", null, width: 60, height: 60);
                // Tagged Target, with a button that calls the target's ButtonPress with no
                // argument.
                go.tag = "Target";
                PowerAttackTarget target = Add<PowerAttackTarget>(go);
                Add<Button>(go).onClick.AddPersistentListener(target, "ButtonPress", null);
                return go;
            });
            Resources.Register("UI/Buy", () =>
            {
                PopUp popup = Popup("Buy");
                popup.meat = Picture("Meat", popup.transform, false).gameObject;
                popup.Total_Meat = Label("TotalMeat", popup.transform);
                Btn("Buy", popup.transform, popup, "OnButtonPress", "Buy");
                // Close sends BackButton to OnButtonPress.
                Btn("Close", popup.transform, popup, "OnButtonPress", "BackButton");
                return popup.gameObject;
            });
            Resources.Register("UI/ShortOfCoins", () =>
            {
                PopUp popup = Popup("ShortOfCoins");
                Label("Message", popup.transform, "You are short of meat.");
                Btn("OK", popup.transform, popup, "OnButtonPress", "OK");
                return popup.gameObject;
            });
            Resources.Register("UI/Quest Complete", () =>
            {
                PopUp popup = Popup("Quest Complete");
                Label("Title", popup.transform, "Quest complete! XP:");
                Btn("OK", popup.transform, popup, "OnButtonPress", "OK");
                return popup.gameObject;
            });
        }

        static PopUp Popup(string name)
        {
            // Every popup is 400 by 240, tagged PopUp, and has an Xp label wired into PopUp.
            GameObject go = Panel(name, null, width: 400, height: 240);
            go.tag = "PopUp";
            PopUp popup = Add<PopUp>(go);
            popup.Xp = Label("Xp", go.transform);
            return popup;
        }

        static GameObject Mushroom(string name)
        {
            GameObject go = Obj(name, null);
            // The tag equals the name, which is what Host.World searches for when listing
            // mushrooms nearby.
            go.tag = name;
            // A trigger sphere of radius 1, raised half a metre.
            Collider<SphereCollider>(go, true, new Vector3(0, 0.5f, 0)).radius = 1;
            Add<NJGMapItem>(go);
            return go;
        }

        static GameObject Animal(string name)
        {
            GameObject go = Obj(name, null);
            // Every animal is tagged Enemy and has a kinematic rigidbody with a solid, non-trigger
            // capsule, so it is moved by its NavMeshAgent, which stops 2 m short of its
            // destination.
            go.tag = "Enemy";
            Add<Animator>(go);
            NavMeshAgent agent = Add<NavMeshAgent>(go);
            agent.stoppingDistance = 2;
            Add<Rigidbody>(go).isKinematic = true;
            CapsuleCollider body = Collider<CapsuleCollider>(go, false, new Vector3(0, 1, 0));
            body.radius = 1;
            Add<NJGMapItem>(go);
            Charactor charactor = Add<Charactor>(go);
            // Charactor gets its own new CanSeeObject and RotateTowards objects rather than shared
            // ones.
            charactor.cansee = new CanSeeObject();
            charactor.rotate = new RotateTowards();
            charactor.wanderDistance = 10;
            charactor.wanderRate = 4;
            charactor.fleedDistance = 30;
            // The health bar is placed 2.5 above the animal; NavObstacle starts off, and p1 sits 1
            // up.
            charactor.HealthBarDisplayHeight = new Vector3(0, 2.5f, 0);
            Obj("NavObstacle", go.transform).SetActive(false);
            Obj("p1", go.transform, 0, 1, 0);
            return go;
        }
    }
}
