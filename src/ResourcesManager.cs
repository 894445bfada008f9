/*
 * Loads game data from Resources and fronts the asset bundle manager. When the surviving instance
 * awakes, it builds GameContext.GameFlow from the configured XML. On Start it reads the bundle
 * config JSON, initializes the bundle manager, sets IsInitialized and raises Initialized. Its
 * bundle events and bundle calls forward to the assetsBundlesManager field, which must be assigned
 * before any of them are used.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Controllers.AssetBundles;
using UnityEngine;
using System;
using System.Xml.Serialization;
using Slots.GameFlow;

public class ResourcesManager : BaseGenericSingleton<ResourcesManager>
{
    public AssetsBundlesManager assetsBundlesManager;

    /// <summary>
    /// Subscribing adds the handler straight onto assetsBundlesManager, so that field must be set;
    /// nothing is stored here.
    /// </summary>
    public event EventHandler<LoadAssetBundleProgressEventArgs> AssetBundleLoadProgress
    {
        add
        {
            assetsBundlesManager.AssetBundleLoadProgress += value;
        }
        remove
        {
            assetsBundlesManager.AssetBundleLoadProgress -= value;
        }
    }

    public event EventHandler<LoadAssetBundleEventArgs> AssetBundleLoaded
    {
        add { assetsBundlesManager.AssetBundleLoaded += value; }
        remove { assetsBundlesManager.AssetBundleLoaded -= value; }
    }

    public event Action Initialized;

    public bool IsInitialized { get; private set; }

    public bool IsAssetBundleNeedToBeLoaded(string assetBundleName)
    {
        return assetsBundlesManager.IsAssetBundleNeedToBeLoaded(assetBundleName);
    }

    public UnityEngine.Object Load(string path)
    {
        return Resources.Load(path);
    }

    public void LoadAssetBundle(string assetBundleName)
    {
        assetsBundlesManager.LoadAssetBundle(assetBundleName);
    }

    public List<LocalizationFile> LoadCommonLocalizationFiles(Language language)
    {
        // The language value's string form becomes the folder name under Localization.
        var folderPath = string.Format("Localization/{0}", language);
        var localizationFiles = LoadLocalizationFilesFromFolder(folderPath);
        return localizationFiles;
    }

    public GameFlow LoadGlobalGameFlow()
    {
        var serializer = new XmlSerializer(typeof(GameFlowData));
        var textAsset = Configuration.Instance.gameFlow;

        // The text is parsed as GameFlowData and then converted; a missing asset or malformed XML
        // throws from here.
        var data = (GameFlowData)serializer.Deserialize(new StringReader(textAsset.text));
        return data.ToGlobalGameFlow();
    }

    public GameObject LoadLocalizePrefab(string prefab)
    {
        // The folder is fixed to EN whatever language is active.
        return (GameObject)Resources.Load(string.Format("Localization/EN/Prefabs/{0}", prefab));
    }

    /// <summary>
    /// Runs at Awake, so GameContext.GameFlow is set before this object's own Start.
    /// </summary>
    protected override void UniqueAwake()
    {
        GameContext.GameFlow = LoadGlobalGameFlow();
    }

    protected void Start()
    {
        LoadConfig();
    }

    private static T DataFromJson<T>(string text)
    {
        var serializer = new JSONSerializer();
        // Escaped quotes are unescaped first, so the text {\"a\":1} becomes {"a":1} before
        // parsing.
        var dataObject = serializer.Deserialize<T>(text.Replace("\\\"", "\""));
        return dataObject;
    }

    private static T LoadDataFromJson<T>(string path)
    {
        var textAsset = (TextAsset)Resources.Load(path);
        var dataObject = DataFromJson<T>(textAsset.text);
        // The TextAsset is unloaded once its text has been read; the parsed object does not depend
        // on it.
        Resources.UnloadAsset(textAsset);
        return dataObject;
    }

    private static object LoadDataFromXml(string path, Type type)
    {
        var textAsset = (TextAsset)Resources.Load(path);
        var serializer = new XmlSerializer(type);
        var dataObject = serializer.Deserialize(new StringReader(textAsset.text));
        Resources.UnloadAsset(textAsset);
        return dataObject;
    }

    private void Initialize(AssetBundlesConfigData config)
    {
        assetsBundlesManager.Initialize(config);
        IsInitialized = true;
        OnInitialized();
    }

    private void LoadConfig()
    {
        var config = LoadConfigFromResources();
        Initialize(config);
    }

    private AssetBundlesConfigData LoadConfigFromResources()
    {
        var config = LoadDataFromJson<AssetBundlesConfigData>("Configuration/AssetBundlesConfig");
        return config;
    }

    private List<LocalizationFile> LoadLocalizationFilesFromFolder(string path)
    {
        var textAssets = Resources.LoadAll<TextAsset>(path);
        var localizationFiles = new List<LocalizationFile>();
        foreach (var textAsset in textAssets)
        {
            // The text is copied out before UnloadAsset, so each LocalizationFile reads from the
            // kept string.
            var text = textAsset.text;
            Resources.UnloadAsset(textAsset);
            localizationFiles.Add(new LocalizationFile(new StringReader(text)));
        }
        return localizationFiles;
    }

    private void OnInitialized()
    {
        var handler = Initialized;
        if (handler != null)
        {
            handler();
        }
    }

    private void SaveConfig(AssetBundlesConfigData config)
    {
        var serializer = new JSONSerializer();
        var data = serializer.Serialize(config);
        // Stores the config as JSON under the PlayerPrefs key AssetBundlesConfig.
        PlayerPrefs.SetString("AssetBundlesConfig", data);
    }
}
