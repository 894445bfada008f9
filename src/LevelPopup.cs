/*
 * Level-up popup that walks the player through each reward of the new level, one view at a time.
 * Show takes the next-level bonus list from the diamonds logic and plays the main "Show" clip.
 * Each ButtonOnClick swaps to the view for the next bonus; after the last one it either switches
 * to the new-game view with that game's splash or hides. Views change through ChangeView, which
 * closes the old Animation before opening the new one. Hiding removes the splash, unloads any
 * bundle loaded for the new game and raises Hided.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Slots.GameFlow;
using UnityEngine;

public class LevelPopup : MonoBehaviour
{
    [SerializeField]
    protected Animation coinsAnimation;

    [SerializeField]
    protected UILabel coinsLabel;

    [SerializeField]
    protected UILabel currentDiamondsLabel;

    [SerializeField]
    protected UILabel lastDiamondsLabel;

    [SerializeField]
    protected UILabel levelLabel;

    [SerializeField]
    protected Animation levelUnlockedAnimation;

    [SerializeField]
    protected Animation mainAnimation;

    [SerializeField]
    protected Animation maxBetIncreasedAnimation;

    [SerializeField]
    protected UILabel maxBetLabel;

    [SerializeField]
    protected UILabel newGameLabel;

    [SerializeField]
    protected Animation sameBetMoreDiamondsAnimation;

    [SerializeField]
    protected string soundKey;

    [SerializeField]
    protected string rotationSoundKey;

    [SerializeField]
    protected GameObject splashParent;

    [SerializeField]
    protected Animation unlockNewGameAnimation;

    private AssetsBundlesManager assetsBundlesManager;

    private List<GameLogic.GameBonusRecord> bonus;

    private GameObject childSplash;

    /// <summary>
    /// The view that is visible now; ChangeView closes it and Show deactivates it.
    /// </summary>
    private Animation currentAnimation;

    private Game currentGame;

    private Diamonds diamondsLogic;

    /// <summary>
    /// Bundle of the newly unlocked game's splash, or null when no game is unlocked; Hide unloads
    /// it when it is set.
    /// </summary>
    private string gameBundle;

    /// <summary>
    /// Position in bonus of the next reward to show; Show resets it to 0.
    /// </summary>
    private int index;

    public event Action CoinsChanged;

	public event Action Hided;

    protected void Awake()
    {
        this.assetsBundlesManager = ResourcesManager.Instance.assetsBundlesManager;
    }

    public void ButtonOnClick()
    {
        // With two bonuses, clicks one and two show them, and the third click goes on to the
        // unlock or hide branch.
        if (this.bonus.Count > this.index)
        {
            GameLogic.GameBonusRecord currentBonus = this.bonus[this.index];
            this.ShowBonus(currentBonus);
            this.index++;
        }
        else if (this.diamondsLogic.IsUnlockNewGame)
        {
            this.ChangePopup(this.unlockNewGameAnimation);
            // Started after ChangePopup because ChangePopup stops all coroutines on this object.
            base.StartCoroutine(this.ShowNextLevelSplashCoroutine());
        }
        else
        {
            base.StartCoroutine(this.Hide());
        }
    }

    private IEnumerator ShowNextLevelSplashCoroutine()
    {
        this.currentGame = this.GetNextGame();
        this.newGameLabel.text = this.currentGame.Name;
        AssetBundleRequest asyncTask = this.assetsBundlesManager.LoadAssetFromAssetBundleAsync(this.currentGame.Splash.PrefabName, typeof(GameObject));
        GameObject splash;
        // With no async request, the default splash prefab from resources is used instead.
        if (asyncTask == null)
        {
            splash = ResourcesManager.Instance.Load("DefaultSplash") as GameObject;
        }
        else
        {
            yield return asyncTask;
            splash = asyncTask.asset as GameObject;
        }
        if (splash != null)
        {
            // Kept in childSplash so Hide can destroy it.
            this.childSplash = NGUITools.AddChild(this.splashParent, splash);
        }
    }

    public void Later()
    {
        base.StartCoroutine(this.Hide());
    }

    public void PlayNow()
    {
        // The hide coroutine runs on the PopupsManager instance and is passed before the game load
        // into a single LinearMultyAction.
        CoroutineAction hide = new CoroutineAction(PopupsManager.Instance, this.Hide());
        FunctionalityAction loadGame = new FunctionalityAction(delegate()
        {
            ScenesManager.Instance.LoadGame(this.currentGame);
        });
        new LinearMultyAction(hide, loadGame).Execute();
    }

    public void Show(Diamonds diamonds)
    {
        MasterAudio.PlaySound(this.soundKey);
        // The list is read before TakeBonus is called on the same object.
        this.bonus = diamonds.NextLevelBonus;
        diamonds.TakeBonus();
        if (this.currentAnimation != null)
        {
            this.currentAnimation.gameObject.SetActive(false);
        }
        this.levelUnlockedAnimation.gameObject.SetActive(true);
        // Resets the view's rotation before it is shown again.
        this.levelUnlockedAnimation.transform.rotation = Quaternion.identity;
        this.currentAnimation = this.levelUnlockedAnimation;
        this.diamondsLogic = diamonds;
        this.levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);
        base.gameObject.SetActive(true);
        this.mainAnimation.Play("Show");
        this.index = 0;
        if (this.diamondsLogic.IsUnlockNewGame)
        {
            Game data = this.GetNextGame();
            this.gameBundle = data.Splash.AssetBundle;
            // Loads the bundle now unless the manager reports it as one that needs preloading.
            if (!this.assetsBundlesManager.IsNeedToPreloadAssetBundle(this.gameBundle))
            {
                this.assetsBundlesManager.LoadAssetBundle(this.gameBundle);
            }
        }
        else
        {
            this.gameBundle = null;
        }
    }

    protected IEnumerator ChangeView(Animation oldView, Animation newView)
    {
        MasterAudio.PlaySound(this.rotationSoundKey);
        // The swap waits for the length of the old view's "Close" clip. currentAnimation changes
        // only after that wait, so a ChangePopup during the wait closes the same old view again.
        float seconds = oldView.GetClip("Close").length;
        oldView.Play("Close");
        yield return new WaitForSeconds(seconds);
        this.currentAnimation = newView;
        oldView.gameObject.SetActive(false);
        newView.gameObject.SetActive(true);
        newView.Play("Open");
    }

    private void ChangePopup(Animation newView)
    {
        base.StopAllCoroutines();
        base.StartCoroutine(this.ChangeView(this.currentAnimation, newView));
    }

    private Game GetNextGame()
    {
        // The newest unlocked game is the last one counted, so with 3 unlocked games this returns
        // Games[2]. It also sets currentGame, which PlayNow loads.
        int index = this.diamondsLogic.UnlockedGamesAmount - 1;
        this.currentGame = GameContext.GameFlow.Games[index];
        return this.currentGame;
    }

    private IEnumerator Hide()
    {
        float delay = this.mainAnimation.GetClip("Hide").length;
        this.mainAnimation.Play("Hide");
        // The popup's sound fades out over the same time as the hide clip.
        MasterAudio.FadeOutAllOfSound(this.soundKey, delay);
        yield return new WaitForSeconds(delay);
        base.gameObject.SetActive(false);
        if (this.childSplash != null)
        {
            UnityEngine.Object.Destroy(this.childSplash);
            this.childSplash = null;
        }
        if (this.gameBundle != null)
        {
            this.assetsBundlesManager.UnloadBundle(this.gameBundle);
        }
        this.OnHided();
    }

    private void OnCoinsChanged()
    {
        Action action = this.CoinsChanged;
        if (action != null)
        {
            action();
        }
    }

    private void OnHided()
    {
        Action action = this.Hided;
        if (action != null)
        {
            action();
        }
    }

    private void ShowBonus(GameLogic.GameBonusRecord currentBonus)
    {
        switch (currentBonus.type)
        {
            case GameLogic.GameClassBonus.cbCoins:
                this.coinsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                this.ChangePopup(this.coinsAnimation);
                this.OnCoinsChanged();
                break;
            case GameLogic.GameClassBonus.cbBigBetlevel:
                this.maxBetLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                this.ChangePopup(this.maxBetIncreasedAnimation);
                break;
            case GameLogic.GameClassBonus.cbExp:
                this.currentDiamondsLabel.text = currentBonus.value.ToString(CultureInfo.InvariantCulture);
                this.lastDiamondsLabel.text = currentBonus.lastValue.ToString(CultureInfo.InvariantCulture);
                this.ChangePopup(this.sameBetMoreDiamondsAnimation);
                break;
            default:
                // Any other bonus type throws, and the popup stays on its current view.
                throw new ArgumentOutOfRangeException();
        }
    }
}
