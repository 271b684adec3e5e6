/*
 * Holds the game's achievement list and reports each entry to Steam and to Unity's Social API the
 * first time its threshold is met. Start appends fixed definitions. Callers then pass the current
 * score, mana, tower level and combo to CheckAchievements. It tests each typed entry, then the
 * mage-unlock and master entries, and finally calls the Steam interface update. Each
 * BasicAchievement keeps its own achieved flag, so repeated checks report an entry at most once
 * while that object lives.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recently awoken instance; other classes reach the manager through
    /// it.
    /// </summary>
    public static AchievementManager Instance;
    /// <summary>
    /// Public, so entries may also be set in the Inspector; those stay, and AddAchievements appends
    /// after them.
    /// </summary>
    public List<BasicAchievement> ListOfAchievements;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        // The definitions exist only after Start, so a CheckAchievements call made before then
        // sees only the Inspector entries.
        AddAchievements();
	}

    /// <summary>
    /// Each entry compares only the argument that matches its type, and several tiers can fire in
    /// one call: a score of 850 reaches SCORE_1 (500) and SCORE_2 (800) but not SCORE_3 (1000).
    /// </summary>
    public void CheckAchievements(int score, int mana, int towerLevel, int combo)
    {
        foreach(BasicAchievement achievement in ListOfAchievements)
        {
            // Unlock and Master entries match no case here and are handled by the two methods
            // called after the loop.
            switch (achievement.type)
            {
                case AchievementType.Combo:
                    if(achievement.CheckAchievement(combo))
                    {
                        // A progress of 100 tells the Social API the achievement is fully
                        // complete, alongside the Steam unlock.
                        Steamworks.SteamInterface.Stats.SetAchievement(achievement.id);
                        SocialManager.Instance.PostAchievement(achievement.id, 100);
                    }
                    break;
                case AchievementType.Mana:
                    if (achievement.CheckAchievement(mana))
                    {
                        Steamworks.SteamInterface.Stats.SetAchievement(achievement.id);
                        SocialManager.Instance.PostAchievement(achievement.id, 100);
                    }
                    break;
                case AchievementType.Score:
                    if (achievement.CheckAchievement(score))
                    {
                        Steamworks.SteamInterface.Stats.SetAchievement(achievement.id);
                        SocialManager.Instance.PostAchievement(achievement.id, 100);
                    }
                    break;
                case AchievementType.TowerLevel:
                    if (achievement.CheckAchievement(towerLevel))
                    {
                        Steamworks.SteamInterface.Stats.SetAchievement(achievement.id);
                        SocialManager.Instance.PostAchievement(achievement.id, 100);
                    }
                    break;
            }
        }

        CheckMasterAchievement();
        CheckUnlockMageAchievement();

        // Runs once per check, after every unlock from this call has been set.
        Steamworks.SteamInterface.Update();
    }

    public void CheckUnlockMageAchievement()
    {
        foreach(BasicAchievement achievement in ListOfAchievements)
        {
            if (achievement.type != AchievementType.Unlock)
                continue;

                // One is subtracted from the unlocked mage count, so with 2 mages unlocked the
                // value 1 meets MAGE_1, and MAGE_3 (threshold 6) needs 7.
                if (achievement.CheckAchievement(CharacterManager.instance.NumberOfUnlockedMages() - 1))
                {
                    Steamworks.SteamInterface.Stats.SetAchievement(achievement.id);
                    SocialManager.Instance.PostAchievement(achievement.id, 100);
                }
            
        }
    }

    public void CheckMasterAchievement()
    {
        // Reads the stored high score, player level, mage count and max mana directly rather than
        // this call's arguments; all four limits must hold before any Master entry is tested.
        if(TestGameManager.Instance.HighScore >= 1000 && UpgradeManager.Instance.GetPlayerLevel() >= 29 && CharacterManager.instance.NumberOfUnlockedMages() >= 6 && TestGameManager.Instance.ManaMax >= 45000)
            foreach (BasicAchievement achievement in ListOfAchievements)
            {
                if (achievement.type != AchievementType.Master)
                    continue;

                // The constant 1 meets the MASTER threshold of 1, so the entry fires as soon as
                // the gate above passes.
                if (achievement.CheckAchievement(1))
                {
                    Steamworks.SteamInterface.Stats.SetAchievement(achievement.id);
                    SocialManager.Instance.PostAchievement(achievement.id, 100);
                }
            }
    }

    /// <summary>
    /// Thresholds are inclusive because BasicAchievement compares with &gt;=, so UPGRADE_1 is
    /// reached when the tower level equals 9.
    /// </summary>
    void AddAchievements()
    {
        ListOfAchievements.Add(new BasicAchievement("SCORE_1", AchievementType.Score, 500));
        ListOfAchievements.Add(new BasicAchievement("SCORE_2", AchievementType.Score, 800));
        ListOfAchievements.Add(new BasicAchievement("SCORE_3", AchievementType.Score, 1000));

        ListOfAchievements.Add(new BasicAchievement("MANA_1", AchievementType.Mana, 4000));
        ListOfAchievements.Add(new BasicAchievement("MANA_2", AchievementType.Mana, 20000));
        ListOfAchievements.Add(new BasicAchievement("MANA_3", AchievementType.Mana, 45000));

        ListOfAchievements.Add(new BasicAchievement("UPGRADE_1", AchievementType.TowerLevel, 9));
        ListOfAchievements.Add(new BasicAchievement("UPGRADE_2", AchievementType.TowerLevel, 19));
        ListOfAchievements.Add(new BasicAchievement("UPGRADE_3", AchievementType.TowerLevel, 29));

        ListOfAchievements.Add(new BasicAchievement("COMBO_1", AchievementType.Combo, 100));
        ListOfAchievements.Add(new BasicAchievement("COMBO_2", AchievementType.Combo, 200));

        ListOfAchievements.Add(new BasicAchievement("MAGE_1", AchievementType.Unlock, 1));
        ListOfAchievements.Add(new BasicAchievement("MAGE_2", AchievementType.Unlock, 4));
        ListOfAchievements.Add(new BasicAchievement("MAGE_3", AchievementType.Unlock, 6));

        ListOfAchievements.Add(new BasicAchievement("MASTER", AchievementType.Master, 1));
    }
}
