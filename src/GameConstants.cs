using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameConstants : MonoBehaviour {
		
	/// <summary>
	/// Placeholder leaderboard IDs must be replaced before the leaderboards can be used.
	/// </summary>
	public static string ScoreLBId = "YOUR_SCORE_LEADERBOARD_ID"; // Google Play Leaderboard ID
	public static string TopGearLBId = "YOUR_TOP_GEAR_LEADERBOARD_ID"; // Google Play Leaderboard ID
	public static string ScorePrecisionLBId = "YOUR_SCORE_PRECISION_LEADERBOARD_ID"; // Google Play Leaderboard ID
	public static Texture2D textureImage;

	public static void DeleteData ( ) {
		// Clears every stored key, including purchases, unlocks and settings, not just progress.
		ObscuredPrefs.DeleteAll ( );
		ObscuredPrefs.Save ( );
	}

	public static string GameUrl {
		set {
			ObscuredPrefs.SetString ( "GAME_URL", value );
			ObscuredPrefs.Save ( );
		}
		get {
			// Reads the same key that the setter writes, with no default value given.
			return ObscuredPrefs.GetString ( "GAME_URL" );
		}
	}

	public static bool IsAppInstalled {
		set {
			ObscuredPrefs.SetInt ( "IS_APP_INSTALLED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			// A missing key reads as 0, so this is false until it is set.
			return ObscuredPrefs.GetInt ( "IS_APP_INSTALLED" ) == 1 ? true : false;
		}
	}

	#region GameLoop

	///<summary>
	/// Stores how manytime game has been played.
	///</summary>
	public static int GameplayCount {
		set {
			// Every setter saves right away, so a loop of updates writes to storage once per call.
			ObscuredPrefs.SetInt ( "GAMEPLAY_COUNT", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "GAMEPLAY_COUNT" );
		}
	}

	///<summary>
	/// Counter to show interstitials.
	///</summary>
	public static int InterstitialCounter {
		set {
			ObscuredPrefs.SetInt ( "INTERSTITIAL_COUNTER", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "INTERSTITIAL_COUNTER" );
		}
	}
	///<summary>
	/// Stores how many time levels has been played.
	///</summary>
	public static int LevelCounter {
		set {
			ObscuredPrefs.SetInt ( "LEVEL_COUNTER", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "LEVEL_COUNTER" );
		}
	}

	///<summary>
	///Stores time till next fuel fill.
	///</summary>
	public static int TimeTillNextFuelFill {
		set {
			ObscuredPrefs.SetInt ( "TIME_TILL_NEXT_FUEL_FILL", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "TIME_TILL_NEXT_FUEL_FILL" );
		}
	}

	///<summary>
	/// Current fuel capacity of the car.
	///</summary>
	public static int CurrentFuelLevel {
		set {
			ObscuredPrefs.SetInt ( "CURRENT_FUEL_LEVEL", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "CURRENT_FUEL_LEVEL" );
		}
	}

	///<summary>
	/// Stores vehicle's price into memory permanently.
	///</summary>
	///<param name="key">
	/// A pair of value and key sstored. The key identifies the vehicle name.
	///</param>
	///<param name="value">
	/// A pair of value and key sstored. The value contains vehicle's amount.
	///</param>
	public static void SetVehiclePrice ( string key, int value ) {
		// The key is the vehicle name with a prefix; a missing price reads as 0.
		ObscuredPrefs.SetInt ( "PriceTagOf_" + key, value );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	/// Returns vehicle's price from memory.
	///</summary>
	///<returns>
	/// Amount of vehicle.
	///</returns>
	///<param name="key">
	/// A pair of value and key sstored. The key identifies the vehicle name.
	///</param>
	public static int GetVehiclePrice ( string key ) {
		return ObscuredPrefs.GetInt ( "PriceTagOf_" + key );
	}

	public static int RemainingInvinciblePowerUps {
		set {
			ObscuredPrefs.SetInt ( "INVINCIBILITY_REMAINING", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "INVINCIBILITY_REMAINING" );
		}
	}

	public static int TotalInvinciblePowerUps {
		set {
			ObscuredPrefs.SetInt ( "INVINCIBILITY_TOTAL", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "INVINCIBILITY_TOTAL" );
		}
	}

	public static int RemainingFreezePowerUps {
		set {
			ObscuredPrefs.SetInt ( "TIME_FREEZE_REMAINING", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "TIME_FREEZE_REMAINING" );
		}
	}

	public static int TotalFreezePowerUps {
		set {
			ObscuredPrefs.SetInt ( "TIME_FREEZE_TOTAL", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "TIME_FREEZE_TOTAL" );
		}
	}

	///<summary>
	/// Stores state of a car which unlocks a car if contains 1.
	///</summary>
	///<param name="key">
	/// A pair of value and key sstored. The key identifies the vehicle name.
	///</param>
	///<param name="value">
	/// A pair of value and key sstored. The value contains state of a vehicle.
	///</param>
	public static void SetPurchaseStatus ( string key, bool state ) {
		// Stored as 1 or 0; any value other than 1 reads back as not purchased.
		ObscuredPrefs.SetInt ( "ISVEHICLEPURCHASED_" + key, state == true ? 1 : 0 );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	/// Returns Purchase state of vehicle.
	///</summary>
	///<returns>
	/// If vahicle is unlocked then true else false.
	///</returns>
	///<param name="key">
	/// A pair of value and key sstored. The key identifies the vehicle name.
	///</param>
	public static bool GetPurchaseStatus ( string key ) {
		// A vehicle that was never stored reads as 0 and so counts as locked.
		int state = ObscuredPrefs.GetInt ( "ISVEHICLEPURCHASED_" + key );

		if ( state == 1 ) {
			return true;
		} else {
			return false;
		}
	}

	///<summary>
	///Determine whether show ad on damaging or not.
	///</summary>
	public static bool ShowAdOnDamageUse {
		set {
			ObscuredPrefs.SetInt ( "SHOWADONDAMAGEUSE", value ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			if ( ObscuredPrefs.GetInt ( "SHOWADONDAMAGEUSE" ) == 1 ) {
				return true;
			} else {
				return false;
			}
		}

	}

	///<summary>
	///Determine whether show ad on start or not.
	///</summary>
	public static bool ShowAdOnTimerUse {
		set {
			ObscuredPrefs.SetInt ( "SHOWADONTIMERUSE", value ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			if ( ObscuredPrefs.GetInt ( "SHOWADONTIMERUSE" ) == 1 ) {
				return true;
			} else {
				return false;
			}
		}

	}


	#endregion

	#region Player

	///<summary>
	/// Stores state of a deal which make a deal purchased if contains 1.
	///</summary>
	///<param name="key">
	/// A pair of value and key sstored. The key identifies the deal name.
	///</param>
	///<param name="value">
	/// A pair of value and key sstored. The value contains state of a deal.
	///</param>
	public static void SetDealPurchaseStatus ( string key, bool state ) {
		ObscuredPrefs.SetInt ( "ISDEALPURCHASED_" + key, state == true ? 1 : 0 );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	/// Returns Purchase state of deal.
	///</summary>
	///<returns>
	/// If deal is purchased then true else false.
	///</returns>
	///<param name="key">
	/// A pair of value and key sstored. The key identifies the deal name.
	///</param>
	public static bool GetDealPurchaseStatus ( string key ) {
		// A deal that was never stored reads as 0 and so counts as not purchased.
		int state = ObscuredPrefs.GetInt ( "ISDEALPURCHASED_" + key );

		if ( state == 1 ) {
			return true;
		} else {
			return false;
		}
	}

	///<summary>
	///Stores stars earned in a level in the game.
	///</summary>
	///<param name="LevelNumber">
	///Level number for which stars are to be stored.
	///</param>
	///<param name="Score">
	///The original number for stars.
	///</param>
	public static void SetLevelStars ( int LevelNumber, int Score ) {

		// For level 3 the key is "STARS_3"; the value replaces any earlier one, so callers must
		// keep the best result themselves.
		ObscuredPrefs.SetInt ( "STARS_" + LevelNumber.ToString ( ), Score );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Returns stars earned in a level in the game.
	///</summary>
	///<returns>
	///Amount of star earned in given level.
	///</returns>
	///<param name="LevelNumber">
	///Level number for which stars are to be returned.
	///</param>
	public static int GetLevelStars ( int LevelNumber ) {
		return ObscuredPrefs.GetInt ( "STARS_" + LevelNumber.ToString ( ) );
	}

	///<summary>
	///Stores stars earned in level prescision mode in the game.
	///</summary>
	///<param name="LevelNumber">
	///Level number for which stars are to be stored.
	///</param>
	///<param name="Score">
	///The original number for stars.
	///</param>
	public static void SetLevelStarsPrecision ( int LevelNumber, int Score ) {

		// There is no underscore after "STARS_PRECISION", so level 3 uses "STARS_PRECISION3"; it
		// must match the getter exactly.
		ObscuredPrefs.SetInt ( "STARS_PRECISION" + LevelNumber.ToString ( ), Score );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Returns stars earned in level prescision mode in the game.
	///</summary>
	///<returns>
	///Amount of star earned in given level.
	///</returns>
	///<param name="LevelNumber">
	///Level number for which stars are to be returned.
	///</param>
	public static int GetLevelStarsPrecision ( int LevelNumber ) {
		// Must use the same key form as the setter, "STARS_PRECISION" followed directly by the
		// number.
		return ObscuredPrefs.GetInt ( "STARS_PRECISION" + LevelNumber.ToString ( ) );
	}

	///<summary>
	///Stores score earned in a level in the game.
	///</summary>
	///<param name="LevelNumber">
	///Level number for which score are to be stored.
	///</param>
	///<param name="Score">
	///The original number for score.
	///</param>
	public static void SetLevelScore ( int LevelNumber, int Score ) {

		// Overwrites the stored score; a missing level reads as 0.
		ObscuredPrefs.SetInt ( "SCORE_" + LevelNumber.ToString ( ), Score );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Returns score earned in a level in the game.
	///</summary>
	///<returns>
	///Amount of score earned in given level.
	///</returns>
	///<param name="LevelNumber">
	///Level number for which score are to be returned.
	///</param>
	public static int GetLevelScore ( int LevelNumber ) {
		return ObscuredPrefs.GetInt ( "SCORE_" + LevelNumber.ToString ( ) );
	}

	///<summary>
	///Stores score earned in a level in precision mode in the game.
	///</summary>
	///<param name="LevelNumber">
	///Level number for which score are to be stored.
	///</param>
	///<param name="Score">
	///The original number for score.
	///</param>
	public static void SetLevelScorePrecision ( int LevelNumber, int Score ) {

		// Unlike the precision stars key, this key has an underscore before the level number, as
		// in "SCORE_PRECISION_3".
		ObscuredPrefs.SetInt ( "SCORE_PRECISION_" + LevelNumber.ToString ( ), Score );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Returns score earned in a level in precision mode in the game.
	///</summary>
	///<returns>
	///Amount of score earned in given level.
	///</returns>
	///<param name="LevelNumber">
	///Level number for which score are to be returned.
	///</param>
	public static int GetLevelScorePrecision ( int LevelNumber ) {
		return ObscuredPrefs.GetInt ( "SCORE_PRECISION_" + LevelNumber.ToString ( ) );
	}

	///<summary>
	///Stores total stars earned in the normal game mode.
	///</summary>
	public static int GameTotalStars {
		set {
			ObscuredPrefs.SetInt ( "GAME_TOTAL_STARS", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "GAME_TOTAL_STARS" );
		}
	}

	///<summary>
	///Stores total stars earned in precision game mode.
	///</summary>
	public static int GameTotalStarsPrecision {
		set {
			ObscuredPrefs.SetInt ( "GAME_TOTAL_STARS_PRECISION", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "GAME_TOTAL_STARS_PRECISION" );
		}
	}
		
	/// <summary>
	/// This is separate from GameTotalCoins, so spending coins does not have to change it.
	/// </summary>
	public static int TotalCoinsEarned {
		set {
			ObscuredPrefs.SetInt ( "TOTAL_COINS_EARNED", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "TOTAL_COINS_EARNED" );
		}
	}

	///<summary>
	///Stores total score earned in the normal game mode.
	///</summary>
	public static int GameTotalScore {
		set {
			ObscuredPrefs.SetInt ( "GAME_TOTAL_SCORE", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "GAME_TOTAL_SCORE" );
		}
	}

	///<summary>
	///Stores total score earned in precision game mode.
	///</summary>
	public static int GamePrecisionTotalScore {
		set {
			ObscuredPrefs.SetInt ( "GAME_PRECISION_TOTAL_SCORE", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "GAME_PRECISION_TOTAL_SCORE" );
		}
	}

	///<summary>
	///Stores total vehicles owned in game.
	///</summary>
	public static int OwnedVehicles {
		set {
			ObscuredPrefs.SetInt ( "OWNED_VEHICLES", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "OWNED_VEHICLES" );
		}
	}

	///<summary>
	///Stores camera number which player has purchased.
	///</summary>
	public static int CameraIndex {
		set {
			ObscuredPrefs.SetInt ( "CAMERA_INDEX", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "CAMERA_INDEX" );
		}
	}

	/// <summary>
	/// Determines whether this ile is fresh.
	/// </summary>
	/// <returns><c>true</c> if is fresh game; otherwise, <c>false</c>.</returns>
	public static bool IsFreshGame {
		set {
			// The key contains a space before "_GAME"; it must stay as written or stored values
			// would no longer be found.
			ObscuredPrefs.SetInt ( "IS_FRESH _GAME", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			// A missing key reads as 0, so a first install reports false until this is set.
			return ObscuredPrefs.GetInt ( "IS_FRESH _GAME" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Describes tutorial is on or not.
	///</summary>
	public static bool IsTutorialOn {
		set {
			ObscuredPrefs.SetInt ( "IS_TUTORIAL_ON", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_TUTORIAL_ON" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Describes first game started or not.
	///</summary>
	public static bool IsFirstGameStarted {
		set {
			ObscuredPrefs.SetInt ( "IS_GAME_STARTED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_GAME_STARTED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Describes level unlock purchased or not.
	///</summary>
	public static bool IsLevelUnlockPurchased {
		set {
			ObscuredPrefs.SetInt ( "IS_LEVEL_UNLOCK_PURCHASED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_LEVEL_UNLOCK_PURCHASED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Describes player has rated or not.
	///</summary>
	public static bool IsRated {
		set {
			ObscuredPrefs.SetInt ( "IS_RATED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_RATED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines whether tutorials are on all times or not.
	///</summary>
	public static bool IsAnytimeTutorialOn {
		set {
			ObscuredPrefs.SetInt ( "IS_ANYTIME_TUTORIAL_ON", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_ANYTIME_TUTORIAL_ON" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines player playing for first time or not.
	///</summary>
	public static bool IsFirstTry {
		set {
			ObscuredPrefs.SetInt ( "IS_FIRST_TRY", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_FIRST_TRY" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Stores total coins earned and lying in bank.
	///</summary>
	public static int GameTotalCoins {
		// This is the spendable balance; reads 0 when it has never been set.
		set {
			ObscuredPrefs.SetInt ( "GAME_TOTAL_COINS", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "GAME_TOTAL_COINS" );
		}
	}

	///<summary>
	///Determines whether sounds are enabled or not
	///</summary>
	public static bool IsSoundEnabled {
		set {
			ObscuredPrefs.SetInt ( "IS_SOUND_ENABLED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			// A missing key reads as 0, so sound counts as off until it is set to true.
			return ObscuredPrefs.GetInt ( "IS_SOUND_ENABLED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines whether ads have been removed or not.
	///</summary>
	public static bool IsRemoveAdsPurchased {
		set {
			ObscuredPrefs.SetInt ( "IS_REMOVE_ADS_PURCHASED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_REMOVE_ADS_PURCHASED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines whether rain is unlocked or not.
	///</summary>
	public static bool IsRainUnlocked {
		set {
			ObscuredPrefs.SetInt ( "IS_RAIN_UNLOCKED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_RAIN_UNLOCKED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines whether snow is unlocked or not.
	///</summary>
	public static bool IsSnowUnlocked {
		set {
			ObscuredPrefs.SetInt ( "IS_SNOW_UNLOCKED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_SNOW_UNLOCKED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines whether night is unlocked or not.
	///</summary>
	public static bool IsNightUnlocked {
		set {
			ObscuredPrefs.SetInt ( "IS_NIGHT_UNLOCKED", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_NIGHT_UNLOCKED" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines whether steerintooggl button setting is on left or not.
	///</summary>
	public static bool IsSteeringsOnLeft {
		set {
			ObscuredPrefs.SetInt ( "IS_STEERING_ON_LEFT", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_STEERING_ON_LEFT" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Stores last season selected for levels
	///</summary>
	public static string LastSeasonSelected {
		// Stored as free text; a missing key returns whatever ObscuredPrefs gives as its string
		// default.
		set {
			ObscuredPrefs.SetString ( "LAST_SEASON_SELECTED", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetString ( "LAST_SEASON_SELECTED" );
		}
	}

	///<summary>
	///Stores Topgear Vehicle name which is used in game.
	///</summary>
	public static string TopGearVehicle {
		set {
			ObscuredPrefs.SetString ( "TOP_GEAR_VEHICLE", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetString ( "TOP_GEAR_VEHICLE" );
		}
	}

	///<summary>
	///Stores current language
	///</summary>
	public static string CurrentLanguage {
		set {
			ObscuredPrefs.SetString ( "CURRENT_LANGUAGE", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetString ( "CURRENT_LANGUAGE" );
		}
	}

	///<summary>
	///Stores maximum drived speed.
	///</summary>
	public static float GameBestHighSpeed {
		set {
			ObscuredPrefs.SetFloat ( "GAME_BEST_HIGH_SPEED", value );
			ObscuredPrefs.Save ( );
		}
		get {
			// A missing key reads as 0 until a speed is stored.
			return ObscuredPrefs.GetFloat ( "GAME_BEST_HIGH_SPEED" );
		}
	}

	///<summary>
	///Determines whether fuel tutorial has been shown or not.
	///</summary>
	public static bool IsFuelTutorialShown {
		set {
			ObscuredPrefs.SetInt ( "IS_FUEL_TUTORIAL_SHOWN", value == true ? 1 : 0 );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_FUEL_TUTORIAL_SHOWN" ) == 1 ? true : false;
		}
	}

	///<summary>
	///Determines the start level is unlockable or not.
	///</summary>
	public static int IsVideoAdUnlockable {
		// Stored as a raw int rather than a 0/1 flag, so the meaning of other values is left to
		// the callers.
		set {
			ObscuredPrefs.SetInt ( "IS_VIDEO_UNLOCKABLE", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_VIDEO_UNLOCKABLE" );
		}
	}

	///<summary>
	///Determines the start level is unlockable or not.
	///</summary>
	public static int IsVideoAdUnlockablePrecision {
		set {
			ObscuredPrefs.SetInt ( "IS_VIDEO_UNLOCKABLE_PRECISION", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "IS_VIDEO_UNLOCKABLE_PRECISION" );
		}
	}

	///<summary>
	///Stores stars required to unlocked a level
	///</summary>
	public static int GetLevelRowStarsReq ( int RowNumber ) {
		// Rows are numbered from 0, matching the indexes written by SetLevelRowStarsReq; a missing
		// row reads as 0 stars.
		return ObscuredPrefs.GetInt ( "LEVEL_ROW_STAR_REQ_" + RowNumber.ToString ( ) );
	}

	public static void SetLevelRowStarsReq ( int[] lst ) {
		// Each entry i is stored under row i, so {0, 10, 25} sets row 0 to 0, row 1 to 10 and row
		// 2 to 25. Rows beyond the array keep their old values, and Save runs once for each
		// element.
		for (int i = 0; i < lst.Length; i++) {
			ObscuredPrefs.SetInt ( "LEVEL_ROW_STAR_REQ_" + i, lst [ i ] );
			ObscuredPrefs.Save ( );
		}
	}

	public static void ChangeLevelRowStarReq ( int levelno ) {
		// Sets the row's requirement to 0; despite the parameter name, this uses the row key, not
		// a level key.
		ObscuredPrefs.SetInt ( "LEVEL_ROW_STAR_REQ_" + levelno, 0 );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Stores a level to be unlocked on watching a ad.
	///</summary>
	///<param name="LevelNumber">
	///Level number to be unlocked on watching a ad.
	///</param>
	///<param name="Status">
	///Unlocked or not.
	///</param>
	public static void SetVideoUnlockedLevel ( int LevelNumber, bool Status ) {
		// The key is just the level number, for example "5", with no prefix, so it can clash with
		// any other key stored as a bare number.
		ObscuredPrefs.SetInt ( LevelNumber.ToString ( ), Status == true ? 1 : 0 );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Stores a level to be unlocked on watching a ad.
	///</summary>
	///<param name="LevelNumber">
	///Level number to be unlocked on watching a ad.
	///</param>
	///<param name="Status">
	///Unlocked or not.
	///</param>
	public static void SetVideoUnlockedLevelPrecision ( int LevelNumber, bool Status ) {
		// For level 5 the key is "Precision5", which keeps it apart from the bare key used in
		// normal mode.
		ObscuredPrefs.SetInt ( "Precision" + LevelNumber.ToString ( ), Status == true ? 1 : 0 );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Stores level a row to be unlocked on watching a ad.
	///</summary>
	///<param name="RowNumber">
	///Row number to be unlocked on watching a ad.
	///</param>
	///<param name="Status">
	///Unlocked or not.
	///</param>
	public static void SetVideoUnlockedRow ( int RowNumber, bool Status ) {
		// The key is "ROW_" plus the row number, so row 2 is stored under "ROW_2".
		ObscuredPrefs.SetInt ( "ROW_" + RowNumber, Status == true ? 1 : 0 );
		ObscuredPrefs.Save ( );
	}

	///<summary>
	///Determines whether a level is unlockble after watching a video or not.
	///</summary>
	///<returns>
	///Yes or no
	///</returns>
	///<param name="LevelNumber">
	///Level number to be get checked.
	///</param>
	public static bool GetVideoUnlockedLevel ( int LevelNumber ) {
		// This must use the same bare number key as SetVideoUnlockedLevel; a missing key reads as
		// locked.
		return ObscuredPrefs.GetInt ( LevelNumber.ToString ( ) ) == 1 ? true : false;
	}

	///<summary>
	///Determines whether a row is unlockble after watching a video or not.
	///</summary>
	///<returns>
	///Yes or no
	///</returns>
	///<param name="RowNumber">
	///Row number to be get checked.
	///</param>
	public static bool GetVideoUnlockedRow ( int RowNumber ) {
		// Uses the same "ROW_" key as SetVideoUnlockedRow.
		return ObscuredPrefs.GetInt ( "ROW_" + RowNumber.ToString ( ) ) == 1 ? true : false;
	}

	///<summary>
	///Stores total number of levels in snow.
	///</summary>
	public static int TotalLevelsInSnow {
		set {
			ObscuredPrefs.SetInt ( "LEVELS_IN_SNOW", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "LEVELS_IN_SNOW" );
		}
	}

	///<summary>
	///Stores total number of levels in rain.
	///</summary>
	public static int TotalLevelsInRain {
		set {
			ObscuredPrefs.SetInt ( "LEVELS_IN_RAIN", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "LEVELS_IN_RAIN" );
		}
	}

	///<summary>
	///Stores total number of levels in night.
	///</summary>
	public static int TotalLevelsInNight {
		set {
			ObscuredPrefs.SetInt ( "LEVELS_IN_NIGHT", value );
			ObscuredPrefs.Save ( );
		}
		get {
			return ObscuredPrefs.GetInt ( "LEVELS_IN_NIGHT" );
		}
	}

	#endregion
}
