using UnityEngine;

/// <summary>
/// One component of T, found in the scene or created on its own object that survives scene loads.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
    private static T mInstance;
    private GameObject mCachedGameObject;

    public static T Singleton
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
            }
            if (mInstance == null)
            {
                var go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<T>();
            }
            return mInstance;
        }
    }

    public GameObject cachedGameObject
    {
        get
        {
            if (mCachedGameObject == null)
            {
                mCachedGameObject = gameObject;
            }
            return mCachedGameObject;
        }
    }
}
