/*
 * Wraps Unity's Social API for sign-in, achievement progress, two leaderboards and their built-in
 * UIs, and opens share and store pages in the browser. Sign-in starts once in Start. The posting
 * methods do nothing until it has succeeded, while the show methods sign in first when needed.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so for objects present at scene load it is set before any Start can call
    /// it.
    /// </summary>
    public static SocialManager Instance;

    const string RankingBoardID = "HIGHSCORE";
    const string MaxManaBoardID = "MAX_MANA";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The result is ignored; a failed sign-in only means later posts are skipped.
        Social.localUser.Authenticate(delegate (bool success) {});
    }

    public void PostAchievement(string achievementID, float achievementValue)
    {
        // Posts made while unauthenticated are dropped, not queued, so progress reported before
        // sign-in is never sent later by this class.
        if(Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementID, achievementValue, delegate (bool success){  });
        }
    }

    public void PostScoreOnRanking(int scoreToPost)
    {
        if(Social.localUser.authenticated)
        {
            // The score goes to the board with the HIGHSCORE id; PostScoreOnMaxMana uses the
            // MAX_MANA board the same way.
            Social.ReportScore(scoreToPost, RankingBoardID, delegate (bool success) { });
        }
    }

    public void PostScoreOnMaxMana(int manaToPost)
    {
        if(Social.localUser.authenticated)
        {
            Social.ReportScore(manaToPost, MaxManaBoardID, delegate (bool success) { });
        }
    }

    public void ShowRanking()
    {
        // A signed-out user sees the UI once sign-in succeeds.
        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(delegate (bool success) { if(success) Social.ShowLeaderboardUI(); });
            return;
        }
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        if(!Social.localUser.authenticated)
        {
            // Same pattern as ShowRanking, applied to the achievements UI.
            Social.localUser.Authenticate(delegate (bool success) { if(success) Social.ShowAchievementsUI(); });
            return;
        }
        Social.ShowAchievementsUI();
    }
    
    public void PostScoreToFacebookFeed(int score)
    {
        // Each piece begins with &, so plain concatenation after app_id forms the query string;
        // picture is empty and adds nothing.
        string name = "&name=Tower of Elements - Highscore";
        string caption = "&caption=I got " + score + " in Tower of Elements! Try and beat me!";
        string displayType = "&display=popup";
        string link = "&link=http://game-studio.example/?page_id=381";
        string picture = string.Empty;
        string thumbPicture = "&picture=http://game-studio.example/projects/TowerOfElements/FacebookThumb.png";
        string appID = "YOUR_FACEBOOK_APP_ID";
        Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=" + appID + link + picture + thumbPicture + name + caption + displayType);
    }
    
    public void PostScoreToTwitter(int score)
    {
        string scoreMessage = "I got " + score.ToString() + " Points in #TowerOfElements ! Try and beat me! Download the game from: http://game-studio.example/?page_id=381 and play with me.";
        Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(scoreMessage) + "&lang=" + WWW.EscapeURL("en"));
    }

    void FacebookInitiated()
    {
        Debug.Log("Facebook working!");
    }

    public void RateApp()
    {
        // Opens a fixed store page for the game.
        Application.OpenURL("http://www.windowsphone.com/pl-pl/store/app/tower-of-elements/578f378f-7689-4730-8172-4f31f2742d52");
    }
}
