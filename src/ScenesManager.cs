/*
 * Controls scene transitions. Both loading paths build a LinearMultyAction with these steps, in
 * order: mark loading and raise LevelStartLoading, load the Loading scene's bundles, fade the
 * camera and open the Loading scene, load the target's bundles, then open the target
 * asynchronously. After that, LevelLoaded fires and isLoading clears. Update maps Escape to
 * returning to a lobby or to the exit flow.
 */
using System;
using System.Collections;
using Slots.GameFlow;
using UnityEngine;

public class ScenesManager : BaseGenericSingleton<ScenesManager>
{
    private AdPopup adPopup;
    private ExitConfirmationPopup exitConfirmationPopup;
    /// <summary>
    /// True from StartSceneLoading until LoadSceneCoroutine ends; while set, it blocks LoadScene
    /// and Escape handling.
    /// </summary>
    private bool isLoading;
    private Game lastGame;
    /// <summary>
    /// Set only while LoadSceneCoroutine runs the async load; LevelLoadingProgress reads it.
    /// </summary>
    private AsyncOperation levelLoadingAsyncOperation;

    public event Action LevelLoaded;

    public event Action LevelStartLoading;

    public bool IsCorrectLobby
    {
        // True when the open scene is the lobby that GetCurrentGameLobby picks from the unlocked
        // game count.
        get { return LoadedScene == GetCurrentGameLobby(); }
    }

