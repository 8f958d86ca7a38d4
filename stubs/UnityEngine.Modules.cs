// Stand-in for the Unity engine's Social, UI and scene modules: only the members that the game's
// scripts call.
using System;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown;

        /// <summary>
        /// Printed whenever it is set, as the screen would show it.
        /// </summary>
        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Debug.Log($"[{gameObject.name}] {value}");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending != null)
                Load(pending, false);
        }

        internal static void Load(string sceneName, bool everything)
        {
            pending = null;
            foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null && (everything || !g.kept)).ToList())
                root.Remove();
            active.name = sceneName;
            Engine.scenes[sceneName]();
        }
    }
}
