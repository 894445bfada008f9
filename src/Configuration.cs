using UnityEngine;

/// <summary>
/// Settings set on the prefab; it must come before ResourcesManager in SingletonManager's list,
/// since ResourcesManager reads gameFlow in its Awake.
/// </summary>
public class Configuration : BaseGenericSingleton<Configuration>
{
    public TextAsset gameFlow;

    public bool debugPanel;

    public bool adMinigames;
}
