/*
 * Runs the garage and store screen. It shows a 3D vehicle turntable that the player can orbit by
 * dragging and step through left or right. It switches between the garage, coins and deals tabs,
 * sells vehicles for in-game coins, and handles Google Play in-app purchases for coin packs,
 * vehicle bundles, power-up packs and ad removal. Most entry points take a string argument:
 * ButtonClicked, ChangeCar, BuyCoinsPack and BuyDealsPack. Billing results arrive through events
 * hooked in OnEnable and in the static Init. Coins, ownership and power-up counts live in static
 * GameConstants, which this class reads and writes, and leaving the screen always goes through the
 * LoadThisScene coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using SmartLocalization;

public class Store : MonoBehaviour {

	/// <summary>
	/// Read once in Start. The exact value "Coins" opens the coins tab and is then reset to empty,
	/// so the next visit opens the garage. Any other value opens the garage and is left unchanged.
	/// </summary>
	public 	static 	string 		OpenThisTab = string.Empty;
	/// <summary>
	/// Scene name that the back action returns to; empty means the level select scene. BackToIntro
	/// and TopGearMode both clear it, so it never carries over into a later visit.
	/// </summary>
	public	static 	string 		PreviousScreen = string.Empty;
	/// <summary>
	/// Name of the vehicle GameObject to show first. Start compares it with each Vehicles[i].name,
	/// and empty, null or an unknown name leaves the index at 0. Nothing here clears it, so it
	/// keeps picking the same vehicle until another screen changes it.
	/// </summary>
	public	static 	string 		GoToThisVehicle;
	public Camera 		HUD;
	/// <summary>
	/// Indices 0 to 10 are used directly: sprites are swapped on 0-2, 3-9 are tweened, and 10 is
	/// hidden once ads are removed. The array needs at least 11 entries.
	/// </summary>
	public tk2dSprite[] StoreButtons;
	public GameObject CoinsTab;
	public GameObject DealsTab;
	public GameObject LockIcon;
	public GameObject LoadingPopup;
	/// <summary>
	/// Entry i belongs to deal number i+1. CheckPurchaseStatus walks indices 0-7, so this array and
	/// DealsPurchased each need 8 entries.
	/// </summary>
	public GameObject[] DealsBuyButtons;

	public tk2dTextMesh CarName;
	public tk2dTextMesh TotalCoins;
	public tk2dTextMesh VehiclePrice;
	public tk2dTextMesh VehicleTopSpeed;
	public tk2dTextMesh Txt_PercentageLoaded;
	public tk2dTextMesh VehicleCategory;
	public tk2dTextMesh StoreTxt;
	public tk2dTextMesh GarageTxt;
	public tk2dTextMesh DealsTxt;
	public tk2dTextMesh CoinsTxt;
	
	public tk2dTextMesh SpeedTxt;
	public tk2dTextMesh BrakeTxt;
	public tk2dTextMesh HandlingTxt;
	public tk2dTextMesh TopSpeedTxt;
	public tk2dTextMesh NotEnoughCoinsTxt;
	/// <summary>
	/// Start writes 16 labels into this array, so it needs at least 16 entries.
	/// </summary>
	public tk2dTextMesh[] DealTxt;
	public tk2dTextMesh EarnFreeCoinsTxt;
	public tk2dTextMesh NoAdsTxt;
	public tk2dTextMesh RestorePurchaseTxt;
	public tk2dSprite Fade;
	public tk2dSprite CarAlreadyPurchased;
	/// <summary>
	/// Width is set at 4 units per percent, so 100 % is 400 wide; the height stays 15.
	/// </summary>
	public tk2dSlicedSprite LoadingBar;
	/// <summary>
	/// Three bars whose widths ChangeCarStats sets for each vehicle; their height is always 20.
	/// </summary>
	public tk2dSlicedSprite[] CarStats;
	public GameObject NoCoinsPopup;
	public GameObject[] DealsPurchased;
	public Transform FreeCoinsIcon;
	public Transform target;
	public Transform[] Vehicles;
	/// <summary>
	/// Index 0 is the click sound for buttons and vehicle changes. Index 1 is the success sound for
	/// purchases.
	/// </summary>
	public AudioClip[] AudClips;

	/// <summary>
	/// Set by the first Escape press that navigates away, so later presses cannot start a second
	/// scene load. Nothing in this class resets it.
	/// </summary>
	private bool 		IsBackPressed;
	private bool 		RotatingClockwise;
	/// <summary>
	/// Coin amount of the pack last requested in BuyCoinsPack. onDialogClose adds it to the total
	/// and zeroes it. OnProductPurchased does not read it and uses its own amount for each SKU.
	/// </summary>
	private int 		CurrentIAPMoney;
	/// <summary>
	/// Index into Vehicles of the vehicle on display. ChangeCar also uses it to choose the category
	/// label.
	/// </summary>
	private int 		CurrentVehicleIndex;
	private int 		yMinLimit = 0;
	private int 		yMaxLimit = 80;
	private float 		dist = 5f;
	private float 		xDeg;
    private float 		yDeg;
	/// <summary>
	/// Degrees added each frame to the camera rig's pitch (X) and yaw (Y). OnDragging sets them and
	/// Update decays them.
	/// </summary>
	private float 		orbitSpeedX;
	private float 		orbitSpeedY;
	private AudioSource AudSrc;
	/// <summary>
	/// Null until LoadThisScene starts the scene load. CalcualteProgress reads it.
	/// </summary>
	private AsyncOperation async;
	/// <summary>
	/// Holds the last value passed to ButtonClicked, including action names such as FreeCoins, not
	/// just tab names. Update orbits the camera only while it equals "garage".
	/// </summary>
	private string 		CurrentTab;
	/// <summary>
	/// Deal key recorded by BuyDealsPack and read by onDialogClose1. The PowerDeal purchases leave
	/// it unchanged.
	/// </summary>
	private string 		CurrentDeal;
	private Quaternion 	currentRotation;
	private Quaternion 	desiredRotation;
	private Quaternion 	rotation;
	/// <summary>
	/// World position that the displayed vehicle had before it was moved to the origin. Only one
	/// position is kept, so every switch must restore the outgoing vehicle before saving the
	/// incoming one.
	/// </summary>
	private Vector3 		PreviousVehicleposition;

	/// <summary>
	/// Unity runs Awake before Start, so the language is set before Start and ChangeCar fetch
	/// localized strings.
	/// </summary>
	private void Awake() {
		LanguageManager.Instance.ChangeLanguage(GameConstants.CurrentLanguage);
	}

	/// <summary>
	/// Static, so it can be called without a Store in the scene. It loads the billing store and
	/// hooks OnBillingConnected, which unhooks itself as soon as the first setup result arrives.
	/// </summary>
	public static void Init() {
		AndroidInAppPurchaseManager.Instance.LoadStore();
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
	}
	
	/// <summary>
	/// The subscriptions here pair with the ones removed in OnDisable, so purchase and drag events
	/// stop reaching this component once it is disabled. It also resets the orbit to a slow yaw
	/// spin of 0.2 degrees per frame with no tilt.
	/// </summary>
	void OnEnable() {
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed  += OnProductConsumed;
		Gesture.onDraggingE += OnDragging;
		orbitSpeedX = 0;
		orbitSpeedY = 0.2f;
	}

	void OnDisable() {
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed  -= OnProductConsumed;	
		Gesture.onDraggingE -= OnDragging;
	}

	/// <summary>
	/// Builds the initial screen in a fixed order. It opens a tab, picks and places the starting
	/// vehicle, shows the coin total and deal states, starts the intro tweens and fade, and fills
	/// in the localized labels. It then calls ChangeCar("Nowhere") to refresh everything about the
	/// chosen vehicle. Both banners are hidden first, and the top banner is shown again at the end
	/// unless ad removal was bought.
	/// </summary>
	void Start () {
		AppodealScript.Ref.hideBanner();
		AppodealScript.Ref.hideBannerRect();
		AudSrc = GetComponent<AudioSource>();
		
		// Opening the coins tab through ButtonClicked also sets CurrentTab to "coins", which stops
		// Update from orbiting the camera.
		if(OpenThisTab == "Coins") {
			ButtonClicked("coins");
			OpenThisTab = string.Empty;
		} else {
			CurrentTab = "garage";
			ButtonClicked(CurrentTab);
		}
		
		// On a fresh component CurrentVehicleIndex is already 0, so a missing match in the loop
		// below also ends on the first vehicle.
		if(GoToThisVehicle == string.Empty) {
			CurrentVehicleIndex = 0;
		} else {
			for (int i = 0; i < Vehicles.Length; i ++) {
				if(Vehicles[i].name == GoToThisVehicle) {
					CurrentVehicleIndex = i;
					break;
				}
			}
		}
		
		// Saves where the chosen vehicle stood and moves it to the world origin, so ChangeCar can
		// put it back when another vehicle is selected.
		PreviousVehicleposition = Vehicles[CurrentVehicleIndex].position;
		Vehicles[CurrentVehicleIndex].position = Vector3.zero;
		
		// The "00000" format pads to five digits, so 350 shows as 00350; totals above 99999 show
		// all their digits.
		TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
		CheckPurchaseStatus();
		// One-second slide-in tweens for elements 3, 7 and 8. Element 9 pulses in scale forever,
		// because Loops(-1) with Yoyo repeats back and forth.
		HOTween.To(StoreButtons[3].transform, 1f, new TweenParms()
						.Prop("localPosition", new PlugVector3Y(-0.2f))
						.Ease(EaseType.EaseOutCirc));
		
		HOTween.To(StoreButtons[7].transform, 1f, new TweenParms()
						.Prop("localPosition", new PlugVector3X(-0.3f))
						.Ease(EaseType.EaseOutCirc));
		
		HOTween.To(StoreButtons[8].transform, 1f, new TweenParms()
						.Prop("localPosition", new PlugVector3X(0.122f))
						.Ease(EaseType.EaseOutCirc));
		
		HOTween.To(StoreButtons[9].transform, 1f, new TweenParms()
						.Prop("localScale", new Vector3(0.9f, 0.9f, 0.9f))
						.Loops(-1, LoopType.Yoyo)
						.Ease(EaseType.EaseInOutCirc));
		
		// Started by name, so the string must match the FadingScreen method.
		StartCoroutine("FadingScreen");
		VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Car");
		HOTween.To(FreeCoinsIcon, 1f, new TweenParms()
						.Prop("localScale", new Vector3(1.1f, 1.1f, 1.1f))
						.Loops(-1, LoopType.Yoyo)
						.Ease(EaseType.EaseOutCirc));
		// Hides the remove-ads button at startup if ad removal is already owned.
		// OnProductPurchased hides it the same way right after a purchase.
		if(GameConstants.IsRemoveAdsPurchased) {
			StoreButtons[10].gameObject.SetActive(false);
		}
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Store Scene");

		
		StoreTxt.text = LanguageManager.Instance.GetTextValue("Store");
		VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Car");
		GarageTxt.text = LanguageManager.Instance.GetTextValue("Garage");
		DealsTxt.text = LanguageManager.Instance.GetTextValue("Deals");
		CoinsTxt.text = LanguageManager.Instance.GetTextValue("Coins");
		SpeedTxt.text = LanguageManager.Instance.GetTextValue("Speed");
		BrakeTxt.text = LanguageManager.Instance.GetTextValue("Brake");
		HandlingTxt.text = LanguageManager.Instance.GetTextValue("Handling");
		// ChangeCarStats rebuilds this top speed text during the ChangeCar call that follows.
		VehicleTopSpeed.text = LanguageManager.Instance.GetTextValue("TopSpeed") + " 51 mph";
		// "Nowhere" matches neither "left" nor "right", so ChangeCar keeps the current index. It
		// only refreshes the name, stats, camera distance, price and lock state, and category for
		// the vehicle chosen above.
		ChangeCar("Nowhere"); 
		NotEnoughCoinsTxt.text = LanguageManager.Instance.GetTextValue("NotEnoughCoins");
		
		// Labels are numbered from 1, so DealTxt[0] reads "Deal 1" and DealTxt[15] reads "Deal
		// 16".
		for(int i = 0; i < 16; i ++) {
			DealTxt[i].text = LanguageManager.Instance.GetTextValue("Deal") + " " + (i + 1);
		}
		EarnFreeCoinsTxt.text = LanguageManager.Instance.GetTextValue("EarnFreeCoins");
		NoAdsTxt.text = LanguageManager.Instance.GetTextValue("NoAds");
		RestorePurchaseTxt.text = LanguageManager.Instance.GetTextValue("RestorePurchase");
		if(!GameConstants.IsRemoveAdsPurchased) {
			AppodealScript.Ref.showBannerTop();
		}
	}
	
	/// <summary>
	/// Lowers the overlay alpha by 0.01 after each 0.01 s wait, about 100 steps. Each wait ends on
	/// a frame, so the fade takes at least a second and longer at low frame rates. The loop stops
	/// as soon as the value reaches zero or below, so the last alpha written is about 0.01 and the
	/// overlay stays active.
	/// </summary>
	IEnumerator FadingScreen() {
		Fade.gameObject.SetActive(true);
		float FadeValue = 1.0f;
		while(FadeValue > 0) {
			Fade.color = new Color(0.0f, 0.0f, 0.0f, FadeValue);
			yield return new WaitForSeconds(0.01f);
			FadeValue -= 0.01f;
		}
	}
	
	/// <summary>
	/// Handles Escape every frame, then orbits the camera rig, the parent of this transform, but
	/// only on the garage tab.
	/// </summary>
	void Update () {

		// If the no-coins popup is open, the first Escape only closes it; the next Escape
		// navigates back.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(!IsBackPressed) {
				if(NoCoinsPopup.activeSelf) {
					NoCoinsPopup.SetActive(false);
				} else {
					IsBackPressed = true;
					ButtonClicked("BackToIntro");		
				}
			}
		}
		
		if(CurrentTab != "garage") {
			return;
		}
		// Reads the rig's current pitch and yaw, so each frame builds on the previous frame's
		// rotation rather than on stored angles.
		float x = transform.parent.rotation.eulerAngles.x;
        float y = transform.parent.rotation.eulerAngles.y;
		
		// Euler angles come back in the range 0-360. Mapping values above 180 to negative ones
		// keeps the clamp below correct: a pitch of 350 becomes -10 and then clamps to 10, instead
		// of clamping to 50.
		if(x > 180f) {
			x -= 360f;
		}
		
		// Yaw is the current yaw plus orbitSpeedY. Pitch is the current pitch plus orbitSpeedX,
		// clamped to 10-50 degrees. Rebuilding the rotation from these two angles drops any roll.
		Quaternion qt = Quaternion.Euler(0, y, 0) * Quaternion.Euler (0, orbitSpeedY, 0);
		Quaternion qr = Quaternion.Euler(Mathf.Clamp(x + orbitSpeedX, 10f, 50f), 0, 0);
		transform.parent.rotation = qt * qr;
							
		// The tilt speed shrinks by a factor of (1 - 5·deltaTime) each frame. At 60 fps that is
		// about 0.917 per frame, so a drag's tilt fades out within about a second.
		orbitSpeedX *= (1f - Time.deltaTime * 5);
		// Yaw speed decays only while it is faster than 0.2 in either direction. After a drag it
		// settles just under ±0.2 with the drag's sign, so the turntable keeps spinning slowly
		// that way. A drag with zero horizontal movement leaves it at 0 and the spin stops.
		if(orbitSpeedY < -0.2f || orbitSpeedY > 0.2f){
			orbitSpeedY *= (1f - Time.deltaTime * 1);
		}
	}

	/// <summary>
	/// Each drag event replaces both speeds rather than adding to them, and the vertical delta is
	/// negated for the tilt. A delta of (10, 20) gives a tilt speed of -2 and a yaw speed of 1
	/// degree per frame. It also runs on other tabs, but Update ignores the speeds there.
	/// </summary>
	private void OnDragging(DragInfo dragInfo) {
		orbitSpeedX = -dragInfo.delta.y * 0.1f;
		orbitSpeedY = dragInfo.delta.x * 0.1f;
	}
	
	/// <summary>
	/// Wraps the angle by one full turn at most, then clamps it. With a range of 0-80, 370 becomes
	/// 10 and -20 clamps to 0.
	/// </summary>
	private static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F) {
			angle += 360F;
		}
		if (angle > 360F) {
			angle -= 360F;
		}
		return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// Single entry point for store buttons, keyed by string. Every call plays the click sound and
	/// stores the value in CurrentTab before branching. A value with no matching case changes only
	/// CurrentTab, which stops the camera orbit.
	/// </summary>
	void ButtonClicked(string val) {
		if(GameConstants.IsSoundEnabled) {
			AudSrc.PlayOneShot(AudClips[0]);
		}
		
		CurrentTab = val;
		switch(val) {
			// Hides the coins and deals panels and shows the vehicle category. It highlights the
			// garage sprite and slides elements 4, 5, 6 and 9 to their garage positions.
			case "garage":
				CoinsTab.SetActive(false);
				DealsTab.SetActive(false);
				FreeCoinsIcon.parent.gameObject.SetActive(false);
				VehicleCategory.gameObject.SetActive(true);
				StoreButtons[0].SetSprite("Btn_Car2");
				StoreButtons[1].SetSprite("Btn_Deals1");
				StoreButtons[2].SetSprite("Btn_Car1");
		
				HOTween.To(StoreButtons[4].transform, 1f, new TweenParms()
								.Prop("localPosition",new PlugVector3Y(0.25f))
								.Ease (EaseType.EaseOutCirc));

		
				HOTween.To(StoreButtons[5].transform, 1f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(0.22f))
								.Ease (EaseType.EaseOutCirc));
		
				HOTween.To(StoreButtons[6].transform, 1f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(-0.22f))
								.Ease (EaseType.EaseOutCirc));
		
				HOTween.To(StoreButtons[9].transform, 1f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(-0.3f))
								.Ease (EaseType.EaseOutCirc));
				break;
		
			// Shows the coins panel and free-coins icon and hides the lock and category. It moves
			// elements 4, 5 and 6 to mirrored positions over 0.4 s and slides element 9 out to x
			// 0.5.
			case "coins":
				DealsTab.SetActive(false);
				CoinsTab.SetActive(true);
				FreeCoinsIcon.parent.gameObject.SetActive(true);
				LockIcon.SetActive(false);
				VehicleCategory.gameObject.SetActive(false);
				HOTween.To(StoreButtons[4].transform, 0.4f, new TweenParms()
								.Prop("localPosition", new PlugVector3Y(-0.25f))
								.Ease(EaseType.EaseOutCirc));
				HOTween.To(StoreButtons[5].transform, 0.4f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(-0.22f))
								.Ease(EaseType.EaseOutCirc));
				HOTween.To(StoreButtons[6].transform, 0.4f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(0.22f))
								.Ease(EaseType.EaseOutCirc));
				HOTween.To(StoreButtons[9].transform, 1f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(0.5f))
								.Ease(EaseType.EaseOutCirc));
				StoreButtons[0].SetSprite("Btn_Car1");
				StoreButtons[1].SetSprite("Btn_Deals1");
				StoreButtons[2].SetSprite("Btn_Car2");
				break;
		
			// Same layout as the coins tab, but the deals panel is shown and the deals sprite is
			// highlighted.
			case "deals":
				CoinsTab.SetActive(false);
				DealsTab.SetActive(true);
				FreeCoinsIcon.parent.gameObject.SetActive(true);
				LockIcon.SetActive(false);
				StoreButtons[0].SetSprite("Btn_Car1");
				StoreButtons[1].SetSprite("Btn_Deals2");
				StoreButtons[2].SetSprite("Btn_Car1");
				
				VehicleCategory.gameObject.SetActive(false);
				HOTween.To(StoreButtons[4].transform, 0.4f, new TweenParms()
								.Prop("localPosition", new PlugVector3Y(-0.25f))
								.Ease(EaseType.EaseOutCirc));
				HOTween.To(StoreButtons[5].transform, 0.4f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(-0.22f))
								.Ease(EaseType.EaseOutCirc));
				HOTween.To(StoreButtons[6].transform, 0.4f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(0.22f))
								.Ease(EaseType.EaseOutCirc));
				HOTween.To(StoreButtons[9].transform, 1f, new TweenParms()
								.Prop("localPosition", new PlugVector3X(0.5f))
								.Ease(EaseType.EaseOutCirc));
				break;
			// With no recorded PreviousScreen it returns to the level select scene. Otherwise it
			// goes to PreviousScreen and clears it, so the value is used once.
			case "BackToIntro":
				if(PreviousScreen == string.Empty) {
					StartCoroutine("LoadThisScene", "3_LevelSelectScreen");
				} else {
					StartCoroutine("LoadThisScene", PreviousScreen);
					PreviousScreen = string.Empty;
				}
				break;
			
			// Starts level 0 in TopGear mode with the vehicle on display, passed by its GameObject
			// name. It clears PreviousScreen so a later store visit does not return here.
			case "TopGearMode":
				LevelSelectScreen.LevelMode = "TopGear";
				LevelSelectScreen.LevelNumber = 0;
				GameConstants.TopGearVehicle = Vehicles[CurrentVehicleIndex].name;
				PreviousScreen = string.Empty;
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Started Top Gear from Garage",string.Empty,string.Empty, 0);
				StartCoroutine("LoadThisScene", "Level");
				break;
				
			// AppodealScript is given this GameObject and a method name as a string to call after
			// the rewarded video. Renaming AfterFreeCoins would also need this string changed.
			case "FreeCoins":
				AppodealScript.CallbackGO = gameObject;
				AppodealScript.CallbackFunction = "AfterFreeCoins";
				AppodealScript.Ref.showRewardedVideo();
				break;
			
			// Only starts the purchase; hiding the button and setting the flag happen in
			// OnProductPurchased when the result arrives.
			case "RemoveAds":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.removeads");
				break;
			
			case "RestorePurchase":
				RestorePurchase();
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Started Restore Purchase",string.Empty,string.Empty,0);
				break;
		}
	}
	
	/// <summary>
	/// Adds a fixed 50 coins per rewarded video watched.
	/// </summary>
	void AfterFreeCoins() {
		GameConstants.GameTotalCoins += 50;
		// Unlike the other coin displays this uses no "00000" padding, so 123 shows as "123" until
		// the next padded refresh.
		TotalCoins.text = GameConstants.GameTotalCoins.ToString();
		AndroidMessage.Create("Congrats!!!", "You got 50 coins");
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Watched Video ad at Garage",string.Empty,string.Empty, 0);
	}

	/// <summary>
	/// "left" and "right" step through Vehicles with wrap-around, and any other value keeps the
	/// current index. It then refreshes everything that depends on the displayed vehicle. The
	/// outgoing vehicle goes back to its saved position before the incoming one's position is saved
	/// and it is moved to the origin, so only one vehicle is ever away from its place.
	/// </summary>
	void ChangeCar(string WhichSide) {
		if(GameConstants.IsSoundEnabled) {
			AudSrc.PlayOneShot(AudClips[0]);
		}
		
		if(WhichSide == "left") {
			Vehicles[CurrentVehicleIndex].position = PreviousVehicleposition;
			CurrentVehicleIndex --;
			// Wraps from the first to the last vehicle; with 20 vehicles, index -1 becomes 19.
			if(CurrentVehicleIndex < 0) {
				CurrentVehicleIndex = Vehicles.Length-1;
			}
			PreviousVehicleposition = Vehicles[CurrentVehicleIndex].position;
			Vehicles[CurrentVehicleIndex].position = Vector3.zero;
		} else if(WhichSide == "right") {
			Vehicles[CurrentVehicleIndex].position = PreviousVehicleposition;
			CurrentVehicleIndex ++;
			// Wraps from the last vehicle back to index 0.
			if(CurrentVehicleIndex > Vehicles.Length-1) {
				CurrentVehicleIndex = 0;
			}
			PreviousVehicleposition = Vehicles[CurrentVehicleIndex].position;
			Vehicles[CurrentVehicleIndex].position = Vector3.zero;
		}
		// The label holds the GameObject name. GetPurchaseStatus, GetVehiclePrice and PurchaseCar
		// later look the vehicle up by this text, so scene object names act as vehicle keys.
		CarName.text = Vehicles[CurrentVehicleIndex].name;
		ChangeCarStats(Vehicles[CurrentVehicleIndex].name);
		
		// Kills any camera tween still running, so a quick second switch does not leave two tweens
		// fighting over localPosition.
		if(HOTween.IsTweening(Camera.main.transform)) {
			HOTween.Kill(Camera.main.transform);
		}

		// Vehicles tagged BigVehicles get a higher, farther camera: (0, 1.5, -8) instead of (0, 1,
		// -6).
		if(Vehicles[CurrentVehicleIndex].CompareTag("BigVehicles")) {
			HOTween.To(Camera.main.transform, 0.4f, new TweenParms()
								.Prop("localPosition", new Vector3(0,1.5f,-8))
								.Ease(EaseType.EaseOutCirc));
		} else {
			HOTween.To(Camera.main.transform, 0.4f, new TweenParms()
								.Prop("localPosition", new Vector3(0,1.0f,-6))
								.Ease(EaseType.EaseOutCirc));
		}
		
		// Unowned vehicles slide the price in, slide the "already purchased" badge out, show the
		// lock, and hide element 9. Owned vehicles do the reverse.
		if(!GameConstants.GetPurchaseStatus(CarName.text)) {
			HOTween.To(VehiclePrice.transform, 0.4f, new TweenParms()
							.Prop("localPosition", new PlugVector3Y(-0.05f))
							.Ease (EaseType.EaseOutCirc));
			HOTween.To(CarAlreadyPurchased.transform, 0.4f, new TweenParms()
							.Prop("localPosition", new PlugVector3Y(-0.4f))
							.Ease (EaseType.EaseOutCirc));
			VehiclePrice.text = GameConstants.GetVehiclePrice(CarName.text).ToString();
			LockIcon.SetActive(true);
			
			StoreButtons[9].gameObject.SetActive(false);
		} else {
			HOTween.To(VehiclePrice.transform, 0.4f, new TweenParms()
							.Prop("localPosition", new PlugVector3Y(-0.4f))
							.Ease (EaseType.EaseOutCirc));
			HOTween.To(CarAlreadyPurchased.transform, 0.4f, new TweenParms()
							.Prop("localPosition", new PlugVector3Y(-0.05f))
							.Ease (EaseType.EaseOutCirc));
			LockIcon.SetActive(false);
			
			// For owned vehicles, element 9 is shown only when GetLevelScore(10) is greater than
			// 0.
			StoreButtons[9].gameObject.SetActive(GameConstants.GetLevelScore(10) > 0 ? true : false);
		}	
		// Chooses the category from the index, so the Vehicles order in the scene matters. Indices
		// 0-4 are cars, 5-7 trucks, 8-11 ambulances, 12-16 buses, and 17 and up trailers; index 9,
		// for example, shows the ambulance label.
		if(CurrentVehicleIndex < 5) {
			VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Car");
		} else if(CurrentVehicleIndex > 4 && CurrentVehicleIndex < 8) {
			VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Truck");
		} else if(CurrentVehicleIndex > 7 && CurrentVehicleIndex < 12) {
			VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Ambulance");
		} else if(CurrentVehicleIndex > 11 && CurrentVehicleIndex < 17) {
			VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Bus");
		} else if(CurrentVehicleIndex > 16) {
			VehicleCategory.text = LanguageManager.Instance.GetTextValue("Category") + " " + LanguageManager.Instance.GetTextValue("Trailer");
		}
	}
	
	/// <summary>
	/// Records the pack's coin amount and starts the Play purchase for that pack. The coins are
	/// credited later in OnProductPurchased using its own per-SKU amounts, so both places must stay
	/// in step if an amount changes. An unknown pack string does nothing.
	/// </summary>
	void BuyCoinsPack(string PackNo) {
		switch(PackNo) {
			case "pack1":
				CurrentIAPMoney = 5150;
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.pack1");
				break;
		
			case "pack2":
				CurrentIAPMoney = 10500;
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.pack2");
				break;
		
			case "pack3":
				CurrentIAPMoney = 16150;
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.pack3");
				break;
		
			case "pack4":
				CurrentIAPMoney = 25000;
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.pack4");
				break;
		
			case "pack5":
				CurrentIAPMoney = 35000;
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.pack5");
				break;
		
			case "pack6":
				CurrentIAPMoney = 50000;
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.pack6");
				break;
		}
	}
	
	/// <summary>
	/// Starts the Play purchase for a vehicle deal or power-up deal. Only deal1 to deal8 record
	/// CurrentDeal; the grant itself happens in OnProductPurchased.
	/// </summary>
	void BuyDealsPack(string PackNo) {
		switch(PackNo) {
			case "deal1":
				CurrentDeal = "deal1";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal1");
				break;
		
			case "deal2":
				
				CurrentDeal = "deal2";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal2");
				break;

			case "deal3":
				CurrentDeal = "deal3";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal3");
				break;

			case "deal4":
				CurrentDeal = "deal4";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal4");
				break;

			case "deal5":
				CurrentDeal = "deal5";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal5");
				break;

			case "deal6":
				CurrentDeal = "deal6";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal6");
				break;

			case "deal7":
				CurrentDeal = "deal7";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal7");
				break;
			
			case "deal8":
				CurrentDeal = "deal8";
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.deal8");
				break;
				
			// PowerDeal purchases leave CurrentDeal unchanged.
			case "PowerDeal1":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal1");
				break;
				
			case "PowerDeal2":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal2");
				break;
				
			case "PowerDeal3":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal3");
				break;
				
			case "PowerDeal4":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal4");
				break;
				
			case "PowerDeal5":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal5");
				break;
				
			case "PowerDeal6":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal6");
				break;
				
			case "PowerDeal7":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal7");
				break;
				
			case "PowerDeal8":
				AndroidInAppPurchaseManager.Instance.Purchase("com.peltavia.ups.powerdeal8");
				break;
		}
	}
	/// <summary>
	/// Applies a purchase result by matching the SKU. Coin packs and power-up deals are consumed so
	/// they can be bought again. Vehicle deals and ad removal are left unconsumed, which keeps them
	/// in the inventory that RestorePurchase reads. The coin achievement checks at the end run for
	/// every result, successful or not.
	/// </summary>
	private void OnProductPurchased(BillingResult result) {
		if(result.isSuccess) {

			if(GameConstants.IsSoundEnabled) {
				AudSrc.PlayOneShot(AudClips[1]);
			}

			// Consume is requested before the coins are credited. Pack amounts are 5150, 10500,
			// 16150, 25000, 35000 and 50000 for packs 1 to 6.
			if(result.purchase.SKU == "com.peltavia.ups.pack1") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.GameTotalCoins += 5150;
				TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				AndroidMessage.Create("Purchase Complete", "Thank you");
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Coin Pack 1", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.pack2") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.GameTotalCoins += 10500;
				TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				AndroidMessage.Create("Purchase Complete", "Thank you");
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Coin Pack 2", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.pack3") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.GameTotalCoins += 16150;
				TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				AndroidMessage.Create("Purchase Complete", "Thank you");
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Coin Pack 3", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.pack4") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.GameTotalCoins += 25000;
				TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				AndroidMessage.Create("Purchase Complete", "Thank you");
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Coin Pack 4", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.pack5") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.GameTotalCoins += 35000;
				TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				AndroidMessage.Create("Purchase Complete", "Thank you");
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Coin Pack 5", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.pack6") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.GameTotalCoins += 50000;
				TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				AndroidMessage.Create("Purchase Complete", "Thank you");
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Coin Pack 6", string.Empty, string.Empty, 0);
	
			} else if(result.purchase.SKU == "com.peltavia.ups.deal1") {
				// Marks the deal bought, unlocks its vehicles, then swaps the deal's buy button
				// for the purchased badge. The badge grows in from 5 times its scale.
				GameConstants.SetDealPurchaseStatus("deal1", true);
				GameConstants.SetPurchaseStatus("Vagabond", true);
				GameConstants.SetPurchaseStatus("Crush 3500", true);
				AndroidMessage.Create("Purchase Complete", "Thank you");
				DealsPurchased[0].SetActive(true);
				DealsBuyButtons[0].SetActive(false);
				HOTween.From(DealsPurchased[0].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 1", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal2") {
				GameConstants.SetDealPurchaseStatus("deal2", true);
				
				GameConstants.SetPurchaseStatus("Air Master", true);
				GameConstants.SetPurchaseStatus("Renegade X7", true);
				GameConstants.SetPurchaseStatus("WW2 Impulse", true);
				AndroidMessage.Create("Purchase Complete", "Thank you");
				DealsPurchased[1].SetActive(true);
				DealsBuyButtons[1].SetActive(false);
				HOTween.From(DealsPurchased[1].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 2", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal3") {
				GameConstants.SetDealPurchaseStatus("deal3", true);
				GameConstants.SetPurchaseStatus("School Transit", true);
				GameConstants.SetPurchaseStatus("QuickSilver 5", true);
				GameConstants.SetPurchaseStatus("Militia Claw", true);
				AndroidMessage.Create("Purchase Complete", "Thank you");
				DealsPurchased[2].SetActive(true);
				DealsBuyButtons[2].SetActive(false);
				HOTween.From(DealsPurchased[2].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 3", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal4") {
				GameConstants.SetDealPurchaseStatus("deal4", true);
				GameConstants.SetPurchaseStatus("Oxirush", true);
				GameConstants.SetPurchaseStatus("Freightranger 230", true);
				GameConstants.SetPurchaseStatus("Steel Blizzard", true);
				AndroidMessage.Create("Purchase Complete", "Thank you");
				DealsPurchased[3].SetActive(true);
				DealsBuyButtons[3].SetActive(false);
				HOTween.From(DealsPurchased[3].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 4", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal5") {
				// deal5 unlocks every vehicle that deal1 to deal4 grant, but marks only deal5 as
				// bought, so the other four deal badges stay as they were.
				GameConstants.SetDealPurchaseStatus("deal5", true);
				GameConstants.SetPurchaseStatus("Vagabond", true);
				GameConstants.SetPurchaseStatus("Crush 3500", true);
				GameConstants.SetPurchaseStatus("Air Master", true);
				GameConstants.SetPurchaseStatus("Renegade X7", true);
				GameConstants.SetPurchaseStatus("WW2 Impulse", true);
				GameConstants.SetPurchaseStatus("School Transit", true);
				GameConstants.SetPurchaseStatus("QuickSilver 5", true);
				GameConstants.SetPurchaseStatus("Militia Claw", true);
				GameConstants.SetPurchaseStatus("Oxirush", true);
				GameConstants.SetPurchaseStatus("Freightranger 230", true);
				GameConstants.SetPurchaseStatus("Steel Blizzard", true);
				AndroidMessage.Create("Purchase Complete", "Thank you");
				DealsPurchased[4].SetActive(true);
				DealsBuyButtons[4].SetActive(false);
				HOTween.From(DealsPurchased[4].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 5", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal6") {
				// deal6 unlocks its own five vehicles and shows no "Purchase Complete" message,
				// unlike deals 1 to 5.
				GameConstants.SetDealPurchaseStatus("deal6", true);
				GameConstants.SetPurchaseStatus("Chiron 1", true);
				GameConstants.SetPurchaseStatus("Wild Eagle", true);
				GameConstants.SetPurchaseStatus("Limo", true);
				GameConstants.SetPurchaseStatus("LifeGuard S4", true);
				GameConstants.SetPurchaseStatus("Blue Slinger", true);
				DealsPurchased[5].SetActive(true);
				DealsBuyButtons[5].SetActive(false);
				HOTween.From(DealsPurchased[5].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 6", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal7") {
				// deal7 unlocks the vehicles of deal5 and deal6 together and marks only deal7 as
				// bought.
				GameConstants.SetPurchaseStatus("Vagabond", true);
				GameConstants.SetPurchaseStatus("Crush 3500", true);
				GameConstants.SetPurchaseStatus("Air Master", true);
				GameConstants.SetPurchaseStatus("Renegade X7", true);
				GameConstants.SetPurchaseStatus("WW2 Impulse", true);
				GameConstants.SetPurchaseStatus("School Transit", true);
				GameConstants.SetPurchaseStatus("QuickSilver 5", true);
				GameConstants.SetPurchaseStatus("Militia Claw", true);
				GameConstants.SetPurchaseStatus("Oxirush", true);
				GameConstants.SetPurchaseStatus("Freightranger 230", true);
				GameConstants.SetPurchaseStatus("Steel Blizzard", true);
				GameConstants.SetPurchaseStatus("Chiron 1", true);
				GameConstants.SetPurchaseStatus("Wild Eagle", true);
				GameConstants.SetPurchaseStatus("Limo", true);
				GameConstants.SetPurchaseStatus("LifeGuard S4", true);
				GameConstants.SetPurchaseStatus("Blue Slinger", true);
				GameConstants.SetDealPurchaseStatus("deal7", true);
				DealsPurchased[6].SetActive(true);
				DealsBuyButtons[6].SetActive(false);
				HOTween.From(DealsPurchased[6].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 7", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.deal8") {
				// deal8 unlocks no vehicle; it sets IsLevelUnlockPurchased instead.
				GameConstants.IsLevelUnlockPurchased = true;
				GameConstants.SetDealPurchaseStatus("deal8", true);
				DealsPurchased[7].SetActive(true);
				DealsBuyButtons[7].SetActive(false);
				HOTween.From(DealsPurchased[7].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Deal Pack 8", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.removeads") {
				// Hides the remove-ads button at once and sets the flag that Start and
				// LoadThisScene check before showing banners.
				StoreButtons[10].gameObject.SetActive(false);
				AndroidMessage.Create("Purchase Complete", "Thank you");
				GameConstants.IsRemoveAdsPurchased = true;
				SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Remove Ads", string.Empty, string.Empty, 0);
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal3") {
				// Power-up deals raise the remaining count and then copy it into the total. Freeze
				// and invincible amounts are: deal3 +10 freeze only, deal4 +10 invincible only,
				// deal5 +5 each, deal1 +15 each, deal6 +20 each, deal2 +30 each, deal7 +40 each,
				// deal8 +50 each.
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 10;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal4") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingInvinciblePowerUps += 10;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal5") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 5;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				GameConstants.RemainingInvinciblePowerUps += 5;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal1") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 15;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				GameConstants.RemainingInvinciblePowerUps += 15;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal6") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 20;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				GameConstants.RemainingInvinciblePowerUps += 20;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal2") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 30;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				GameConstants.RemainingInvinciblePowerUps += 30;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal7") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 40;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				GameConstants.RemainingInvinciblePowerUps += 40;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
				
			} else if(result.purchase.SKU == "com.peltavia.ups.powerdeal8") {
				AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
				GameConstants.RemainingFreezePowerUps += 50;
				GameConstants.TotalFreezePowerUps = GameConstants.RemainingFreezePowerUps;
				GameConstants.RemainingInvinciblePowerUps += 50;
				GameConstants.TotalInvinciblePowerUps = GameConstants.RemainingInvinciblePowerUps;
			}
		}
		// The three thresholds are checked independently. A total that goes from 20000 to 36150
		// through pack 3 unlocks both the 5000 and the 25000 achievements in one call.
		if(GameConstants.GameTotalCoins >= 5000) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_COINS_5000_ACHIEVEMENT_ID");
		}
		if(GameConstants.GameTotalCoins >= 25000) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_COINS_25000_ACHIEVEMENT_ID");
		}
		if(GameConstants.GameTotalCoins >= 50000) {
			SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_COINS_50000_ACHIEVEMENT_ID");
		}
	}
	
	/// <summary>
	/// Empty handler; it is only hooked in OnEnable and unhooked in OnDisable.
	/// </summary>
	private static void OnProductConsumed (BillingResult res){
	}
		
	/// <summary>
	/// Unhooks itself first so it runs once per Init. On success it requests product details and
	/// hooks OnRetriveProductsFinised. The response is logged whether or not setup succeeded.
	/// </summary>
	private static void OnBillingConnected (BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
		}
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// Unhooks itself, then sends a consume request for coin packs 1-4 and all eight power-up deals
	/// that the inventory still reports as purchased. Only the consume is sent; no coins or
	/// power-ups are added here. Each check is a separate if, so several products can be consumed
	/// in one pass.
	/// </summary>
	private static void OnRetriveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
		
		if(result.isSuccess) {
			if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.pack1")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.pack1");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.pack2")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.pack2");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.pack3")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.pack3");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.pack4")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.pack4");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal1")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal1");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal2")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal2");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal3")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal3");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal4")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal4");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal5")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal5");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal6")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal6");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal7")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal7");
			} if(AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.powerdeal8")) {
				AndroidInAppPurchaseManager.Instance.Consume("com.peltavia.ups.powerdeal8");
			}
		}
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// Shows the loading popup, a dark overlay and a staged loading bar, then loads the scene
	/// asynchronously and waits for it to finish. The hidden banner is replaced by the rectangular
	/// one unless ad removal is owned. The percentages shown before the real load are random
	/// stages, not measured progress.
	/// </summary>
	IEnumerator LoadThisScene(string SceneName) {
		AppodealScript.Ref.hideBanner();
		if(!GameConstants.IsRemoveAdsPurchased) {
			AppodealScript.Ref.showBannerRect();
		}
		LoadingPopup.SetActive(true);
		Fade.gameObject.SetActive(true);
		Fade.color = new Color(0.0f, 0.0f, 0.0f, 0.9f);
		LoadingBar.gameObject.SetActive(true);
		Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   00 %";
		LoadingBar.dimensions = new Vector2(0, 15);
		yield return new WaitForSeconds(0.1f);
		// Random.Range with ints excludes its maximum, so it picks 30-54. Multiplying by 4 gives a
		// bar width in 4-per-percent units, and dividing by 4 recovers the label: a pick of 42
		// gives a width of 168 and "42 %".
		int random = (Random.Range(30,55))*4;
		Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + random/4+" %";
		LoadingBar.dimensions = new Vector2(random, 15);
		yield return new WaitForSeconds(Random.Range (0.2f,0.4f));
		// Second stage picks 65-89 %, a width of 260-356, after a wait of 0.2-0.4 s.
		random = (Random.Range(65,90))*4;
		Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + random/4+" %";
		LoadingBar.dimensions = new Vector2(random, 15);
		yield return new WaitForSeconds(Random.Range (0.4f, 0.6f));
		// Starts the real load after a further 0.4-0.6 s; yielding the operation resumes the
		// coroutine only when loading completes.
		async = SceneManager.LoadSceneAsync(SceneName);
		yield return async;
	}
	
	/// <summary>
	/// Turns the async load progress (0-1) into a percentage and bar width. A progress of 0.9 gives
	/// 90 % and a width of 360. It needs async to be set, so it can only run after LoadThisScene
	/// has started the load.
	/// </summary>
	void CalcualteProgress() {
		int amount = Mathf.FloorToInt(async.progress*100);
		Txt_PercentageLoaded.text = LanguageManager.Instance.GetTextValue("Loading") + "   " + amount + " %";
		LoadingBar.dimensions = new Vector2(amount*4, 15);
	}
	
    /// <summary>
    /// On YES it adds CurrentIAPMoney and zeroes it, so a second YES adds nothing. The "Purchase
    /// Done" message appears whatever the result.
    /// </summary>
    void onDialogClose(AndroidDialogResult result) {
        switch (result) {
			case AndroidDialogResult.YES:
			GameConstants.GameTotalCoins += CurrentIAPMoney;
			CurrentIAPMoney = 0;
			TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
				break;
        }
        AndroidMessage.Create("Result", "Purchase Done");
    }
	
    /// <summary>
    /// On YES it applies the vehicle unlocks and deal flag for the deal recorded in CurrentDeal;
    /// only deal1 to deal5 are handled. The message appears whatever the result.
    /// </summary>
    void onDialogClose1(AndroidDialogResult result) {
        switch (result) {
			case AndroidDialogResult.YES:
				if(CurrentDeal == "deal1") {
					GameConstants.SetPurchaseStatus("Vagabond",true);
					GameConstants.SetPurchaseStatus("Crush 3500",true);
					GameConstants.SetDealPurchaseStatus("deal1", true);
				} else if(CurrentDeal == "deal2") {
					GameConstants.SetPurchaseStatus("Air Master",true);
					GameConstants.SetPurchaseStatus("Renegade X7",true);
					GameConstants.SetPurchaseStatus("WW2 Impulse",true);
					GameConstants.SetDealPurchaseStatus("deal2", true);
				} else if(CurrentDeal == "deal3") {
					GameConstants.SetPurchaseStatus("School Transit",true);
					GameConstants.SetPurchaseStatus("QuickSilver 5",true);
					GameConstants.SetPurchaseStatus("Militia Claw",true);
					GameConstants.SetDealPurchaseStatus("deal3", true);
				} else if(CurrentDeal == "deal4") {
					GameConstants.SetPurchaseStatus("Oxirush",true);
					GameConstants.SetPurchaseStatus("Freightranger 230",true);
					GameConstants.SetPurchaseStatus("Steel Blizzard",true);
					GameConstants.SetDealPurchaseStatus("deal4", true);
				} else if(CurrentDeal == "deal5") {
					GameConstants.SetPurchaseStatus("Vagabond",true);
					GameConstants.SetPurchaseStatus("Crush 3500",true);
					GameConstants.SetPurchaseStatus("Air Master",true);
					GameConstants.SetPurchaseStatus("Renegade X7",true);
					GameConstants.SetPurchaseStatus("WW2 Impulse",true);
					GameConstants.SetPurchaseStatus("School Transit",true);
					GameConstants.SetPurchaseStatus("QuickSilver 5",true);
					GameConstants.SetPurchaseStatus("Militia Claw",true);
					GameConstants.SetPurchaseStatus("Oxirush",true);
					GameConstants.SetPurchaseStatus("Freightranger 230",true);
					GameConstants.SetPurchaseStatus("Steel Blizzard",true);
					GameConstants.SetDealPurchaseStatus("deal5", true);
				}
				break;
        }
        AndroidMessage.Create("Result", "Purchase Done");
    }

	/// <summary>
	/// Reapplies each owned vehicle deal from the local Play inventory. Each check is a separate
	/// if, so every owned deal is restored. deal1-deal5 only set flags and rely on the
	/// CheckPurchaseStatus call below for their badges. deal6-deal8 also swap their badge and
	/// button with the grow-in tween.
	/// </summary>
	public void RestorePurchase() {	 
		if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal1")) {
			GameConstants.SetPurchaseStatus("Vagabond",true);
			GameConstants.SetPurchaseStatus("Crush 3500",true);
			GameConstants.SetDealPurchaseStatus("deal1", true);
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal2")) {
			GameConstants.SetPurchaseStatus("Air Master",true);
			GameConstants.SetPurchaseStatus("Renegade X7",true);
			GameConstants.SetPurchaseStatus("WW2 Impulse",true);
			GameConstants.SetDealPurchaseStatus("deal2", true);
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal3")) {
			GameConstants.SetPurchaseStatus("School Transit",true);
			GameConstants.SetPurchaseStatus("QuickSilver 5",true);
			GameConstants.SetPurchaseStatus("Militia Claw",true);
			GameConstants.SetDealPurchaseStatus("deal3", true);
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal4")) {
			GameConstants.SetPurchaseStatus("Oxirush",true);
			GameConstants.SetPurchaseStatus("Freightranger 230",true);
			GameConstants.SetPurchaseStatus("Steel Blizzard",true);
			GameConstants.SetDealPurchaseStatus("deal4", true);
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal5")) {
			GameConstants.SetPurchaseStatus("Vagabond",true);
			GameConstants.SetPurchaseStatus("Crush 3500",true);
			GameConstants.SetPurchaseStatus("Air Master",true);
			GameConstants.SetPurchaseStatus("Renegade X7",true);
			GameConstants.SetPurchaseStatus("WW2 Impulse",true);
			GameConstants.SetPurchaseStatus("School Transit",true);
			GameConstants.SetPurchaseStatus("QuickSilver 5",true);
			GameConstants.SetPurchaseStatus("Militia Claw",true);
			GameConstants.SetPurchaseStatus("Oxirush",true);
			GameConstants.SetPurchaseStatus("Freightranger 230",true);
			GameConstants.SetPurchaseStatus("Steel Blizzard",true);
			GameConstants.SetDealPurchaseStatus("deal5", true);
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal6")) {
			// The badge and button changes for deal6 match what CheckPurchaseStatus sets below;
			// this block adds only the tween.
			GameConstants.SetDealPurchaseStatus("deal6", true);
			GameConstants.SetPurchaseStatus("Chiron 1",true);
			GameConstants.SetPurchaseStatus("Wild Eagle",true);
			GameConstants.SetPurchaseStatus("Limo",true);
			GameConstants.SetPurchaseStatus("LifeGuard S4",true);
			GameConstants.SetPurchaseStatus("Blue Slinger",true);
			DealsPurchased[5].SetActive(true);
			DealsBuyButtons[5].SetActive(false);
			HOTween.From(DealsPurchased[5].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal7")) {
			GameConstants.SetPurchaseStatus("Vagabond",true);
			GameConstants.SetPurchaseStatus("Crush 3500",true);
			GameConstants.SetPurchaseStatus("Air Master",true);
			GameConstants.SetPurchaseStatus("Renegade X7",true);
			GameConstants.SetPurchaseStatus("WW2 Impulse",true);
			GameConstants.SetPurchaseStatus("School Transit",true);
			GameConstants.SetPurchaseStatus("QuickSilver 5",true);
			GameConstants.SetPurchaseStatus("Militia Claw",true);
			GameConstants.SetPurchaseStatus("Oxirush",true);
			GameConstants.SetPurchaseStatus("Freightranger 230",true);
			GameConstants.SetPurchaseStatus("Steel Blizzard",true);
			GameConstants.SetPurchaseStatus("Chiron 1",true);
			GameConstants.SetPurchaseStatus("Wild Eagle",true);
			GameConstants.SetPurchaseStatus("Limo",true);
			GameConstants.SetPurchaseStatus("LifeGuard S4",true);
			GameConstants.SetPurchaseStatus("Blue Slinger",true);
			GameConstants.SetDealPurchaseStatus("deal7", true);
			DealsPurchased[6].SetActive(true);
			DealsBuyButtons[6].SetActive(false);
			HOTween.From(DealsPurchased[6].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
		} if (AndroidInAppPurchaseManager.Instance.Inventory.IsProductPurchased("com.peltavia.ups.deal8")) {
			GameConstants.IsLevelUnlockPurchased = true;
			GameConstants.SetDealPurchaseStatus("deal8", true);
			DealsPurchased[7].SetActive(true);
			DealsBuyButtons[7].SetActive(false);
			HOTween.From(DealsPurchased[7].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(5.0f,5.0f,5.0f)).Ease(EaseType.EaseOutCirc));
		}
		
		// Refreshes all eight deal badges and buttons from the stored flags, covering deal1-deal5,
		// which the blocks above do not touch in the UI.
		CheckPurchaseStatus();
		// The message depends only on whether the inventory's product list is non-empty, not on
		// whether any deal above matched.
		if(AndroidInAppPurchaseManager.Instance.Inventory.Products.Count > 0) {
			AndroidMessage.Create("Result", "Restore Done");
			SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Restore Purchase Successful", string.Empty, string.Empty, 0);
		} else {
			AndroidMessage.Create("Result", "Nothing to Restore");
		}
	}

	/// <summary>
	/// Syncs the UI with stored deal flags: index i reads "deal" + (i+1), so index 0 reads "deal1".
	/// The purchased badge and the buy button are always set to opposite states.
	/// </summary>
	void CheckPurchaseStatus() {
		for(int i = 0; i < 8; i ++) {
			DealsPurchased[i].SetActive(GameConstants.GetDealPurchaseStatus("deal" + (i + 1)));
			DealsBuyButtons[i].SetActive(!GameConstants.GetDealPurchaseStatus("deal"+(i + 1)));
		}
	}
	
	/// <summary>
	/// Resets the top speed label, then sets the three stat bar widths and the speed text for the
	/// named vehicle. Matching is exact and case-sensitive against the GameObject name. An unknown
	/// name leaves the bars at the previous vehicle's widths and the label with no speed.
	/// </summary>
	void ChangeCarStats(string CarName) {
		VehicleTopSpeed.text = LanguageManager.Instance.GetTextValue("TopSpeed") + " ";
		switch(CarName) {
			case "Mini Zeal":
				CarStats[0].dimensions = new Vector2(100, 20);
				CarStats[1].dimensions = new Vector2(160, 20);
				CarStats[2].dimensions = new Vector2(210, 20);
				VehicleTopSpeed.text += "51 mph";
				break;
			
			case "Vagabond":
				CarStats[0].dimensions = new Vector2(192, 20);
				CarStats[1].dimensions = new Vector2(200, 20);
				CarStats[2].dimensions = new Vector2(175, 20);
				VehicleTopSpeed.text += "60 mph";
				break;

			case "Renegade X7":
				CarStats[0].dimensions = new Vector2(240, 20);
				CarStats[1].dimensions = new Vector2(280, 20);
				CarStats[2].dimensions = new Vector2(130, 20);
				VehicleTopSpeed.text += "75 mph";
				break;
			
			case "QuickSilver 5":
				CarStats[0].dimensions = new Vector2(250, 20);
				CarStats[1].dimensions = new Vector2(170, 20);
				CarStats[2].dimensions = new Vector2(250, 20);
				VehicleTopSpeed.text += "78 mph";
				break;
			
			case "Razor Load XL":
				CarStats[0].dimensions = new Vector2(125, 20);
				CarStats[1].dimensions = new Vector2(165, 20);
				CarStats[2].dimensions = new Vector2(180, 20);
				VehicleTopSpeed.text += "39 mph";
				break;
			
			case "Crush 3500":
				CarStats[0].dimensions = new Vector2(154, 20);
				CarStats[1].dimensions = new Vector2(200, 20);
				CarStats[2].dimensions = new Vector2(165, 20);
				VehicleTopSpeed.text += "48 mph";
				break;
			
			case "Militia Claw":
				CarStats[0].dimensions = new Vector2(192, 20);
				CarStats[1].dimensions = new Vector2(180, 20);
				CarStats[2].dimensions = new Vector2(160, 20);
				VehicleTopSpeed.text += "60 mph";
				break;
			case "Lifeguard S3":
				CarStats[0].dimensions = new Vector2(192, 20);
				CarStats[1].dimensions = new Vector2(165, 20);
				CarStats[2].dimensions = new Vector2(180, 20);
				VehicleTopSpeed.text += "60 mph";
				break;
			
			case "Oxirush":
				CarStats[0].dimensions = new Vector2(250, 20);
				CarStats[1].dimensions = new Vector2(200, 20);
				CarStats[2].dimensions = new Vector2(200, 20);
				VehicleTopSpeed.text += "78 mph";
				break;
			
			case "WW2 Impulse":
				CarStats[0].dimensions = new Vector2(317, 20);
				CarStats[1].dimensions = new Vector2(150, 20);
				CarStats[2].dimensions = new Vector2(160, 20);
				VehicleTopSpeed.text += "99 mph";
				break;
			
			case "Omni Coach":
				CarStats[0].dimensions = new Vector2(80, 20);
				CarStats[1].dimensions = new Vector2(210, 20);
				CarStats[2].dimensions = new Vector2(180, 20);
				VehicleTopSpeed.text += "39 mph";
				break;
			
			case "Air Master":
				CarStats[0].dimensions = new Vector2(107, 20);
				CarStats[1].dimensions = new Vector2(210, 20);
				CarStats[2].dimensions = new Vector2(190, 20);
				VehicleTopSpeed.text += "48 mph";
				break;
			
			case "School Transit":
				CarStats[0].dimensions = new Vector2(192, 20);
				CarStats[1].dimensions = new Vector2(230, 20);
				CarStats[2].dimensions = new Vector2(200, 20);
				VehicleTopSpeed.text += "60 mph";
				break;
			
			case "Freightranger 230":
				CarStats[0].dimensions = new Vector2(67, 20);
				CarStats[1].dimensions = new Vector2(135, 20);
				CarStats[2].dimensions = new Vector2(80, 20);
				VehicleTopSpeed.text += "21 mph";
				break;
			
			case "Steel Blizzard":
				CarStats[0].dimensions = new Vector2(125, 20);
				CarStats[1].dimensions = new Vector2(150, 20);
				CarStats[2].dimensions = new Vector2(100, 20);
				VehicleTopSpeed.text += "58 mph";
				break;
			
			case "Prime Fueler":
				CarStats[0].dimensions = new Vector2(150, 20);
				CarStats[1].dimensions = new Vector2(165, 20);
				CarStats[2].dimensions = new Vector2(135, 20);
				VehicleTopSpeed.text += "77 mph";
				break;
			
			case "Chiron 1":
				CarStats[0].dimensions = new Vector2(240, 20);
				CarStats[1].dimensions = new Vector2(280, 20);
				CarStats[2].dimensions = new Vector2(130, 20);
				VehicleTopSpeed.text += "82 mph";
				break;
			
			case "Wild Eagle":
				CarStats[0].dimensions = new Vector2(240, 20);
				CarStats[1].dimensions = new Vector2(280, 20);
				CarStats[2].dimensions = new Vector2(130, 20);
				VehicleTopSpeed.text += "70 mph";
				break;
			
			case "LifeGuard S4":
				CarStats[0].dimensions = new Vector2(240, 20);
				CarStats[1].dimensions = new Vector2(280, 20);
				CarStats[2].dimensions = new Vector2(130, 20);
				VehicleTopSpeed.text += "75 mph";
				break;
			
			case "Limo":
				CarStats[0].dimensions = new Vector2(240, 20);
				CarStats[1].dimensions = new Vector2(280, 20);
				CarStats[2].dimensions = new Vector2(130, 20);
				VehicleTopSpeed.text += "75 mph";
				break;
			
			case "Blue Slinger":
				CarStats[0].dimensions = new Vector2(160, 20);
				CarStats[1].dimensions = new Vector2(145, 20);
				CarStats[2].dimensions = new Vector2(138, 20);
				VehicleTopSpeed.text += "60 mph";
				break;
		}
	}
	
	/// <summary>
	/// Buys the displayed vehicle with coins when the total covers its price: 1200 coins against a
	/// price of 1000 leaves 200. Otherwise it opens the no-coins popup and changes nothing.
	/// </summary>
	void PurchaseCar() {
		if(GameConstants.GameTotalCoins >= GameConstants.GetVehiclePrice(CarName.text)) {
			GameConstants.GameTotalCoins -= GameConstants.GetVehiclePrice(CarName.text);
			TotalCoins.text = GameConstants.GameTotalCoins.ToString("00000");
			GameConstants.SetPurchaseStatus(CarName.text, true);
			LockIcon.SetActive(false);
			HOTween.To(VehiclePrice.transform, 0.4f, new TweenParms()
							.Prop("localPosition", new PlugVector3Y(-0.4f))
							.Ease(EaseType.EaseOutCirc));
			AndroidMessage.Create("Congratulations!", "You now owe "+  CarName.text);
			if(GameConstants.IsSoundEnabled) {
				AudSrc.PlayOneShot(AudClips[1]);
			}
			// Achievements use equality, so each fires only on the purchase that brings the owned
			// count to exactly 8, 10 or 16.
			GameConstants.OwnedVehicles ++;
			if(GameConstants.OwnedVehicles == 8) {
				SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_8_VEHICLES_ACHIEVEMENT_ID");
			} else if(GameConstants.OwnedVehicles == 10) {
				SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_10_VEHICLES_ACHIEVEMENT_ID");
			} else if(GameConstants.OwnedVehicles == 16) {
				SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.UnlockAchievementById("YOUR_16_VEHICLES_ACHIEVEMENT_ID");
			}
			SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Car "+ CarName.text + " with cois", string.Empty, string.Empty, 0);
		} else {
			NoCoinsPopup.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the popup that PurchaseCar opens when coins are short; Escape in Update does the
	/// same.
	/// </summary>
	void CloseCarLockedPopup() {
		NoCoinsPopup.SetActive(false);
	}

}
