using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Special;

/*-------------------------- Development info -------------------------------- 
 * This class manages the GUI and exposes methods that are being called by GUI elements in the scene.
 * ----------------------------- End info ------------------------------------ */

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GUIManager to wake is the one other scripts reach, such as
    /// ReadTouch through GUIManager.Instance.
    /// </summary>
    public static GUIManager Instance;

    bool WatchingAdRightNow = false;
    public GameObject BlockBackgroundForAd;

    public GUIState CurrentState;

    public int Highscore { set { HighscoreLabel.text = value.ToString(); } }
    public UnityEngine.UI.Text HighscoreLabel;

    /// <summary>
    /// The upgrade button and its highlight are enabled only while the level is below
    /// numberOfLevels-1 and the mana covers the next level's cost. At that last level the cost text
    /// reads "MAX LEVEL" and the button stays off.
    /// </summary>
    public int Mana { set {
            UpgradeMana.text = value.ToString();
            if(UpgradeManager.Instance.GetPlayerLevel() < UpgradeManager.Instance.numberOfLevels-1)
            {
                // Mana exactly equal to the cost counts as enough.
                if (value >= UpgradeManager.Instance.GetNextLevelCost())
                {
                    UpgradeTower.interactable = true;
                    UpgradeTowerMenuButtonHighlight.enabled = true;
                }
                else
                {
                    UpgradeTower.interactable = false;
                    UpgradeTowerMenuButtonHighlight.enabled = false;
                }
                UpgradeManaCost.text = UpgradeManager.Instance.GetNextLevelCost().ToString();
            }
            else
            {
                UpgradeManaCost.text = "MAX LEVEL";
                UpgradeTower.interactable = false;
                UpgradeTowerMenuButtonHighlight.enabled = false;
            }          
        }
    }
    public UnityEngine.UI.Text ManaLabel;

    public int Score { set { ScoreLabel.text = value.ToString(); } }
    public UnityEngine.UI.Text ScoreLabel;

    public int Combo { set { ComboLabel.text = value.ToString(); } }
    public UnityEngine.UI.Text ComboLabel;

    public UnityEngine.UI.Text MultiplierLabel;

    bool MusicOnBool = true;
    bool SoundOnBool = true;

    #region Options state
    public UnityEngine.UI.Button MusicOn;
    public UnityEngine.UI.Button MusicOff;
    public UnityEngine.UI.Button SoundOn;
    public UnityEngine.UI.Button SoundOff;
    #endregion

    #region Aftermatch state
    public UnityEngine.UI.Text AftermatchCommentary;
    public UnityEngine.UI.Text AftermatchScore;
    public UnityEngine.UI.Text AftermatchMana;
    #endregion

    #region Upgrade state
    public UnityEngine.UI.Text UpgradeMana;
    public UnityEngine.UI.Text UpgradeManaCost;
    public UnityEngine.UI.Button UpgradeTower;
    public UnityEngine.UI.Image UpgradeTowerMenuButtonHighlight;
    public GUITween BlueAbilityBlink;
    #endregion

    #region Ad feature
    public UnityEngine.UI.Text AdTip;
    public UnityEngine.UI.Button AdButton;
    #endregion



    public MultiplierController multiplierObject;

    // Reference to the daily activity object
    public Transform DailyActivity;

    // Enumerable containing the blinking Sparkles
    public List<AftermatchBlinkItem> AftermatchBlinkItems;

    // Amount of the daily grant
    public UnityEngine.UI.Text DailyAmount;

    // Preloaded Sprite for Meadals (gold, silver, bronze or WORLD RECORD)
    public List<Sprite> AwardsSprites;

    // Assigned in Unity Editor as Meadal-Image GameObject. Is beeing targeted before Aftermatch.
    public Image AwardImage;

    // Images with gems to show to the player
    public Image DoubleGem1;
    public Image DoubleGem2;

    private int scoreToPost;

    public List<UnityEngine.UI.Image> GuiKeyboardHints;

    private bool KeyboardsHintsShowed = false;

    // Declare and assign in Inspector fur error generator
    public Image WrongImage;
    public Image WrongVigniette;

    public List<Canvas> GUIStates;

    #region Options Methods
    public void ToggleSound()
    {
        if (SoundOnBool == true)
            SoundOnBool = false;
        else
            SoundOnBool = true;
    }
    /// <summary>
    /// Only one button of each On/Off pair is active at a time, so the visible button shows the
    /// current setting.
    /// </summary>
    public void TurnOnSound()
    {
        SoundOn.gameObject.SetActive(true);
        SoundOff.gameObject.SetActive(false);
        AudioManager.Instance.SoundOn();
    }
    public void TurnOffSound()
    {
        SoundOn.gameObject.SetActive(false);
        SoundOff.gameObject.SetActive(true);
        AudioManager.Instance.SoundOff();
    }
    public void TurnOnMusic()
    {
        MusicOn.gameObject.SetActive(true);
        MusicOff.gameObject.SetActive(false);
        AudioManager.Instance.MusicOn();
    }
    public void TurnOffMusic()
    {
        MusicOn.gameObject.SetActive(false);
        MusicOff.gameObject.SetActive(true);
        AudioManager.Instance.MusicOff();
    }
    #endregion

    #region Aftermatch methods
    /// <summary>
    /// Sets the score
    /// </summary>
    /// <param name="score"></param>
    public void SetAftermatch(int score)
    {
        // Hints are hidden and the flag is cleared so the first key press of the next match fades
        // them in again.
        GuiKeyboardHints.ForEach(Hint =>
        {
            Hint.color = new Color(1, 1, 1, 0);
        });
        KeyboardsHintsShowed = false;

        // Both the Facebook and Twitter post buttons send this score.
        scoreToPost = score;

        DoubleGem1.enabled = false;
        DoubleGem2.enabled = false;

        AftermatchScore.text = score.ToString();
        // Mana is a tenth of the score (integer division) plus level/10 of that tenth, truncated.
        // For example, score 357 at level 3 gives 35 + (int)(35 * 0.3) = 35 + 10 = 45. Level 0
        // adds nothing.
        AftermatchMana.text = ((score / 10) + (int)((score/10)*(UpgradeManager.Instance.GetPlayerLevel() / 10f))).ToString();

        // Assign Awards Sprites and commentary text depending on amount of score


        if (score < 300)                // Bronze Ribbon below 300
        {
            // AwardsSprites needs at least four entries, in the order bronze, silver, gold, world
            // record.
            AwardImage.sprite = AwardsSprites[0];       // SpriteIndex 0 => assign Bronze Image
        }
        else if (score < 700)           // Silver Ribbon for 300 to 699 (<700)
        {
            AwardImage.sprite = AwardsSprites[1];       // SpriteIndex 1 => assign Silver Image
        }
        else if (score < 1000)          // Gold Ribbon for 700 to 999 (<1000)
        {
            AwardImage.sprite = AwardsSprites[2];       // SpriteIndex 2 => assign Gold Image
        }
        else                            // World Record Ribbon for 1000 or above (else)
        {
            AwardImage.sprite = AwardsSprites[3];       // SpriteIndex 3 => assign World Record Image
        }

        // Bands are tested in ascending order, so each test needs only an upper bound. Zero has
        // its own text, and negative scores fall into the "< 10" band.
        if (score == 0)
        {
            AftermatchCommentary.text = "Well...";
        }
        else if (score < 10)
        {
            AftermatchCommentary.text = "It's something.";
        }
        else if (score < 50)
        {
            AftermatchCommentary.text = "Not bad.";
        }
        else if (score < 100)
        {
            AftermatchCommentary.text = "Better!";
        }
        else if (score < 150)
        {
            AftermatchCommentary.text = "Good";
        }
        else if (score < 200)
        {
            AftermatchCommentary.text = "You start to feel it";
        }
        else if (score < 250)
        {
            AftermatchCommentary.text = "Nicely done!";
        }
        else if (score < 300)
        {
            AftermatchCommentary.text = "Unbelievable!";
        }
        else if (score < 350)
        {
            AftermatchCommentary.text = "Awesome!";
        }
        else if (score < 400)
        {
            AftermatchCommentary.text = "You are PRO!";
        }
        else if (score < 450)
        {
            AftermatchCommentary.text = "Master!";
        }
        else if (score < 500)
        {
            AftermatchCommentary.text = "Unstoppable!!!";
        }
        else if (score < 600)
        {
            AftermatchCommentary.text = "Insane!!!";
        }
        else if (score < 700)
        {
            AftermatchCommentary.text = "Tasty!!!!!";
        }
        else if (score < 800)
        {
            AftermatchCommentary.text = "GODLY";
        }
        else if (score < 900)
        {
            AftermatchCommentary.text = "You are the BEST!!!!";
        }
        else if (score < 1000)
        {
            AftermatchCommentary.text = "Almost at the Top";
        }
        else
        {
            AftermatchCommentary.text = "Above 1k! That was a Masterpiece!";
        }

        // Return Diamond sprite to white with 0 alpha transparency before assigning it to animation
        AftermatchBlinkItems[5].GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // blinkDelay is the delay before the next blink, and each item waits 0.5 s longer than
        // the one before. Items 0 to 4 blink at 0.5 s through 2.5 s and item 6 at 3.0 s. Index 5
        // is the gem item and is skipped, so the list needs at least six entries.
        float blinkDelay = 0.50f;
        float blinkInterval = 0.50f;

        for (int i = 0; i < AftermatchBlinkItems.Count; i++)
        {
            if (i != 5)
            {
                AftermatchBlinkItems[i].BlinkAfterTime(blinkDelay);

                blinkDelay += blinkInterval;
            }
        }

        // Check if player got a bonus for gems and if he has as many lives that he can be rewarded with gems
        if (CharacterManager.instance.CheckGivePlayerGem(score, UpgradeManager.Instance.GetPlayerLevel()+1))
        {
            TestGameManager.Instance.GivePlayerGem();
            AftermatchBlinkItems[5].gameObject.GetComponent<Image>().enabled = true;
            // The gem item blinks after all the others, and only when CheckGivePlayerGem returns
            // true.
            AftermatchBlinkItems[5].BlinkAfterTime(blinkDelay);
            blinkDelay += blinkInterval;
        }
    }
    #endregion

    /// <summary>
    /// Only the canvas at the index equal to the enum value is enabled, so GUIStates must be in the
    /// same order as GUIState. A value past the end of the list leaves every canvas disabled.
    /// </summary>
    public void ChangeState(GUIState targetState)
    {
        CurrentState = targetState;

        for (int i = 0; i < GUIStates.Count; i++)
        {
            if (targetState == (GUIState)i)
                GUIStates[i].enabled = true;
            else
                GUIStates[i].enabled = false;
        }
    }

    /// <summary>
    /// Unity button events can pass an int but not an enum, so this overload takes the state index.
    /// </summary>
    public void ChangeState(int targetState)
    {
        if (targetState == (int)GUIState.Characters)
            AudioManager.Instance.PlayChooseMage();

        // CurrentState must still hold the previous screen here, so this check has to run before
        // the assignment below.
        if (targetState == (int)GUIState.MainMenu && CurrentState == GUIState.Characters)
            AudioManager.Instance.PlayMenu();

        CurrentState = (GUIState)targetState;

        for (int i = 0; i < GUIStates.Count; i++)
        {
            if (targetState == i)
                GUIStates[i].enabled = true;
            else
                GUIStates[i].enabled = false;
        }
    }

    #region Core behaviours
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        ChangeState(GUIState.MainMenu);
    }
    // The daily prize shows while it is open
    void Update()
    {
        DailyActivity.gameObject.SetActive(RealTime.instance.CanGetPrize);
    }
    #endregion

    #region Button handlers
    public void RestartGame()
    {
        TestGameManager.Instance.RestartGame();
    }
    public void GoBackToMenu()
    {
        TestGameManager.Instance.GoBackToMenu();
    }
    /// <summary>
    /// Back and Escape do nothing while WatchingAdRightNow is set. Each screen goes to its parent:
    /// Credits returns to Options, menu screens return to MainMenu, and MainMenu quits. States not
    /// listed ignore the key.
    /// </summary>
    public void HandleBackButton()
    { 
        if(!WatchingAdRightNow)
        {
            if (CurrentState == GUIState.MainMenu)
            {
                Application.Quit();
            }
            else if (CurrentState == GUIState.Play)
            {
                TestGameManager.Instance.FinishLevel();
            }
            else if (CurrentState == GUIState.Options || CurrentState == GUIState.Upgrade || CurrentState == GUIState.Characters)
            {
                ChangeState(GUIState.MainMenu);
            }
            else if (CurrentState == GUIState.Aftermatch)
            {
                GoBackToMenu();
            }
            else if (CurrentState == GUIState.Tutorial1 || CurrentState == GUIState.Tutorial2 || CurrentState == GUIState.Tutorial3)
            {
                TestGameManager.Instance.TutorialCompleted();
            }
            else if (CurrentState == GUIState.Credits)
            {
                ChangeState(GUIState.Options);
            }
        }
    }
    #endregion

    #region Social behaviour
    public void OpenFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
    }
    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/ExampleGameStudio");
    }

    /// <summary>
    /// Grants the daily amount while the prize is open, and closes it until it opens again.
    /// </summary>
    public void CollectDaily()
    {
        if (RealTime.instance.CanGetPrize)
        {
            CharacterManager.instance.AddGemsDaily(int.Parse(DailyAmount.text));
            RealTime.instance.SaveCurrentTimeToPlayerPrefs();
        }
    }

    public void PostScoreToFacebook()
    {
        SocialManager.Instance.PostScoreToFacebookFeed(scoreToPost);
    }

    public void PostScoreToTwitter()
    {
        SocialManager.Instance.PostScoreToTwitter(scoreToPost);
    }

    public void RateApp()
    {
        SocialManager.Instance.RateApp();
    }
    #endregion

    // Displays Keyboard Hints on first action of any key
    public void ShowGuiKeyboardsHint()
    {
        // The fade starts only once per match, because SetAftermatch clears the flag.
        if (KeyboardsHintsShowed == false)
        {
            // The coroutine is started by its name as a string, so renaming ShowKeysCoroutine
            // stops the hints from appearing without a compile error.
            StartCoroutine("ShowKeysCoroutine");
            KeyboardsHintsShowed = true;
        }
    }

    // Fades all KeyboardHints in, once they are visible (Alpha = 1), they remain static.
    IEnumerator ShowKeysCoroutine()
    {
        //Keys in
        while (true)
        {
            // Alpha rises by 1 per second, so the fade takes about one second. Only the first hint
            // is checked to stop the loop, so the list needs at least one entry and all hints must
            // start at the same alpha.
            GuiKeyboardHints.ForEach(Hint =>
            {
                Hint.color = new Color(1, 1, 1, Hint.color.a + Time.deltaTime);
            });
            if (GuiKeyboardHints[0].color.a >= 1)
                break;
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public void PlayWrongAnimation()
    {
        // These strings must match the state names in each Animator controller.
        WrongImage.GetComponent<Animator>().Play("WrongLabelAnim");
        WrongVigniette.GetComponent<Animator>().Play("WrongVignietteAnim");
    }
}
