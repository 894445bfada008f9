/*
 * Scene singleton that holds references to the popups so other code can open them through
 * PopupsManager.Instance. Start enables a debug panel when the configuration asks for one. It also
 * force-hides the win popup whenever a scene starts loading. Finally, it routes the buy button of
 * both out-of-coins popups to the coin shop with the no-coins source.
 */
using UnityEngine;

public class PopupsManager : BaseGenericSingleton<PopupsManager>
{
    public GooglePlusPopup googlePlusPopup;

    public AdModePopup adModePopup;

    public AdPopup adPopupFullScreen;

    public AdPopup adPopupBetSection;

    public BetPopup betPopup;

    public AnimatedWinPopup bonunsCoinsPopup;

    public BonusGamePopup bonunsGamePopup;

    public BuyCoinsPopup buyCoinsPopup;

    public BuyCoinsPopupFirstTime buyCoinsPopupFirstTime;

    public CheckInternetConnectionPopup ceckInternetConnectionPopup;

    public ExitConfirmationPopup exitConfirmationPopup;

    public Popup gameIsBeingDownloadedPopup;

    public LevelPopup levelPopup;

    public MenuPopup menuPopup;

    public PopupWithButton minigameFinish;

    public NotificationPopup notificationPopup;

    public OutOfCoinsPopup outOfCoinsPopup;

    public OutOfCoinsPopup outOfCoinsPopupFirstTime;

    public PurchaseConfirmationPopup purchaseConfirmationPopup;

    public RatePopup ratePopup;

    public SpinLeftPopup spinLeftPopup;

    public WinPopup winPopup;

    protected void Start()
    {
        this.ShowDebugPanel();
        ScenesManager.Instance.LevelStartLoading += this.ScenesManager_StartLevelLoading;
        this.outOfCoinsPopup.BuyCoinsButtonClick += this.OutOfCoinsPopup_BuyCoinsButtonClick;
        this.outOfCoinsPopupFirstTime.BuyCoinsButtonClick += this.OutOfCoinsPopup_BuyCoinsButtonClick;
    }

    private void OutOfCoinsPopup_BuyCoinsButtonClick()
    {
        // This source lets the shop offer the ad-mode popup when it is closed.
        this.buyCoinsPopup.Show(PurchaseSource.NoCoinsSplash);
    }

    private void ScenesManager_StartLevelLoading()
    {
        if (this.winPopup != null)
        {
            this.winPopup.ForceHide();
        }
    }

    private void ShowDebugPanel()
    {
        if (Configuration.Instance.debugPanel)
        {
            // Includes inactive children, so a panel disabled in the scene is still found; only
            // the first one found is enabled.
            DebugPanel[] componentsInChildren = base.GetComponentsInChildren<DebugPanel>(true);
            if (componentsInChildren != null && componentsInChildren.Length > 0)
            {
                componentsInChildren[0].gameObject.SetActive(true);
            }
        }
    }
}
