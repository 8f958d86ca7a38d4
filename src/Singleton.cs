/*
 * Gives class T a static instance, created through Activator on first access and reused
 * afterwards.
 */
using System;

public abstract class Singleton<T> where T : class {
    protected static T _instance;

    public static T instance {
        get {
            if (_instance == null)
            {
                _instance = Activator.CreateInstance(typeof(T)) as T;
            }

            return _instance;
        }
    }

    protected Singleton()
    {

    }
}
