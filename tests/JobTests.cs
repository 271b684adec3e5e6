/*
 * Plays each of the game's jobs end to end on the shared scene harness. Every test seeds saved
 * progress with Save, builds the scene with Start, and drives it with scripted commands such as
 * clicks, key presses, touches, axes and waits. It then checks the game's state, the labels shown,
 * the saved values and the lines printed to Output. Save has to come before Start because the
 * start reads what is saved, and a later Start rebuilds the scene on whatever the earlier run
 * saved. Match, Put and EndMatch set up play without waiting on the spawner.
 */
using System.Linq;
using Assets.Scripts.Special;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each of the game's jobs, played from the start.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartShowsTheSavedProgressOnTheMainMenuAndASecondStartFindsWhatTheFirstSaved()
    {
        // Level 2 is why the upgrade cost reads 300. The tests fit a cost of (level + 1) × 100:
        // 100 at level 0, 200 at level 1 and 2900 at level 28.
        Save(("HighScore", 120), ("Mana", 300), ("ManaMax", 900), ("Level", 2), ("Gems", 7), ("MageUnlocked1", 1), ("ChosenMage", 1));
        Start();

        Assert.Equal(GUIState.MainMenu, Gui.CurrentState);
        Assert.Equal((120, 300, 900), (Game.HighScore, Game.Mana, Game.ManaMax));
        // The score bar measures the saved high score against 1000, and the tower bar measures the
        // saved level against the top level of 29.
        Assert.Equal(new[] { "120", "300", "300", "7", "120 / 1000", "2 / 29" }, new[] { Gui.HighscoreLabel.text, Gui.UpgradeMana.text,
            Gui.UpgradeManaCost.text, Gems, Scene["ScoreProgress"].GetComponent<Text>().text, Scene["TowerProgress"].GetComponent<Text>().text });
        Assert.Equal("Doge(Clone)", Game.MageController.name);
        Assert.Contains(Object.FindObjectsOfType<UpgradeableObject>(), tower => tower.name == "Tower2(Clone)");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("[www] http://time-service.example/GetDateWithHour.php", Output.ToString());
        Assert.Equal(1, Count("[sound] MenuMusic"));

        // ToggleDebugGems adds 5000 to the saved 7. The second start reads 5007 back, which shows
        // the gems are saved and not only displayed.
        Run("click TestGameManager ToggleDebugGems");
        Start();
        Assert.Equal("5007", Gems);
    }

    [Fact]
    public void MenuButtonsAndEscapeMoveBetweenTheScreens()
    {
        Start();
        Run("click GUIManager ChangeState 4");
        Assert.Equal(GUIState.Upgrade, Gui.CurrentState);
        Assert.True(Gui.GUIStates[4].enabled && !Gui.GUIStates[0].enabled);
        // Escape from the Upgrade screen and the clicks that follow end on Options. The Escape at
        // the end of the line does not leave it.
        Run("press Escape", "click GUIManager ChangeState 2", "click GUIManager ChangeState 9", "press Escape");
        Assert.Equal(GUIState.Options, Gui.CurrentState);
        Run("press Escape", "click GUIManager ChangeState 10");
        Assert.Equal(1, Count("[sound] ChooseMageMusic"));
        Run("click GUIManager ChangeState 0");
        // MenuMusic plays once at the start and again on the click back to the main menu, which
        // makes two.
        Assert.Equal(2, Count("[sound] MenuMusic"));

        // After StartGame, one Escape lands in Play, the next goes to the aftermatch, a third
        // returns to the main menu, and a fourth on the main menu quits.
        Run("click TestGameManager StartGame", "press Escape");
        Assert.Equal(GUIState.Play, Gui.CurrentState);
        Run("press Escape");
        Assert.Equal(GUIState.Aftermatch, Gui.CurrentState);
        Run("press Escape");
        Assert.Equal(GUIState.MainMenu, Gui.CurrentState);
        bool quit = false;
        // The handler is unsubscribed before the assert so that later tests do not keep a stale
        // handler on the quitting event.
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Run("press Escape");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void StartGameGoesThroughTheTutorialIntoPlayAndRestartComesBack()
    {
        Start();
        Run("click TestGameManager StartGame");
        Assert.Equal(GUIState.Tutorial1, Gui.CurrentState);
        Run("click TestGameManager ProgressTutorial");
        Assert.Equal(GUIState.Tutorial2, Gui.CurrentState);
        // The two seconds cover the move from the last tutorial screen into play.
        Run("click TestGameManager ProgressTutorial", "wait 2");
        Assert.Equal((GUIState.Play, GameState.Play), (Gui.CurrentState, Game.GameState));
        Assert.Contains("[sound] AmbientMusic", Output.ToString());
        Assert.Equal(10, Camera.main.orthographicSize);
        Assert.NotEmpty(Object.FindObjectsOfType<Enemy>());

        // Setting the score by hand lets the assert show that RestartGame brings it back to zero.
        Game.Score = 40;
        Run("press Escape", "click GUIManager RestartGame");
        Assert.Equal((GUIState.Play, 0), (Gui.CurrentState, Game.Score));
    }

    [Fact]
    public void EnemiesComeFromBothSidesInTheThreeColoursAndTheFirstAtTheTowerEndsTheMatch()
    {
        Start();
        // Seeding Unity's random generator makes the spawner's sequence repeat, so the colours and
        // sides seen at 6.5 seconds are the same on every run.
        Random.InitState(1);
        Match(spawn: true);
        Run("wait 6.5");
        Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
        Assert.Equal(3, enemies.Select(e => e.EnemyColor).Distinct().Count());
        Assert.Contains(enemies, e => e.transform.position.x < 0);
        Assert.Contains(enemies, e => e.transform.position.x > 0);
        // The front of the left queue is the left-side enemy closest to zero. Ordering by minus x
        // puts the largest x below zero first.
        Enemy leftFront = enemies.Where(e => e.transform.position.x < 0).OrderBy(e => -e.transform.position.x).First();
        Assert.Same(leftFront, EnemyManager.Instance.PeekEnemyFromLeftQueue());

        // By nine seconds in, an enemy has reached the tower, which ends the match and removes
        // every enemy.
        Run("wait 2.5");
        Assert.Equal((GUIState.Aftermatch, GameState.GameOver), (Gui.CurrentState, Game.GameState));
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void TouchesKeysAndGamepadCastSpellsOnlyInPlay()
    {
        Start();
        Match();
        Enemy green = Put(EnemyColor.green, true);
        // A short movement on the left half counts as a tap and casts earth, taking the green
        // enemy from 2 to 1. The vertical swipe on the right half hits the blue enemy, taking it
        // from 3 to 2.
        Run("touch 100 500 100 520");
        Assert.Equal(1, green.GetCurrentLife());
        Enemy blue = Put(EnemyColor.blue, false);
        Run("touch 1500 300 1500 700");
        Assert.Equal(2, blue.GetCurrentLife());

        // The keyboard hint is invisible until a key is used, then fades in to full within about a
        // second. The second assert allows one decimal place of difference.
        Assert.Equal(0, Gui.GuiKeyboardHints[0].color.a);
        Run("press S", "wait 1.1");
        Assert.False(EnemyManager.Instance.CheckLeftQueueForGoblins());
        Assert.Equal(1, Gui.GuiKeyboardHints[0].color.a, 1);
        Put(EnemyColor.green, true);
        // Score 7 traced: the tap, the swipe and S give 1 each. The two JoystickButton4 presses
        // kill the new green enemy for 2 more. The right axis hits blue, leaving it at 1, and the
        // vertical axis hits red: 3 + 2 + 1 + 1.
        Run("press JoystickButton4", "press JoystickButton4", "axis Right 0.9");
        Put(EnemyColor.red, true);
        Run("axis Vertical -1");
        Assert.Equal((1, 7), (blue.GetCurrentLife(), Game.Score));
        Assert.False(EnemyManager.Instance.CheckLeftQueueForGoblins());

        // After Escape the game is no longer in play, so A leaves the red enemy at its full life
        // of 1.
        Run("press Escape");
        Enemy red = Put(EnemyColor.red, true);
        Run("press A");
        Assert.Equal(1, red.GetCurrentLife());
    }

    [Fact]
    public void HitsDamageTheFrontEnemyAndScoreWhileWrongElementsCost()
    {
        Start();
        Match();
        Enemy front = Put(EnemyColor.green, true);
        Enemy back = Put(EnemyColor.red, true);
        Run("press S");
        // Only the front enemy is hurt: green drops from 2 to 1 while the red one behind it keeps
        // its 1.
        Assert.Equal((1, 1, 1, "1"), (front.GetCurrentLife(), back.GetCurrentLife(), Game.Score, Gui.ComboLabel.text));
        // The second S kills green and A kills red, bringing the score to 3. The next S finds no
        // enemy on the left, so the score stays at 3 while the combo label reads 3.
        Run("press S", "press A");
        Assert.Equal(3, Game.Score);
        Assert.False(EnemyManager.Instance.CheckLeftQueueForGoblins());
        Run("press S");
        Assert.Equal((3, "3"), (Game.Score, Gui.ComboLabel.text));

        Enemy blue = Put(EnemyColor.blue, false);
        // L against a blue enemy is a wrong element. It costs one point (3 to 2), resets the combo
        // to 0, leaves blue at 3 and plays the wrong-answer animation.
        Run("press L");
        Assert.Equal((2, "2", "0", 3), (Game.Score, Gui.ScoreLabel.text, Gui.ComboLabel.text, blue.GetCurrentLife()));
        Assert.Equal("WrongLabelAnim", Gui.WrongImage.GetComponent<Animator>().state);
    }

    [Fact]
    public void EachMageShowsItsOwnEffects()
    {
        // The 100 gems pay for the mages that this test switches between.
        Save(("Gems", 100));
        Start();
        Match();
        Transform camera = Camera.main.transform;
        Put(EnemyColor.green, true);
        Run("press S");
        Assert.Equal("EarthAction", Game.MageController.mageAnimator.trigger);
        // Earth on the left flips the mage to face left with a negative x scale and shakes the
        // camera. The camera is back at the origin 0.3 seconds later.
        Assert.True(Game.MageController.transform.localScale.x < 0);
        Assert.NotEqual(Vector3.zero, camera.position);
        Run("wait 0.3");
        Assert.Equal(Vector3.zero, camera.position);

        Random.InitState(1);
        Run("click CharacterManager SelectMage 1");
        var doge = (DogePlayerController)Game.MageController;
        // Forty earth actions, each with a fresh green enemy, put Doge into the air with its
        // particles running. No animator trigger is left set.
        for (int i = 0; i < 40; i++)
        {
            Put(EnemyColor.green, true);
            Game.MageController.PerformAction(ActionType.EarthActionLeft);
        }
        Run("wait 0.5");
        Assert.NotEqual(0, doge.transform.position.y);
        Assert.Contains(doge.particles, p => p.isPlaying);
        Assert.Null(doge.mageAnimator.trigger);
        Put(EnemyColor.blue, false);
        Run("press J");
        Assert.True(Gui.BlueAbilityBlink.isPlaying);

        Run("click CharacterManager SelectMage 2", "press K");
        SpriteRenderer ninja = ((NinjaPlayerController)Game.MageController).sprite;
        // The ninja turns invisible within 0.3 seconds of K and is fully visible again by 1.3. K
        // leaves it facing right with an x scale of 1.
        Run("wait 0.3");
        Assert.Equal(0, ninja.color.a);
        Assert.Equal(1, Game.MageController.transform.localScale.x);
        Run("wait 1");
        Assert.Equal(1, ninja.color.a);
        Assert.Contains("[sound] NinjaSound", Output.ToString());

        Run("click CharacterManager SelectMage 3");
        Put(EnemyColor.blue, false);
        Run("press J");
        var necromancer = (NecronamcerPlayerController)Game.MageController;
        Assert.Equal((true, false), (necromancer.blueParticle.isPlaying, necromancer.redParticle.isPlaying));

        Run("click CharacterManager SelectMage 4", "press K");
        var pharaoh = (PharaohController)Game.MageController;
        // For the pharaoh, K sets the EarthAction trigger, plays the green particles and shakes
        // the camera.
        Assert.Equal(("EarthAction", true), (pharaoh.mageAnimator.trigger, pharaoh.GreenParticle.isPlaying));
        Assert.NotEqual(Vector3.zero, camera.position);
    }

    [Fact]
    public void TheEndOfAMatchSavesAndRewardsAndShowsTheAftermatch()
    {
        Save(("Level", 3));
        Start();
        EndMatch(400);

        // Level 3 with a score of 400 gives 52 mana, which also becomes the saved ManaMax, along
        // with one gem. A score of 400 earns Silver with the line Master!.
        Assert.Equal((400, 52, 52), (PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("Mana"), PlayerPrefs.GetInt("ManaMax")));
        Assert.Equal(new[] { "400", "52", "Master!", "Silver", "1" }, new[] { Gui.AftermatchScore.text, Gui.AftermatchMana.text,
            Gui.AftermatchCommentary.text, Gui.AwardImage.sprite.name, Gems });
        Assert.False(Game.TutorialActive);
        Image[] items = Gui.AftermatchBlinkItems.Select(item => item.GetComponent<Image>()).ToArray();
        // The blink items appear one after another. At 0.7 seconds item 0 shows and item 1 does
        // not yet. At 3.4 seconds item 5 is enabled but still clear while item 6 shows, and 0.3
        // seconds later item 5 is visible too.
        Run("wait 0.7");
        Assert.True(items[0].color.a > 0 && items[1].color.a == 0);
        Run("wait 2.7");
        Assert.True(items[5].enabled && items[5].color.a == 0 && items[6].color.a > 0);
        Run("wait 0.3");
        Assert.True(items[5].color.a > 0);

        Run("click GUIManager GoBackToMenu");
        Assert.Equal((GUIState.MainMenu, "400"), (Gui.CurrentState, Gui.HighscoreLabel.text));
    }

    [Fact]
    public void AchievementsAreStoredWithSteamOnce()
    {
        // The achievement counts show that UPGRADE_1 and MAGE_1 are each stored and printed once,
        // even with the extra clicks and the ShowAchievements call.
        Start(debug: true);
        for (int level = 1; level <= 10; level++)
            Run("click UpgradeManager UpgradeTower");
        Run("click CharacterManager SelectMage 1", "click SocialManager ShowAchievements");

        Assert.Equal(1, Count("[steam] achievement UPGRADE_1"));
        Assert.Equal(1, Count("[steam] achievement MAGE_1"));
        Assert.Equal(new[] { "MAGE_1", "UPGRADE_1" }, SteamInterface.Stats.Stored.OrderBy(id => id));
        Assert.Equal(2, Count("[achievements] "));
        Assert.Contains("[achievements] UPGRADE_1: 100%", Output.ToString());
    }

    [Fact]
    public void UpgradingPaysPlacesTheNextTowerAndRunsTheShow()
    {
        // Mana of 150 pays the first upgrade of 100, leaving 50. That is below the next cost of
        // 200, so the button turns off.
        Save(("Mana", 150), ("Gems", 4));
        Start();
        Run("click GUIManager ChangeState 4");
        Assert.True(Gui.UpgradeTower.interactable && Gui.UpgradeTowerMenuButtonHighlight.enabled);

        Run("click UpgradeManager UpgradeTower");
        Assert.Equal((50, 1, "50", "200", false), (PlayerPrefs.GetInt("Mana"), PlayerPrefs.GetInt("Level"), Gui.UpgradeMana.text,
            Gui.UpgradeManaCost.text, Gui.UpgradeTower.interactable));
        Assert.Equal("Tower1(Clone)", Assert.Single(Object.FindObjectsOfType<UpgradeableObject>()).name);
        Assert.Equal(GUIState.UpgradeShow, Gui.CurrentState);
        SpriteRenderer part = Object.FindObjectsOfType<UpgradeableObject>()[0].ObjectsToBlink[0].GetComponent<SpriteRenderer>();
        // The upgrade show zooms the camera out past 9 and blinks the new tower's parts. About 4.1
        // seconds in, it returns to the Upgrade screen at size 4.45 with the parts solid.
        Run("wait 1");
        Assert.True(Camera.main.orthographicSize > 9);
        Run("wait 0.3");
        Assert.True(part.color.a < 1);
        Run("wait 2.8");
        Assert.Equal((GUIState.Upgrade, 4.45f, 1f), (Gui.CurrentState, Camera.main.orthographicSize, part.color.a));
        GUITween blink = part.GetComponent<GUITween>();
        blink.Play();
        Run("wait 0.5");
        Assert.True(blink.isPlaying);

        // The reset zeroes mana, level, high score and gems. After 0.1 seconds the level-0 tower
        // has replaced the level-1 tower.
        Run("click TestGameManager ResetGameProgress");
        Assert.Equal((0, 0, 0, "0"), (PlayerPrefs.GetInt("Mana"), PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("HighScore"), Gems));
        Run("wait 0.1");
        Assert.Equal("Tower0(Clone)", Assert.Single(Object.FindObjectsOfType<UpgradeableObject>()).name);
    }

    [Fact]
    public void OptionsTurnSoundAndMusicOffAndOn()
    {
        Start();
        Run("click GUIManager TurnOffSound", "click GUIManager TurnOffMusic");
        Assert.Equal((false, true), (Gui.SoundOn.gameObject.activeSelf, Gui.SoundOff.gameObject.activeSelf));
        Assert.Equal((false, true), (Gui.MusicOn.gameObject.activeSelf, Gui.MusicOff.gameObject.activeSelf));
        AudioManager.Instance.PlayLightSound();
        AudioManager.Instance.PlayMenu();
        // With sound and music off, neither call prints, so LightSound stays at 0 and MenuMusic
        // stays at the 1 from the start.
        Assert.Equal((0, 1), (Count("[sound] LightSound"), Count("[sound] MenuMusic")));

        Run("click GUIManager TurnOnSound", "click GUIManager TurnOnMusic");
        Assert.Equal((true, false), (Gui.SoundOn.gameObject.activeSelf, Gui.SoundOff.gameObject.activeSelf));
        AudioManager.Instance.PlayLightSound();
        AudioManager.Instance.PlayMenu();
        Assert.Equal((1, 2), (Count("[sound] LightSound"), Count("[sound] MenuMusic")));
    }

    [Fact]
    public void GemsUnlockMagesAndTheChoiceIsKept()
    {
        Save(("Gems", 7));
        Start();
        // Seven gems are not enough for mage 2, so the default mage stays and nothing is spent.
        // Mage 1 costs 5, leaving 2.
        Run("click CharacterManager SelectMage 2");
        Assert.Equal(("7", "Mage(Clone)"), (Gems, Game.MageController.name));

        Run("click CharacterManager SelectMage 1");
        Assert.Equal(("2", "Doge(Clone)", "DogeBackground"), (Gems, Game.MageController.name, Game.Background.sprite.name));
        Assert.Equal(2, CharacterManager.instance.NumberOfUnlockedMages());
        // Choosing an already unlocked mage again costs nothing, and only one player controller
        // remains after the switches.
        Run("click CharacterManager SelectMage 0", "click CharacterManager SelectMage 1");
        Assert.Equal(("2", "Doge(Clone)"), (Gems, Game.MageController.name));
        Assert.Single(Object.FindObjectsOfType<PlayerController>());

        Start();
        Assert.Equal(("Doge(Clone)", "DogeBackground"), (Game.MageController.name, Game.Background.sprite.name));
    }

    [Fact]
    public void TheDailyPrizeOpensFromTheTimeServiceAndCollectingItGrantsGems()
    {
        // Serving this machine's current time with nothing collected yet opens the prize. The
        // second CollectDaily grants nothing more, and a restart within the same hour keeps the
        // prize closed.
        ServeTime(TimeService.Now);
        Start();
        Assert.True(Gui.DailyActivity.gameObject.activeSelf);
        Run("click GUIManager CollectDaily", "click GUIManager CollectDaily");
        Assert.Equal("5", Gems);
        Assert.False(Gui.DailyActivity.gameObject.activeSelf);

        Start();
        Assert.False(RealTime.instance.CanGetPrize);
        Run("click GUIManager CollectDaily");
        Assert.Equal("5", Gems);
    }

    [Fact]
    public void SocialPostsTheRankingsAndSharesTheScore()
    {
        Start();
        // A score of 40000 posts 4000 as the max mana and earns MANA_1. Each of the four link
        // clicks prints one url line.
        EndMatch(40000);
        Run("click SocialManager ShowRanking", "click GUIManager PostScoreToFacebook", "click GUIManager PostScoreToTwitter",
            "click GUIManager OpenFacebook", "click GUIManager RateApp", "click SocialManager ShowAchievements");

        string output = Output.ToString();
        Assert.Contains("[leaderboard] HIGHSCORE: 40000", output);
        Assert.Contains("[leaderboard] MAX_MANA: 4000", output);
        Assert.Contains("[url] https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=", output);
        Assert.Contains("&caption=I got 40000 in", output);
        Assert.Contains("[url] http://twitter.com/intent/tweet?text=I+got+40000+Points", output);
        Assert.Equal(4, Count("[url] "));
        Assert.Contains("[achievements] MANA_1: 100%", output);
    }

    [Fact]
    public void ADebugStartWipesAndSeedsAndShowsTheDebugObjectsWhileLeftAltIsHeld()
    {
        Save(("HighScore", 50), ("Gems", 3));
        // The debug start deletes the saved high score and seeds 5000 mana and 500 gems.
        // ToggleDebug then raises mana to a million, and ToggleDebugGems adds 5000.
        Start(debug: true);
        Assert.Equal((false, 5000, "500"), (PlayerPrefs.HasKey("HighScore"), PlayerPrefs.GetInt("Mana"), Gems));
        Run("click TestGameManager ToggleDebug", "click TestGameManager ToggleDebugGems");
        Assert.Equal((1000000, "5500"), (PlayerPrefs.GetInt("Mana"), Gems));

        Run("hold LeftAlt");
        Assert.True(Scene["DebugMana"].activeSelf);
        Run("release LeftAlt");
        Assert.False(Scene["DebugMana"].activeSelf);

        // After a normal start, holding LeftAlt no longer shows the debug objects.
        Start();
        Run("hold LeftAlt");
        Assert.False(Scene["DebugMana"].activeSelf);
    }

    [Fact]
    public void AnAdRewardGivesTheMatchManaAndGemAgain()
    {
        Save(("Level", 3));
        Start();
        EndMatch(400);

        // The ad grants the last match's 52 mana and its gem a second time: 52 + 52 = 104 and 1 +
        // 1 = 2.
        Assert.Equal(52, Game.AddManaForWatchedAd());
        Assert.Equal((104, "2"), (PlayerPrefs.GetInt("Mana"), Gems));
    }

    [Fact]
    public void SceneEffectsMoveWithTimeAndTilt()
    {
        Start();
        Transform hint = Scene["HintArrow"].transform;
        float height = hint.position.y;
        Transform button = Scene["PlayButton"].transform;
        float rising = button.localScale.x;
        Run("wait 0.25");
        float top = button.localScale.x;
        // The play button pulses: above 1 at 0.25 seconds, larger at 0.5 and smaller again by
        // 0.75.
        Run("wait 0.25", "tilt 1 0.5 0");

        Assert.True(rising > 1 && top > rising && button.localScale.x < top);
        Assert.NotEqual(Quaternion.identity, Scene["GodRays"].transform.rotation);
        Assert.NotEqual(height, hint.position.y);
        Assert.InRange(hint.position.y, 1.75f, 2.25f);
        OrbMovement orb = Scene["Orb"].GetComponent<OrbMovement>();
        Assert.NotEqual(orb.ps1.isPlaying, orb.ps2.isPlaying);
        // A tilt of (1, 0.5, 0) moves the parallax to half of it, (0.5, 0.25, 0), and the debug
        // label prints the x acceleration.
        Assert.Equal(new Vector3(0.5f, 0.25f, 0), Scene["Parallax"].transform.position);
        Assert.Contains("X-Accel: 1", GUI.labels);
        Assert.Equal(54, Scene["Title"].GetComponent<Text>().fontSize);
    }
}
