using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level scene's HUD, on the HUD camera (the tk2dCamera object): the driving controls, the level clock,
/// the park text, the end screen and the tutorial steps.
/// </summary>
public class HUD : MonoBehaviour
{
	public static int TutorialObjectCounter;
	public static bool ParkingComplete;
	public static bool ChoosingCar;
	public static Level LevelInstance;

	public GameObject Controls;
	public Transform Wheel;
	public Transform Pedals;
	public GameObject ParkText;
	public GameObject ParkingGearTutorial;
	public GameObject TutorialNextButton;
	public tk2dTextMesh TimerText;
	public tk2dTextMesh ResultText;
	public GameEndScreen EndScreen;

	EVP.VehicleController Vehicle;
	bool Gas, Brake, Failed;
	float TimeLeft, Elapsed;

	void Awake()
	{
		ParkingComplete = false;
	}

	/// <summary>
	/// Sent when Drive starts the level: the steering wheel goes to the side the settings name and the
	/// pedals to the other, and the clock starts from the level's total time (Top Gear has no clock).
	/// </summary>
	void ShowControls(GameObject vehicle)
	{
		ChoosingCar = false;
		Vehicle = vehicle.GetComponent<EVP.VehicleController>();
		Controls.SetActive(true);
		float Side = GameConstants.IsSteeringsOnLeft ? -1f : 1f;
		Wheel.localPosition = new Vector3(2.8f * Side, Wheel.localPosition.y, Wheel.localPosition.z);
		Pedals.localPosition = new Vector3(-2.8f * Side, Pedals.localPosition.y, Pedals.localPosition.z);
		if (LevelSelectScreen.LevelMode != "TopGear")
		{
			TimeLeft = LevelInstance.LevelTotalTime;
			TimerText.gameObject.SetActive(true);
		}
		if (GameConstants.IsTutorialOn)
			ShowTutorialStep();
	}

	void Update()
	{
		if (Vehicle == null || ParkingComplete || Failed)
			return;
		Vehicle.steerInput = SteeringWheel.SteeringRotation;
		Vehicle.throttleInput = Gas ? 1f : 0f;
		Vehicle.brakeInput = Brake ? 1f : 0f;
		if (LevelSelectScreen.LevelMode == "TopGear")
			return;

		Elapsed += Time.deltaTime;
		TimeLeft -= Time.deltaTime;
		TimerText.text = Mathf.FloorToInt(Mathf.Clamp(TimeLeft, 0f, LevelInstance.LevelTotalTime)).ToString();
		if (ParkingSpot.IsParked && Mathf.Abs(Vehicle.speed) < 0.1f)
			LevelComplete();
		else if (TimeLeft <= 0f && !GameConstants.IsTutorialOn)
			LevelFailed();
	}

	void StopVehicle()
	{
		Controls.SetActive(false);
		TimerText.gameObject.SetActive(false);
		Vehicle.GetComponent<Rigidbody>().isKinematic = true;
	}

	void LevelComplete()
	{
		ParkingComplete = true;
		StopVehicle();
		BlinkParkText(false);
		EndScreen.gameObject.SetActive(true);
		EndScreen.WinPopup.SetActive(true);
		if (GameConstants.IsTutorialOn)
		{
			ResultText.text = "Tutorial complete";
			Invoke("EndTutorial", 3f);
			return;
		}

		int Level = LevelSelectScreen.LevelNumber;
		int Stars = Elapsed <= LevelInstance.TimeFor5Star ? 5 : Elapsed <= LevelInstance.TimeFor4Star ? 4 : Elapsed <= LevelInstance.TimeFor3Star ? 3 : Elapsed <= LevelInstance.TimeFor2Star ? 2 : 1;
		int Score = Mathf.FloorToInt(TimeLeft) * 10;
		// The stored values are replaced, so only a better result is written and its gain added to the totals.
		if (SplashScreen.isNormalLevel)
		{
			if (Level == 1 && GameConstants.GetLevelScore(1) == 0)
				GameConstants.IsFirstGameStarted = true;
			int OldStars = GameConstants.GetLevelStars(Level), OldScore = GameConstants.GetLevelScore(Level);
			if (Stars > OldStars)
			{
				GameConstants.SetLevelStars(Level, Stars);
				GameConstants.GameTotalStars += Stars - OldStars;
			}
			if (Score > OldScore)
			{
				GameConstants.SetLevelScore(Level, Score);
				GameConstants.GameTotalScore += Score - OldScore;
			}
		}
		else
		{
			int OldStars = GameConstants.GetLevelStarsPrecision(Level), OldScore = GameConstants.GetLevelScorePrecision(Level);
			if (Stars > OldStars)
			{
				GameConstants.SetLevelStarsPrecision(Level, Stars);
				GameConstants.GameTotalStarsPrecision += Stars - OldStars;
			}
			if (Score > OldScore)
			{
				GameConstants.SetLevelScorePrecision(Level, Score);
				GameConstants.GamePrecisionTotalScore += Score - OldScore;
			}
		}

		int Reward = GameConstants.LastSeasonSelected == "Night" ? 200 : GameConstants.LastSeasonSelected == "Snow" ? 150 : GameConstants.LastSeasonSelected == "Rain" ? 100 : 0;
		GameConstants.GameTotalCoins += Reward;
		GameConstants.TotalCoinsEarned += Reward;
		ResultText.text = "Stars " + Stars + "   Score " + Score + "   Time " + Elapsed.ToString("0.0") + " s   Coins +" + Reward;

		CameraFollow.ScoreForScreenshot = Score;
		Camera.main.SendMessage("ShowScreenshotAnim");
	}

