/*
 * Keeps one copy per singleton type. Awake stores the first instance, keeps it across scene loads
 * and runs UniqueAwake on it, while any later duplicate destroys its own GameObject.
 */
using UnityEngine;

public abstract class BaseSingleton : MonoBehaviour
{
    protected virtual void Awake()
    {
        if (IsUnique())
        {
            StoreInstance();
            DontDestroyOnLoad(gameObject);
            UniqueAwake();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public bool IsUnique()
    {
        if (GetInstance() == null || GetInstance().Equals(this))
        {
            return true;
        }
        return false;
    }

    protected abstract BaseSingleton GetInstance();

    protected abstract void StoreInstance();

    protected virtual void UniqueAwake() { }
}
