/*
 * Lazily provides one component of type T. The first read of Instance looks for an existing T in
 * the loaded scenes; if none is found, it creates a GameObject named after the type and adds T to
 * it. Either way, the object is kept across scene loads.
 */
using UnityEngine;

public class BaseGenericManager<T> : MonoBehaviour where T : BaseGenericManager<T> {
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance != null) {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }

            if (instance == null)
            {
                var singleton = new GameObject(typeof(T) + " (Manager)");
                instance = singleton.AddComponent(typeof(T)) as T;
                if (instance != null) {
                    DontDestroyOnLoad(instance.gameObject);
                }
            }
            return instance;
        }
    }

    protected void OnApplicationQuit()
    {
        instance = null;
    }
}
