/*
 * Builds the whole game scene in code by creating GameObjects, tagging and placing them, adding
 * the game's components and filling the fields those components read. Build runs from top to
 * bottom. It calls Skin once per character to fill the player spawner's pool, then BuildSound,
 * BuildShop and BuildShare for their own subtrees. Obj, Body, Collider and Ui are the shared
 * factories: Obj places an object with an optional tag, Body adds a blank sprite and a box
 * collider, Collider adds only a collider under a parent, and Ui adds a RectTransform child with a
 * blank Image. Objects that must start hidden are wired first and only then deactivated.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, the scene that the game's scripts expect: each component placed where its code
/// says it belongs, with the fields a scene would set. Art and sounds are blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Read on every use, so Skin, BuildSound and BuildShop size their arrays from the current
    /// AppSettings.CharactersAmount (31 as the field starts). Host puts that value back from its
    /// launch snapshot before each Start builds the scene.
    /// </summary>
    static int Skins => AppSettings.CharactersAmount;

    public static void Build()
    {
        var camera = Obj("MainCamera", 0f, -16f, "MainCamera");
        // Obj always places at z 0, so the camera is moved back to z -10 here, in front of every
        // object Obj places at z 0.
        camera.transform.position = new Vector3(0f, -16f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 12f;
        camera.AddComponent<Animator>();
        camera.AddComponent<PlayerIdleMoveScript>().speed = 5f;
        camera.AddComponent<CameraZFix>();
        // The shake animator starts disabled, so nothing plays on it until a script turns it on.
        Obj("CameraShake", 0f, 0f).AddComponent<Animator>().enabled = false;

        var topUI = Obj("TopUI", 0f, 0f).AddComponent<TopUIController>();
        var spawner = Obj("PlayerSpawner", 0f, 0f).AddComponent<PlayerSpawnerScript>();
        spawner.topUIController = topUI;
        // pooledTypes[i] is the prefab Skin(i) built, so the array has CharactersAmount entries,
        // 31 with the launch value.
        spawner.pooledTypes = Enumerable.Range(0, Skins).Select(Skin).ToArray();

        BuildSound();

        var menu = Obj("Menu", 0f, 0f);
        menu.AddComponent<Animator>();
        var start = menu.AddComponent<StartGameScript>();
        start.playButton = Ui("PlayButton", menu);
        start.playButton.AddComponent<Button>();
        start.IsRandomAnimationEnabled = true;

        var track = Obj("Track", 0f, 0f).transform;
        var loop = Obj("StartingLoop", 0f, 0f).AddComponent<StartingLoop>();
        // Three fragments 11.2 units apart from -11.2 + 11.2 * i: y -11.2, 0 and 11.2, all
        // parented to Track.
        loop.fragments = Enumerable.Range(0, 3).Select(i => Body("Fragment" + i, 0f, -11.2f + 11.2f * i, null, track)).ToArray();
        loop.gate = Body("Gate", 0f, 20f, "Gate", track);
        // Lights 0 and 1 sit at x -5 and lights 2 and 3 at x 5, with y -8, -2, 4 and 10 from -8 +
        // 6 * i.
        for (int i = 0; i < 4; i++) Body("Light" + i, i < 2 ? -5f : 5f, -8f + 6f * i, null, track).AddComponent<StartLightBlinking>();

        Body("StartMovement", 0f, -22f, "StartMovement");
        Body("Enemy0", 1f, 8f, "Enemy").AddComponent<OpponentVisibleSound>();
        Body("Enemy1", -1f, 20f, "Enemy").AddComponent<OpponentVisibleSound>();
        // Pickups at y -10, -5 and 0 from -10 + 5 * i, each tagged PickUp like the first-level
        // pickup below it.
        for (int i = 0; i < 3; i++) Body("PickUp" + i, 0f, -10f + 5f * i, "PickUp").AddComponent<Animator>();
        var firstPickUp = Body("FirstLevelPickUp", 0f, -14f, "PickUp");
        firstPickUp.AddComponent<Animator>();
        firstPickUp.AddComponent<PickUpFirstLevel>();
        var specialSpawner = Body("SpecialSpawner", 0f, 2f, null).AddComponent<SpecialSpawner>();
        specialSpawner.specialFrequency = 20f;
        // The item is handed to Engine.MakePrefab and the Animator is added to what it returns,
        // which is the object specialItem keeps.
        specialSpawner.specialItem = Engine.MakePrefab(Body("SpecialItem", 0f, 0f, "PickUp"));
        specialSpawner.specialItem.AddComponent<Animator>();

        var specialInfo = Obj("SpecialInfo", 0f, 0f);
        var info = specialInfo.AddComponent<SpecialInfo>();
        info.specialAnimator = specialInfo.AddComponent<Animator>();
        // Ui has already added an Image, so GetComponent finds that one rather than adding a
        // second.
        info.fill = Ui("Fill", specialInfo).GetComponent<Image>();
        Body("Special", 0f, 0f, null).AddComponent<SpecialRenderOrder>();
        var particles = Obj("SpecialParticles", 0f, 0f);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();
        particles.AddComponent<ParticleRenderOrder>();
        var background = Body("Background", 0f, 0f, null);
        // GrayScaleShaderController reads this colour in its Start and restores it after each gray
        // phase, so the colour set here is the one the background returns to.
        background.GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.6f, 0.25f);
        background.AddComponent<GrayScaleShaderController>();

        // As with the special item, the components go onto the object MakePrefab returns, and
        // GameController keeps that object as plusLevelPrefab.
        var plusLevel = Engine.MakePrefab(Obj("PlusLevel", 0f, 0f));
        plusLevel.AddComponent<TextMesh>();
        plusLevel.AddComponent<PlusLevelCoins>();
        plusLevel.AddComponent<PlusOneScript>();
        Obj("GameController", 0f, 0f).AddComponent<GameController>().plusLevelPrefab = plusLevel;
        var section = Obj("Section", 0f, 10f);
        var endZone = Body("EndZone", 0f, 10f, null, section.transform);
        var delivery = Body("DeliveryItem", 0f, 0f, null);
        delivery.AddComponent<DeliveryItem>();
        // Hidden from the start; ScoreTrigger only receives the reference on the next line.
        delivery.SetActive(false);
        endZone.AddComponent<ScoreTrigger>().deliveryItem = delivery;
        Body("ShowScore", 0f, 12f, null).AddComponent<ShowScore>();
        // ShowScore and the touchdown line share y 12, two units above the end zone at y 10.
        Body("TouchdownLine", 0f, 12f, "Touchdown");

        var retry = Obj("RetryCanvas", 0f, 0f);
        var counter = Ui("Counter", retry);
        counter.AddComponent<Text>();
        counter.AddComponent<AudioSource>().clip = Clip("countdown_beep");
        counter.AddComponent<RestartCounter>().retryAfterCanvas = retry;
        // Deactivated after RestartCounter holds its reference, so the canvas and its counter
        // start hidden but stay reachable through retryAfterCanvas.
        retry.SetActive(false);
        var gameOver = Obj("GameOverScreen", 0f, 0f);
        var piggy = Body("Piggy", 0f, 0f, null, gameOver.transform);
        // Piggy is hidden, and then its parent is hidden too; PiggyActive keeps the reference
        // while both are off.
        piggy.SetActive(false);
        gameOver.AddComponent<PiggyActive>().piggy = piggy;
        gameOver.SetActive(false);

        // The shop gets the same spawner whose pool Skin filled above.
        BuildShop(spawner);
        BuildShare();
        Obj("GameCenter", 0f, 0f).AddComponent<GameCenterController>();
        Obj("KeepAlive", 0f, 0f).AddComponent<DontDestroy>();
        Obj("KeepAlive2", 0f, 0f).AddComponent<DontDestroy2>();
    }

    /// <summary>One skin: its moves, its colliders for enemies on either side, and its animator's states.</summary>
    static GameObject Skin(int i)
    {
        // Each skin is a Body tagged Player at the origin, named Player0, Player1 and so on.
        var root = Body("Player" + i, 0f, 0f, "Player");
        var animator = root.AddComponent<Animator>();
        // Starts idle. StartRun and Run both lead to the run animation, and the three specials
        // carry the third values 1.5, 1 and 0.612.
        animator.state = "PlayerIdleAnimation";
        animator.AddTransition("StartRun", "PlayerRunAnimation").AddTransition("Run", "PlayerRunAnimation")
            .AddTransition("SpecialSpin", "PlayerSpecialSpinAnimation", 1.5f)
            .AddTransition("SpecialDash", "PlayerSpecialDashAnimation", 1f)
            .AddTransition("SpecialShoot", "PlayerSpecialShootAnimation", 0.612f);
        foreach (string hit in new[] { "HitLeft", "HitRight", "PushLeft", "PushRight", "SpinLeft", "SpinRight" })
            animator.AddTransition(hit, "Player" + hit + "Animation", 0.5f);
        root.AddComponent<PlayerIdleMoveScript>().speed = 5f;
        var controller = root.AddComponent<PlayerControllerScript>();
        controller.speed = 10f;
        // The special type comes from i modulo 3 (0 shooter, 1 dasher, 2 spinner). Shaker is
        // separate and comes from i modulo 4 equal to 3. Skin 3 is therefore a shooter and a
        // shaker (3 % 3 = 0, 3 % 4 = 3), and skin 7 a dasher and a shaker.
        controller.isShooter = i % 3 == 0;
        controller.isDasher = i % 3 == 1;
        controller.isSpinner = i % 3 == 2;
        controller.isShaker = i % 4 == 3;
        root.AddComponent<Invincibility>();
        // Hit colliders sit at x ±0.6 and push-spin colliders at ±0.4 from the player, all at its
        // y. Each script is given the root's Animator.
        Collider("HitLeft", -0.6f, root).AddComponent<PlayerHitLeftScript>().playerAnimator = animator;
        Collider("HitRight", 0.6f, root).AddComponent<PlayerHitRightScript>().playerAnimator = animator;
        Collider("PushSpinLeft", -0.4f, root).AddComponent<PlayerPushSpinLeftScript>().playerAnimator = animator;
        Collider("PushSpinRight", 0.4f, root).AddComponent<PlayerPushSpinRightScript>().playerAnimator = animator;
        Collider("GameOverTrigger", 0f, root).AddComponent<PlayerGameOverTriggerScript>();
        // The finished root goes through MakePrefab, and its result is what the spawner's pool
        // holds.
        return Engine.MakePrefab(root);
    }

    static void BuildSound()
    {
        var go = Obj("SoundManager", 0f, 0f);
        go.AddComponent<AudioSource>();
        var sound = go.AddComponent<SoundManagerScript>();
        // The menu theme and weather sources are children of SoundManager, separate from the
        // AudioSource on SoundManager itself.
        sound.menuTheme = Obj("MenuTheme", 0f, 0f, null, go.transform).AddComponent<AudioSource>();
        sound.menuTheme.clip = Clip("menu_theme");
        sound.weatherEffect = Obj("Weather", 0f, 0f, null, go.transform).AddComponent<AudioSource>();
        // Per-skin arrays hold CharactersAmount clips named by index (character_selected0 to
        // character_selected30 at 31 skins); the zombie arrays hold three each.
        sound.characterSelected = Clips("character_selected", Skins);
        sound.characterStartGame = Clips("character_start", Skins);
        sound.characterDeath = Clips("character_death", Skins);
        sound.superMovesIntro = Clips("super_move_intro", Skins);
        sound.superMoves = Clips("super_move", Skins);
        sound.zombieDeaths = Clips("zombie_death", 3);
        sound.zombieRunby = Clips("zombie_runby", 3);
        // Every public field of type AudioClip then gets a clip named after the field. The arrays
        // above are of type AudioClip[], so this loop leaves them as set.
        foreach (var f in typeof(SoundManagerScript).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, Clip(f.Name));
    }

    static void BuildShop(PlayerSpawnerScript spawner)
    {
        var shopObject = Obj("Shop", 0f, 0f);
        var shop = shopObject.AddComponent<ShopControllerScript>();
        shop.playerSpawnerScript = spawner;
        shop.mdIAP = Obj("IAP", 0f, 0f).AddComponent<MDIAP>();
        // Every Child is a Ui element under the shop object, so each has a RectTransform and a
        // blank Image.
        GameObject Child(string name) => Ui(name, shopObject);
        shop.left = Child("Left");
        shop.right = Child("Right");
        shop.select = Child("Select");
        shop.getNow = Child("GetNow");
        shop.newBadge = Child("NewBadge");
        shop.nameText = Child("Name").AddComponent<Text>();
        shop.specialText = Child("SpecialName").AddComponent<Text>();
        var character = Child("Character");
        shop.characterAnimator = character.AddComponent<Animator>();
        shop.characterImageCenter = character.GetComponent<Image>();
        shop.characterImageLeft = Child("LeftImage").GetComponent<Image>();
        shop.characterImageRight = Child("RightImage").GetComponent<Image>();
        shop.characterImageLeftLeft = Child("LeftLeftImage").GetComponent<Image>();
        shop.characterImageRightRight = Child("RightRightImage").GetComponent<Image>();
        // One blank front sprite per skin, front0 to front30 at 31 skins.
        shop.charactersFront = Enumerable.Range(0, Skins).Select(i => Blank("front" + i, 256, 256)).ToArray();
        shop.randomSprite = Blank("random", 256, 256);
        shop.superMove = Child("SuperMove");
        shop.superMoveVariable = Child("SuperMoveVariable");
        shop.upgradedBadge = Child("UpgradedBadge");
        shop.upgradeSuperMove = Child("UpgradeSuperMove");
        shop.charactersUnlockedInfo = Child("CharactersUnlockedInfo");
        shop.upgradePopUp = Child("UpgradePopUp");
        shop.upgradeAnimator = shop.upgradePopUp.AddComponent<Animator>();
        shop.upgradePopUpName = Ui("UpgradePopUpName", shop.upgradePopUp).AddComponent<Text>();
        shop.upgradeSuperMovePopUp = Ui("UpgradeButton", shop.upgradePopUp);
        shop.upgradeSuperMovePopUp.AddComponent<Button>();
        // The pop-up is hidden only after its name text and button are wired under it.
        shop.upgradePopUp.SetActive(false);
        shop.spotlight = Child("Spotlight").GetComponent<Image>();
        shop.spotlightColorNormal = Color.white;
        shop.spotlightColorUpgraded = new Color(1f, 0.85f, 0.2f);
        shop.spotlightColorTransparent = Color.clear;
        shop.characterColorNormal = Color.white;
        shop.characterColorLocked = new Color(0.3f, 0.3f, 0.3f);
        shop.grayScaleMaterial = new Material("GrayScale");
        shop.buttonNormal = Blank("button_normal", 300, 100);
        shop.buttonLocked = Blank("button_locked", 300, 100);
        shop.upgradedParticles = Child("UpgradedParticles");
        // The shop is built whole and then hidden, so every reference above points into an
        // inactive tree.
        shopObject.SetActive(false);
    }

    static void BuildShare()
    {
        Obj("Internet", 0f, 0f).AddComponent<CheckInternetConnection>();
        var screen = Obj("ShareScreen", 0f, 0f);
        var share = screen.AddComponent<ShareFaceTweetRate>();
        // This lookup relies on the Internet object created two lines above.
        share.internetConnection = Object.FindObjectOfType<CheckInternetConnection>();
        share.ratePopUp = Ui("RatePopUp", screen);
        share.ratePopUp.SetActive(false);
        share.androidShare = Ui("AndroidShare", screen);
        share.iOSShare = Ui("IOSShare", screen);
        var icon = Ui("ShareIcon", screen);
        var platform = icon.AddComponent<ShareIconPlatform>();
        platform.iconAndroid = Blank("share_android", 96, 96);
        platform.iconIOS = Blank("share_ios", 80, 80);
        screen.SetActive(false);
    }

    static GameObject Obj(string name, float x, float y, string tag = null, Transform parent = null)
    {
        var go = new GameObject(name);
        // With a null tag the object keeps the tag a new GameObject has.
        if (tag != null) go.tag = tag;
        go.transform.position = new Vector3(x, y, 0f);
        // The world position is set before parenting, and SetParent with true keeps it, so x and y
        // stay world coordinates even under a parent such as Track.
        if (parent != null) go.transform.SetParent(parent, true);
        return go;
    }

    static GameObject Body(string name, float x, float y, string tag, Transform parent = null)
    {
        var go = Obj(name, x, y, tag, parent);
        go.AddComponent<SpriteRenderer>().sprite = Blank(name, 64, 64);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static GameObject Collider(string name, float x, GameObject parent)
    {
        // Only x is given; y is 0 in world space. Skin's root sits at the origin, so the world
        // offset is also the local offset.
        var go = Obj(name, x, 0f, null, parent.transform);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static GameObject Ui(string name, GameObject parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // SetParent with false keeps local values, so each UI element sits at its parent's origin;
        // no position is set anywhere.
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<Image>().sprite = Blank(name, 128, 128);
        return go;
    }

    /// <summary>
    /// An empty texture of the given size with its pivot at the centre; the name goes on the
    /// texture, not on the sprite.
    /// </summary>
    static Sprite Blank(string name, int width, int height) =>
        UnityEngine.Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));

    /// <summary>
    /// Half a second of mono silence: 22050 samples at 44100 Hz, not streamed.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);

    static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => Clip(name + i)).ToArray();
}
