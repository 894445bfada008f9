/// <summary>
/// Holds the surviving instance of each subclass in a static Instance per closed type, stored from
/// BaseSingleton.Awake.
/// </summary>
public class BaseGenericSingleton<T> : BaseSingleton where T : BaseGenericSingleton<T> {
    public static T Instance { get; private set; }

    protected override void StoreInstance()
    {
        Instance = (T)this;
    }

    protected override BaseSingleton GetInstance()
    {
        return Instance;
    }
}
