/*
 * Starts Google Play Games sign-in and forwards leaderboard, achievement and score requests to
 * Unity's Social API. On Start it looks up an optional on-screen Text, activates the Play Games
 * platform, then requests authentication, writing progress lines to that Text when one exists.
 * Activation has to come first so that the Social calls go to Play Games. The remaining methods
 * are one-line calls whose result callbacks are empty, so failures pass silently.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GooglePlayManager : MonoSingleton<GooglePlayManager>
{    
    Text debugText;

    void Start () 
	{
        // If nothing exists at this path, debugText stays null, and each later write checks for
        // that.
        debugText = GameObject.Find("MainCanvas/Text")?.GetComponent<Text>();
        PlayGameActivate();
        GoogleLogIn(); 
    }

    public void PlayGameActivate()
    {
        if( debugText != null )
        {
            // Assigning rather than appending clears any earlier text, so each run's log starts
            // here.
            debugText.text = "PlayGameActivate";
        }
        PlayGamesPlatform.Activate();
    }            

    public void GoogleLogIn()
    {        
        if(debugText != null)
        {
            debugText.text += "\nGoogleLogIn = Start";
        }
        // The callback runs once sign-in finishes; a failed sign-in writes nothing.
        Social.localUser.Authenticate((success) => 
        {
            if(success && debugText != null)
            {
                debugText.text += "\nGoogleLogIn = Success";
            }
        }); 
    }

    public void ShowLeaderboard()
    {
        Social.Active.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.Active.ShowAchievementsUI();
    }

    public void PostHighScore(int score)
    {
        Social.ReportScore(score, "YOUR_LEADERBOARD_HIGH_SCORE_ID", success => { });
    }

    public void Post_Friend1()
    {
        // A progress of 100 marks the achievement fully unlocked in one call, and each friend
        // method below does the same.
        Social.ReportProgress("YOUR_ACHIEVEMENT_FRIEND_ID", 100.0f, success => { });
    }

    public void Post_Friend5()
    {
        Social.ReportProgress("YOUR_ACHIEVEMENT_FRIEND5_ID", 100.0f, success => { });
    }

    public void Post_Friend10()
    {
        Social.ReportProgress("YOUR_ACHIEVEMENT_FRIEND10_ID", 100.0f, success => { });
    }

    public void Post_Friend15()
    {
        Social.ReportProgress("YOUR_ACHIEVEMENT_FRIEND15_ID", 100.0f, success => { });
    }

    public void Post_Friend20()
    {
        Social.ReportProgress("YOUR_ACHIEVEMENT_FRIEND20_ID", 100.0f, success => { });
    }
}
