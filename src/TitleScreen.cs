/*
 * Runs the title scene. Awake fills the level tables and applies the saved language, and Start
 * fades the screen in, shows totals, fuel bars, the sound state and the Top Gear lock, loops the
 * title-slice animation and may show a cross-promotion popup. Presses arrive as action strings in
 * ButtonActions, which slides the settings, credits, controls and language panels with HOTween or
 * starts LoadThisScene. Actions that need Google Play connect first and carry on in a connection
 * handler that unsubscribes itself. LoadThisScene shows a staged progress bar, fades out screen
 * and music, then loads the next scene asynchronously.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class TitleScreen : MonoBehaviour
{
    public MeshRenderer appImage;
    public GameObject PopUp;

    public GameObject SettingsPopup;
    public GameObject CreditsPopup;
    public GameObject ControlsPopup;
    public GameObject LanguagePopup;
    public GameObject MoreGamesPopup;
    public GameObject LoadingBG;
    /// <summary>
    /// Indexed 0 to 19 by UpdateFuelMeter, so it needs at least 20 entries.
    /// </summary>
    public GameObject[] FuelBar;

    /// <summary>
    /// Four slices, moved by index 0 to 3 in MoveSlices and MoveSlices1.
    /// </summary>
    public GameObject[] TitleSlices;

    public tk2dSprite Fade;
    public tk2dSprite SoundBtn;
    public tk2dSlicedSprite LoadingBar;
    public Transform LeftControls;
    public Transform RightControls;
    public Transform TopGearIcon;
    private byte TxtAplha = 255;
    private bool FadingIn;
    /// <summary>
    /// Set while the quit dialog is open so that further Escape presses open no second dialog;
    /// OnDialogClose clears it.
    /// </summary>
    private bool IsBackPressed;
    /// <summary>
    /// Phase flag for MoveSlices: false means the next call gathers the slices, true means it
    /// scatters them.
    /// </summary>
    private bool ShouldGoIn;
    /// <summary>
    /// Phase flags for MoveSlices1: the first covers slices 0 and 2, the second covers slices 1 and
    /// 3. They start in opposite phases, so each call raises one pair of slices and lowers the
    /// other.
    /// </summary>
    private bool Slice1Done;
    private bool Slice2Done;
    public tk2dTextMesh Txt_Coins;
    public tk2dTextMesh Txt_Stars;
    public tk2dTextMesh Txt_PercentageLoaded;
    public tk2dTextMesh Txt_TopGearLockText;
    public tk2dTextMesh Credits;

    AudioSource AudSrc;

    /// <summary>
    /// Indices used here: 0 is the looping music, 1 the Top Gear press, 2 the Next press and 3 the
    /// general click.
    /// </summary>
    public AudioClip[] Sounds;

    /// <summary>
    /// Null until LoadThisScene reaches LoadSceneAsync; CalcualteProgress reads it, so it must only
    /// run after that point.
    /// </summary>
    AsyncOperation async;

    void Awake()
    {
        // Static level tables on LevelSelectScreen, rebuilt each time this scene wakes. CarsLevel
        // holds 21 entries and the other four hold 20 each. TrucksLevel lists 8 before 6, so
        // readers should not assume the lists are sorted.
        LevelSelectScreen.AmbulanceLevel = new int[] { 18, 21, 25, 27, 32, 38, 42, 48, 51, 56, 60, 64, 69, 73, 78, 83, 87, 92, 97, 100 };
        LevelSelectScreen.BusLevel = new int[] { 4, 7, 12, 15, 20, 24, 30, 36, 41, 45, 53, 58, 63, 68, 74, 79, 84, 89, 93, 98 };
        LevelSelectScreen.CarsLevel = new int[] { 0, 1, 2, 5, 11, 16, 22, 29, 33, 34, 40, 46, 54, 59, 65, 71, 77, 82, 88, 94, 99 };
        LevelSelectScreen.TrailersLevel = new int[] { 9, 13, 17, 23, 26, 31, 37, 43, 47, 49, 52, 57, 62, 67, 72, 76, 81, 86, 91, 96 };
        LevelSelectScreen.TrucksLevel = new int[] { 3, 8, 6, 10, 14, 19, 28, 35, 39, 44, 50, 55, 61, 66, 70, 75, 80, 85, 90, 95 };

        // Precision tables have uneven sizes: 8 for Bus and Cars, 5 for Trailers and 10 for
        // Trucks.
        LevelSelectScreen.BusPrecision = new int[] { 4, 7, 12, 15, 20, 24, 27, 30 };
        LevelSelectScreen.CarsPrecision = new int[] { 1, 2, 5, 11, 16, 21, 25, 26 };
        LevelSelectScreen.TrailersPrecision = new int[] { 9, 13, 17, 23, 29 };
        LevelSelectScreen.TrucksPrecision = new int[] { 3, 8, 6, 10, 11, 14, 18, 19, 22, 28 };

        var languageManager = LanguageManager.Instance;
        // The handler is subscribed before ChangeLanguage runs, so if the change raises
        // OnChangeLanguage, the Credits text is already filled for the saved language.
        languageManager.OnChangeLanguage += OnChangeLanguage;
        languageManager.ChangeLanguage(GameConstants.CurrentLanguage);
    }

    // Use this for initialization
    void Start()
    {
        AppodealScript.Ref.hideBannerRect();

        AudSrc = GetComponent<AudioSource>();
        // Started by name so that StopCoroutine("FadingScreen") can cancel it before a fade-out
        // begins. Passing true runs the fade-in branch.
        StartCoroutine("FadingScreen", true);
        SoundBtn.SetSprite(GameConstants.IsSoundEnabled ? "Btn_Sound1" : "Btn_Sound2");

        // Muting the source as well covers clips played later with PlayOneShot, not only the
        // looping music.
        GetComponent<AudioSource>().mute = !GameConstants.IsSoundEnabled;

        // The "000" format pads to at least three digits: 7 stars shows "007/500" and 1234 coins
        // shows "1234".
        Txt_Stars.text = GameConstants.GameTotalStars.ToString("000") + "/500";
        Txt_Coins.text = GameConstants.GameTotalCoins.ToString("000");

        // After 2 seconds, MoveSlices runs every 3 seconds for the life of this object, so the
        // title alternately gathers and scatters.
        InvokeRepeating("MoveSlices", 2, 3);

        if (GameConstants.IsSoundEnabled)
        {
            AudSrc.clip = Sounds[0];
            AudSrc.loop = true;
            AudSrc.Play();
        }
        // A score of zero or less on level 10 keeps the Top Gear entry shown as locked. Otherwise
        // the icon pulses between its scale and 1.1 forever, since -1 loops with Yoyo.
        if (GameConstants.GetLevelScore(10) <= 0)
        {
            TopGearIcon.gameObject.GetComponent<tk2dSprite>().SetSprite("Topgear_IconLock");
            Txt_TopGearLockText.text = "Unlock after 10th level";
        }
        else
        {
            HOTween.To(TopGearIcon, 1, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1.1f)).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutCirc));
        }

        AndroidGoogleAnalytics.Instance.SendView("Title Scene");
        AppodealScript.Ref.hideBanner();

        // The popup needs all three conditions: more than two plays, the promoted app not marked
        // installed, and an image already fetched.
        if (GameConstants.GameplayCount > 2 && !GameConstants.IsAppInstalled && CrossPromoManager.FetchedImage)
        {
            appImage.material.mainTexture = GameConstants.textureImage;
            PopUp.SetActive(true);
            AppodealScript.Ref.hideBanner();
            AppodealScript.Ref.hideBannerRect();
        }

        UpdateFuelMeter();
    }

    public void ClosePopUp()
    {
        PopUp.SetActive(false);
    }

    public void OpenCrossLink()
    {
        Application.OpenURL(GameConstants.GameUrl);
        PopUp.SetActive(false);
        // Setting this flag makes the condition in Start false, so the popup stays off while the
        // flag holds.
        GameConstants.IsAppInstalled = true;
    }

    void MoveSlices()
    {
        // Gathered positions are near x 0 and scattered positions push slices 0 and 3 out to x
        // ±3.3 and slices 1 and 2 to y ±2. The 0.3 second tweens finish well inside the 3 second
        // repeat.
        if (!ShouldGoIn)
        {
            HOTween.To(TitleSlices[0].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-1.284f, 0, -1.18f)).Ease(EaseType.EaseOutSine));
            HOTween.To(TitleSlices[1].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-0.564f, 0, -1.18f)).Ease(EaseType.EaseOutSine));
            HOTween.To(TitleSlices[2].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0.437f, 0f, -1.18457f)).Ease(EaseType.EaseOutSine));
            HOTween.To(TitleSlices[3].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(1.26f, 0f, -1.18f)).Ease(EaseType.EaseOutSine));
            ShouldGoIn = true;
        }
        else
        {
            HOTween.To(TitleSlices[0].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-3.284f, 0, -1.18f)).Ease(EaseType.EaseInSine));
            HOTween.To(TitleSlices[1].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-0.09f, 2f, -1.18f)).Ease(EaseType.EaseInSine));
            HOTween.To(TitleSlices[2].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-0.03f, -2f, -1.18457f)).Ease(EaseType.EaseInSine));
            HOTween.To(TitleSlices[3].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(3.26f, 0f, -1.18f)).Ease(EaseType.EaseInSine));
            ShouldGoIn = false;
        }
    }

    void MoveSlices1()
    {
        // Each call swaps which pair of slices sits at y 2. First call: slices 2 and 3 go up.
        // Second call: slices 0 and 1 go up.
        if (!Slice1Done)
        {
            HOTween.To(TitleSlices[0].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-1.27f, 0, -1.18457f)));
            HOTween.To(TitleSlices[2].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0.87f, 2f, -1.18457f)));
            Slice1Done = true;
        }
        else
        {
            HOTween.To(TitleSlices[0].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-0.84f, 2f, -1.18457f)));
            HOTween.To(TitleSlices[2].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0.44f, 0f, -1.18457f)));
            Slice1Done = false;
        }
        if (Slice2Done)
        {
            HOTween.To(TitleSlices[1].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-0.12f, 2f, -1.18457f)));
            HOTween.To(TitleSlices[3].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(1.27f, 0f, -1.18457f)));
            Slice2Done = false;
        }
        else
        {
            HOTween.To(TitleSlices[1].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-0.545f, 0f, -1.18457f)));
            HOTween.To(TitleSlices[3].transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(1.7f, 2f, -1.18457f)));
            Slice2Done = true;
        }
    }

    void Update()
    {
        // Escape closes one thing per press, checked in this order: controls, credits, settings,
        // and only when none is open the quit prompt.
        if (Input.GetKeyDown(KeyCode.Escape) && !IsBackPressed)
        {
            // HandleEscape
            if (ControlsPopup.transform.localPosition.x >= 0)
            {
                ButtonActions("OpenCloseControls");
            }
            else
            if (CreditsPopup.transform.localPosition.x >= 0)
            {
                ButtonActions("OpenCloseCredits");
            }
            else
            if (SettingsPopup.transform.localPosition.x > 0)
            {
                ButtonActions("OpenCloseSettings");
            }
            else
            {
                IsBackPressed = true;
                AndroidDialog dialog = AndroidDialog.Create("Alert!!", "Do you want to take a break ?");
                dialog.ActionComplete += OnDialogClose;
            }
        }
    }

    /// <summary>
    /// Any answer clears IsBackPressed so Escape can prompt again. Only YES quits.
    /// </summary>
    private void OnDialogClose(AndroidDialogResult obj)
    {
        IsBackPressed = false;

        switch (obj)
        {
            case AndroidDialogResult.YES:
                Application.Quit();

                break;

            default:
                break;
        }
    }

    void UpdateFuelMeter()
    {
        for (int i = 0; i < 20; i++)
        {
            // Bar i is lit when i is below the fuel level: a level of 7 lights bars 0 to 6, and a
            // level of 20 or more lights all 20.
            FuelBar[i].SetActive(i < GameConstants.CurrentFuelLevel ? true : false);
        }
    }

    /// <summary>
    /// True fades the black overlay from alpha 1 down by 0.01 per step, about 100 steps. False
    /// raises it from 0 by 0.1 per step, about 10 steps. Each step waits at least 0.01 seconds, so
    /// frame rate sets the real length.
    /// </summary>
    IEnumerator FadingScreen(bool ShouldFade)
    {
        Fade.gameObject.SetActive(true);
        if (ShouldFade)
        {
            float i = 1f;
            while (i > 0.0f)
            {
                Fade.color = new Color(0f, 0f, 0f, i);
                yield return new WaitForSeconds(0.01f);
                i -= 0.01f;
            }
        }
        else
        {
            float i = 0.0f;
            while (i < 1.0f)
            {
                Fade.color = new Color(0f, 0f, 0f, i);
                yield return new WaitForSeconds(0.01f);
                i += 0.1f;
            }
        }
    }

    void ButtonActions(string actn)
    {
        // Next and TopGearMode are excluded because they play their own clips, 2 and 1.
        if (GameConstants.IsSoundEnabled && actn != "Next" && actn != "TopGearMode")
            AudSrc.PlayOneShot(Sounds[3], 1);
        // Before any action, a credits, controls or language panel lying right of x 0 slides to
        // -0.25, unless this action toggles that same panel.
        if (CreditsPopup.transform.localPosition.x > 0 && actn != "OpenCloseCredits")
        {
            HOTween.To(CreditsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-0.25f)).Ease(EaseType.EaseOutCirc));
        }
        if (ControlsPopup.transform.localPosition.x > 0 && actn != "OpenCloseControls")
        {
            HOTween.To(ControlsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-0.25f)).Ease(EaseType.EaseOutCirc));
        }
        if (LanguagePopup.transform.localPosition.x > 0 && actn != "OpenCloseLanguage")
        {
            HOTween.To(LanguagePopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-0.25f)).Ease(EaseType.EaseOutCirc));
        }

        switch (actn)
        {
            case "Next":
                LevelSelectScreen.IsFromTitleScreen = true;
                if (GameConstants.IsSoundEnabled)
                    AudSrc.PlayOneShot(Sounds[2], 1);
                // When not connected, loading is left to ActionConnectionResultReceived2, which
                // loads whether or not the connection succeeds.
                if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
                {
                    // This handler removes itself when called, and a press made before the
                    // result arrives replaces the pending subscription, so only one ever waits.
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived2;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived2;
                    GooglePlayConnection.Instance.Connect();
                }
                else
                    if (!GameConstants.IsFirstTry)
                    StartCoroutine("LoadThisScene", "3_LevelSelectScreen");
                else
                {
                    LevelSelectScreen.LevelMode = "Cars";
                    LevelSelectScreen.LevelNumber = 1;
                    GameConstants.IsFirstTry = false;
                    StartCoroutine("LoadThisScene", "Level");
                }
                break;

            case "OpenCloseSettings":
                // A press during the slide is ignored, so a double tap cannot reverse the panel
                // halfway. The return still comes after the click sound and the panel closing
                // above.
                if (HOTween.IsTweening(SettingsPopup.transform))
                    return;
                else
                    HOTween.To(SettingsPopup.transform, 0.3f, new TweenParms().Prop("localPosition", new PlugVector3X(SettingsPopup.transform.localPosition.x < 0 ? 0.25f : -0.25f)).Ease(EaseType.EaseInOutCirc));
                // The panel's x decides the branch. At 0.25 (open before this press), MoreGames
                // returns to -0.15 and the three sub-panels are pushed to -1.6. At -0.25,
                // MoreGames slides away to -1.
                if (SettingsPopup.transform.localPosition.x > 0)
                {
                    HOTween.To(MoreGamesPopup.transform, 0.3f, new TweenParms().Prop("localPosition", new PlugVector3X(-0.15f)).Ease(EaseType.EaseInOutCirc));
                    HOTween.To(ControlsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                    HOTween.To(LanguagePopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                    HOTween.To(CreditsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                }
                else
                {
                    HOTween.To(MoreGamesPopup.transform, 0.3f, new TweenParms().Prop("localPosition", new PlugVector3X(-1f)).Ease(EaseType.EaseInOutCirc));
                }
                break;

            case "SoundToggle":
                // The event carries the state before the toggle, so "True" means sound was just
                // turned off.
                AndroidGoogleAnalytics.Instance.SendEvent("Sound Toggled", GameConstants.IsSoundEnabled.ToString(), string.Empty, 0);
                GameConstants.IsSoundEnabled = !GameConstants.IsSoundEnabled;
                SoundBtn.SetSprite(GameConstants.IsSoundEnabled ? "Btn_Sound1" : "Btn_Sound2");
                // Turning sound on restarts the music from the beginning rather than resuming it.
                if (!GameConstants.IsSoundEnabled)
                    AudSrc.Stop();
                else
                {
                    AudSrc.clip = Sounds[0];
                    AudSrc.loop = true;
                    AudSrc.Play();
                }
                break;

            case "OpenGarage":
                AndroidGoogleAnalytics.Instance.SendEvent("Opned Garage", string.Empty, string.Empty, 0);
                // The current scene name is stored before Garage loads.
                Store.PreviousScreen = SceneManager.GetActiveScene().name;
                StartCoroutine("LoadThisScene", "Garage");
                break;

            case "OpenAchievements":
                AndroidGoogleAnalytics.Instance.SendEvent("Opend Achievements", string.Empty, string.Empty, 0);
                if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
                {
                    GooglePlayManager.Instance.ShowAchievementsUI();
                }
                else
                {
                    // The handler removes itself when called, and removing before adding keeps
                    // repeated presses to one subscription.
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                    GooglePlayConnection.Instance.Connect();
                }
                break;

            case "MoreGames":
                Application.OpenURL("market://search?q=pub:Example+Games+Studio");
                break;

            case "OpenCloseCredits":
                if (HOTween.IsTweening(CreditsPopup.transform))
                    return;
                AndroidGoogleAnalytics.Instance.SendEvent("Opend Credits", string.Empty, string.Empty, 0);
                // The panel toggles between x 0 (shown) and -1.6 (hidden), judged by whether x is
                // below 0. The other two sub-panels are always pushed to -1.6, so at most one
                // shows.
                HOTween.To(CreditsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(CreditsPopup.transform.localPosition.x < 0 ? 0f : -1.6f)).Ease(EaseType.EaseOutCirc));
                HOTween.To(ControlsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                HOTween.To(LanguagePopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                break;

            case "OpenCloseControls":
                if (HOTween.IsTweening(ControlsPopup.transform))
                    return;
                // Same toggle rule as credits: at -1.6 it opens to 0, at 0 it closes to -1.6, and
                // credits and language are hidden.
                HOTween.To(ControlsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(ControlsPopup.transform.localPosition.x < 0 ? 0f : -1.6f)).Ease(EaseType.EaseOutCirc));
                HOTween.To(LanguagePopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                HOTween.To(CreditsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                break;

            case "OpenCloseLanguage":
                if (HOTween.IsTweening(LanguagePopup.transform))
                    return;
                // Same toggle rule for the language panel, hiding credits and controls.
                HOTween.To(LanguagePopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(LanguagePopup.transform.localPosition.x < 0 ? 0f : -1.6f)).Ease(EaseType.EaseOutCirc));
                HOTween.To(CreditsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                HOTween.To(ControlsPopup.transform, 1, new TweenParms().Prop("localPosition", new PlugVector3X(-1.6f)).Ease(EaseType.EaseOutCirc));
                break;

            case "SteerLeft":
                GameConstants.IsSteeringsOnLeft = true;
                // Only z differs between the two steering cases: the two control groups swap
                // depths -0.1 and 0.05 while x and y stay put.
                LeftControls.transform.localPosition = new Vector3(-0.6f, 0.15f, -0.1f);
                RightControls.transform.localPosition = new Vector3(-0.6f, -0.3f, 0.05f);
                break;

            case "SteerRight":
                GameConstants.IsSteeringsOnLeft = false;
                LeftControls.transform.localPosition = new Vector3(-0.6f, 0.15f, 0.05f);
                RightControls.transform.localPosition = new Vector3(-0.6f, -0.3f, -0.1f);
                break;

            case "GoToStore":
                // The coins tab is requested for the Garage scene. The fade is stopped and
                // restarted as a fade-out here, and LoadThisScene does the same again.
                Store.OpenThisTab = "Coins";
                LoadingBG.SetActive(true);
                StopCoroutine("FadingScreen");
                StartCoroutine("FadingScreen", false);
                Store.PreviousScreen = SceneManager.GetActiveScene().name;
                StartCoroutine("LoadThisScene", "Garage");
                break;

            case "PlayTut":
                GameConstants.IsTutorialOn = true;
                // The tutorial runs as Cars level 0, with the HUD tutorial counter starting at 1.
                HUD.TutorialObjectCounter = 1;
                LevelSelectScreen.LevelMode = "Cars";
                LevelSelectScreen.LevelNumber = 0;
                StartCoroutine("LoadThisScene", "Level");
                break;

            case "CrossPromo":
                Application.OpenURL("http://studio.example/PrivacyPolicy.htm");
                break;

            case "TopGearMode":
                AndroidGoogleAnalytics.Instance.SendEvent("Opend Top Gear Mode", string.Empty, string.Empty, 0);
                if (GameConstants.IsSoundEnabled)
                    AudSrc.PlayOneShot(Sounds[1], 1);
                // Mode and level are set before any connection attempt, so
                // ActionConnectionResultReceived3 only has to load the Level scene.
                LevelSelectScreen.LevelMode = "TopGear";
                LevelSelectScreen.LevelNumber = 0;
                if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
                {
                    GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived3;
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived3;
                    GooglePlayConnection.Instance.Connect();
                }
                else
                    StartCoroutine("LoadThisScene", "Level");
                break;

            case "EnglishLanguage":
                // Storing the code in CurrentLanguage lets Awake apply it on the next visit. The
                // ChangeLanguage call below refreshes the Credits text through OnChangeLanguage.
                GameConstants.CurrentLanguage = "en-US";
                // Change the language
                LanguageManager.Instance.ChangeLanguage("en-US");
                AndroidGoogleAnalytics.Instance.SendEvent("Toggled", "Language", "English", 0);
                break;

            case "FrenchLanguage":
                GameConstants.CurrentLanguage = "fr-FR";
                // Change the language
                LanguageManager.Instance.ChangeLanguage("fr-FR");
                AndroidGoogleAnalytics.Instance.SendEvent("Toggled", "Language", "French", 0);
                break;

            case "PortugeseLanguage":
                GameConstants.CurrentLanguage = "pt-BR";
                // Change the language
                LanguageManager.Instance.ChangeLanguage("pt-BR");
                AndroidGoogleAnalytics.Instance.SendEvent("Toggled", "Language", "Portugese", 0);
                break;

            case "RussianLanguage":
                GameConstants.CurrentLanguage = "ru-RU";
                // Change the language
                LanguageManager.Instance.ChangeLanguage("ru-RU");
                AndroidGoogleAnalytics.Instance.SendEvent("Toggled", "Language", "Russian", 0);
                break;

            case "SpanishLanguage":
                GameConstants.CurrentLanguage = "es-ES";
                // Change the language
                LanguageManager.Instance.ChangeLanguage("es-ES");
                AndroidGoogleAnalytics.Instance.SendEvent("Toggled", "Language", "Spanish", 0);
                break;

            case "PE3D":
                // Store-link cases open a market page and log a click event. They change no state
                // of this screen.
                Application.OpenURL("market://details?id=com.example.parkingevo");
                AndroidGoogleAnalytics.Instance.SendEvent("Clicked", "Free Game", "ParkingEvo3D", 0);
                break;
            case "MonKi":
                Application.OpenURL("market://details?id=com.example.Ctrophy");
                AndroidGoogleAnalytics.Instance.SendEvent("Clicked", "Free Game", "MonKi", 0);
                break;
        }
    }

    /// <summary>
    /// Loads async scene
    /// </summary>
    /// <param name="SceneName">Name of scene to load</param>
    IEnumerator LoadThisScene(string SceneName)
    {
        // The normal banner is hidden during loading. The rectangular banner shows only when ad
        // removal has not been bought.
        AppodealScript.Ref.hideBanner();
        LoadingBG.SetActive(true);
        if (!GameConstants.IsRemoveAdsPurchased)
        {
            AppodealScript.Ref.showBannerRect();
        }
        // The running fade-in is stopped first so two coroutines don't write Fade.color at once.
        StopCoroutine("FadingScreen");
        StartCoroutine("FadingScreen", false);
        // Every 0.2 seconds volume drops by 0.2, so from full volume the music is silent after
        // five calls, about 0.8 seconds. AudioSource clamps volume at 0 after that.
        InvokeRepeating("FadeOutMusic", 0, 0.2f);
        LoadingBar.gameObject.SetActive(true);
        Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "    00 %";
        // The bar width is 4 units per percent, so 100 % is 400 wide.
        LoadingBar.dimensions = new Vector2(0, 15);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.6f));
        // The integer Random.Range excludes its maximum, so this picks 30 to 54; for example 42
        // gives width 168 and "42 %". The second stage picks 56 to 89.
        int tmp = (UnityEngine.Random.Range(30, 55) * 4);
        Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + (tmp / 4) + " %";
        LoadingBar.dimensions = new Vector2(tmp, 15);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
        tmp = (UnityEngine.Random.Range(56, 90) * 4);
        Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + (tmp / 4) + " %";
        LoadingBar.dimensions = new Vector2(tmp, 15);
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.7f));

        // The staged values above are timed display only. The real load starts here, and the yield
        // waits until the scene has finished loading.
        async = SceneManager.LoadSceneAsync(SceneName);
        yield return async;
    }

    /// <summary>
    /// Calculate loading bar's progress
    /// </summary>
    void CalcualteProgress()
    {
        // progress runs 0 to 1: 0.9 gives "90 %" and width 360, the same 4 units per percent as
        // LoadThisScene.
        int tmp = Mathf.FloorToInt(async.progress * 100);
        Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + tmp + " %";
        LoadingBar.dimensions = new Vector2(tmp * 4, 15);
    }

    /// <summary>
    /// Fades out music
    /// </summary>
    void FadeOutMusic()
    {
        AudSrc.volume -= 0.2f;
    }

    /// <summary>
    /// Action after result is received from Google Play
    /// </summary>
    /// <param name="result"></param>
    void ActionConnectionResultReceived2(GooglePlayConnectionResult result)
    {
        // Unsubscribing first makes the handler run once per Connect call.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived2;
        if (result.IsSuccess)
        {
            // On success both total scores are submitted before moving on. On failure the scene
            // still loads, just without submitting.
            GooglePlayManager.Instance.SubmitScoreById(GameConstants.ScoreLBId, GameConstants.GameTotalScore);
            GooglePlayManager.Instance.SubmitScoreById(GameConstants.ScorePrecisionLBId, GameConstants.GamePrecisionTotalScore);
        }

        // Mirrors the connected path in ButtonActions, and also sets SplashScreen.isNormalLevel on
        // the first-try route.
        if (!GameConstants.IsFirstTry)
            StartCoroutine("LoadThisScene", "3_LevelSelectScreen");
        else
        {
            LevelSelectScreen.LevelMode = "Cars";
            LevelSelectScreen.LevelNumber = 1;
            GameConstants.IsFirstTry = false;
            SplashScreen.isNormalLevel = true;
            StartCoroutine("LoadThisScene", "Level");
        }

        return;
    }

    void OpenThisLink(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Action after result is received from Google Play
    /// </summary>
    /// <param name="result"></param>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // Runs once per Connect. Success opens the achievements UI and failure shows a dialog
        // instead.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if (result.IsSuccess)
        {
            GooglePlayManager.Instance.ShowAchievementsUI();
        }
        else
        {
            AndroidDialog.Create("Google Play Services", "Connection Failed");
        }
    }

    void ActionConnectionResultReceived3(GooglePlayConnectionResult result)
    {
        // Loads the Level scene whatever the connection result. Mode and level were already set by
        // TopGearMode.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived3;
        StartCoroutine("LoadThisScene", "Level");
        return;
    }

    private void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        // Refills the Credits text from the "Credits" key of the language just applied.
        Credits.text = thisLanguageManager.GetTextValue("Credits");
    }

    /// <summary>
    /// Ad and reward callbacks from here to the end only write to the log. They change no state of
    /// this screen.
    /// </summary>
    public void didFailedToLoadAd(string requestCode)
    {
        Debug.Log("developer didFailedToLoadAd requestCode : " + requestCode);
    }

    public void AdStateChanged(string requestCode)
    {
        Debug.Log("AdStateChanged requestCode : " + requestCode);
    }

    /// <summary>
    /// Logs two lines for one cache event.
    /// </summary>
    public void adViewDidCacheAd(string requestCode)
    {
        Debug.Log("developer adViewDidCacheAd requestCode : " + requestCode);
        Debug.Log("banner ad cached called requestCode : " + requestCode);
    }

    public void adViewDidLoadAd(string requestCode)
    {
        Debug.Log("developer adViewDidLoadAd requestCode : " + requestCode);
        Debug.Log("adViewDidLoadAd requestCode : " + requestCode);
    }

    public void didFailedToCacheAd(string requestCode)
    {
        Debug.Log("developer didFailedToCacheAd requestCode : " + requestCode);
        Debug.Log("ad cached failed");
    }

    public void onVideoView(string requestCode)
    {
        Debug.Log("developer onVideoView: " + requestCode);
    }

    public void onAdExpand(string requestCode)
    {
        Debug.Log("developer onAdExpand: " + requestCode);
    }

    public void onAdCollapsed(string requestCode)
    {
        Debug.Log("developer onAdCollapsed: " + requestCode);
    }

    /// <summary>
    /// The argument is ignored and a fixed message is logged, as in the three callbacks that
    /// follow.
    /// </summary>
    public void didInteractWithAd(string unusedMessae)
    {
        Debug.Log("developer didInteractWithAd");
    }

    public void willDismissAd(string unusedMessae)
    {
        Debug.Log("developer willDismissAd");
    }

    public void willLeaveApp(string unusedMessae)
    {
        Debug.Log("developer willLeaveApp");
    }

    public void willPresentAd(string unusedMessae)
    {
        Debug.Log("developer willPresentAd");
    }

    public void onConnectionFailure(string unusedMessae)
    {
        Debug.Log("developer onConnectionFailure");
    }

    /// <summary>
    /// Logs the currency string as received and stores nothing.
    /// </summary>
    public void onUpdateVirtualCurrency(string virtualCurrency)
    {
        Debug.Log("developer onUpdateVirtualCurrency Called : " + virtualCurrency);
    }

    public void onUpdateFailedVirtualCurrency(string errormsg)
    {
        Debug.Log("developer onUpdateFailedVirtualCurrency Called : " + errormsg);
    }
    /// <summary>
    /// Reward video callbacks log their message or reward string and grant nothing here.
    /// </summary>
    public void onRewardVideoPlaybackError(string error)
    {
        Debug.Log("developer onRewardVideoPlaybackError : " + error);
    }
    public void onRewardVideoInterrupted(string message)
    {
        Debug.Log("developer onRewardVideoInterrupted : " + message);
    }
    public void onRewardVideoCompleted(string reward)
    {
        Debug.Log("developer onRewardVideoCompleted : " + reward);
    }
}
