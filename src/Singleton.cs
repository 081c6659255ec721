using UnityEngine;

/// <summary>
/// Generic callback delegates taking zero to three arguments.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Base for components reached through one shared Instance. A live instance is reused; otherwise
/// one already in the scene is taken; otherwise a new GameObject is made with T added, and that one
/// is kept across scene loads. A destroyed instance compares equal to null, so the next Instance
/// finds or makes a fresh one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject(typeof(T).Name);
                    _instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }
            return _instance;
        }
    }
}
