/*
 * Calls each manager's test hook on Start, each one gated by its own Inspector flag, and forwards
 * UI button presses to the Play Games manager.
 */
using UnityEngine;

public class GooglePlayTest : MonoBehaviour
{
    public bool playCall = true;
    public bool admobCall = true;

    void Awake()
    {
        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Clearing playCall or admobCall in the Inspector skips that manager's call.
        if(playCall)
        {
            MonoSingleton<GooglePlayManager>.instance.CallTest();
        }
        if(admobCall)
        {
            MonoSingleton<GoogleAdMobManager>.instance.CallTest();
        }
    }

    public void ShowLeaderboard()
    {        
        MonoSingleton<GooglePlayManager>.instance.ShowLeaderboard();
    }

    public void ShowAchievements()
    {        
        MonoSingleton<GooglePlayManager>.instance.ShowAchievements();
    }
}
