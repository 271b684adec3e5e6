// The game's one scene, built in code from the real classes as the engine would load it, with
// what the Inspector would set on their public fields, and the typed commands that drive it.
// Sprites are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Managers;
using Assets.Scripts.Special;
using Assets.Scripts.Test;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the scene's objects by name, keeps prefab templates under one inactive holder, then
/// advances EngineLoop by one fixed frame for each step of a command.
/// </summary>
public class GameScene
{
    /// <summary>
    /// A fixed step of one sixtieth of a second, so "wait 1" runs about 60 frames.
    /// </summary>
    public const float FrameTime = 1f / 60;

    /// <summary>
    /// Objects are keyed by name; a later Add with the same name replaces the entry, and the
    /// indexer throws KeyNotFoundException for a name that was never added.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    readonly GameObject prefabs = new GameObject("Prefabs");

    public GameObject this[string name] { get { return objects[name]; } }

    public static GameScene Build(bool debug)
    {
        EngineLoop.Reset();
        var scene = new GameScene();
        // Children of an inactive object are inactive in the hierarchy, so the templates below
        // never take part in play themselves; only the copies that EnemySpawner and the game
        // instantiate do.
        scene.prefabs.SetActive(false);
        scene.Add<Camera>("Main Camera").orthographicSize = 4.45f;
        // The earth spell in PlayerController looks this component up on Camera.main to shake it.
        scene["Main Camera"].AddComponent<ShakeCamera>();

        TestGameManager game = scene.Add<TestGameManager>("TestGameManager");
        game.debug = debug;
        game.Background = scene.Add<SpriteRenderer>("Background");
        game.DefaultBackground = new Sprite("DefaultBackground");

        GUIManager gui = scene.Add<GUIManager>("GUIManager");
        // One canvas for each GUIState value, in the order GetValues returns, so
        // GUIStates[(int)state] finds a state's canvas only while the enum's values run 0, 1, 2
        // and so on with no gap.
        foreach (GUIState state in Enum.GetValues<GUIState>())
            gui.GUIStates.Add(scene.Ui<Canvas>(state.ToString(), null));
        Transform menu = gui.GUIStates[(int)GUIState.MainMenu].transform;
        Transform play = gui.GUIStates[(int)GUIState.Play].transform;
        Transform options = gui.GUIStates[(int)GUIState.Options].transform;
        Transform aftermatch = gui.GUIStates[(int)GUIState.Aftermatch].transform;
        Transform upgrade = gui.GUIStates[(int)GUIState.Upgrade].transform;
        gui.HighscoreLabel = scene.Ui<Text>("HighScore", menu);
        scene.Tween("PlayButton", menu, Tweens.ScaleUp).isPlaying = true;
        gui.UpgradeTowerMenuButtonHighlight = scene.Ui<Image>("UpgradeHighlight", menu);
        gui.DailyActivity = scene.Ui<Image>("DailyPrize", menu).transform;
        gui.DailyAmount = scene.Ui<Text>("DailyGems", gui.DailyActivity);
        gui.DailyAmount.text = "5";
        gui.ScoreLabel = scene.Ui<Text>("Score", play);
        gui.ComboLabel = scene.Ui<Text>("Combo", play);
        gui.MultiplierLabel = scene.Ui<Text>("Multiplier", play);
        gui.multiplierObject = gui.MultiplierLabel.gameObject.AddComponent<MultiplierController>();
        // Starts the labels at the values a fresh match shows; "x1" matches the starting
        // multiplier of 1 in MultiplierController.
        gui.ScoreLabel.text = gui.ComboLabel.text = "0";
        gui.MultiplierLabel.text = "x1";
        gui.BlueAbilityBlink = scene.Tween("BlueAbilityBlink", play, Tweens.Blink);
        foreach (string key in new[] { "A", "S", "D", "J", "K", "L" })
        {
            gui.GuiKeyboardHints.Add(scene.Ui<Image>("Hint" + key, play));
            // An alpha of 0 leaves each keyboard hint invisible until something changes its
            // colour.
            gui.GuiKeyboardHints.Last().color = new Color(1, 1, 1, 0);
        }
        gui.WrongImage = scene.Ui<Image>("Wrong", play);
        gui.WrongImage.gameObject.AddComponent<Animator>();
        gui.WrongVigniette = scene.Ui<Image>("WrongVignette", play);
        gui.WrongVigniette.gameObject.AddComponent<Animator>();
        gui.MusicOn = scene.Ui<Button>("MusicOn", options);
        gui.MusicOff = scene.Ui<Button>("MusicOff", options);
        gui.SoundOn = scene.Ui<Button>("SoundOn", options);
        gui.SoundOff = scene.Ui<Button>("SoundOff", options);
        // Only the On buttons show at first, matching sound and music being unmuted at start.
        gui.MusicOff.gameObject.SetActive(false);
        gui.SoundOff.gameObject.SetActive(false);
        gui.AftermatchScore = scene.Ui<Text>("AftermatchScore", aftermatch);
        gui.AftermatchMana = scene.Ui<Text>("AftermatchMana", aftermatch);
        gui.AftermatchCommentary = scene.Ui<Text>("AftermatchCommentary", aftermatch);
        gui.AwardImage = scene.Ui<Image>("Award", aftermatch);
        // Sprites are added in this order, so index 0 is Bronze and index 3 is WorldRecord.
        foreach (string award in new[] { "Bronze", "Silver", "Gold", "WorldRecord" })
            gui.AwardsSprites.Add(new Sprite(award));
        gui.DoubleGem1 = scene.Ui<Image>("DoubleGem1", aftermatch);
        gui.DoubleGem2 = scene.Ui<Image>("DoubleGem2", aftermatch);
        for (int i = 0; i < 7; i++)
            gui.AftermatchBlinkItems.Add(scene.Tween(i == 5 ? "Gem" : "Sparkle" + i, aftermatch, Tweens.Blink).gameObject.AddComponent<AftermatchBlinkItem>());
        // The gem item's image starts disabled, so it stays hidden until enabled again.
        gui.AftermatchBlinkItems[5].GetComponent<Image>().enabled = false;
        gui.UpgradeMana = scene.Ui<Text>("UpgradeMana", upgrade);
        gui.UpgradeManaCost = scene.Ui<Text>("UpgradeManaCost", upgrade);
        gui.UpgradeTower = scene.Ui<Button>("UpgradeTower", upgrade);

        UpgradeManager upgrades = scene.Add<UpgradeManager>("UpgradeManager");
        upgrades.numberOfLevels = 30;
        // Thirty tower templates, each with three blinking pieces, whose cost is 100 times their
        // level: level 0 costs 0 and level 3 costs 300.
        for (int level = 0; level < upgrades.numberOfLevels; level++)
        {
            UpgradeableObject tower = scene.Prefab("Tower" + level).AddComponent<UpgradeableObject>();
            foreach (string part in new[] { "Base", "Walls", "Roof" })
            {
                GameObject piece = new GameObject(part, typeof(SpriteRenderer));
                piece.transform.parent = tower.transform;
                GUITween blink = piece.AddComponent<GUITween>();
                blink.Tween = Tweens.UpgradeTween;
                tower.ObjectsToBlink.Add(blink);
            }
            upgrades.TowerPrefabs.Add(tower.gameObject);
            upgrades.TowerLevelCosts.Add(100 * level);
        }

        scene.Add<AchievementManager>("AchievementManager");
        scene.Add<SocialManager>("SocialManager");
        ReadTouch touch = scene.Add<ReadTouch>("ReadTouch");
        touch.Threshold = 10;
        touch.GameManager = game;

        AudioManager audio = scene.Add<AudioManager>("AudioManager");
        audio.LightSound = scene.Add<AudioSource>("LightSound", audio.transform);
        audio.FireSound = scene.Add<AudioSource>("FireSound", audio.transform);
        audio.EarthSound = scene.Add<AudioSource>("EarthSound", audio.transform);
        // Three ninja sounds, NinjaSound1 to NinjaSound3, for PlayRandomNinjaSound to choose from.
        for (int i = 1; i <= 3; i++)
            audio.NinjaSounds.Add(scene.Add<AudioSource>("NinjaSound" + i, audio.transform));
        audio.MenuMusic = scene.Add<AudioSource>("MenuMusic", audio.transform);
        audio.MenuMusic.playOnAwake = true;
        audio.AmbientMusic = scene.Add<AudioSource>("AmbientMusic", audio.transform);
        audio.ChooseMageMusic = scene.Add<AudioSource>("ChooseMageMusic", audio.transform);

        scene.Add<EnemyManager>("EnemyManager");
        EnemySpawner spawner = scene.Add<EnemySpawner>("EnemySpawner");
        spawner.SpawnInterval = 1.5f;
        spawner.SpawnDistance = 12;
        // One goblin template per colour, given one life more than its enum value, so the colour
        // with value 0 has 1 life and one with value 2 has 3.
        foreach (EnemyColor color in Enum.GetValues<EnemyColor>())
        {
            Enemy enemy = scene.Prefab(color + "Goblin").AddComponent<Enemy>();
            enemy.gameObject.AddComponent<SpriteRenderer>();
            enemy.EnemyColor = color;
            enemy.Life = 1 + (int)color;
            // At 1.5 units a second from SpawnDistance 12 to the default TowerDistance of 1.5, a
            // goblin reaches the tower 7 seconds after it appears, as (12 - 1.5) / 1.5 = 7.
            enemy.Speed = 1.5f;
            spawner.EnemyPrefabs.Add(enemy.gameObject);
        }

        CharacterManager characters = scene.Add<CharacterManager>("CharacterManager");
        characters.GemsLabel = scene.Ui<Text>("Gems", gui.GUIStates[(int)GUIState.Characters].transform);
        // Mage indexes follow this order, 0 for Mage through 6 for Sorceress, with prices rising
        // by 5; only Mage costs 0, so it alone is unlocked from the start.
        scene.Mage<PlayerController>(characters, "Mage", 0);
        DogePlayerController doge = scene.Mage<DogePlayerController>(characters, "Doge", 5);
        for (int i = 0; i < 3; i++)
            doge.particles.Add(Particle(doge, "Sparks" + i));
        NinjaPlayerController ninja = scene.Mage<NinjaPlayerController>(characters, "Ninja", 10);
        ninja.sprite = ninja.GetComponent<SpriteRenderer>();
        NecronamcerPlayerController necromancer = scene.Mage<NecronamcerPlayerController>(characters, "Necromancer", 15);
        necromancer.redParticle = Particle(necromancer, "Red");
        necromancer.greenParticle = Particle(necromancer, "Green");
        necromancer.blueParticle = Particle(necromancer, "Blue");
        PharaohController pharaoh = scene.Mage<PharaohController>(characters, "Pharaoh", 20);
        pharaoh.RedParticle = Particle(pharaoh, "Red");
        pharaoh.GreenParticle = Particle(pharaoh, "Green");
        pharaoh.BlueParticle = Particle(pharaoh, "Blue");
        scene.Mage<PlayerController>(characters, "Wizard", 25);
        scene.Mage<PlayerController>(characters, "Sorceress", 30);

        GameProgressManager progress = scene.Add<GameProgressManager>("GameProgressManager");
        progress.ScoreProgressLabel = scene.Ui<Text>("ScoreProgress", menu);
        progress.TowerProgressLabel = scene.Ui<Text>("TowerProgress", menu);
        scene.Add<RealTime>("RealTime");

        scene.Add<GodRayRotator>("GodRays").rotateSpeed = 20;
        scene.Add<HintMovement>("HintArrow").transform.position = new Vector3(0, 2, 0);
        OrbMovement orb = scene.Add<OrbMovement>("Orb");
        orb.ps1 = Particle(orb, "OrbTrailLeft");
        orb.ps2 = Particle(orb, "OrbTrailRight");
        scene.Add<Parallax>("Parallax");
        Text title = scene.Ui<Text>("Title", menu);
        title.text = "Main menu";
        title.gameObject.AddComponent<FontSizeChanger>().devideValue = 20;
        ToggleDebug toggle = scene.Add<ToggleDebug>("ToggleDebug");
        foreach (string name in new[] { "DebugMana", "DebugGems" })
        {
            toggle.TargetGameObjects.Add(scene.Ui<Button>(name, menu).gameObject);
            // The debug buttons start inactive, so neither Show nor a player sees them at first.
            scene[name].SetActive(false);
        }

        // Runs once every field has been wired; fields such as GemsLabel are assigned only after
        // their component has been added.
        EngineLoop.Load();
        return scene;
    }