    public bool IsGame
    {
        get
        {
            var loadedScene = LoadedScene;
            foreach (var game in GameContext.GameFlow.Games)
            {
                if (game.Scene.Name.Equals(loadedScene))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool IsLobby
    {
        get { 
            var loadedScene = LoadedScene;
            foreach (var lobby in GameContext.GameFlow.Lobbies)
            {
                if (lobby.Scene.Name.Equals(loadedScene))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public float LevelLoadingProgress
    {
        get
        {
            if (levelLoadingAsyncOperation != null)
            {
                // Progress is shifted down by 0.1 and clamped: 0.6 reports 0.5 and 0.05 reports 0.
                // With no operation running, the result is 0.
                var value = levelLoadingAsyncOperation.progress - 0.1f;
                return Mathf.Clamp01(value);
            }
            return 0;
        }
    }

    public string LoadedScene
    {
        get { return Application.loadedLevelName; }
    }

    public string PreviousScene { get; private set; }

    protected void Start()
    {
        adPopup = PopupsManager.Instance.adPopupFullScreen;
        exitConfirmationPopup = PopupsManager.Instance.exitConfirmationPopup;
    }

    protected void Update()
    {
        // GetKey is true on every frame the key is held, so isLoading is what stops repeats during
        // a load. In a scene that is neither a game nor a lobby, Escape does nothing.
        if (isLoading == false && Input.GetKey(KeyCode.Escape))
        {
            if (IsGame)
            {
                LoadLobby();
            }
            else if (IsLobby)
            {
                QuitApplication();
            }
        }
    }

    public void LoadCurrentGameScene()
    {
        LoadGame(lastGame);
    }

    /// <summary>
    /// Unlike LoadScene, this checks neither isLoading nor whether the game scene is already open.
    /// </summary>
    public void LoadGame(Game game)
    {
        PreviousScene = LoadedScene;
        var flow = GameContext.GameFlow;
        var loadingScene = flow.GetScene("Loading");
        var gameScene = game.Scene;
        // LoadLoadingScene and LoadSceneCoroutine only create iterators here; their bodies,
        // including setting levelLoadingAsyncOperation, run once their coroutine steps start them.
        // SetCurrentGame is listed after the minigame bundles are unloaded and before the game's
        // bundles load.
        var action =
            new LinearMultyAction(
                new FunctionalityAction(StartSceneLoading),
                new LoadAssetBundlesAction(loadingScene, ResourcesManager.Instance),
                new CoroutineAction(this, LoadLoadingScene(loadingScene)),
                new FunctionalityAction(UnloadMinigamesAssetBundles),
                new FunctionalityAction(() => SetCurrentGame(game)),
                new LoadAssetBundlesAction(game, null, ResourcesManager.Instance),
                new CoroutineAction(this, LoadSceneCoroutine(gameScene)));
        action.Execute();
    }

    public void LoadLobby()
    {
        var lobby = GetCurrentGameLobby();
        LoadScene(lobby);
    }

    public void LoadScene(string scene)
    {
        Logger.LogFormat("Load scene: {0}", "SCENES", scene);
        // Skipped when the scene is already open or a load is in progress; the request is not
        // queued.
        if (LoadedScene != scene && isLoading == false)
        {
            var action = GetLoadingSceneAction(scene);
            action.Execute();
        }
    }

    public void QuitApplication() {
        if (adPopup.IsShowing == false && exitConfirmationPopup.IsShowing == false) {
            adPopup.Show(false, AdPopup.AdShowingMode.Exit);
            StartCoroutine(WaitAdPopup());
        }
    }

    /// <summary>
    /// Example with lobbies A, B, C: from B it loads C and returns true, while from C, or from a
    /// scene not in the list, it returns false. It returns true even when LoadScene then skips
    /// because a load is running.
    /// </summary>
    public bool TryToLoadNextLobby()
    {
        var loadedScene = LoadedScene;
        var lobbies = GameContext.GameFlow.Lobbies;
        var lobbiesAmount = lobbies.Count;
        for (var i = 0; i < lobbiesAmount; i++)
        {
            var lobby = lobbies[i];
            if (lobby.Scene.Name.Equals(loadedScene))
            {
                if (i < lobbiesAmount - 1)
                {
                    var nextLobby = lobbies[i + 1];
                    LoadScene(nextLobby.Scene.Name);
                    return true;
                }
                break;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of TryToLoadNextLobby: from B it loads A, and from the first lobby it returns false.
    /// </summary>
    public bool TryToLoadPreviousLobby()
    {
        var loadedScene = LoadedScene;
        var lobbies = GameContext.GameFlow.Lobbies;
        var lobbiesAmount = lobbies.Count;
        for (var i = 0; i < lobbiesAmount; i++)
        {
            var lobby = lobbies[i];
            if (lobby.Scene.Name.Equals(loadedScene))
            {
                if (i > 0)
                {
                    var previousLobby = lobbies[i - 1];
                    LoadScene(previousLobby.Scene.Name);
                    return true;
                }
                break;
            }
        }
        return false;
    }

    protected void OnStartLevelLoading()
    {
        var handler = LevelStartLoading;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Adds a GUILayer to the main camera if it lacks one, fades it in full over the given time
    /// with iTween on the NGUI layer, waits that long, then deactivates the camera's direct
    /// children. With no main camera it ends at once.
    /// </summary>
    private IEnumerator FadeCamera(float time)
    {
        var mainCamera = Camera.main;
        if (mainCamera != null)
        {
            var gui = mainCamera.GetComponent<GUILayer>();
            if (gui == null)
            {
                mainCamera.gameObject.AddComponent<GUILayer>();
            }
            var fade = iTween.CameraFadeAdd();
            if (fade != null)
            {
                fade.layer = LayerMask.NameToLayer("NGUI");
                iTween.CameraFadeTo(1f, time);
            }
            yield return new WaitForSeconds(time);
            var mainTransform = mainCamera.transform;
            if (mainTransform != null)
            {
                foreach (Transform childTransform in mainTransform)
                {
                    if (childTransform != null && childTransform.gameObject != null)
                    {
                        childTransform.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private string GetCurrentGameLobby()
    {
        // Six games per lobby. With 13 unlocked, 12 / 6 picks lobby 2; with 0 unlocked, -1 / 6
        // truncates to 0. Any index past the last lobby clamps to it.
        var unlockedGamesAmount = GameContext.GameLogic.Diamonds.UnlockedGamesAmount - 1;
        var lobbies = GameContext.GameFlow.Lobbies;
        var lobbyIndex = Mathf.Clamp(unlockedGamesAmount / 6, 0, lobbies.Count - 1);
        var lobby = lobbies[lobbyIndex];
        return lobby.Scene.Name;
    }

    private ExecutingAction GetLoadingSceneAction(string scene)
    {
        var flow = GameContext.GameFlow;
        var loadingScene = flow.GetScene("Loading");
        var scene1 = flow.GetScene(scene);
        var action =
            new LinearMultyAction(
                new FunctionalityAction(StartSceneLoading),
                new LoadAssetBundlesAction(loadingScene, ResourcesManager.Instance),
                new CoroutineAction(this, LoadLoadingScene(loadingScene)),
                new LoadAssetBundlesAction(scene1, ResourcesManager.Instance),
                new CoroutineAction(this, LoadSceneCoroutine(scene1)));
        return action;
    }

    private IEnumerator LoadLoadingScene(Scene loadingScene)
    {
        yield return StartCoroutine(FadeCamera(0.5f));
        yield return null;
        // If the Loading scene is already open it is not reloaded; otherwise the load is waited
        // out and unused assets are released first.
        if (!Application.loadedLevelName.Equals(loadingScene.Name))
        {
            Application.LoadLevel(loadingScene.Name);
            while (Application.isLoadingLevel)
            {
                yield return null;
            }
            yield return Resources.UnloadUnusedAssets();
        }
        yield return null;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator LoadSceneCoroutine(Scene scene)
    {
        levelLoadingAsyncOperation = Application.LoadLevelAsync(scene.Name);
        yield return levelLoadingAsyncOperation;
        // Once the load completes, it waits a frame and then the end of the frame before raising
        // LevelLoaded. isLoading clears only after the handlers run, so a LoadScene call from a
        // LevelLoaded handler is skipped.
        yield return null;
        yield return new WaitForEndOfFrame();
        OnLevelLoaded();
        levelLoadingAsyncOperation = null;
        isLoading = false;
    }

    private void OnLevelLoaded()
    {
        var handler = LevelLoaded;
        if (handler != null)
        {
            handler();
        }
    }

    private void SetCurrentGame(Game game)
    {
        // The previous game's bundle is unloaded only when switching to a different game whose
        // predecessor's scene has a bundle container.
        if (lastGame != game && lastGame != null && lastGame.Scene.HasAssetBundleContainer)
        {
            UnloadBundle(lastGame.Scene.AssetBundleContainer);
        }
        lastGame = game;
    }

    private void StartSceneLoading()
    {
        PreviousScene = LoadedScene;
        isLoading = true;
        OnStartLevelLoading();
    }

    private void UnloadBundle(string assetBundleName)
    {
        ResourcesManager.Instance.assetsBundlesManager.UnloadBundle(assetBundleName);
    }

    private void UnloadMinigamesAssetBundles()
    {
        var minigames = GameContext.GameFlow.Minigames;
        var assetBundlesManager = ResourcesManager.Instance.assetsBundlesManager;
        foreach (var minigame in minigames)
        {
            if (minigame.Scene.HasAssetBundleContainer)
            {
                assetBundlesManager.UnloadBundle(minigame.Scene.AssetBundleContainer);
            }
        }
    }

    /// <summary>
    /// Polls each frame until the ad popup closes, then shows the exit confirmation.
    /// </summary>
    private IEnumerator WaitAdPopup() {
        while (adPopup.IsShowing) {
            yield return null;
        }
        exitConfirmationPopup.Show();
    }
}
