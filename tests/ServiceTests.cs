/*
 * Checks the ad manager, the play services manager, the scene check component and the two
 * singleton bases mostly through console lines captured with Log and through the debug text on the
 * canvas. The constants are the prefixes of the expected ad log lines. Probe and Counter are empty
 * subclasses that exercise MonoSingleton and Singleton without the game managers.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scene;
using Object = UnityEngine.Object;

public class Probe : MonoSingleton<Probe>
{
}

public class Counter : Singleton<Counter>
{
}

public class ServiceTests
{
    const string Banner = "Banner YOUR_BANNER_AD_UNIT_ID (Banner, Top) ";
    const string Interstitial = "Interstitial YOUR_INTERSTITIAL_AD_UNIT_ID ";
    const string TestDevices = "loaded, test devices SIMULATOR, YOUR_TEST_DEVICE_ID\n";

    /// <summary>
    /// The writer is installed before the scene opens so that startup output is captured. A tenth
    /// of a second lets startup run.
    /// </summary>
    static string Opened()
    {
        StringWriter log = Log();
        Program.Open();
        Program.Wait(0.1f);
        return log.ToString();
    }

    /// <summary>
    /// Reload the active scene and step one frame so the load takes effect.
    /// </summary>
    static void Reload()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Engine.Step(1 / 60f);
    }

    [Fact]
    public void BannerLoadsAtTheTopThenHidesShowsAndClearsWithTheInterstitial()
    {
        Assert.Contains(Banner + TestDevices, Opened());
        StringWriter log = Log();
        GoogleAdMobManager ads = MonoSingleton<GoogleAdMobManager>.instance;
        ads.HideBanner();
        ads.ShowBanner();
        ads.AdsClear();
        // Each call logs one line, and AdsClear destroys the banner before the interstitial.
        Assert.Equal($"{Banner}hidden\n{Banner}shown\n{Banner}destroyed\n{Interstitial}destroyed\n", log.ToString());
    }

    [Fact]
    public void InterstitialLoadsAndShowsOnlyWhileLoaded()
    {
        Assert.Contains(Interstitial + TestDevices, Opened());
        GoogleAdMobManager ads = MonoSingleton<GoogleAdMobManager>.instance;
        StringWriter log = Log();
        ads.ShowInterstitial();
        ads.ShowInterstitial();
        ads.AdsClear();
        ads.ShowInterstitial();
        // After each show the interstitial loads again, so the second show also succeeds. After
        // AdsClear the third show logs nothing.
        string shown = $"{Interstitial}shown\n{Interstitial}{TestDevices}";
        Assert.Equal($"{shown}{shown}{Banner}destroyed\n{Interstitial}destroyed\n", log.ToString());
    }

    [Fact]
    public void AdsClearWithNoAdsMadeDoesNotFail()
    {
        Program.Open();
        // A freshly added manager that has made no ads must survive AdsClear.
        new GameObject("Ads").AddComponent<GoogleAdMobManager>().AdsClear();
    }

    [Fact]
    public void SignInWritesItsStepsOnTheDebugText()
    {
        Opened();
        Assert.EndsWith("PlayGameActivate\nGoogleLogIn = Start\nGoogleLogIn = Success", GameObject.Find("MainCanvas/Text").GetComponent<Text>().text);
        // Open an empty scene and clear the active platform so the check proves that CallTest
        // activates it again.
        Engine.AddScene("Empty", () => { });
        Engine.Open("Empty");
        Social.Active = null;
        MonoSingleton<GooglePlayManager>.instance.CallTest();
        Engine.Step(1 / 60f);
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
    }

    [Fact]
    public void PostedHighScoresShowTheBestOnTheLeaderboardScreen()
    {
        Opened();
        MonoSingleton<GooglePlayManager>.instance.PostHighScore(42);
        MonoSingleton<GooglePlayManager>.instance.PostHighScore(17);
        StringWriter log = Log();
        Find<GooglePlayTest>().ShowLeaderboard();
        // Only the higher of the two posted scores, 42, is shown.
        Assert.Equal("Leaderboard: [YOUR_LEADERBOARD_HIGH_SCORE_ID, 42]\n", log.ToString());
    }

    [Fact]
    public void FriendAchievementsShowUnlockedOnTheAchievementsScreen()
    {
        Opened();
        GooglePlayManager play = MonoSingleton<GooglePlayManager>.instance;
        play.Post_Friend1();
        play.Post_Friend5();
        play.Post_Friend10();
        play.Post_Friend15();
        play.Post_Friend20();
        StringWriter log = Log();
        Find<GooglePlayTest>().ShowAchievements();
        Assert.Equal("Achievements: [YOUR_ACHIEVEMENT_FRIEND_ID, 100], [YOUR_ACHIEVEMENT_FRIEND5_ID, 100], [YOUR_ACHIEVEMENT_FRIEND10_ID, 100], "
            + "[YOUR_ACHIEVEMENT_FRIEND15_ID, 100], [YOUR_ACHIEVEMENT_FRIEND20_ID, 100]\n", log.ToString());
    }

    [Fact]
    public void ServiceCheckCallsBothManagersAndAllThreeOutliveASceneLoad()
    {
        // The check calls the play manager before the ad manager.
        Assert.Contains("GooglePlayManager instance call !!\nGoogleAdMobManager instance call !!\n", Opened());
        GooglePlayTest check = Find<GooglePlayTest>();
        GooglePlayManager play = MonoSingleton<GooglePlayManager>.instance;
        Reload();
        Assert.True(check != null && play != null);
        // Earlier objects survive the reload. The reloaded scene adds a second check object, while
        // each manager stays single.
        Assert.Equal(2, Object.FindObjectsOfType<GooglePlayTest>().Length);
        Assert.Single(Object.FindObjectsOfType<GooglePlayManager>());
        Assert.Single(Object.FindObjectsOfType<GoogleAdMobManager>());
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void EachServiceCheckFlagSkipsItsCall(bool playCall, bool admobCall)
    {
        Opened();
        GooglePlayTest check = new GameObject("Check").AddComponent<GooglePlayTest>();
        check.playCall = playCall;
        check.admobCall = admobCall;
        StringWriter log = Log();
        // One frame runs the new check, and each flag decides whether its call is logged.
        Engine.Step(1 / 60f);
        Assert.Equal(playCall, log.ToString().Contains("GooglePlayManager instance call"));
        Assert.Equal(admobCall, log.ToString().Contains("GoogleAdMobManager instance call"));
    }

    [Fact]
    public void MonoSingletonTakesTheScenesObjectElseMakesOneThatSceneLoadsKeep()
    {
        Program.Open();
        Probe inScene = new GameObject("Probe").AddComponent<Probe>();
        // An object already in the scene is taken as the instance.
        Assert.Same(inScene, Probe.instance);
        Reload();
        Probe made = Probe.instance;
        // After a reload the instance is a newly made object with this bracketed name, and it
        // stays the same object across later reloads.
        Assert.Equal("[ Probe ]", made.gameObject.name);
        Reload();
        Assert.True(made != null);
        Assert.Same(made, Probe.instance);
    }

    [Fact]
    public void SingletonMakesOneInstanceOnFirstUse()
    {
        // The plain singleton needs no scene, and it returns the same object on each access.
        Counter first = Counter.instance;
        Assert.NotNull(first);
        Assert.Same(first, Counter.instance);
    }
}