    /// <summary>
    /// The extra types go straight to the GameObject constructor, which is how Ui gets a
    /// RectTransform before the requested component is added.
    /// </summary>
    T Add<T>(string name, Transform parent = null, params Type[] types) where T : Component
    {
        var gameObject = new GameObject(name, types);
        gameObject.transform.parent = parent;
        objects[name] = gameObject;
        return gameObject.AddComponent<T>();
    }

    T Ui<T>(string name, Transform parent) where T : Component
    {
        return Add<T>(name, parent, typeof(RectTransform));
    }

    GUITween Tween(string name, Transform parent, Tweens kind)
    {
        GUITween tween = Ui<Image>(name, parent).gameObject.AddComponent<GUITween>();
        tween.Tween = kind;
        tween.TweenAmount = 2;
        tween.TweenTime = 1;
        return tween;
    }

    /// <summary>
    /// Templates are not entered in objects, so neither the indexer nor a click command can reach
    /// them.
    /// </summary>
    GameObject Prefab(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = prefabs.transform;
        return gameObject;
    }

    /// <summary>
    /// Appends to all three of CharacterManager's lists together so that entry i of each stays with
    /// mage i; price 0 stores a null background, which keeps the default one.
    /// </summary>
    T Mage<T>(CharacterManager characters, string name, int price) where T : PlayerController
    {
        GameObject mage = Prefab(name);
        mage.AddComponent<SpriteRenderer>();
        T controller = mage.AddComponent<T>();
        controller.mageAnimator = mage.AddComponent<Animator>();
        characters.MagePrefabs.Add(mage);
        characters.MageBackgrounds.Add(price == 0 ? null : new Sprite(name + "Background"));
        characters.MagePrices.Add(price);
        return controller;
    }

