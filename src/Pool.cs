using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances per prefab; an object is handed out again only while it reports FreeToUse.
/// </summary>
public class Pool<TPullableObject> where TPullableObject : MonoBehaviour, IPoolable 
{
    private readonly List<TPullableObject> objects;

    public Pool(int capacity)
    {
        objects = new List<TPullableObject>(capacity);
    }

    public void Clear()
    {
        objects.Clear();
    }

    /// <summary>
    /// Picks the first free instance of the same prefab, or creates and keeps a new one; Use is
    /// called on it either way.
    /// </summary>
    public TPullableObject GetObject(GameObject prefab, GameObject parent = null)
    {
        var isFound = false;
        var pullableObject = (TPullableObject)null;
        foreach (var childPullableObject in objects)
        {
            if (childPullableObject.FreeToUse && childPullableObject.Prefab == prefab)
            {
                isFound = true;
                pullableObject = childPullableObject;
                break;
            }
        }
        if (!isFound)
        {
            pullableObject = Create(prefab, parent);
            objects.Add(pullableObject);
        }
        pullableObject.Use();
        return pullableObject;
    }

    /// <summary>
    /// With a parent, NGUITools.AddChild places the instance under it; the prefab must carry a
    /// TPullableObject or the next lines fail.
    /// </summary>
    private TPullableObject Create(GameObject prefab, GameObject parent = null)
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
        TPullableObject component = instantiatedGameObject.GetComponent<TPullableObject>();
        component.Prefab = prefab;
        return component;
    }
}
