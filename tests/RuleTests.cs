/*
 * Pins down the rules that the jobs rest on: score multiplier steps, the lockout after a mistake,
 * which gestures cast which element, aftermatch thresholds, achievement thresholds, upgrade
 * limits, daily prize timing and tween cycles. Each test builds its own scene and checks boundary
 * values or a table of cases. Where a table needs saved values, it sets them before each Start.
 */
using System.Linq;
using Assets.Scripts.Special;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void TheMultiplierRisesEveryTenHitsInARowUpToFiveAndAMistakeTakesAStepBack()
    {
        Start();
        Match();
        // Traced score: hits 1 to 10 score at x1 (10 points), 11 to 20 at x2 (20), then 30 and 40,
        // and hits 41 to 60 at the cap of x5 (100). That adds up to 200, and the multiplier only
        // shows x2 after the tenth hit.
        for (int hit = 1; hit <= 60; hit++)
        {
            Put(EnemyColor.red, true);
            Game.MageController.PerformAction(ActionType.FireActionLeft);
            if (hit == 9 || hit == 10)
                Assert.Equal(hit == 9 ? "x1" : "x2", Gui.MultiplierLabel.text);
        }
        Assert.Equal((200, 5, "x5"), (Game.Score, Game.ScoreMultiplayer, Gui.MultiplierLabel.text));

        Put(EnemyColor.blue, true);
        // A wrong element costs 1 point (200 to 199), drops the multiplier one step to x4 and
        // resets the combo.
        Game.MageController.PerformAction(ActionType.FireActionLeft);
        Assert.Equal((199, 4, "x4", "0"), (Game.Score, Game.ScoreMultiplayer, Gui.MultiplierLabel.text, Gui.ComboLabel.text));
    }

    [Fact]
    public void AMistakeLocksSpellsOutForAFifthOfASecond()
    {
        Start();
        Match();
        Enemy blue = Put(EnemyColor.blue, false);
        // J right after the wrong L is ignored, leaving blue at 3. Once 0.2 seconds have passed, J
        // hits it again.
        Run("press L", "press J");
        Assert.Equal(3, blue.GetCurrentLife());
        Run("wait 0.2", "press J");
        Assert.Equal(2, blue.GetCurrentLife());

        // A touch that begins in the lockout's last frame and ends after it casts from its own start.
        Run("press L", "wait 0.14", "touch 1800 300 1800 700");
        Assert.Equal(1, blue.GetCurrentLife());
    }

    [Fact]
    public void ATapCastsEarthAndASwipeUpOrDownCastsLightOrFireOnItsHalfOfTheScreen()
    {
        Start();
        Match();
        // Each enemy's life must drop by one. StopEnemies keeps the enemies in place between
        // gestures. Six hits give a score of 6.
        foreach (var (touch, color, left) in new[] {
            ("touch 100 500 150 500", EnemyColor.green, true), ("touch 1800 500 1750 500", EnemyColor.green, false),
            ("touch 100 300 100 700", EnemyColor.blue, true), ("touch 1800 300 1800 700", EnemyColor.blue, false),
            ("touch 100 700 100 300", EnemyColor.red, true), ("touch 1800 700 1800 300", EnemyColor.red, false) })
        {
            Enemy enemy = Put(color, left);
            int life = enemy.GetCurrentLife();
            Run(touch);
            Assert.Equal(life - 1, enemy.GetCurrentLife());
            EnemyManager.Instance.StopEnemies();
        }
        Assert.Equal(6, Game.Score);
    }

    [Fact]
    public void TheAftermatchGivesAwardCommentaryManaAndGemByScoreAndLevel()
    {
        Save(("Level", 3));
        Start();
        // Each pair of scores sits on either side of a boundary in the commentary and the award.
        foreach (var (score, commentary, award) in new[] { (0, "Well...", "Bronze"), (9, "It's something.", "Bronze"),
            (10, "Not bad.", "Bronze"), (299, "Unbelievable!", "Bronze"), (300, "Awesome!", "Silver"), (399, "You are PRO!", "Silver"),
            (400, "Master!", "Silver"), (699, "Tasty!!!!!", "Silver"), (700, "GODLY", "Gold"), (999, "Almost at the Top", "Gold"),
            (1000, "Above 1k! That was a Masterpiece!", "WorldRecord") })
        {
            Gui.SetAftermatch(score);
            Assert.Equal((commentary, award), (Gui.AftermatchCommentary.text, Gui.AwardImage.sprite.name));
        }
        // No gems were saved, so the five come only from the eleven aftermatch calls above.
        Assert.Equal("5", Gems);

        Gui.SetAftermatch(357);
        Assert.Equal("45", Gui.AftermatchMana.text);
    }

    [Fact]
    public void EachAchievementIsStoredOnceWhenItsThresholdIsMet()
    {
        Start();
        // Each argument is one below its first threshold, then exactly on it. The repeated top
        // call stores nothing new, and SCORE_2 is printed once.
        AchievementManager.Instance.CheckAchievements(499, 3999, 8, 99);
        Assert.Empty(SteamInterface.Stats.Stored);

        AchievementManager.Instance.CheckAchievements(500, 4000, 9, 100);
        AchievementManager.Instance.CheckAchievements(800, 20000, 19, 200);
        AchievementManager.Instance.CheckAchievements(800, 20000, 19, 200);
        Assert.Equal(new[] { "COMBO_1", "COMBO_2", "MANA_1", "MANA_2", "SCORE_1", "SCORE_2", "UPGRADE_1", "UPGRADE_2" },
            SteamInterface.Stats.Stored.OrderBy(id => id));
        Assert.Equal(1, Count("[steam] achievement SCORE_2"));
    }

    [Fact]
    public void MasterNeedsSixMagesAndTheTopThresholdsWhileMageThreeNeedsSeven()
    {
        Start(debug: true);
        Run("click TestGameManager ToggleDebug");
        // Five unlocked mages plus the default make six, and twenty-nine upgrades reach the top
        // level. This earns MASTER but not MAGE_3, which waits for the seventh mage. MASTER still
        // counts once afterwards.
        for (int mage = 1; mage <= 5; mage++)
            Run("click CharacterManager SelectMage " + mage);
        for (int level = 1; level <= 29; level++)
            Run("click UpgradeManager UpgradeTower");
        EndMatch(120000);
        Assert.Equal((1, 0), (Count("[steam] achievement MASTER"), Count("[steam] achievement MAGE_3")));

        Run("click CharacterManager SelectMage 6", "click GUIManager RestartGame", "press Escape");
        Assert.Equal((1, 1), (Count("[steam] achievement MASTER"), Count("[steam] achievement MAGE_3")));
    }

    [Fact]
    public void ManaEqualToTheCostUpgradesAndTheTopLevelShowsMaxLevel()
    {
        // Mana equal to the level-28 cost of 2900 is enough. After the upgrade, level 29 is the
        // top: the button turns off, and a further click leaves the level at 29.
        Save(("Level", 28), ("Mana", 2900));
        Start();
        Assert.Equal(("2900", true), (Gui.UpgradeManaCost.text, Gui.UpgradeTower.interactable));

        Run("click UpgradeManager UpgradeTower");
        Assert.Equal(("MAX LEVEL", false, false, 0), (Gui.UpgradeManaCost.text, Gui.UpgradeTower.interactable,
            Gui.UpgradeTowerMenuButtonHighlight.enabled, PlayerPrefs.GetInt("Mana")));
        Assert.Equal("29 / 29", Scene["TowerProgress"].GetComponent<Text>().text);
        Run("click UpgradeManager UpgradeTower");
        Assert.Equal(29, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void ThePrizeOpensByRealTimesRulesAndStaysClosedOnAnAnswerThatDoesNotParse()
    {
        // Cases: nothing saved opens the prize. The same day six hours after collecting stays
        // closed, while seven hours after opens. A new day, month or year opens the prize even
        // within a few hours. An answer that does not parse keeps it closed.
        foreach (var (answer, saved, open) in new[] {
            ("5/3/2024/14", null, true), ("5/3/2024/14", new[] { 5, 3, 2024, 8 }, false), ("5/3/2024/15", new[] { 5, 3, 2024, 8 }, true),
            ("6/3/2024/1", new[] { 5, 3, 2024, 20 }, true), ("1/4/2024/1", new[] { 31, 3, 2024, 20 }, true),
            ("1/1/2024/0", new[] { 31, 12, 2023, 23 }, true), ("garbage", null, false) })
        {
            PlayerPrefs.DeleteAll();
            if (saved != null)
                Save(("CollectedDay", saved[0]), ("CollectedMonth", saved[1]), ("CollectedYear", saved[2]), ("CollectedHour", saved[3]));
            ServeTime(() => answer);
            Start();
            Assert.Equal((open, open), (RealTime.instance.CanGetPrize, Gui.DailyActivity.gameObject.activeSelf));
        }
    }

    [Fact]
    public void TweensLoopUntilStoppedAndEachPlayOneRunsAWholeCycle()
    {
        Start();
        GUITween scale = Scene["PlayButton"].GetComponent<GUITween>();
        GUITween blink = Gui.BlueAbilityBlink;
        Image image = blink.GetComponent<Image>();
        // The second PlayOne starts while the first cycle is running. About 1.45 seconds later the
        // image is near full, and after another second it has stopped at clear. The looping scale
        // tween keeps running until Stop, which resets its scale to 1.
        blink.PlayOne();
        Run("wait 0.6");
        blink.PlayOne();

        Run("wait 0.45");
        Assert.True(image.color.a > 0.8);
        Run("wait 1");
        Assert.Equal((true, false, 0f), (scale.isPlaying, blink.isPlaying, image.color.a));
        scale.Stop();
        Assert.Equal((false, 1f), (scale.isPlaying, scale.transform.localScale.x));
    }
}
