/*
 * Drives the main game panel. BasePanel lifecycle hooks toggle its CanvasGroup, and ShowSetup and
 * HideSetup fade the level label and button panel in and out. Button handlers step the selected
 * level, open leaderboards, start credits and run the remove-ads purchase and restore flows. Level
 * buttons change GameDataManager.gameParam.curSelect, bounded by 1 and bestLevel, and then refresh
 * the game. Store results arrive later through the removeAdsR and restoreR callbacks, which save
 * the ad flag and re-enable the ad buttons according to isShowAds.
 */
using UnityEngine;
using DG.Tweening;
using SA.Common.Pattern;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUI : BasePanel,IPointerDownHandler,IPointerUpHandler {
    /// <summary>
    /// Read from this GameObject; each lifecycle hook returns early while it is null.
    /// </summary>
    private CanvasGroup canvasG;
    public UnityEngine.UI.Text LevelText;
    public GameObject ButtonPanel;

    private bool _isTouched;
    private int _touchCount;
    private Vector2 _touchPoint;
    public float MoveGap = 200;
    /// <summary>
    /// True while the setup view is shown; ShowSetup ignores repeat calls, and ShowLevel skips its
    /// fade-out while it is set.
    /// </summary>
    private bool _isShowed;

    /// <summary>
    /// Assigned in Start, so it stays null until the first frame of this panel.
    /// </summary>
    public static MainUI get;

    /// <summary>
    /// Awake runs before Start, so hooks called in between already have the CanvasGroup; Start
    /// repeats the lookup only if it is still null.
    /// </summary>
    void Awake() {
        if (canvasG == null) {
            canvasG = GetComponent<CanvasGroup>();
        }
    }

    void Start () {
        if (canvasG == null) {
            canvasG = GetComponent<CanvasGroup>();
        }
        get = this;
        _isTouched = false;
        _touchCount = 0;
        _touchPoint = Vector2.zero;
        _isShowed = false;
        // The info button, disabled in onShowCast, is enabled again only when this end event
        // reaches creditsEnded.
        Credits.getInstance().endListeners += creditsEnded;
	}

    void Update() {
        if (!_isTouched) {
            return;
        }
        if (_isShowed) {
            return;
        }
        if (_touchPoint == Vector2.zero) {
            return;
        }
    }
	
	public void OnClosePanel()
	{
		UIManager.Instance.popPanel();
	}
	
	public void OnPushPanel(string type)
	{
		// Enum.Parse throws ArgumentException when the string names no member, so "MainPanel"
		// works and any other text throws before UIManager is called.
		UIPanelType panelType = (UIPanelType)System.Enum.Parse(typeof(UIPanelType), type);
		UIManager.Instance.pushPanel(panelType);
	}
	
	/// <summary>
	/// Alpha is left unchanged, so the panel stays visible but ignores raycasts and input, unlike
	/// onExit, which also hides it.
	/// </summary>
	public override void onPause()
	{
        if (canvasG == null) {
            return;
        }
        canvasG.blocksRaycasts = false;
        canvasG.interactable = false;
	}
	
	public override void onExit()
	{
        if (canvasG == null) {
            return;
        }
        canvasG.blocksRaycasts = false;
        canvasG.interactable = false;
        canvasG.alpha = 0;
    }
	
	/// <summary>
	/// Restores full visibility and input, the same as onEnter.
	/// </summary>
	public override void onResume()
	{
        if (canvasG == null) {
            return;
        }
        canvasG.blocksRaycasts = true;
        canvasG.interactable = true;
        canvasG.alpha = 1;
	}
	
	public override void onEnter()
	{
        if (canvasG == null) {
            return;
        }
        canvasG.blocksRaycasts = true;
        canvasG.interactable = true;
        canvasG.alpha = 1;
	}

    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnPointerUp(PointerEventData eventData) {
    }

    /// <summary>
    /// Fades in over a sixth of showTime, holds, then fades out over another sixth; with showTime 3
    /// the label fades in for 0.5 s, waits 2 s and fades out for 0.5 s, so the cycle lasts 3 s.
    /// </summary>
    public void ShowLevel(string lab,float showTime) {
        LevelText.text = lab;
        // Killing running tweens makes a new call restart the sequence instead of stacking fades.
        LevelText.DOKill();
        LevelText.DOFade(1, showTime/6).OnComplete(()=> {
            // Checked only when the fade-in finishes; if the setup view is open by then, the label
            // stays visible.
            if (!_isShowed) {
                LevelText.DOFade(0, showTime / 6).SetDelay(showTime - (showTime / 6) * 2);
            } 
        });
    }

    public void ShowSetup() {
        if (_isShowed) {
            return;
        }
        _isShowed = true;
        // Pending fades are killed first, so an earlier ShowLevel or HideSetup fade cannot undo
        // this one.
        LevelText.DOKill();
        ButtonPanel.GetComponent<CanvasGroup>().DOKill();
        // Ad buttons accept taps only while ads are still being shown.
        ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
        ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
        LevelText.DOFade(1, 0.4f);
        ButtonPanel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
        ButtonPanel.GetComponent<CanvasGroup>().interactable = true;
        ButtonPanel.transform.Find("Button_RAD").gameObject.SetActive(false);
        ButtonPanel.transform.Find("Button_AD").gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing _isShowed lets the next ShowSetup run. Button input is cut at once, not after the
    /// 0.4 s fade, and the label fade waits 0.1 s.
    /// </summary>
    public void HideSetup() {
        _isShowed = false;
        LevelText.DOKill();
        ButtonPanel.GetComponent<CanvasGroup>().DOKill();
        LevelText.DOFade(0,0.4f).SetDelay(0.1f);
        ButtonPanel.GetComponent<CanvasGroup>().interactable = false;
        ButtonPanel.GetComponent<CanvasGroup>().DOFade(0, 0.4f);
    }

    public void onRefresh() {
        playClickSound();
        GameManager.get.Refresh();
    }

    public void onShowRank() {
        playClickSound();
        // The rank button is disabled here and re-enabled in the callback passed to DoBeforeTime
        // under the key "Rank".
        ButtonPanel.transform.Find("Button_Rank").gameObject.GetComponent<Button>().interactable = false;
        QuaralixLibs.MUtilsox.Instance.DoBeforeTime("Rank", 2, (int count,int max)=> {
            ButtonPanel.transform.Find("Button_Rank").gameObject.GetComponent<Button>().interactable = true;
        });
        // If the game service is not running, OpenServer connects first, and initGCR submits the
        // score and shows the boards on success.
        if (GameServerManager.Instance.IsWorking) {
            GameServerManager.Instance.ShowAllLeaderBoards();
        } else {
            GameServerManager.Instance.OpenServer(initGCR);
        }
    }

    public void CloseButton() {
        // Each Find looks up a direct child by name; a renamed child makes Find return null, and
        // the access then throws.
        ButtonPanel.transform.Find("Button_Pre1").gameObject.GetComponent<Button>().interactable = false;
        ButtonPanel.transform.Find("Button_Pre2").gameObject.GetComponent<Button>().interactable = false;
        ButtonPanel.transform.Find("Button_Next1").gameObject.GetComponent<Button>().interactable = false;
        ButtonPanel.transform.Find("Button_Next2").gameObject.GetComponent<Button>().interactable = false;
        ButtonPanel.transform.Find("Button_Rest").gameObject.GetComponent<Button>().interactable = false;
    }

    public void OpenButton() {
        ButtonPanel.transform.Find("Button_Pre1").gameObject.GetComponent<Button>().interactable = true;
        ButtonPanel.transform.Find("Button_Pre2").gameObject.GetComponent<Button>().interactable = true;
        ButtonPanel.transform.Find("Button_Next1").gameObject.GetComponent<Button>().interactable = true;
        ButtonPanel.transform.Find("Button_Next2").gameObject.GetComponent<Button>().interactable = true;
        ButtonPanel.transform.Find("Button_Rest").gameObject.GetComponent<Button>().interactable = true;
    }

    public void onShowCast() {
        playClickSound();
        Credits.getInstance().beginCredits();
        // Stays disabled until Credits raises endListeners.
        ButtonPanel.transform.Find("Button_Info").gameObject.GetComponent<Button>().interactable = false;
    }

    public void onRemoveAds() {
        playClickSound();
        // Both ad buttons are disabled at once, so repeat taps cannot start a second request while
        // the store works.
        ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = false;
        ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = false;
        if (BillingServerManager.Instance.IsWorking) {
            // Any language other than "CN" gets the English text.
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "請稍等..." : "Please wait...");
            // If removeads is already owned, the success path runs at once without a new purchase.
            if (!BillingServerManager.Instance.IsProductPurchased("removeads")) {
                // removeAdsR is registered before Buy, so the purchase result reaches it.
                BillingServerManager.Instance.addPurchaseResulCalFun(removeAdsR);
                BillingServerManager.Instance.Buy("removeads");
            }else{
                removeAdsR(string.Empty, true);
            }
            
        } else {
            // Without the billing service, a connection message is shown and the ad buttons are
            // reset from isShowAds.
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty,GameDataManager.gameParam.language == "CN"?"無法連接到網絡": "Please check your internet connection");
            ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
            ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
        }
    }

    public void onRestore() {
        playClickSound();
        ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = false;
        ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = false;
        if (BillingServerManager.Instance.IsWorking) {
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "請稍等..." : "Please wait...");
            // restoreR receives only success or failure and checks ownership of removeads itself.
            BillingServerManager.Instance.addRestoreResulCalFun(restoreR);
            BillingServerManager.Instance.RestorePurchases();
        } else {
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "無法連接到網絡" : "Please check your internet connection");
            ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
            ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
        }
    }

    public void onNext() {
        playClickSound();
        // Steps forward one level but never past bestLevel; at the limit only the click plays.
        // With curSelect 3 and bestLevel 7, onNext gives 4.
        if (GameDataManager.gameParam.curSelect < GameDataManager.gameParam.bestLevel) {
            GameDataManager.gameParam.curSelect++;
            LevelChange();
        }
    }

    public void onNext2() {
        playClickSound();
        if (GameDataManager.gameParam.curSelect < GameDataManager.gameParam.bestLevel) {
            // Jumps straight to the best level; with curSelect 3 and bestLevel 7 it becomes 7.
            GameDataManager.gameParam.curSelect = GameDataManager.gameParam.bestLevel;
            LevelChange();
        }
    }

    public void onPre() {
        playClickSound();
        // Never goes below level 1; from 3, onPre gives 2 and onPre2 gives 1.
        if (GameDataManager.gameParam.curSelect > 1) {
            GameDataManager.gameParam.curSelect--;
            LevelChange();
        }
    }

    public void onPre2() {
        playClickSound();
        if (GameDataManager.gameParam.curSelect > 1) {
            GameDataManager.gameParam.curSelect = 1;
            LevelChange();
        }
    }



    /// <summary>
    /// Label tweens are killed, so an earlier ShowLevel fade cannot hide the new number before
    /// GameManager refreshes.
    /// </summary>
    private void LevelChange() {
        LevelText.DOKill();
        LevelText.text = GameDataManager.gameParam.curSelect.ToString();
        GameManager.get.Refresh();
    }

    /// <summary>
    /// The id "Rstore" comes from restoreR and picks the restore wording instead of the thank-you
    /// message.
    /// </summary>
    private void removeAdsR(string id,bool isR) {
        if (isR) {
            // isShowAds is cleared and game data is written, so the removal stays in effect on the
            // next load.
            GameDataManager.gameParam.isShowAds = false;
            GameDataManager.Instance.writeData();
            ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = false;
            ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = false;
            if (id == "Rstore") {
                UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "恢復購買成功，已為您移除所有廣告" : "The purchases has been successfully restored and all ads have been removed for you.");
            } else {
                UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "感謝您的支持，已為您移除所有廣告" : "Thanks! All ads have been removed.");
            }
        } else {
            // Every failed result is reported as a canceled purchase, and the buttons return to
            // the state set by isShowAds.
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "購買取消" : "Purchase canceled.");
            ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
            ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
        }
        
    }

    private void restoreR(bool isR) {
        if (isR) {
            // A successful restore with no removeads record is reported as no purchases, not as a
            // failure.
            if (BillingServerManager.Instance.IsProductPurchased("removeads")) {
                removeAdsR("Rstore",true);
            }else {
                UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "沒有查詢到購買數據" : "You have not purchased any products");
                ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
                ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
            }
        } else {
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "查詢購買記錄失敗，請稍後重試" : "Failed to check purchase record, please try again later");
            ButtonPanel.transform.Find("Button_AD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
            ButtonPanel.transform.Find("Button_RAD").gameObject.GetComponent<Button>().interactable = GameDataManager.gameParam.isShowAds;
        }
    }

    private void creditsEnded(Credits c) {
        ButtonPanel.transform.Find("Button_Info").gameObject.GetComponent<Button>().interactable = true;
    }

    private void playClickSound() {
        // The Click sound plays only when sound is enabled in the game settings.
        if (GameDataManager.gameParam.isSound) {
            AudioController.Instance.SoundPlay("Click", 0.8f, 1, 0);
        }
    }

    private void initGCR(bool isR) {
        if (isR) {
            // Submits bestLevel to the timeR board with a floor of 1, so bestLevel 0 posts 1, then
            // shows the boards.
            GameServerManager.Instance.SubmitScore("timeR", GameDataManager.gameParam.bestLevel>=1? GameDataManager.gameParam.bestLevel:1);
            GameServerManager.Instance.ShowAllLeaderBoards();
        } else {
            UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, GameDataManager.gameParam.language == "CN" ? "無法連接到網絡" : "Please check your internet connection");
        }
    }
}
