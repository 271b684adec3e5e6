using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the gems and the mages. A mage with price 0 is unlocked from the start; the others are
/// bought with gems on the characters screen. Gems, unlocks and the chosen mage are saved.
/// </summary>
public class CharacterManager : MonoBehaviour {

    public static CharacterManager instance;

    // Entry i of each list belongs to mage i; a null background keeps the default one
    public List<GameObject> MagePrefabs;
    public List<Sprite> MageBackgrounds;
    public List<int> MagePrices;

    public UnityEngine.UI.Text GemsLabel;

    /// <summary>
    /// Puts the mage chosen last, else the first, in place before TestGameManager.Start reads it.
    /// </summary>
    void Awake()
    {
        instance = this;
        ChangeMage(PlayerPrefs.GetInt("ChosenMage"));
        ShowGems();
    }

    /// <summary>
    /// Called by the characters screen's buttons: chooses an unlocked mage, or unlocks a locked
    /// one for its price when the gems are enough and chooses it.
    /// </summary>
    public void SelectMage(int index)
    {
        if (!IsUnlocked(index))
        {
            if (GetGems() < MagePrices[index])
                return;

            SetGems(GetGems() - MagePrices[index]);
            PlayerPrefs.SetInt("MageUnlocked" + index, 1);
            // Runs CheckUnlockMageAchievement and stores what it sets
            AchievementManager.Instance.CheckAchievements(-1, -1, -1, -1);
        }

        ChangeMage(index);
    }

    void ChangeMage(int index)
    {
        PlayerPrefs.SetInt("ChosenMage", index);
        TestGameManager.Instance.ChangeMageToNew(MagePrefabs[index]);
        TestGameManager.Instance.ChangeBackground(MageBackgrounds[index]);
    }

    bool IsUnlocked(int index)
    {
        return MagePrices[index] == 0 || PlayerPrefs.GetInt("MageUnlocked" + index) == 1;
    }

    public int NumberOfUnlockedMages()
    {
        int count = 0;
        for (int i = 0; i < MagePrefabs.Count; i++)
        {
            if (IsUnlocked(i))
                count++;
        }
        return count;
    }

    /// <summary>
    /// A match earns a gem when its score reaches 100 for each life, where the lives are the tower
    /// level plus one.
    /// </summary>
    public bool CheckGivePlayerGem(int score, int lives)
    {
        return score >= 100 * lives;
    }

    public void AddGem()
    {
        SetGems(GetGems() + 1);
    }

    public void AddGemsDaily(int amount)
    {
        SetGems(GetGems() + amount);
    }

    public void ResetGems()
    {
        SetGems(0);
    }

    int GetGems()
    {
        return PlayerPrefs.GetInt("Gems");
    }

    void SetGems(int gems)
    {
        PlayerPrefs.SetInt("Gems", gems);
        ShowGems();
    }

    void ShowGems()
    {
        GemsLabel.text = GetGems().ToString();
    }
}
