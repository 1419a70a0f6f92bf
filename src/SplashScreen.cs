/*
 * Runs the startup splash: it fades the Fade sprite in and out before loading the title scene, and
 * meanwhile initialises the store and GameConstants. Defaults for a first launch are written only
 * while GameplayCount is zero, whereas vehicle prices are set again on every launch; GameplayCount
 * is incremented at the end of Start, so the first-launch block runs once.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour 
{
	public tk2dSprite Fade;
	/// <summary>
	/// Shared with NormalLevelCheck, which reads it to open the normal or precision tab and
	/// rewrites it whenever a tab is loaded.
	/// </summary>
	public static bool isNormalLevel = true;

	public MeshRenderer crossPromo;
	public static int InterstitialIndex = 3;

	void Start()
	{
		Fade.gameObject.SetActive(true);
		StartCoroutine("FadingScreen");

		Store.Init();		
		
		GameConstants.IsTutorialOn = false;

		if(GameConstants.GameplayCount == 0)
		{
			GameConstants.LevelCounter = 4;
			GameConstants.IsFreshGame = true;
			GameConstants.IsAnytimeTutorialOn = true;
			GameConstants.IsFirstTry = true;
			GameConstants.IsVideoAdUnlockable = 4;
			
			GameConstants.TotalFreezePowerUps = 3;
			GameConstants.RemainingFreezePowerUps = GameConstants.TotalFreezePowerUps;
			
			GameConstants.TotalInvinciblePowerUps = 3;
			GameConstants.RemainingInvinciblePowerUps = GameConstants.TotalInvinciblePowerUps;
			
			GameConstants.CameraIndex = 3;		
			GameConstants.OwnedVehicles = 5;
			GameConstants.CurrentFuelLevel = 20;
			GameConstants.TimeTillNextFuelFill = 0;
			GameConstants.SetPurchaseStatus("Lifeguard S3", true);
			GameConstants.SetPurchaseStatus("Omni Coach", true);
			GameConstants.SetPurchaseStatus("Mini Zeal", true);
			GameConstants.SetPurchaseStatus("Freightranger 230", true);
			GameConstants.SetPurchaseStatus("Razor Load XL", true);
			// Ascending star thresholds, 34 entries from 0 to 480, handed to SetLevelRowStarsReq.
			int[] RequiredStars = new int[] {0, 10, 20, 35, 50, 65, 80, 100, 110, 125, 140, 150, 165, 185, 200, 215, 230, 245, 260, 270, 285, 300, 320, 335, 350, 360, 380, 395, 410, 420, 440, 455, 470, 480};
			GameConstants.SetLevelRowStarsReq (RequiredStars);
			GameConstants.LastSeasonSelected = "Day";					
			GameConstants.IsSoundEnabled = true;
			GameConstants.IsSteeringsOnLeft = true;
			GameConstants.TopGearVehicle = "Mini Zeal";
			GameConstants.IsRemoveAdsPurchased = false;
			GameConstants.InterstitialCounter = 2;
			
			// Only these four system languages get their own locale code; every other language,
			// including English, ends in the en-US branch.
			if(Application.systemLanguage == SystemLanguage.French)
			{
				GameConstants.CurrentLanguage = "fr-FR";
			}	
			else if(Application.systemLanguage == SystemLanguage.Russian)
			{
				GameConstants.CurrentLanguage = "ru-RU";
			}	
			else if(Application.systemLanguage == SystemLanguage.Spanish)
			{
				GameConstants.CurrentLanguage = "es-ES";
			}	
			else if(Application.systemLanguage == SystemLanguage.Portuguese)
			{
				GameConstants.CurrentLanguage = "pt-BR";
			}	
			else
				GameConstants.CurrentLanguage = "en-US";
		}

		GameConstants.SetVehiclePrice("Vagabond", 2000);
		GameConstants.SetVehiclePrice("Renegade X7", 5000);
		GameConstants.SetVehiclePrice("QuickSilver 5", 10000);
		GameConstants.SetVehiclePrice("Crush 3500", 2000);
		GameConstants.SetVehiclePrice("Militia Claw", 5000);
		GameConstants.SetVehiclePrice("Oxirush", 2000);
		GameConstants.SetVehiclePrice("WW2 Impulse", 5000);
		GameConstants.SetVehiclePrice("Air Master", 2000);
		GameConstants.SetVehiclePrice("School Transit", 5000);
		GameConstants.SetVehiclePrice("Steel Blizzard", 2000);
		GameConstants.SetVehiclePrice("Prime Fueler", 5000);

		GameConstants.SetVehiclePrice("Chiron 1", 12000);
		GameConstants.SetVehiclePrice("Wild Eagle", 10000);
		GameConstants.SetVehiclePrice("Limo", 13000);
		GameConstants.SetVehiclePrice("LifeGuard S4", 8000);
		GameConstants.SetVehiclePrice("Blue Slinger", 9000);	
		GameConstants.GameplayCount++;
	}
	
	IEnumerator FadingScreen()
	{
		// Alpha falls from 1 by 0.01 per step, about 100 steps of at least 0.01 seconds each, so
		// the fade-in takes roughly a second or more; the screen then holds for 3 seconds.
		for(float i = 1f;i > 0.0f;i-=0.01f)
		{
			Fade.color  = new Color(0,0,0,i);			
			yield return new WaitForSeconds(0.01f);
		}
		yield return new WaitForSeconds (3f);
		
		// The fade-out rises by 0.025 per step, about 40 steps, so it is faster than the fade-in.
		for(float i = 0f;i < 1f;i+=0.025f)
		{
			Fade.color  = new Color(0,0,0,i);			
			yield return new WaitForSeconds(0.01f);				
		}
		// The event carries the already incremented GameplayCount, so the first launch reports 1.
		Singleton<AndroidGoogleAnalytics>.Instance.SendEvent ("Game Started", "", "", GameConstants.GameplayCount);
		SceneManager.LoadScene ("2_TitleScreen");
	}
}
