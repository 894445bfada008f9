/*
 * Reuses prefab instances. GetObject returns the first pooled object that is FreeToUse and came
 * from the same prefab, or else instantiates a new one and keeps it. It marks the result with Use
 * before returning it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool<TPoolableObject> where TPoolableObject : MonoBehaviour, IPoolable 
{
    private readonly List<TPoolableObject> objects;

    /// <summary>
    /// Capacity only presizes the list; the pool grows past it as more objects are created.
    /// </summary>
    public Pool(int capacity)
    {
        objects = new List<TPoolableObject>(capacity);
    }

    /// <summary>
    /// Drops only the pool's references; the instantiated GameObjects stay in the scene.
    /// </summary>
    public void Clear()
    {
        objects.Clear();
    }

    public TPoolableObject GetObject(GameObject prefab, GameObject parent = null)
    {
        var isFound = false;
        TPoolableObject poolableObject = null;
        // Linear scan in insertion order; an object made from a different prefab never matches,
        // even when free.
        foreach (var childPoolableObject in objects)
        {
            if (childPoolableObject.FreeToUse && childPoolableObject.Prefab == prefab)
            {
                isFound = true;
                poolableObject = childPoolableObject;
                break;
            }
        }
        if (!isFound)
        {
            poolableObject = Create(prefab, parent);
            objects.Add(poolableObject);
        }
        poolableObject.Use();
        return poolableObject;
    }

    /// <summary>
    /// With a parent, NGUITools.AddChild places the instance under it; the prefab must carry a
    /// TPoolableObject or the next lines fail.
    /// </summary>
    private TPoolableObject Create(GameObject prefab, GameObject parent = null)
    {
        GameObject instantiatedGameObject;
        if (parent == null)
        {
            instantiatedGameObject = (GameObject)Object.Instantiate(prefab);
        }
        else
        {
            instantiatedGameObject = NGUITools.AddChild(parent, prefab);
        }
        TPoolableObject component = instantiatedGameObject.GetComponent<TPoolableObject>();
        component.Prefab = prefab;
        return component;
    }
}
