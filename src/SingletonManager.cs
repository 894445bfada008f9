/*
 * On Awake, allows running in the background and instantiates each listed singleton prefab whose
 * type has no surviving instance yet, so reloading the scene adds no duplicates.
 */
using UnityEngine;

public class SingletonManager : MonoBehaviour
{
    public BaseSingleton[] singletons;
    

    public void Awake()
    {
        Application.runInBackground = true;
        foreach (var singleton in singletons)
        {
            InitializeSingleton(singleton);
        }
    }

    private static void InitializeSingleton(BaseSingleton singleton)
    {
        if (singleton.IsUnique())
        {
            Instantiate(singleton.gameObject);
        }
    }
}
