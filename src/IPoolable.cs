using UnityEngine;

/// <summary>
/// An object Pool can hand out again; Prefab is the prefab it was made from.
/// </summary>
public interface IPoolable
{
    bool FreeToUse { get; }

    GameObject Prefab { get; set; }

    /// <summary>
    /// Called each time the pool hands the object out.
    /// </summary>
    void Use();
}