    static ParticleSystem Particle(Component owner, string name)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = owner.transform;
        return gameObject.AddComponent<ParticleSystem>();
    }

    public void Frame()
    {
        EngineLoop.Frame(FrameTime);
    }

    /// <summary>Runs one typed command.</summary>
    public void Run(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "wait":
                // The limit is parsed again on each pass; "wait 0.5" runs about 30 frames, counted
                // in steps of FrameTime.
                for (float waited = 0; waited < Number(words[1]); waited += FrameTime)
                    Frame();
                break;
            case "press":
                // The key is down during one frame and up during the next, so one press counts
                // once; hold and release split the same steps across two commands.
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Frame();
                Input.ReleaseKey(Enum.Parse<KeyCode>(words[1], true));
                Frame();
                break;
            case "hold":
                Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Frame();
                break;
            case "release":
                Input.ReleaseKey(Enum.Parse<KeyCode>(words[1], true));
                Frame();
                break;
            case "touch":
                // Begins the touch at the first point and ends it one frame later at the second,
                // giving a swipe from (X1, Y1) to (X2, Y2).
                Input.SetTouch(TouchPhase.Began, new Vector2(Number(words[1]), Number(words[2])));
                Frame();
                Input.SetTouch(TouchPhase.Ended, new Vector2(Number(words[3]), Number(words[4])));
                Frame();
                break;
            case "axis":
                Input.SetAxis(words[1], Number(words[2]));
                Frame();
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                Frame();
                break;
            case "click":
                Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same on every machine; malformed text throws
        // FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calls the public method that a button on the object would call, with the one argument of a
    /// kind that a button can pass, or none.
    /// </summary>
    void Click(string objectName, string methodName, string argument)
    {
        // Searches every MonoBehaviour on the object, in component order, for a public method of
        // that name that takes no parameter when no argument is given, or exactly one primitive or
        // string parameter otherwise; First takes the first match and throws
        // InvalidOperationException when none matches.
        var (script, method) = (from candidate in objects[objectName].GetComponents<MonoBehaviour>()
                                from m in candidate.GetType().GetMethods()
                                let parameters = m.GetParameters()
                                where m.Name == methodName && (argument == null ? parameters.Length == 0
                                    : parameters.Length == 1 && (parameters[0].ParameterType.IsPrimitive || parameters[0].ParameterType == typeof(string)))
                                select (candidate, m)).First();
        // The text is converted to the parameter's type, so "click CharacterManager SelectMage 2"
        // calls SelectMage with the int 2; a null array means a call with no arguments.
        object[] arguments = argument == null ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        object result = method.Invoke(script, arguments);
        // Void methods give null and print nothing; "click CharacterManager NumberOfUnlockedMages"
        // prints the count it returns.
        if (result != null)
            Console.WriteLine(methodName + " returned " + result);
    }

    /// <summary>Prints what the player would see.</summary>
    public void Show()
    {
        GUIManager gui = GUIManager.Instance;
        TestGameManager game = TestGameManager.Instance;
        Console.WriteLine("screen: " + gui.CurrentState);
        // Only the current screen's canvas is read, so labels on the other screens stay out of the
        // listing.
        foreach (Text text in Texts(gui.GUIStates[(int)gui.CurrentState].transform))
            Console.WriteLine("  " + text.name + ": " + text.text);
        // The award appears only on the aftermatch screen, by the name of the sprite the image
        // holds.
        if (gui.CurrentState == GUIState.Aftermatch)
            Console.WriteLine("  Award: " + gui.AwardImage.sprite.name);
        Console.WriteLine("score " + game.Score + ", combo " + gui.ComboLabel.text + ", multiplier " + gui.MultiplierLabel.text
            + ", mana " + gui.UpgradeMana.text + ", next cost " + gui.UpgradeManaCost.text + ", gems " + CharacterManager.instance.GemsLabel.text
            + ", mage " + game.MageController.name + ", tower level " + UpgradeManager.Instance.GetPlayerLevel());
        // Sorted by distance from the centre, so each side lists the goblin closest to the tower
        // first; one at exactly x = 0 falls on neither side.
        Enemy[] enemies = UnityEngine.Object.FindObjectsOfType<Enemy>().OrderBy(e => Mathf.Abs(e.transform.position.x)).ToArray();
        Console.WriteLine("enemies left: " + string.Join(" ", enemies.Where(e => e.transform.position.x < 0).Select(Describe))
            + " | right: " + string.Join(" ", enemies.Where(e => e.transform.position.x > 0).Select(Describe)));
        // The readings line is printed only once at least one GUI label has been recorded.
        if (GUI.labels.Count > 0)
            Console.WriteLine("readings: " + string.Join(", ", GUI.labels));
    }

    static string Describe(Enemy enemy)
    {
        // Gives colour, remaining life and x rounded to one decimal, with x written as -7.5
        // whatever the machine's culture.
        return enemy.EnemyColor + "(" + enemy.GetCurrentLife() + " at " + enemy.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + ")";
    }

    static IEnumerable<Text> Texts(Transform parent)
    {
        foreach (Transform child in parent)
        {
            // An inactive child is skipped together with everything under it, so MusicOff and
            // SoundOff stay out while hidden.
            if (!child.gameObject.activeSelf)
                continue;
            Text text = child.GetComponent<Text>();
            if (text != null)
                yield return text;
            foreach (Text inner in Texts(child))
                yield return inner;
        }
    }
}