	void LevelFailed()
	{
		Failed = true;
		StopVehicle();
		CameraTouchOrbit.LevelFailedCheck = true;
		ResultText.text = "Time is up";
		EndScreen.gameObject.SetActive(true);
		EndScreen.LosePopup.SetActive(true);
	}

	void EndTutorial()
	{
		GameConstants.IsTutorialOn = false;
		SceneManager.LoadScene("2_TitleScreen");
	}

	void BlinkParkText(bool Blink)
	{
		CancelInvoke("BlinkPark");
		ParkText.SetActive(Blink);
		if (Blink)
			InvokeRepeating("BlinkPark", 0.3f, 0.3f);
	}

	void BlinkPark()
	{
		ParkText.SetActive(!ParkText.activeSelf);
	}

	void CheckLBTopGearScore()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
			GooglePlayManager.Instance.SubmitScoreById(GameConstants.TopGearLBId, (long)(CameraFollow.VehicleTotalTimeOnTopSpeed * 1000));
	}

	/// <summary>
	/// Shows the level's tutorial step for TutorialObjectCounter: step 4 moves the camera to the cockpit,
	/// step 5 holds the vehicle until the camera is changed, and the last step shows the tutorial spot.
	/// </summary>
	void ShowTutorialStep()
	{
		GameObject[] Steps = LevelInstance.TutorialLevels;
		for (int i = 0; i < Steps.Length; i++)
			Steps[i].SetActive(i == TutorialObjectCounter - 1);
		TutorialNextButton.SetActive(TutorialObjectCounter != 5 && TutorialObjectCounter < Steps.Length);
		Vehicle.GetComponent<Rigidbody>().isKinematic = TutorialObjectCounter == 5;
		if (TutorialObjectCounter == 4)
			Camera.main.SendMessage("ChangeTutorialCamera");
		if (TutorialObjectCounter == Steps.Length)
			Camera.main.GetComponent<CameraFollow>().ParkingSlot.gameObject.SetActive(true);
	}

	void ResumeGameplayAfterCameraChange()
	{
		TutorialObjectCounter++;
		ShowTutorialStep();
	}

	void ShowParkingGearTutorial()
	{
		if (GameConstants.IsTutorialOn)
			ParkingGearTutorial.SetActive(true);
	}

	void ButtonActions(string actn)
	{
		switch (actn)
		{
			case "GasDown":
				Gas = true;
				break;
			case "GasUp":
				Gas = false;
				break;
			case "BrakeDown":
				Brake = true;
				break;
			case "BrakeUp":
				Brake = false;
				break;
			case "TutorialNext":
				TutorialObjectCounter++;
				ShowTutorialStep();
				break;
			case "Retry":
				// An empty tank, or a locked level played once through the video, goes back to the level select.
				LevelSelectScreen.ShowFuelEmpty = GameConstants.CurrentFuelLevel < 1;
				SceneManager.LoadScene(LevelSelectScreen.ShowFuelEmpty || LevelSelectScreen.IsPlayingLockedLevel ? "3_LevelSelectScreen" : "Level");
				break;
			case "Back":
				// Top Gear has no level select behind it, so it goes back to the title.
				SceneManager.LoadScene(LevelSelectScreen.LevelMode == "TopGear" ? "2_TitleScreen" : "3_LevelSelectScreen");
				break;
		}
	}
}
