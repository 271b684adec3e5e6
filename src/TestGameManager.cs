/*
 * Runs the match lifecycle and the saved progress values. At start it loads the high score and
 * mana from PlayerPrefs. StartGame opens a match or the tutorial first, and score rises and falls
 * during play. FinishLevel saves the high score, converts the score into mana and shows the
 * aftermatch screen. Score, the combo counter and the multiplier are shared state:
 * SetAllGameValuesToBegin resets them, and they are copied into GUIManager after each change.
 * Other scripts reach the class through the static Instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Managers;

public class TestGameManager : MonoBehaviour
{
    public GameState GameState;

    public int Score;
    /// <summary>
    /// Counts consecutive score increases since the last mistake; it is shown as the combo and
    /// drives the multiplier.
    /// </summary>
    private int increaseScoreCounter;
    /// <summary>
    /// Points per hit, kept between 1 and 5; raised on every tenth consecutive hit and lowered by
    /// one per mistake.
    /// </summary>
    public int ScoreMultiplayer = 1;

    public int HighScore;

    GameObject Mage;
    public PlayerController MageController;

    public SpriteRenderer Background;
    public Sprite DefaultBackground;

    public int Mana;
    public int ManaMax;

    float actionTimer;

    public bool DisableTutorial;
    /// <summary>
    /// When this is true and DisableTutorial is false, StartGame shows the tutorial instead of
    /// starting play; SaveHighScore and RestartGame set it from the last score.
    /// </summary>
    public bool TutorialActive = true;

    public static TestGameManager Instance;
    /// <summary>
    /// Set when a gem was given during the match, so the ad reward adds a second gem; cleared at
    /// every match start.
    /// </summary>
    public bool gotGemAfterMatch;

    public bool debug;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        GameState = GameState.Menu;
        // 4.45 is the menu zoom; during play Update widens it toward 10.
        Camera.main.orthographicSize = 4.45f;

        //Load High Score
        HighScore = GetHighScore();
        Mana = GetMana();
        ManaMax = GetManaMax();
        MageController = Mage.GetComponent<PlayerController>();

        if(debug)
        {
            // Storage is wiped after the high score and mana were read into the fields; SaveMana
            // then writes the test mana back.
            PlayerPrefs.DeleteAll();
            Mana = 5000;
            CharacterManager.instance.AddGemsDaily(500);
            SaveMana();
        }

        GameProgressManager.instance.SetUpScoreProgress(HighScore, 1000);
	}

    public void StartGame()
    {
        SetAllGameValuesToBegin();

        // Play starts directly when the tutorial is done or disabled; otherwise the first tutorial
        // screen is shown, and TutorialCompleted later calls StartGame again.
        if (!TutorialActive || DisableTutorial)
        {
            GUIManager.Instance.ChangeState(GUIState.Play);
            AudioManager.Instance.PlayAmbient();
            GameState = GameState.Play;
            EnemySpawner.Instance.AllowToSpawn = true;
        }
        else
        {
            GUIManager.Instance.ChangeState(GUIState.Tutorial1);
        }
    }

    public void ProgressTutorial()
    {
        // Tutorial1 leads to Tutorial2, and Tutorial2 ends the tutorial; on any other screen the
        // call does nothing.
        if (GUIManager.Instance.CurrentState == GUIState.Tutorial1)
        {
            GUIManager.Instance.ChangeState(GUIState.Tutorial2);
        }
        else if(GUIManager.Instance.CurrentState == GUIState.Tutorial2)
        {
            TutorialCompleted();
        }
    }

    public void TutorialCompleted()
    {
        TutorialActive = false;
        // TutorialActive must be cleared first, or StartGame would show Tutorial1 again.
        StartGame();
    }

	// Update is called once per frame
	void Update () 
    {
        if (GameState == GameState.Play)
        {
            // Zooms out at 5 units per second and clamps at 10; starting from 4.45 this takes
            // about 1.1 seconds.
            if (Camera.main.orthographicSize < 10)
            {
                Camera.main.orthographicSize += 5f * Time.deltaTime;

                if (Camera.main.orthographicSize > 10)
                {
                    Camera.main.orthographicSize = 10;
                }
            }
        }
	}

    /// <summary>
    /// The ranking gets the HighScore once this match has updated it.
    /// </summary>
    public void SaveHighScore()
    {
        // A score of 30 or more marks the tutorial as done; anything lower enables it again for
        // the next start.
        if (Score >= 30)
        {
            TutorialActive = false;
        }
        else
        {
            TutorialActive = true;
        }

        // With a stored value, memory and storage change only on a new record; without one, this
        // score is stored even if it is 0.
        if (PlayerPrefs.HasKey("HighScore"))
        {
            if (Score > PlayerPrefs.GetInt("HighScore"))
            {
                HighScore = Score;
                GUIManager.Instance.Highscore = Score;
                PlayerPrefs.SetInt("HighScore", Score);
            }
        }
        else
        {
            GUIManager.Instance.Highscore = Score;
            PlayerPrefs.SetInt("HighScore", Score);

            if (Score > HighScore)
            {
                HighScore = Score;
            }
        }

        // Posts HighScore, which holds the best value whether or not this match beat it.
        SocialManager.Instance.PostScoreOnRanking(HighScore);
        GameProgressManager.instance.SetUpScoreProgress(HighScore, 1000);
    }

    private int GetHighScore()
    {
        if (PlayerPrefs.HasKey("HighScore"))
        {
            GUIManager.Instance.Highscore = PlayerPrefs.GetInt("HighScore");

            return PlayerPrefs.GetInt("HighScore");
        }
        else
        {
            GUIManager.Instance.Highscore = 0;
            return 0;
        }
    }

    public void SaveMana()
    {
        GUIManager.Instance.Mana = Mana;
        PlayerPrefs.SetInt("Mana", Mana);
        PlayerPrefs.SetInt("ManaMax", ManaMax);

        SocialManager.Instance.PostScoreOnMaxMana(ManaMax);
    }

    private int GetMana()
    {
        if (PlayerPrefs.HasKey("Mana"))
        {
            GUIManager.Instance.Mana = PlayerPrefs.GetInt("Mana");
            return PlayerPrefs.GetInt("Mana");
        }
        else
        {
            GUIManager.Instance.Mana = 0;
            return 0;
        }
    }

    private int GetManaMax()
    {
        if (PlayerPrefs.HasKey("ManaMax"))
        {
            return PlayerPrefs.GetInt("ManaMax");
        }
        else
        {
            return 0;
        }
    }

    public void IncreaseScore()
    {
        Score += ScoreMultiplayer;
        
        increaseScoreCounter++;
        AchievementManager.Instance.CheckAchievements(Score, -1, -1, increaseScoreCounter);

        // Every tenth consecutive hit raises the multiplier while it is below 5, so hits 10, 20,
        // 30 and 40 take it from 1 to 5.
        if (increaseScoreCounter % 10 == 0 && ScoreMultiplayer < 5)
        {
            ScoreMultiplayer++;
            GUIManager.Instance.multiplierObject.IncreaseMultiplier();
        }
        
        GUIManager.Instance.Score = Score;
        GUIManager.Instance.Combo = increaseScoreCounter;
    }

    public void DecreaseMultiplier()
    {
        // A mistake costs one point without going below 0, lowers the multiplier one step down to
        // 1 and resets the combo.
        if (Score > 0)
        {
            Score--;
        }

        if (ScoreMultiplayer != 1)
        {
            ScoreMultiplayer--;
            GUIManager.Instance.multiplierObject.DecreaseMultiplier();
        }

        increaseScoreCounter = 0;
        GUIManager.Instance.Score = Score;
        GUIManager.Instance.Combo = increaseScoreCounter;
        ReadTouch.instance.ResetMistakeTime();
        GUIManager.Instance.PlayWrongAnimation();
    }

    public void FinishLevel()
    {
        GameState = GameState.GameOver;
        SaveHighScore();
        // Mana earned is Score/10 plus that amount times level/10, using integer division; score
        // 57 at tower level 3 gives 5 + (int)(5 × 0.3) = 6. ManaMax grows by the same amount, and
        // UpgradeTower does not spend it.
        Mana += Score / 10 + (int)(Score / 10 * (UpgradeManager.Instance.GetPlayerLevel() / 10f));
        ManaMax += Score / 10 + (int)(Score / 10 * (UpgradeManager.Instance.GetPlayerLevel() / 10f));
        SaveMana();
        AudioManager.Instance.PlayMenu();
        EnemyManager.Instance.StopEnemies();
        StartCoroutine(ShowAftermatchCoroutine());
    }

    public void GoBackToMenu()
    {
        GameState = GameState.Menu;
        Camera.main.orthographicSize = 4.45f;
        HighScore = GetHighScore();

        Score = 0;

        
        GUIManager.Instance.ChangeState(GUIState.MainMenu);
    }

    public void RestartGame()
    {
        HighScore = GetHighScore();

        // Below 30, as in SaveHighScore.
        if (Score < 30)
        {
            TutorialActive = true;
        }
        StartGame();
    }

    private IEnumerator ShowAftermatchCoroutine()
    {
        GUIManager.Instance.ChangeState(GUIState.Aftermatch);

        GUIManager.Instance.SetAftermatch(Score);

        AchievementManager.Instance.CheckAchievements(-1, ManaMax, -1, -1);

        yield return null;
    }

    /// <summary>
    /// Awards the same amount as FinishLevel a second time, because Score is unchanged, and returns
    /// that amount; if a gem was given after the match, a second gem is added.
    /// </summary>
    public int AddManaForWatchedAd()
    {
        Mana += Score / 10 + (int)(Score / 10 * (UpgradeManager.Instance.GetPlayerLevel() / 10f));
        ManaMax += Score / 10 + (int)(Score / 10 * (UpgradeManager.Instance.GetPlayerLevel() / 10f));
        SaveMana();

        if (gotGemAfterMatch)
        {
            CharacterManager.instance.AddGem();
        }

        return Score / 10 + (int)(Score / 10 * (UpgradeManager.Instance.GetPlayerLevel() / 10f));
    }

    /// <summary>
    /// Clears tower level, score, high score, mana and gems, writing the zeros to storage and to
    /// the GUI.
    /// </summary>
    public void ResetGameProgress()
    {
        UpgradeManager.Instance.ResetLevel();
        Score = 0;
        HighScore = 0;
        PlayerPrefs.SetInt("HighScore", Score);
        Mana = 0;
        ManaMax = 0;
        SaveMana();
        CharacterManager.instance.ResetGems();

        GUIManager.Instance.Mana = Mana;
        GUIManager.Instance.Score = Score;
        GUIManager.Instance.Highscore = HighScore;

    }

    public void ToggleDebug()
    {
        Mana = 1000000;
        SaveMana();
    }

    public void ToggleDebugGems()
    {
        CharacterManager.instance.AddGemsDaily(5000);
    }

    /// <summary>
    /// Replaces the current mage with a new instance of the prefab and binds MageController to it.
    /// </summary>
    public void ChangeMageToNew(GameObject prefab)
    {
        Destroy(Mage);
        Mage = Instantiate(prefab);
        MageController = Mage.GetComponent<PlayerController>();
    }

    /// <summary>
    /// Called at every match start so score, combo, multiplier and the gem flag do not carry over
    /// from the previous match.
    /// </summary>
    private void SetAllGameValuesToBegin()
    {
        GUIManager.Instance.multiplierObject.ResetMultiplier();
        GUIManager.Instance.Score = 0;
        GUIManager.Instance.Combo = 0;
        Score = 0;
        ScoreMultiplayer = 1;
        increaseScoreCounter = 0;
        gotGemAfterMatch = false;
    }

    public void GivePlayerGem()
    {
        CharacterManager.instance.AddGem();
        gotGemAfterMatch = true;
    }

    /// <summary>
    /// A null sprite restores DefaultBackground.
    /// </summary>
    public void ChangeBackground(Sprite newbackground)
    {
        if (newbackground == null)
        {
            Background.sprite = DefaultBackground;
        }
        else
        {
            Background.sprite = newbackground;
        }
    }
}
