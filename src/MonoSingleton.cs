/*
 * Gives each MonoBehaviour type T one lazily found static instance: it searches the scene first
 * and otherwise creates a new GameObject carrying T.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T _instance;

    public static T instance {
        get {
            // 참조하는 프로퍼티 instance가 null이면 씬에서 찾아와서 참조하도록
            if(_instance == null){
                _instance = (T)FindObjectOfType(typeof(T));
                if(_instance == null){
                    _instance = new GameObject(string.Format("[ {0} ]", typeof(T).ToString()), typeof(T)).GetComponent<T>();
                    // Only a newly created instance is kept across scene loads; one found in the
                    // scene is not.
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }
    }

    public void CallTest()
    {
        Debug.Log(string.Format("{0} instance call !!", typeof(T).ToString()));
    }
}
