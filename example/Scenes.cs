// The host's part that Unity's editor holds: scene 0 (the splash) and scene 1 (the game) built in code,
// with every field the scripts read set, and each button wired to the method its name says.
// Art, sounds and fonts are blank named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Register must run before Host.LoadScene, as Program does, so that each scene index has its
/// builder.
/// </summary>
public static class Scenes {
    public static void Register() {
        Host.RegisterScene(0, BuildSplash);
        Host.RegisterScene(1, BuildGame);
    }

    /// <summary>
    /// Every object gets a RectTransform, so UI and world objects are built the same way. Parenting
    /// keeps local values (false), so positions set later are relative to the parent. An inactive
    /// object is switched off after it is parented.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true) {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// An asset here is a new, empty object that carries only its name.
    /// </summary>
    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Names run from the prefix plus 0 up to count − 1; for example, Sprites("Background_", 7)
    /// gives Background_0 to Background_6.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(0, count).Select(i => Asset<Sprite>(prefix + i)).ToArray();

    static Text Label(string name, GameObject parent, string text = "") {
        Text t = Add<Text>(Make(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null onClick leaves the button without a listener, for buttons whose action comes from a
    /// component added afterwards, such as IAPButton.
    /// </summary>
    static Button MakeButton(string name, GameObject parent, UnityAction onClick) {
        GameObject go = Make(name, parent);
        Add<Image>(go);
        Button b = Add<Button>(go);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static ParticleSystem Particles(string name, GameObject parent = null, bool active = true) =>
        Add<ParticleSystem>(Make(name, parent, active));

    /// <summary>
    /// trigger true is used for obstacle parts, stars and warps. The player, ground and spring get
    /// solid colliders.
    /// </summary>
    static void Collider(GameObject go, bool trigger) => Add<BoxCollider2D>(go).isTrigger = trigger;

    static TextMeshPro Tmp(string name, GameObject parent, string text = "") {
        TextMeshPro t = Add<TextMeshPro>(Make(name, parent));
        t.text = text;
        return t;
    }

    /// <summary>
    /// The splash scene: a logo chosen by language, twelve tiles, a fade panel going from black to
    /// clear, a world bar and a loading label, all handed to LogoScript.
    /// </summary>
    static void BuildSplash() {
        Add<EventSystem>(Make("EventSystem"));
        GameObject canvas = Make("Canvas");
        ChangeSpriteByLanguage logo = Add<ChangeSpriteByLanguage>(Make("Logo", canvas));
        Add<Image>(logo.gameObject);
        logo.english = Asset<Sprite>("LogoEnglish");
        logo.chSimple = Asset<Sprite>("LogoChineseSimplified");
        logo.chTrad = Asset<Sprite>("LogoChineseTraditional");

        LogoScript ls = Add<LogoScript>(Make("Splash"));
        ls.gos = new List<GameObject>();
        for (int i = 0; i < 12; i++) {
            GameObject tile = Make("Tile_" + i, canvas);
            Add<Image>(tile);
            // The tiles start at zero scale, so the show command skips them until they grow.
            tile.transform.localScale = Vector3.zero;
            ls.gos.Add(tile);
        }
        ls.fadePanel = Make("FadePanel", canvas);
        Add<Image>(ls.fadePanel);
        ls.startColor = Color.black;
        ls.endColor = Color.clear;
        // WorldBG starts inactive, and its child fill starts empty at fillAmount 0.
        ls.worldBG = Add<Image>(Make("WorldBG", canvas, false));
        ls.world = Add<Image>(Make("WorldFill", ls.worldBG.gameObject));
        ls.world.fillAmount = 0;
        ls.loadingGo = Label("Loading", canvas).gameObject;
        ls.timeToSkip = 1;
    }

    /// <summary>Obstacle prefab "Obj_n": Body (kills) first, then Score, then StarHolder with its star.</summary>
    static GameObject Obstacle(int n, Action<GameObject, GameObject> extra = null) {
        // The root carries EnemyClass with empty child position and scale lists. The named
        // children are added in a fixed order below them.
        GameObject root = Make("Obj_" + n);
        EnemyClass enemy = Add<EnemyClass>(root);
        enemy.childPos = new List<Vector2>();
        enemy.childScale = new List<Vector2>();
        enemy.activeOnEnable = true;
        GameObject body = Make("Body", root);
        Add<SpriteRenderer>(body);
        Collider(body, true);
        // DeadTrigger's tag filter is Player, the tag that BuildGame gives the player object.
        Add<DeadTrigger>(body).tagName = "Player";
        GameObject score = Make("Score", root);
        // Score sits one unit to the right of the body, and the star holder sits 1.5 units above
        // it.
        score.transform.localPosition = new Vector3(1, 0, 0);
        Collider(score, true);
        Add<ScoreClass>(score);
        GameObject holder = Make("StarHolder", root);
        holder.transform.localPosition = new Vector3(0, 1.5f, 0);
        GameObject star = Make("Star", holder);
        Collider(star, true);
        Add<StarTrigger>(star);
        // extra runs last, with the root and the body, so a level can add a movement script to the
        // body or extra children to the root before the prefab is made.
        extra?.Invoke(root, body);
        // The prefab returned by the host, not the scene root, is what the level lists store.
        return Host.MakePrefab(root);
    }

    /// <summary>
    /// Adds one obstacle for each entry of extras, numbered from first; a null entry gives a plain
    /// obstacle with no extra part.
    /// </summary>
    static void Level(List<GameObject> obstacles, List<float> times, List<bool> stared, int first, params Action<GameObject, GameObject>[] extras) {
        for (int i = 0; i < extras.Length; i++) {
            obstacles.Add(Obstacle(first + i, extras[i]));
            // Times step by 1.5 from 1, so a level of three obstacles gets 1, 2.5 and 4.
            times.Add(1 + 1.5f * i);
            // Only the second obstacle of each level gets false; the first and third get true.
            stared.Add(i != 1);
        }
    }

    /// <summary>
    /// Six levels of three obstacles each, numbered 1 to 18: level k gets Obj_(3k−2) to Obj_(3k).
    /// For example, level 6 gets Obj_16 to Obj_18.
    /// </summary>
    static void BuildLevels() {
        LevelDesign ld = Add<LevelDesign>(Make("LevelDesign"));
        Level(ld.level_1_Obstacles, ld.Level_1_Time, ld.Level_1_Stared, 1,
            (r, b) => Add<EnemyRotation>(b).rotSpeed = 2,
            (r, b) => Add<Enemy_Circle_Rotation>(b).yspeed = 30,
            null);
        Level(ld.level_2_Obstacles, ld.Level_2_Time, ld.Level_2_Stared, 4,
            (r, b) => { Enemy_XAxisMovement x = Add<Enemy_XAxisMovement>(b); x.xMeasure = 20; x.xSpeed = 2; },
            (r, b) => { Enemy_YAxisMovement y = Add<Enemy_YAxisMovement>(b); y.yMeasure = 0.5f; y.yspeed = 2; },
            null);
        Level(ld.level_3_Obstacles, ld.Level_3_Time, ld.Level_3_Stared, 7,
            (r, b) => {
                FollowerEnemy f = Add<FollowerEnemy>(b);
                // MinHeight sits at the root's origin and MaxHeight three units above it; the
                // light is a child of the body.
                f.minHeight = Make("MinHeight", r);
                f.maxHeight = Make("MaxHeight", r);
                f.maxHeight.transform.localPosition = new Vector3(0, 3, 0);
                f.lightSprite = Make("Light", b);
                Add<SpriteRenderer>(f.lightSprite);
                f.onColorRed = Color.red;
                f.onColorYellow = Color.yellow;
                f.offColor = Color.black;
            },
            (r, b) => {
                // The shake settings are one interval of 2, a 1.2 scale, a 20-degree turn on z and
                // a 0.2 rise, each lasting 0.3.
                ShakeObjects s = Add<ShakeObjects>(b);
                s.intervalTime = 2;
                s.startScale = Vector3.one;
                s.scaleVal = new Vector3(1.2f, 1.2f, 1);
                s.rotationVal = new Vector3(0, 0, 20);
                s.positionVal = new Vector3(0, 0.2f, 0);
                s.shakeTime1 = s.shakeTime2 = s.shakeTime3 = 0.3f;
            },
            null);
        Level(ld.level_4_Obstacles, ld.Level_4_Time, ld.Level_4_Stared, 10,
            (r, b) => { colorSwitch c = Add<colorSwitch>(b); c.blinkTimer = 0.5f; c.onColor = Color.white; c.offColor = Color.black; },
            (r, b) => Add<FlagColor>(b),
            null);
        // Level 5 puts a solid Spring collider on the root of its first obstacle; its other two
        // obstacles are plain.
        Level(ld.level_5_Obstacles, ld.Level_5_Time, ld.Level_5_Stared, 13,
            (r, b) => { GameObject spring = Make("Spring", r); Collider(spring, false); Add<SpringTrigger>(spring); },
            null, null);
        // Both warp obstacles of level 6 share one action, and each call makes its own Warp child
        // with a timer of 1.
        Action<GameObject, GameObject> warpZone = (r, b) => { GameObject warp = Make("Warp", r); Collider(warp, true); Add<TimeWarp>(warp).timer = 1; };
        Level(ld.level_6_Obstacles, ld.Level_6_Time, ld.Level_6_Stared, 16, warpZone, warpZone, null);
    }

    /// <summary>
    /// Builds a store cell prefab for one friend. The cell has a price (value), a sprite named
    /// after the friend, a lock, a name label and a tick. lockBy can set one of the friend's flags
    /// before the prefab is made.
    /// </summary>
    static GameObject Character(FriendNameEnum.Friends friend, int value, Action<FriendsClass> lockBy = null) {
        GameObject cell = Make(friend.ToString());
        Add<Image>(cell);
        FriendsClass f = Add<FriendsClass>(cell);
        f.friendName = friend;
        f.friendValue = value;
        f.friendSprite = Asset<Sprite>(friend + "Sprite");
        // The cell's own Image is the one that shows the friend.
        f.spriteToShow = cell.GetComponent<Image>();
        f.primaryColor = Color.white;
        f.secondaryColor = Color.yellow;
        f.lockSprite = Make("Lock", cell);
        f.name = Label("Name", cell);
        f.selectedTick = Make("Tick", cell);
        // The listener is bound to this cell's own CharSelect before the prefab is made.
        Add<Button>(cell).onClick.AddListener(f.CharSelect);
        lockBy?.Invoke(f);
        return Host.MakePrefab(cell);
    }

    /// <summary>
    /// Builds scene 1. Objects that refer to each other are wired here directly through their
    /// public fields, so the wiring lives in this method and not in the scripts.
    /// </summary>
    static void BuildGame() {
        Add<GameMaster>(Make("GameMaster"));
        Add<EventSystem>(Make("EventSystem"));
        GameObject services = Make("Services");
        Add<AdvertisementScript>(services);
        Add<AlvaRaSDK>(services);
        BuildLevels();

        GameObject sounds = Make("AudioLibrary");
        Add<AudioSource>(sounds);
        AudioLibrary al = Add<AudioLibrary>(sounds);
        // Reflection fills every public AudioClip field of AudioLibrary with a clip named after
        // the field, so a new clip field needs no change here.
        foreach (var f in typeof(AudioLibrary).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(al, Asset<AudioClip>(f.Name));

        AchievementSystem ach = Add<AchievementSystem>(Make("Achievements"));
        // Milestones pair with ids by index: 1 and 10 game overs, 1 and 6 stars, 5 and 20 keys.
        ach.gameOverMilestones.AddRange(new[] { 1, 10 });
        ach.gameOverIds.AddRange(new[] { "ach_gameover_1", "ach_gameover_10" });
        ach.starMilestones.AddRange(new[] { 1, 6 });
        ach.starIds.AddRange(new[] { "ach_stars_1", "ach_stars_6" });
        ach.keyMilestones.AddRange(new[] { 5, 20 });
        ach.keyIds.AddRange(new[] { "ach_keys_5", "ach_keys_20" });
        // Six names, each with an id of the form ach_char_ plus the name. bobo has no entry, so
        // selecting it reports nothing.
        foreach (string c in new[] { "zyzo", "lulu", "maxx", "nana", "tisa", "feta" }) {
            ach.characterNames.Add(c);
            ach.characterIds.Add("ach_char_" + c);
        }
        Add<KeySmithClass>(Make("KeySmith"));

        BackgroundChanger bg = Add<BackgroundChanger>(Make("BackgroundChanger"));
        bg.background = Add<SpriteRenderer>(Make("Background"));
        bg.backgrounds = Sprites("Background_", 7).ToList();
        // Seven text colours spread around the hue wheel at hue i/7, saturation 0.6 and full
        // value. For example, index 0 gives (1, 0.4, 0.4).
        bg.textcolors = Enumerable.Range(0, 7).Select(i => Color.HSVToRGB(i / 7f, 0.6f, 1)).ToList();

        GameObject astro = Make("Astro");
        astro.transform.position = new Vector3(3, 2, 0);
        AstroManager am = Add<AstroManager>(astro);
        // Seven ships, the same count as the world materials, backgrounds and side-panel icons,
        // and all start parked.
        am.ships = Enumerable.Range(0, 7).Select(i => Make("Ship_" + i, astro)).ToList();
        am.isBehind = Enumerable.Repeat(true, 7).ToList();

        // The world sphere, its turning pivot and the character on it.
        GameObject worldHolder = Make("WorldHolder");
        GameObject worldGo = Make("World", worldHolder);
        Add<MeshRenderer>(worldGo);
        ChangeWorld cw = Add<ChangeWorld>(worldGo);
        Add<WorldRotation3D>(worldGo).zRotation = 5;
        WorldMaterialChanger wmc = Add<WorldMaterialChanger>(worldGo);
        wmc.lighting = Make("WorldLight", worldGo);
        Add<MeshRenderer>(wmc.lighting);
        wmc.OffColor = Color.black;
        wmc.onColor = Color.white;
        wmc.lockColor = new Color(0.3f, 0.3f, 0.3f);
        // Seven materials, one per world in world order, made by name like the other assets.
        cw.mats = new[] { "Earth", "Moon", "CandyLand", "Ice", "NewTech", "FireBall", "ComingSoon" }.Select(Asset<Material>).ToList();
        cw.lockColor = new Color(0.3f, 0.3f, 0.3f);
        cw.chineseWhite = Asset<TMP_FontAsset>("ChineseWhite SDF");
        cw.chineseBlack = Asset<TMP_FontAsset>("ChineseBlack SDF");
        cw.worldPanel = Make("WorldPanel");
        cw.scorePanel = Make("ScorePanel", cw.worldPanel);
        cw.scoreTextMesh = Tmp("ScoreText", cw.scorePanel);
        cw.maxScoreTextMesh = Tmp("BestText", cw.scorePanel);
        cw.levelStarsTextMesh = Tmp("LevelStarsText", cw.scorePanel);
        cw.lockPanel = Make("LockPanel", cw.worldPanel);
        cw.lockTextMesh = Tmp("LockText", cw.lockPanel);
        cw.underConstructionPanel = Make("UnderConstructionPanel", cw.worldPanel);
        cw.underConstructionTextMesh = Tmp("UnderConstructionText", cw.underConstructionPanel, "...");

        GameObject pivot = Make("CharacterPivot");
        Add<CharacterRotation>(pivot);
        // ChangeWorld's world field gets the character pivot, while CharacterMovement gets the
        // sphere's transform.
        cw.world = pivot;
        GameObject character = Make("Character", pivot);
        GameObject player = Make("Player", character);
        // The hit command and the obstacles' DeadTrigger both look for the Player tag.
        player.tag = "Player";
        Add<Rigidbody2D>(player);
        Collider(player, false);
        Add<AudioSource>(player).clip = Asset<AudioClip>("Jump");
        Add<AudioManager>(player);
        CharacterMovement cm = Add<CharacterMovement>(player);
        cm.world = worldGo.transform;
        cm.mainChar = Make("MainChar", player);
        Add<SpriteRenderer>(cm.mainChar);
        // The shadow lives at the scene root and follows the player rather than being its child.
        Add<UIObjectFollower>(Make("PlayerShadow")).objToFollow = player;

        GameObject ground = Make("Ground", worldGo);
        Collider(ground, false);
        Add<GroundTrigger>(ground);
        GameObject spawnPoint = Make("SpawnPoint", worldGo);
        // The spawn point sits five units up on the world sphere; the spawner at the scene root
        // gets it as spawnPosParent.
        spawnPoint.transform.localPosition = new Vector3(0, 5, 0);
        Add<SpawnObstacles>(Make("Spawner")).spawnPosParent = spawnPoint;

        GameObject rig = Make("CameraRig");
        // The rig sits ten units back on z, and the camera under it is tagged MainCamera.
        rig.transform.localPosition = new Vector3(0, 0, -10);
        GameObject camGo = Make("MainCamera", rig);
        camGo.tag = "MainCamera";
        Camera mainCam = Add<Camera>(camGo);
        MainCamPlayerFollower mcpf = Add<MainCamPlayerFollower>(camGo);
        mcpf.player = player;
        mcpf.spaceShip = astro;
        Camera jackPotCam = Add<Camera>(Make("JackPotCamera"));

        GameObject music = Make("Music");
        AudioSource theme = Add<AudioSource>(music);
        theme.clip = Asset<AudioClip>("Theme");
        theme.loop = true;
        Add<MusicManager>(music);
        // Both the music and the player carry an AudioManager; isMusic marks this one as the
        // music.
        Add<AudioManager>(music).isMusic = true;

        // The interface.
        GameObject canvas = Make("Canvas");
        GameController gc = Add<GameController>(Make("GameController"));
        // The controller starts with gameover true, before any run.
        gc.gameover = true;
        gc.character = character;
        gc.mainCam = mainCam;
        gc.jackPotCam = jackPotCam;
        gc.mainMusicGO = music;
        gc.astro = astro;
        // Explode starts inactive and gets the BloodSpawner. The other particle objects start
        // active at the scene root.
        gc.explodeParticle = Particles("Explode", null, false).gameObject;
        Add<BloodSpawner>(gc.explodeParticle);
        gc.bloodParticle = Particles("Blood").gameObject;
        gc.jumpParticle = Particles("JumpParticle").gameObject;
        gc.fireWorkParticle = Particles("Fireworks").gameObject;
        gc.starParticle = Particles("StarParticle").gameObject;
        gc.playerParticle = Particles("PlayerParticle").gameObject;
        Add<CharacterFollower>(gc.playerParticle).mainCharacter = player;
        gc.completeLevelText = Make("CompleteText");
        Add<TextMesh>(gc.completeLevelText);
        // The complete text starts at zero scale, so the show command skips it.
        gc.completeLevelText.transform.localScale = Vector3.zero;
        gc.highScoreFlag = Make("HighScoreFlag", null, false);
        Add<SpriteRenderer>(gc.highScoreFlag);
        Add<HighScoreFlag>(gc.highScoreFlag);
        Add<FlagColor>(gc.highScoreFlag);
        gc.fadeInPanel = Make("FadeInPanel", canvas);
        Add<Image>(gc.fadeInPanel).color = Color.black;
        gc.startColor = Color.black;
        gc.endColor = Color.clear;
        gc.slidePanel = Make("SlidePanel", canvas, false);
        Add<Image>(gc.slidePanel);
        Add<SlideToNextWorld>(gc.slidePanel);
        ChangeSpriteByLanguage slideHint = Add<ChangeSpriteByLanguage>(gc.slidePanel);
        slideHint.english = Asset<Sprite>("SlideEnglish");
        slideHint.chSimple = Asset<Sprite>("SlideChineseSimplified");
        slideHint.chTrad = Asset<Sprite>("SlideChineseTraditional");
        gc.gameName = Make("GameName", canvas);
        Add<Image>(gc.gameName);
        Add<GameNameScript>(gc.gameName);
        gc.nextLifeText = Label("AttemptText", canvas);
        gc.jumpText = Label("JumpText", canvas);
        gc.startText = Label("StarText", canvas);
        gc.keyText = Label("KeyText", canvas);
        GameObject keyIcon = Make("KeyIcon", canvas);
        Add<NotificationClass>(keyIcon);

        // Each button is wired to the GameController method its name says.
        gc.startButton = MakeButton("StartButton", canvas, gc.OnRestart);
        gc.videoButton = MakeButton("VideoButton", canvas, gc.OnWatchVideo);
        Label("VideoFree", gc.videoButton.gameObject, "Free");
        Label("VideoNotReady", gc.videoButton.gameObject, "Ad not ready");
        Label("VideoNoInternet", gc.videoButton.gameObject, "No internet");
        gc.settingButton = MakeButton("SettingButton", canvas, gc.SettingToggle);
        gc.musicButton = MakeButton("MusicButton", canvas, gc.MusicToggle);
        gc.sfxButton = MakeButton("SfxButton", canvas, gc.SFXToggle);
        gc.subSettingButtons = new List<GameObject> { gc.musicButton.gameObject, gc.sfxButton.gameObject };
        // These four sprite fields are set by name through reflection; each gets a sprite carrying
        // that same name.
        foreach (string s in new[] { "musicOnSprite", "musicOffSprite", "sfxOnSprite", "sfxOffSprite" })
            typeof(GameController).GetField(s).SetValue(gc, Asset<Sprite>(s));
        Button like = MakeButton("LikeButton", canvas, gc.LikeButtonClicked);
        // Pause passes true and Resume passes false to the same InGamePause. The pause button
        // starts at zero scale.
        gc.pauseBtn = MakeButton("PauseButton", canvas, () => gc.InGamePause(true)).gameObject;
        gc.pauseBtn.transform.localScale = Vector3.zero;
        gc.pausePanel = Make("PausePanel", canvas, false);
        MakeButton("ResumeButton", gc.pausePanel, () => gc.InGamePause(false));
        gc.newNotification = Make("NewNotification", canvas, false);
        Add<FriendZoneNewNotification>(gc.newNotification);
        // The arrow sits under NewNotification, which starts inactive.
        Add<newNotifMovement>(Make("NewArrow", gc.newNotification)).time = 0.5f;

        LifeManager lm = Add<LifeManager>(Make("LifeManager"));
        lm.mainLife = Make("Lives", canvas);
        lm.lifeObj = Host.MakePrefab(Make("Life"));
        Add<Image>(lm.lifeObj);
        Button buyLife = MakeButton("BuyLifeButton", canvas, null);
        // The life button has no click listener of its own. A completed extra_life purchase adds
        // one life through the static LifeManager.lm.
        IAPButton lifeProduct = Add<IAPButton>(buyLife.gameObject);
        lifeProduct.productId = "extra_life";
        lifeProduct.onPurchaseComplete.AddListener(() => LifeManager.lm.AddLife(1, true));

        // Daily reward.
        DailyReward dr = Add<DailyReward>(Make("DailyReward"));
        dr.claimRewardPanel = Make("ClaimRewardPanel", canvas, false);
        dr.claimHolder = Make("ClaimHolder", dr.claimRewardPanel);
        dr.mainPanel = Make("RewardMainPanel", dr.claimHolder);
        dr.menuText = Label("RewardText", dr.mainPanel);
        dr.keyImage = Make("RewardKey", dr.mainPanel);
        // The reward's chance button is the KeyIcon object already made on the canvas.
        dr.chanceButton = keyIcon;
        dr.claimButton = MakeButton("ClaimButton", dr.mainPanel, dr.OnClaimReward);
        // The claim and back buttons both call OnClaimReward.
        dr.backButton = MakeButton("BackButton", dr.mainPanel, dr.OnClaimReward);

        // Credits.
        CreditsHandler ch = Add<CreditsHandler>(Make("Credits"));
        ch.creditsButton = MakeButton("CreditsButton", canvas, ch.ShowCredits);
        ch.creditsPanel = Make("CreditsPanel", canvas);
        ch.creditHolder = Make("CreditHolder", ch.creditsPanel);
        MakeButton("CloseCreditsButton", ch.creditHolder, ch.CloseCredits);
        MakeButton("FacebookButton", ch.creditHolder, ch.OpenFacebookSite);
        MakeButton("WebsiteButton", ch.creditHolder, ch.OpenWebSite);
        MakeButton("InstagramButton", ch.creditHolder, ch.OpenInstagramSite);

        // Store.
        CharacterCustomControl ccc = Add<CharacterCustomControl>(Make("CharacterCustomControl"));
        // The store uses the player's MainChar object and the PlayerParticle system.
        ccc.characterSprite = cm.mainChar;
        ccc.charParticle = gc.playerParticle.GetComponent<ParticleSystem>();
        // Seven characters priced 10, 0, 5, 30, 40, 40 and 20, in this order. maxx gets rated,
        // nana and tisa get purchased, and feta gets shared.
        ccc.characters = new List<GameObject> {
            Character(FriendNameEnum.Friends.lulu, 10),
            Character(FriendNameEnum.Friends.bobo, 0),
            Character(FriendNameEnum.Friends.zyzo, 5),
            Character(FriendNameEnum.Friends.maxx, 30, f => f.rated = true),
            Character(FriendNameEnum.Friends.nana, 40, f => f.purchased = true),
            Character(FriendNameEnum.Friends.tisa, 40, f => f.purchased = true),
            Character(FriendNameEnum.Friends.feta, 20, f => f.shared = true),
        };
        StoreHandler sh = Add<StoreHandler>(Make("Store"));
        Button storeButton = MakeButton("StoreButton", canvas, sh.ShowStore);
        sh.storePanel = Make("StorePanel", canvas, false);
        sh.storeHolder = Make("StoreHolder", sh.storePanel);
        sh.lcd = Make("Lcd", sh.storeHolder);
        // The scroll list gets a spacing of 2.
        Add<ScrollClass>(sh.lcd).spacing = 2;
        MakeButton("CloseStoreButton", sh.storeHolder, sh.CloseStore);
        StoreScript ss = Add<StoreScript>(Make("StoreScript"));
        ss.buyButton = MakeButton("BuyCharacterButton", sh.storeHolder, () => ss.BuyCharacter());
        ss.keySprite = Make("PriceKey", sh.storeHolder);
        ss.lockSprite = Make("PriceLock", sh.storeHolder);
        ss.valueText = Label("PriceText", sh.storeHolder);
        ss.shareAndRateText = Label("LockReasonText", sh.storeHolder);
        ss.selectText = Label("SelectText", sh.storeHolder, "Select");
        ss.characterMainShow = Add<Image>(Make("CharacterShow", sh.storeHolder));
        ss.CharacterMainText = Label("CharacterName", sh.storeHolder);
        // Four bars are made once, and the store handler and the store script share the same list.
        ss.equalizer = Enumerable.Range(0, 4).Select(i => Make("Bar_" + i, sh.storeHolder)).ToList();
        sh.equalizer = ss.equalizer;

        // No-ads purchase.
        PurchaseHandler ph = Add<PurchaseHandler>(Make("Purchase"));
        Button noAds = MakeButton("NoAdsButton", canvas, ph.ShowPurchase);
        ph.purchasePanel = Make("PurchasePanel", canvas);
        ph.purchaseHolder = Make("PurchaseHolder", ph.purchasePanel);
        MakeButton("ClosePurchaseButton", ph.purchaseHolder, ph.ClosePurchase);
        ph.panelWithAd = Make("PanelWithAd", ph.purchaseHolder);
        ph.panelnoAd = Make("PanelNoAd", ph.purchaseHolder);
        // The no-ads buy button has no click listener; a completed no_ads purchase calls
        // OnBuyNoAD.
        ph.buyButton = MakeButton("BuyNoAdsButton", ph.panelWithAd, null);
        IAPButton noAdsProduct = Add<IAPButton>(ph.buyButton.gameObject);
        noAdsProduct.productId = "no_ads";
        noAdsProduct.onPurchaseComplete.AddListener(ph.OnBuyNoAD);
        // Both restore buttons are made without listeners.
        ph.restore1_Button = MakeButton("Restore1Button", ph.purchaseHolder, null);
        ph.restore2_Button = MakeButton("Restore2Button", ph.purchaseHolder, null);

        // Rate, quit and the worlds side panel.
        RateUsHandler rate = Add<RateUsHandler>(Make("RateUs"));
        rate.ratePanel = Make("RatePanel", canvas);
        rate.rateHolder = Make("RateHolder", rate.ratePanel);
        // The rate button calls GameController's RateButtonClicked, while closing goes through the
        // rate handler.
        MakeButton("RateButton", rate.rateHolder, gc.RateButtonClicked);
        MakeButton("CloseRateButton", rate.rateHolder, rate.CloseRatePopUp);
        QuitHandler quit = Add<QuitHandler>(Make("Quit"));
        quit.quitPanel = Make("QuitPanel", canvas);
        quit.quitHolder = Make("QuitHolder", quit.quitPanel);
        MakeButton("QuitYesButton", quit.quitHolder, quit.QuitYes);
        MakeButton("QuitNoButton", quit.quitHolder, quit.QuitNo);

        WorldsSidePanelScript wsp = Add<WorldsSidePanelScript>(Make("WorldsSidePanel", canvas));
        wsp.gosHolderPanel = Make("SideHolder", wsp.gameObject);
        wsp.bgSlide = Make("SideBackground", wsp.gameObject);
        // On x, the side panel is open at 0, closed at −200 and at −300 for play.
        wsp.openPos = new Vector2(0, 0);
        wsp.closePos = new Vector2(-200, 0);
        wsp.playPos = new Vector2(-300, 0);
        wsp.rawObject = Host.MakePrefab(Make("SideWorld"));
        Add<Image>(wsp.rawObject);
        // Each side-world prefab has an Image and a Lock child that SideWorldGoScript refers to.
        Add<SideWorldGoScript>(wsp.rawObject).lockObject = Make("Lock", wsp.rawObject);
        wsp.panelBtn = MakeButton("SidePanelButton", canvas, wsp.SetPanelPos);
        wsp.btnGraphic = Make("SideArrow", wsp.panelBtn.gameObject);
        wsp.notiPoint = Make("NotiPoint", wsp.panelBtn.gameObject, false);
        Add<Image>(Make("NotiWorld", wsp.notiPoint));
        wsp.worldsSprite = Sprites("WorldIcon_", 7).ToList();

        // defaultButtons holds the six menu buttons. allButtons puts start and video in front of
        // them, eight in all. Pause, resume and the panel buttons are in neither list.
        gc.defaultButtons = new List<Button> { gc.settingButton, like, ch.creditsButton, storeButton, noAds, buyLife };
        gc.allButtons = new List<Button> { gc.startButton, gc.videoButton }.Concat(gc.defaultButtons).ToList();
    }
}
