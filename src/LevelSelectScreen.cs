/*
 * Runs the level-select screen. Start reads saved progress from GameConstants to set lock icons,
 * per-row star labels, the coin-unlock button, the fuel bar and localized texts, then fades in.
 * Taps are raycast from HUDCam: level icons start OpenThisLevel, while locked icons open the stars
 * popup or the video-unlock popup. Button messages (ButtonActions, UnlockRowLevel, YesUnlockLevel)
 * and rewarded-video callbacks named through AppodealScript change progress. Moves to other scenes
 * go through LoadThisScene, and static fields such as LevelMode and LevelNumber carry the chosen
 * level into the next scene.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LevelSelectScreen : MonoBehaviour
{
    public GameObject PopUp;
    public MeshRenderer appImage;
    public GameObject CCTCrossPromotion;
    public Camera HUDCam;
    public tk2dSprite[] LevelLocks;
    public GameObject WatchVideoPopup;
	public GameObject LoadingBG;
    public GameObject NoFuelPopup;
    public GameObject NotEnoughStarsPopup;
    public GameObject NotEnoughCoinsPopup;
    public GameObject UnlockPrecisionPopUp;
    public GameObject BuyLevelsWithCoinsPopup;
    public GameObject AllLevelIcons;
    /// <summary>
    /// Set by the tap handler when the stars popup opens; AfterVideoForLevelUnlock reads its name
    /// to pick the level.
    /// </summary>
    GameObject LockedLevelClicked;
    public GameObject[] FuelBar;
    public GameObject[] RowUnlockButtons;
    public GameObject precisionText;
    public tk2dSprite precisionLock;
    public tk2dTextMesh StarsTxt, CoinsTxt, PercentageLoadedTxt, FuelTimer;
    public tk2dTextMesh UnlockusingCoinsText;
    public tk2dTextMesh[] RowsStarsText;
    public tk2dTextMesh[] RowsStarsTextPrecision;
    public tk2dTextMesh[] LocalizedTexts;
    public BoxCollider Level2Col, Level3Col;
    /// <summary>
    /// Level number text taken from the tapped locked icon's name, opened after the unlock video
    /// finishes.
    /// </summary>
    string VideoUnlockLevel;
    /// <summary>
    /// Holds the first positive star shortfall found by each of Start's row loops and is reset
    /// between them.
    /// </summary>
    int MinStarsRequired;
    /// <summary>
    /// Parsed by UnlockRowLevel and spent by YesUnlockLevel; the popup in between holds them.
    /// </summary>
    int UnlockRowNumber;
    int UnlockRowCoins;
    /// <summary>
    /// Vehicle category chosen by OpenThisLevel for the next scene; Start empties it so the lookup
    /// starts fresh.
    /// </summary>
    public static string LevelMode;
    /// <summary>
    /// Static, so it survives the scene load; Start uses it to scroll back to the last played
    /// level.
    /// </summary>
    public static int LevelNumber;

    /// <summary>
    /// Normal-mode level numbers per category: Cars holds every level ending in 1 to 8, Bus and
    /// Truck levels end in 9, and Ambulance and Trailer levels are multiples of 10.
    /// </summary>
    public static int[] AmbulanceLevel = {10, 20, 30, 40, 50, 60, 70, 80, 90, 100};
    public static int[] BusLevel = {9, 19, 29, 39, 49, 59, 69, 79, 89, 99};
    public static int[] CarsLevel = {1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 14, 15, 16, 17, 18, 21, 22, 23, 24, 25, 26, 27, 28, 31, 32, 33, 34, 35, 36, 37, 38, 41, 42, 43, 44, 45, 46, 47, 48, 51, 52, 53, 54, 55, 56, 57, 58, 61, 62, 63, 64, 65, 66, 67, 68, 71, 72, 73, 74, 75, 76, 77, 78, 81, 82, 83, 84, 85, 86, 87, 88, 91, 92, 93, 94, 95, 96, 97, 98};
    public static int[] TrailersLevel = {10, 20, 30, 40, 50, 60, 70, 80, 90, 100};
    public static int[] TrucksLevel = {9, 19, 29, 39, 49, 59, 69, 79, 89, 99};

    /// <summary>
    /// Precision-mode tables follow the same number pattern without an ambulance category.
    /// </summary>
    public static int[] BusPrecision = {9, 19, 29, 39, 49, 59, 69, 79, 89, 99};
    public static int[] CarsPrecision = {1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 14, 15, 16, 17, 18, 21, 22, 23, 24, 25, 26, 27, 28, 31, 32, 33, 34, 35, 36, 37, 38, 41, 42, 43, 44, 45, 46, 47, 48, 51, 52, 53, 54, 55, 56, 57, 58, 61, 62, 63, 64, 65, 66, 67, 68, 71, 72, 73, 74, 75, 76, 77, 78, 81, 82, 83, 84, 85, 86, 87, 88, 91, 92, 93, 94, 95, 96, 97, 98};
    public static int[] TrailersPrecision = {10, 20, 30, 40, 50, 60, 70, 80, 90, 100};
    public static int[] TrucksPrecision = {9, 19, 29, 39, 49, 59, 69, 79, 89, 99};

    /// <summary>
    /// Cleared after the first locked row gets its coin button, so Start shows at most one such
    /// button.
    /// </summary>
    bool IsCoinUnlockable;
    /// <summary>
    /// Stops repeated Escape presses from starting a second title-screen load.
    /// </summary>
    bool IsBackPressed;
    public static bool IsLevelSelectDone;
    public static bool NotEnoughStars;
    public static bool ShowFuelEmpty;
    public static bool IsPlayingLockedLevel;
    public static bool FuelIsEmpty;
    public static bool CanUnlockLevelWithCoin;
    /// <summary>
    /// Set by the caller before entering this scene to skip one interstitial; Start clears it.
    /// </summary>
    public static bool IsFromTitleScreen;

    AudioSource AudSrc;
    public AudioClip[] Sounds;
    public Transform ScrollArea;
	private AsyncOperation async;
    public tk2dSprite Fade;
    public tk2dSlicedSprite LoadingBar;

    void Awake()
    {
        // Runs before Start, so every GetTextValue call in Start already uses the current
        // language.
        LanguageManager.Instance.ChangeLanguage(GameConstants.CurrentLanguage);
    }
    // Use this for initialization
    void Start()
    {
        CameraTouchOrbit.LevelFailedCheck = false;
        CameraTouchOrbit.WatchVideo = false;
        AppodealScript.Ref.hideBannerRect();
        // The interstitial is skipped when ads were removed or when arriving from the title
        // screen; the flag is then cleared so later visits show it.
        if (!GameConstants.IsRemoveAdsPurchased && !IsFromTitleScreen)
        {
            AppodealScript.Ref.showInterstitial();
        }
        IsFromTitleScreen = false;
        IsCoinUnlockable = true;
        // Coin unlocks only become available after the fresh-game state ends, which FadingScreen
        // clears.
        if (GameConstants.IsFreshGame == false)
            CanUnlockLevelWithCoin = true;
        if (FuelIsEmpty)
        {
            NoFuelPopup.SetActive(true);
        }
        // Precision mode's lock is hidden once level 10 has a score or the level-unlock purchase
        // exists.
        if (GameConstants.GetLevelScore(10) > 0 || GameConstants.IsLevelUnlockPurchased)
        {
            precisionLock.gameObject.SetActive(false);
        }
        else
        {
            precisionText.SetActive(true);
            precisionLock.gameObject.SetActive(true);
        }

        AudSrc = gameObject.GetComponent<AudioSource>();
        IsLevelSelectDone = true;
        LevelMode = string.Empty;
        // Padded to three digits, e.g. 7 stars shows "007/500".
        StarsTxt.text = GameConstants.GameTotalStars.ToString("000") + "/500";
        CoinsTxt.text = GameConstants.GameTotalCoins.ToString("000");
        StartCoroutine("FadingScreen");
        MinStarsRequired = 0;
        IsPlayingLockedLevel = false;
        // Integer division picks the scroll height: level 14 gives 14/3 = 4, so y = (4 - 1) * 0.7
        // = 2.1. Levels 1 and 2 keep the default position.
        if (LevelNumber > 2)
            ScrollArea.transform.localPosition = new Vector3(0, (LevelNumber / 3 - 1) * 0.7f, 0);
        CameraTouchOrbit.CurrentVehicleIndex = 0;
        // One-shot flags set before entering this scene; the fuel popup wins, otherwise the star
        // counter pulses to double size in 4 yoyo loops of 0.5 s each.
        if (ShowFuelEmpty)
        {
            ShowFuelPopup();
            ShowFuelEmpty = false;
        }
        else if (NotEnoughStars)
        {
            HOTween.To(StarsTxt.transform.parent.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2, 2, 2)).Loops(4, LoopType.Yoyo).Ease(EaseType.Linear));
            NotEnoughStars = false;
        }
        // Rows are 1-based for GameConstants and 0-based for the text and button arrays. diff is
        // the shortfall: a row needing 60 stars with 45 earned gives diff 15, shown with 60 and
        // 15. The level-unlock purchase treats every row as unlocked.
        for (int i = 1; i <= RowsStarsText.Length; i++)
        {
            int diff = GameConstants.GetLevelRowStarsReq(i) - GameConstants.GameTotalStars;
            if (diff > 0 && !GameConstants.IsLevelUnlockPurchased)
            {
                if (MinStarsRequired == 0)
                    MinStarsRequired = diff;
                RowsStarsText[i - 1].text = string.Format(LanguageManager.Instance.GetTextValue("RequireStars"), GameConstants.GetLevelRowStarsReq(i), diff);
                if (CanUnlockLevelWithCoin && IsCoinUnlockable)
                {
                    RowUnlockButtons[i - 1].SetActive(true);
                    IsCoinUnlockable = false;
                }
                else
                {
                    RowUnlockButtons[i - 1].SetActive(false);
                }
            }
            else
            {
                RowsStarsText[i - 1].text = "Unlocked";
                // The first time a row reads as unlocked, the video-unlockable level becomes (i +
                // 1) * 3 + 1, e.g. row 2 gives 10, and the row is marked so this happens once per
                // row. The tap handler compares locked icon names with this number.
                if (!GameConstants.GetVideoUnlockedRow(i))
                {
                    GameConstants.IsVideoAdUnlockable = (i + 1) * 3 + 1;
                    GameConstants.SetVideoUnlockedRow(i, true);
                }
            }
        }
        MinStarsRequired = 0;
        // Same shortfall logic on precision stars, without coin buttons.
        for (int i = 1; i <= RowsStarsTextPrecision.Length; i++)
        {
            int diff = GameConstants.GetLevelRowStarsReq(i) - GameConstants.GameTotalStarsPrecision;
            if (diff > 0 && !GameConstants.IsLevelUnlockPurchased)
            {
                if (MinStarsRequired == 0)
                    MinStarsRequired = diff;
                RowsStarsTextPrecision[i - 1].text = string.Format(LanguageManager.Instance.GetTextValue("RequireStars"), GameConstants.GetLevelRowStarsReq(i), diff);
            }
            else
            {
                RowsStarsTextPrecision[i - 1].text = "Unlocked";
            }
        }
        UpdateFuelMeter();
        if (!GameConstants.IsRemoveAdsPurchased)
        {
            AppodealScript.Ref.showBannerBottom();
        }
        // Ticks the fuel countdown once a second while this screen is alive.
        InvokeRepeating("UpdateFuelTimer", 0, 1);
        LocalizedTexts[0].text = LanguageManager.Instance.GetTextValue("FillSlotsNow");
        LocalizedTexts[1].text = LanguageManager.Instance.GetTextValue("Wait5minutes");
        // Indices are fixed to the scene's text objects; 2 and 4 share the same text.
        LocalizedTexts[2].text = LocalizedTexts[4].text = LanguageManager.Instance.GetTextValue("Watch");
        LocalizedTexts[3].text = LanguageManager.Instance.GetTextValue("UnlockThisLevel");
        LocalizedTexts[5].text = LanguageManager.Instance.GetTextValue("NotEnoughStars");
        LocalizedTexts[6].text = LanguageManager.Instance.GetTextValue("NotEnoughCoins");
        // The row-unlock text is first filled with a cost of 1000; UnlockRowLevel refills it with
        // the chosen row's cost.
        LocalizedTexts[7].text = string.Format(LanguageManager.Instance.GetTextValue("UnlockLlevels"), 1000);
        LocalizedTexts[8].text = LanguageManager.Instance.GetTextValue("Yes");
        LocalizedTexts[9].text = LanguageManager.Instance.GetTextValue("FuelMeter");
        LocalizedTexts[10].text = LanguageManager.Instance.GetTextValue("LevelSelect");


        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Level Select Scene");

		// The promo panel needs the image fetched by CrossPromoManager and the promo not yet
		// marked installed; the banner is hidden while the panel covers the screen.
		if (!GameConstants.IsAppInstalled && CrossPromoManager.FetchedImage) 
		{
			CCTCrossPromotion.SetActive(true);
			AppodealScript.Ref.hideBanner();
			appImage.material.mainTexture = GameConstants.textureImage;
		}
}
    public void ClosePopUp()
    {
        PopUp.SetActive(false);
    }
    public void OpenCrossLink()
    {
        // Opens the link stored from the first cross-promo entry and marks it installed, so Start
        // stops showing the promo.
        Application.OpenURL(GameConstants.GameUrl);
        PopUp.SetActive(false);
        GameConstants.IsAppInstalled = true;
    }
    /// <summary>
    /// Called with a button name; names other than "Close" and "Install" do nothing. Both cases
    /// restore the bottom banner hidden when the panel opened.
    /// </summary>
    public void CrossPromotionDisplay(string name)
    {
        switch (name)
        {
            case "Close":
			{
                    CCTCrossPromotion.SetActive(false);
                    AppodealScript.Ref.showBannerBottom();
			}
                break;
            case "Install":
			{
				Application.OpenURL("market://details?id=com.example.promogame");
				CCTCrossPromotion.SetActive(false);
				// Marking the promo installed keeps Start from showing the panel again.
				GameConstants.IsAppInstalled = true;
				AppodealScript.Ref.showBannerBottom();
				}
                break;
        }

    }
    void UpdateFuelTimer()
    {
        // 20 is the full tank, matching the 20 FuelBar slots. The displayed time adds 300 seconds
        // (5 minutes) to the stored time, which counts down from 0 once a second; at -300 (0:00) one
        // slot fills and the count starts again.
        if (GameConstants.CurrentFuelLevel < 20)
        {
            if (--GameConstants.TimeTillNextFuelFill <= -300)
            {
                GameConstants.TimeTillNextFuelFill = 0;
                GameConstants.CurrentFuelLevel++;
                UpdateFuelMeter();
            }
            // Example: a stored value of -75 gives 225 seconds left, shown as "3:45 min".
            FuelTimer.text = string.Format("{0:0}:{1:00} min",
                 Mathf.Floor(((GameConstants.TimeTillNextFuelFill + 300) / 60)),
                 ((GameConstants.TimeTillNextFuelFill + 300) % 60));
        }
        else
        {
            FuelTimer.text = "00 : 00";
        }
    }

    void UpdateFuelMeter()
    {
        // Needs exactly 20 FuelBar entries; the first CurrentFuelLevel are shown, e.g. level 5
        // shows indices 0 to 4.
        for (int i = 0; i < 20; i++)
        {
            FuelBar[i].SetActive(i < GameConstants.CurrentFuelLevel ? true : false);
        }
    }
    void OnEnable()
    {
        // Paired with OnDisable so a disabled screen stops receiving taps.
        Gesture.onShortTapE += Gesture_onShortTapE;
    }
    void OnDisable()
    {
        Gesture.onShortTapE -= Gesture_onShortTapE;
    }
    void Gesture_onShortTapE(Vector2 pos)
    {
        // Raycast reaches 100 units from the HUD camera, so only colliders within that range
        // react.
        Ray ray = HUDCam.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100))
        {
            if (hit.collider.gameObject.CompareTag("LevelIcon"))
            {
                if (GameConstants.IsSoundEnabled)
                    this.AudSrc.PlayOneShot(this.Sounds[0]);
                // Icon names carry a 6-character prefix in normal mode and a 10-character prefix
                // in precision mode. The rest is the level number or "intro"/"garage", which
                // OpenThisLevel handles.
                if (SplashScreen.isNormalLevel == true)
                {
                    StartCoroutine("OpenThisLevel", hit.collider.gameObject.name.Substring(6));
                }
                else
                {
                    StartCoroutine("OpenThisLevel", hit.collider.gameObject.name.Substring(10));
                }
            }
            else if (hit.collider.gameObject.CompareTag("LevelLocked") && !GameConstants.IsFreshGame)
            {
                if (hit.collider.gameObject.name.Substring(6) != GameConstants.IsVideoAdUnlockable.ToString())
                {
                    NotEnoughStarsPopup.SetActive(true);
                    LockedLevelClicked = hit.collider.gameObject;
                }
                else
                {
                    VideoUnlockLevel = hit.collider.gameObject.name.Substring(6);
                    WatchVideoPopup.SetActive(true);
                }
            }
        }
    }
    void Update()
    {
        // Each Escape closes one open popup, checked in this fixed order. With none open it
        // returns to the title screen.
        if (Input.GetKeyDown(KeyCode.Escape) && !IsBackPressed)
        {
            if (NoFuelPopup.activeSelf)
            {
                NoFuelPopup.SetActive(false);
            }
            else if (NotEnoughStarsPopup.activeSelf)
            {
                NotEnoughStarsPopup.SetActive(false);
            }
            else if (BuyLevelsWithCoinsPopup.activeSelf)
            {
                BuyLevelsWithCoinsPopup.SetActive(false);
            }
            else if (NotEnoughCoinsPopup.activeSelf)
            {
                NotEnoughCoinsPopup.SetActive(false);
            }
            else if (WatchVideoPopup.activeSelf)
            {
                WatchVideoPopup.SetActive(false);
            }
            
            else {
                    IsBackPressed = true;
                    StartCoroutine("LoadThisScene", "2_TitleScreen");
            }
        }
        // Checked every frame, so a purchase made while on this screen hides the first two locks
        // at once.
        if (GameConstants.IsLevelUnlockPurchased)
        {
            LevelLocks[0].gameObject.SetActive(false);
            LevelLocks[1].gameObject.SetActive(false);
        }

    }
    IEnumerator FadingScreen()
    {
        Fade.gameObject.SetActive(true);
        // Fades the black overlay from opaque to clear in 100 steps of 0.01 with at least 0.01 s
        // between them.
        for (float i = 1; i > 0; i -= 0.01f)
        {
            Fade.color = new Color(0, 0, 0, i);
            yield return new WaitForSeconds(0.01f);
        }

        if (SplashScreen.isNormalLevel == true && GameConstants.IsFirstGameStarted == true)
        {
            HOTween.To(LevelLocks[2].transform, 1, new TweenParms().Prop("localScale", new Vector3(2, 2, 2)).Ease(EaseType.Linear));
            // 255 is a multiple of 3, so the byte alpha reaches exactly 0 after 85 steps and the
            // loop ends without wrapping. The flag is cleared on the first step.
            for (byte i = 255; i > 0; i -= 3)
            {
                LevelLocks[2].color = new Color32(255, 255, 255, i);
                yield return new WaitForSeconds(0.01f);
                GameConstants.IsFirstGameStarted = false;
            }
        }

        if (SplashScreen.isNormalLevel == true)
        {
            // Once level 1 has a score during the fresh game, locks 0 and 1 grow and fade.
            // Clearing IsFreshGame then enables coin unlocks and locked-icon taps on later visits.
            if (GameConstants.GetLevelScore(1) > 0 && GameConstants.IsFreshGame == true)
            {
                HOTween.To(LevelLocks[0].transform, 1, new TweenParms().Prop("localScale", new Vector3(2, 2, 2)).Ease(EaseType.Linear));
                HOTween.To(LevelLocks[1].transform, 1, new TweenParms().Prop("localScale", new Vector3(2, 2, 2)).Ease(EaseType.Linear));
                for (byte i = 255; i > 0; i -= 3)
                {
                    LevelLocks[0].color = new Color32(255, 255, 255, i);
                    LevelLocks[1].color = new Color32(255, 255, 255, i);
                    yield return new WaitForSeconds(0.01f);
                    GameConstants.IsFreshGame = false;
                }
            }
        }
        else if (GameConstants.GetLevelScorePrecision(1) > 0 && GameConstants.IsFreshGame == true)
        {
            HOTween.To(LevelLocks[0].transform, 1, new TweenParms().Prop("localScale", new Vector3(2, 2, 2)).Ease(EaseType.Linear));
            HOTween.To(LevelLocks[1].transform, 1, new TweenParms().Prop("localScale", new Vector3(2, 2, 2)).Ease(EaseType.Linear));
            for (byte i = 255; i > 0; i -= 3)
            {
                LevelLocks[0].color = new Color32(255, 255, 255, i);
                LevelLocks[1].color = new Color32(255, 255, 255, i);
                yield return new WaitForSeconds(0.01f);
                GameConstants.IsFreshGame = false;
            }
        }
    }

    /// <summary>
    /// Receives an action string from a button; every action plays the click sound first.
    /// </summary>
    void ButtonActions(string actn)
    {
        if (GameConstants.IsSoundEnabled)
            this.AudSrc.PlayOneShot(this.Sounds[0]);
        switch (actn)
        {
            case "GoToStore":
                Store.OpenThisTab = "Coins";
                NotEnoughCoinsPopup.SetActive(false);
				LoadingBG.SetActive (true);
                // Records this scene so the store can come back to it.
                Store.PreviousScreen = SceneManager.GetActiveScene().name;
                StartCoroutine("LoadThisScene", "Garage");
                break;
            case "ShowVideoAd":
                // Each rewarded video stores this object and the name of the After* method that
                // grants its reward in AppodealScript's static fields before the ad is shown.
                AppodealScript.CallbackGO = gameObject;
                AppodealScript.CallbackFunction = "AfterShowVideoAd";
                AppodealScript.Ref.showRewardedVideo();
                break;
            case "WatchVideoToUnlockLevel":
                AppodealScript.CallbackGO = gameObject;
                AppodealScript.CallbackFunction = "AfterWatchVideoUnlockLevel";
                AppodealScript.Ref.showRewardedVideo();
                break;
            case "CloseWatchVideoPopup":
                WatchVideoPopup.SetActive(false);
                break;
            case "CloseNotEnoughStars":
                NotEnoughStarsPopup.SetActive(false);
                break;
            case "CloseBuyWithCoinsPopup":
                BuyLevelsWithCoinsPopup.SetActive(false);
                break;
            case "ClosePrecisionPopUp":
                UnlockPrecisionPopUp.SetActive(false);
                break;
            case "WatchVideoForLevelUnlock":
                AppodealScript.CallbackGO = gameObject;
                AppodealScript.CallbackFunction = "AfterVideoForLevelUnlock";
                AppodealScript.Ref.showRewardedVideo();
                break;
            case "CloseFuelPopup":
                NoFuelPopup.SetActive(false);
                break;
            case "UnlockPrecision":
                UnlockPrecisionPopUp.SetActive(true);
                break;
        }
    }
    void AfterShowVideoAd()
    {
        // Adds 2 fuel capped at 20, e.g. 19 becomes 21 and is cut back to 20.
        GameConstants.CurrentFuelLevel += 2;
        if (GameConstants.CurrentFuelLevel > 20)
        {
            GameConstants.CurrentFuelLevel = 20;
        }
        UpdateFuelMeter();
        AndroidMessage.Create("Congrats!!!", "You got 2 fuel pack");
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Watched Video ad at Level Select", string.Empty, string.Empty, 0);
    }
    void AfterWatchVideoUnlockLevel()
    {
        // Marks the current video-unlockable level as unlocked and moves the candidate to the next
        // level number before opening the tapped level.
        GameConstants.SetVideoUnlockedLevel(GameConstants.IsVideoAdUnlockable, true);
        GameConstants.IsVideoAdUnlockable++;
        StartCoroutine("OpenThisLevel", VideoUnlockLevel);
        AndroidMessage.Create("Congrats!!!", "You unlocked this level");
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Watched Video ad at Level Select", string.Empty, string.Empty, 0);
    }
    void AfterVideoForLevelUnlock()
    {
        NotEnoughStarsPopup.SetActive(false);
        // Flag read by the next scene; Start resets it on return.
        IsPlayingLockedLevel = true;
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Watched Video ad to play locked level", string.Empty, string.Empty, 0);
        // Depends on LockedLevelClicked having been set by the tap handler before the popup was
        // shown. The name's prefix is the mode's, as in the tap handler.
        StartCoroutine("OpenThisLevel", LockedLevelClicked.name.Substring(SplashScreen.isNormalLevel ? 6 : 10));
    }
    void ShowFuelPopup()
    {
        NoFuelPopup.SetActive(true);
    }
    void HideFuelPopup()
    {
        NoFuelPopup.SetActive(false);
    }
    void YesUnlockLevel()
    {
        // Pays the row's cost, then reloads this scene so Start rebuilds the labels with the
        // changed star requirement. Without enough coins, the coins popup opens instead.
        BuyLevelsWithCoinsPopup.SetActive(false);
        if (GameConstants.GameTotalCoins >= UnlockRowCoins)
        {
            GameConstants.GameTotalCoins -= UnlockRowCoins;
            GameConstants.ChangeLevelRowStarReq(UnlockRowNumber);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            NotEnoughCoinsPopup.SetActive(true);
        }
    }
    /// <summary>
    /// Shows a staged loading bar before loading SceneName. It swaps the bottom banner for the
    /// rectangle banner, then waits 0.1 s, 1 to 3 s and 1 to 2 s.
    /// </summary>
    IEnumerator LoadThisScene(string SceneName)
    {
        AppodealScript.Ref.hideBanner();
        AppodealScript.Ref.showBannerRect();
        LoadingBG.SetActive(true);
        LoadingBar.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
        // Integer Random.Range excludes its upper bound, so the first stage shows 30 to 54 %. At 4
        // units of bar width per percent that is 120 to 216 units; the second stage shows 65 to 89
        // %.
        int tmp = Random.Range(30, 55) * 4;
        PercentageLoadedTxt.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + tmp / 4 + " %";
        LoadingBar.dimensions = new Vector2(tmp, 15);
        yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
        tmp = Random.Range(65, 90) * 4;
        PercentageLoadedTxt.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + tmp / 4 + " %";
        LoadingBar.dimensions = new Vector2(tmp, 15);

        yield return new WaitForSeconds(Random.Range(1.0f, 2.0f));
        SceneManager.LoadScene(SceneName);
    }
    void CalcualteProgress()
    {
        // Turns progress from 0 to 1 into a percent on the same scale as LoadThisScene, e.g. 0.9
        // gives 90 % and a 360-unit bar.
        int tmp = Mathf.FloorToInt(async.progress * 100);
        PercentageLoadedTxt.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + tmp + " %";
        LoadingBar.dimensions = new Vector2(tmp * 4, 15);
    }
    IEnumerator OpenThisLevel(string lvlNumber)
    {
        if (GameConstants.IsSoundEnabled)
            this.AudSrc.PlayOneShot(this.Sounds[0]);
        // "intro" and "garage" come from icon names; both fade to black in 10 steps before
        // loading.
        if (lvlNumber == "intro")
        {
            LoadingBG.SetActive(true);
            for (float i = 0; i < 1; i += 0.1f)
            {
                Fade.color = new Color(0, 0, 0, i);
                yield return new WaitForSeconds(0.01f);
            }
            StartCoroutine("LoadThisScene", "2_TitleScreen");
        }
        else if (lvlNumber == "garage")
        {
            LoadingBG.SetActive(true);
            for (float i = 0; i < 1; i += 0.1f)
            {
                Fade.color = new Color(0, 0, 0, i);
                yield return new WaitForSeconds(0.01f);
            }
            StartCoroutine("LoadThisScene", "Garage");
        }
        else
        {
            // With no fuel the popup opens and nothing loads.
            if (GameConstants.CurrentFuelLevel < 1)
            {
                NoFuelPopup.SetActive(true);
            }
            else
            {
                // Any other name suffix must be numeric, or int.Parse throws a FormatException.
                LevelNumber = int.Parse(lvlNumber);
                LoadingBG.SetActive(true);
                // Normal and precision modes use separate tables. Each search runs only while
                // LevelMode is still empty, and Start empties it on entry.
                if (SplashScreen.isNormalLevel == true)
                {
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < CarsLevel.Length; i++)
                        {
                            if (CarsLevel[i] == LevelNumber)
                            {
                                LevelMode = "Cars";
                                break;
                            }
                        }
                    }
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < AmbulanceLevel.Length; i++)
                        {
                            if (AmbulanceLevel[i] == LevelNumber)
                            {
                                LevelMode = "Ambulances";
                                break;
                            }
                        }
                    }
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < BusLevel.Length; i++)
                        {
                            if (BusLevel[i] == LevelNumber)
                            {
                                LevelMode = "Buses";
                                break;
                            }
                        }
                    }
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < TrucksLevel.Length; i++)
                        {
                            if (TrucksLevel[i] == LevelNumber)
                            {
                                LevelMode = "Trucks";
                                break;
                            }
                        }
                    }
                    for (int i = 0; i < TrailersLevel.Length; i++)
                    {
                        if (TrailersLevel[i] == LevelNumber)
                        {
                            LevelMode = "Trailers";
                            break;
                        }
                    }

                }
                else
                {
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < CarsPrecision.Length; i++)
                        {
                            if (CarsPrecision[i] == LevelNumber)
                            {
                                LevelMode = "Cars";
                                break;
                            }
                        }
                    }
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < BusPrecision.Length; i++)
                        {
                            if (BusPrecision[i] == LevelNumber)
                            {
                                LevelMode = "Buses";
                                break;
                            }
                        }
                    }
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < TrucksPrecision.Length; i++)
                        {
                            if (TrucksPrecision[i] == LevelNumber)
                            {
                                LevelMode = "Trucks";
                                break;
                            }
                        }
                    }
                    if (LevelMode == string.Empty)
                    {
                        for (int i = 0; i < TrailersPrecision.Length; i++)
                        {
                            if (TrailersPrecision[i] == LevelNumber)
                            {
                                LevelMode = "Trailers";
                                break;
                            }
                        }
                    }
                }
                for (float i = 0; i < 1; i += 0.1f)
                {
                    Fade.color = new Color(0, 0, 0, i);
                    yield return new WaitForSeconds(0.01f);
                }
                StartCoroutine("LoadThisScene", "Level");
            }
        }
    }
    /// <summary>
    /// The argument's first two characters are the row number, one separator character is skipped
    /// and the rest is the coin cost, e.g. "03 500" gives row 3 for 500 coins.
    /// </summary>
    void UnlockRowLevel(string rowCoins)
    {
        UnlockRowNumber = int.Parse(rowCoins.Substring(0, 2));
        UnlockRowCoins = int.Parse(rowCoins.Substring(3));
        UnlockusingCoinsText.text = string.Format(LanguageManager.Instance.GetTextValue("UnlockLlevels"), UnlockRowCoins);
        BuyLevelsWithCoinsPopup.SetActive(true);
    }
}
