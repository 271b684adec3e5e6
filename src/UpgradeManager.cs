/*
 * Owns the player's tower level: it loads the level from PlayerPrefs, spawns the matching tower
 * prefab and lets the player buy the next level with mana held by TestGameManager. A successful
 * upgrade spends the mana, saves both values, replaces the tower, reports achievements and
 * progress, then plays a short camera and blink sequence. TowerPrefabs and TowerLevelCosts are
 * indexed by level, up to numberOfLevels - 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Managers;

public class UpgradeManager : MonoBehaviour
{
    public int numberOfLevels;
    public static UpgradeManager Instance;
    private GameObject CurrentTower;

    public List<GameObject> TowerPrefabs;
    /// <summary>
    /// Entry i is the mana price of reaching level i; upgrades never read entry 0.
    /// </summary>
    public List<int> TowerLevelCosts;

    [SerializeField]
    private int PlayerTowerLevel;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GetLevel();
        PlaceTower();

        GUIManager.Instance.Mana = TestGameManager.Instance.Mana;
        GameProgressManager.instance.SetUpTowerProgress(PlayerTowerLevel, numberOfLevels - 1);
    }

    public void PlaceTower()
    {
        // The previous tower is destroyed first, so only one tower exists at a time.
        if (CurrentTower != null)
        {
            Destroy(CurrentTower);
        }

        CurrentTower = Instantiate(TowerPrefabs[PlayerTowerLevel]);
    }

    public void UpgradeTower()
    {
        // At the top level (numberOfLevels - 1) there is no next cost, and the upgrade is refused.
        if (PlayerTowerLevel < numberOfLevels - 1 && TestGameManager.Instance.Mana >= GetNextLevelCost())
        {
            // Mana is spent and saved before the level rises, so both stored values match after
            // the upgrade.
            TestGameManager.Instance.Mana -= GetNextLevelCost();
            TestGameManager.Instance.SaveMana();
            PlayerTowerLevel++;
            GUIManager.Instance.Mana = TestGameManager.Instance.Mana;
            SaveLevel();
            PlaceTower();
            AchievementManager.Instance.CheckAchievements(-1, -1, PlayerTowerLevel, -1);
            StartCoroutine(ShowUpgradeCoroutine());
            GameProgressManager.instance.SetUpTowerProgress(PlayerTowerLevel, numberOfLevels - 1);
        }
    }

    public int GetNextLevelCost()
    {
        // The price of the level above the current one; at level 2 it returns TowerLevelCosts[3].
        return TowerLevelCosts[PlayerTowerLevel + 1];
    }

    public int GetPlayerLevel()
    {
        return PlayerTowerLevel;
    }

    public void SaveLevel()
    {
        PlayerPrefs.SetInt("Level", PlayerTowerLevel);
    }

    void GetLevel()
    {
        if (PlayerPrefs.HasKey("Level"))
        {
            // A stored level is used as-is to index TowerPrefabs in PlaceTower.
            PlayerTowerLevel = PlayerPrefs.GetInt("Level");
        }
        else
        {
            PlayerTowerLevel = 0;
        }

    }

    /// <summary>
    /// Used by the full progress reset; the caller resets mana separately.
    /// </summary>
    public void ResetLevel()
    {
        PlayerTowerLevel = 0;
        PlaceTower();
        SaveLevel();
    }

    /// <summary>
    /// Runs about four seconds: for the first second the camera zooms out toward 10, then the blink
    /// tweens start once, and after three seconds the camera zooms back to 4.45 before the Upgrade
    /// screen returns.
    /// </summary>
    private IEnumerator ShowUpgradeCoroutine()
    {
        // The elements are made fully transparent before the show, and BlinkElements starts their
        // tweens one second later.
        CurrentTower.GetComponent<UpgradeableObject>().HideElementsOnUpgrade();
        GUIManager.Instance.ChangeState(GUIState.UpgradeShow);
        float timer = 0;
        bool tweensPlayed = false;
        while (timer <= 4)
        {
            timer += Time.deltaTime;

            if (timer < 1f)
            {
                if (Camera.main.orthographicSize < 10)
                {
                    Camera.main.orthographicSize += 5f * Time.deltaTime;

                    if (Camera.main.orthographicSize > 10)
                    {
                        Camera.main.orthographicSize = 10;
                    }
                }
            }

            else
            {
                if (!tweensPlayed)
                {
                    CurrentTower.GetComponent<UpgradeableObject>().BlinkElements();
                    tweensPlayed = true;
                }

                if (timer > 3f)
                {
                    if (Camera.main.orthographicSize > 4.45f)
                    {
                        Camera.main.orthographicSize -= 5f * Time.deltaTime;

                        if (Camera.main.orthographicSize < 4.45f)
                        {
                            Camera.main.orthographicSize = 4.45f;
                        }
                    }
                }
            }

            // Each loop step waits one frame, so Time.deltaTime advances the timer in frame time.
            yield return new WaitForEndOfFrame();
        }

        GUIManager.Instance.ChangeState(GUIState.Upgrade);
    }
}
