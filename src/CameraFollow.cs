/*
 * Runs a chase camera that trails a vehicle, along with the driving HUD around it: the
 * speedometer, a GPS arrow toward the parking slot or the next checkpoint, a top-speed timer with
 * a best-time record, and the screenshot and share display. OnEnable restores the saved view and
 * sets up state for each level mode. ChangeCamera cycles four presets by writing distance, height,
 * damping, viewHeightRatio, followVelocity and the target's local offset, and Update reads those
 * fields every frame to place the camera. BringDownCamera temporarily overrides the same fields
 * near the parking slot and later restores saved copies, so the two share state. Several methods
 * have no caller in this class and run only when something else invokes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using SmartLocalization;
using SA.Common.Pattern;

public class CameraFollow : MonoBehaviour
{
	public Camera HUDCam;
	public EVP.VehicleController Vehicle;
	public GameObject CockpitImage;
	public GameObject CurrentSeason;
	public GameObject[] Checkpoints;
	public GameObject SSCamera;
	public GameObject ScreenshotImage;
	public GameObject ScreenshotLoading;
		
	/// <summary>
	/// View preset in use, 1 to 4. OnEnable stores one less than the saved index because
	/// ChangeCamera increments before applying a preset; for example, a saved 3 is stored as 2 and
	/// becomes 3 again.
	/// </summary>
	private int CamPosIndex = 1;
	private Transform m_transform; // shortcut
	
	public float distance = 10f; // desired distance from target
	public float height = 5f; // how high to be above target
	public float viewHeightRatio = 0.5f; // where to look at, relative to height from target
	public float heightDamping = 2f; // higher = faster and snaps more onto target, while lower gives more smooth motion
	public float rotationDamping = 3f; // higher = faster and snaps more onto target, while lower gives more smooth motion
		
	public Transform target;
	public Transform GPS;
	public Transform GPSDir;
	public Transform GPSIndctr;
	public Transform TopSpeedShine;

	public static int ScoreForScreenshot;
	
	// Camera following either target forward direction or velocity, but filtered heavily to get smooth and nice motion
	// this is generally yielding best results for arcade cars or when using a hover car with no suspension
	private int CurrentCheckpointIndex;
	/// <summary>
	/// Yaw in degrees that Update eases the camera toward, taken from the smoothed velocity or from
	/// the target's heading.
	/// </summary>
	private float m_smoothTargetAngle = 0f;
	/// <summary>
	/// Speed at or above which the top-speed timer runs: 70% of the vehicle's maxSpeedForward, so a
	/// max of 100 gives 70.
	/// </summary>
	private float VehicleTopSpeed;
	/// <summary>
	/// Length of the current top-speed run, advanced in 0.1 s steps by CalculateHighSpeedPoints.
	/// </summary>
	private float TmpSecs;
	/// <summary>
	/// Target position from the previous frame, used to derive its velocity by finite difference.
	/// </summary>
	private Vector3 m_smoothLastPos = Vector3.zero;
	private Vector3 m_smoothVelocity = Vector3.zero;
	/// <summary>
	/// Static sum of all finished top-speed runs, reset on each OnEnable.
	/// </summary>
	public static float VehicleTotalTimeOnTopSpeed;
	
	private float xDeg = 0.0f;
	private float yDeg = 0.0f;
	
	void OnEnable ()
	{
		m_transform = GetComponent<Transform>(); // assumes you attached this script to a camera
		// Example: CameraIndex 4 gives 3 here, which ChangeCamera turns into 4.
		CamPosIndex = GameConstants.CameraIndex - 1;
		ChangeCamera();
		
		// TopGear mode has no parking destination, so the GPS arrow is hidden there.
		if(LevelSelectScreen.LevelMode == "TopGear")
			GPS.gameObject.SetActive(false);
		else
		{
			// GPSDir becomes a child of the vehicle, so the localEulerAngles.y that Update reads
			// is the bearing relative to the vehicle's heading.
			GPSDir.parent  = target.parent;
			// The up/down indicator is polled once per second only when the slot sits above a
			// height of 2.
			if(ParkingSlot.transform.position.y > 2f)
			InvokeRepeating("CheckGPSIndctr", 0f,1f);
		}
		
		// The target must be a child of the vehicle, because ChangeCamera moves the target's local
		// position to set the viewpoint relative to it.
		Vehicle = target.parent.GetComponent<EVP.VehicleController>();
		// Example: maxSpeedForward 100 gives 100 - 30 = 70.
		VehicleTopSpeed = Vehicle.maxSpeedForward - (Vehicle.maxSpeedForward * 0.3f);
		VehicleTotalTimeOnTopSpeed = 0f;
		
		if(GameConstants.LastSeasonSelected == "Rain")
			StartCoroutine("CauseLightning");

		if(LevelSelectScreen.LevelMode == "Buses" || LevelSelectScreen.LevelMode == "Trailers")
			CockpitImage.GetComponent<tk2dSprite>().SetSprite("Cockpit_Bus");

		if(LevelSelectScreen.LevelMode == "Ambulances")
		{
			CurrentCheckpointIndex = 0;
			target.root.Find("AmbLights").gameObject.SendMessage("StartAmbulance");
			// Checkpoint 0 stays active. The rest stay hidden until they are reached, and the
			// counter starts at "0 / N". At night every checkpoint's light is on.
			if(GameConstants.LastSeasonSelected == "Night")
				Checkpoints[0].GetComponent<Light>().enabled = true;
			for(int i=1; i<Checkpoints.Length; i++)
			{
				if(GameConstants.LastSeasonSelected == "Night")
					Checkpoints[i].GetComponent<Light>().enabled = true;
				Checkpoints[i].SetActive(false);
			}
			// The slot stays hidden until CheckPointCollected has passed the last checkpoint.
			ParkingSlot.gameObject.SetActive(false);
			CheckpointText.transform.parent.gameObject.SetActive(true);
			// Endless yoyo spin of 180 degrees relative to the current rotation.
			// CheckPointCollected kills this tween and starts the same one on the next checkpoint.
			HOTween.To(Checkpoints[0].transform, 2f,new TweenParms().Loops(-1, LoopType.YoyoInverse).Ease(EaseType.Linear)
	        	.Prop("localRotation", Quaternion.Euler(0,180,0), true));
			// With five checkpoints this shows "0 / 5".
			CheckpointText.text = CurrentCheckpointIndex + " / " + Checkpoints.Length;
		}
		
		// Seeding both from the target keeps the first Update from computing velocity against
		// Vector3.zero, which would give a huge spike and swing the angle.
		m_smoothLastPos = target.position;
		m_smoothTargetAngle = target.eulerAngles.y;		
	}
	
	/// <summary>
	/// From the cockpit view this cycles on to view 3. In Ambulance mode it clears IsUnderBridge
	/// first, so ChangeCamera's early return cannot block the switch.
	/// </summary>
	private void CheckCamera()
	{
		if(CamPosIndex == 2)
			ChangeCamera();
		else if(LevelSelectScreen.LevelMode == "Ambulances")
		{
			IsUnderBridge = false;
			ChangeCamera();
		}
	}

	private void CheckGPSIndctr()
	{
		// A dead zone of ±1 unit hides the arrow. Example: target y 10 and slot y 5 give a
		// difference of 5, so the arrow is shown rotated to 270.
		if(target.position.y - ParkingSlot.transform.position.y > 1f)
		{
			GPSIndctr.gameObject.SetActive(true);
			GPSIndctr.transform.localRotation = Quaternion.Euler(0,0, 270f);
		}
		else if(target.position.y - ParkingSlot.transform.position.y < -1f)
		{
			GPSIndctr.gameObject.SetActive(true);
			GPSIndctr.transform.localRotation = Quaternion.Euler(0,0, 90f);
		}
		else
		{
			GPSIndctr.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Applies the cockpit preset directly, without the increment, sound or analytics of
	/// ChangeCamera, and saves index 2.
	/// </summary>
	private void ChangeTutorialCamera()
	{
		CamPosIndex = 2;
		
		heightDamping = 10f;
		rotationDamping = 10f;
		target.transform.localPosition = new Vector3(-0.33f, 1.26f, 1.04f);
		distance = 0.15f;
		height = -0.02f;
		viewHeightRatio = 1f;
		followVelocity = false;
		CockpitImage.SetActive(true);
		
		GameConstants.CameraIndex = CamPosIndex;
	}
	
	private void ChangeCamera()
	{
		// Resumes the tutorial at step 5 only once; the flag stops the message from being sent
		// again.
		if(HUD.TutorialObjectCounter == 5f && !IsTutorialCamChanged)
		{
			HUDCam.SendMessage("ResumeGameplayAfterCameraChange");
			IsTutorialCamChanged = true;
		}
		
		// The click plays even when the bridge check below then blocks the switch.
		if(GameConstants.IsSoundEnabled)
			AudSrc.PlayOneShot(AudClips[3]);
		
		if(IsUnderBridge)
			return;

		// Wraps 1→2→3→4→1.
		if(++CamPosIndex > 4)
			CamPosIndex = 1;
		
		// set the values for all the camera positions
		if(CamPosIndex == 1)
		{
			// View 1: far chase, 10 back and 5 up, facing along the direction of travel.
			heightDamping = 2f;
			rotationDamping = 3f;
			target.transform.localPosition = new Vector3(-2.22f,0f,0f);
			distance = 10f;
			height = 5f;
			viewHeightRatio = 0.5f;
			followVelocity = true;
			CockpitImage.SetActive(false);
			GameConstants.CameraIndex = CamPosIndex;
		}
		else if(CamPosIndex == 2)
		{
			// View 2: cockpit. Damping of 10 keeps the camera locked to the seat, the target moves
			// to a driver position for each vehicle type, and distance 0.15 puts the camera just
			// behind it.
			heightDamping = 10f;
			rotationDamping = 10f;
			if(LevelSelectScreen.LevelMode == "Ambulances")
				target.transform.localPosition = new Vector3(-0.45f, 1.37f, 2.134f);
			else if(LevelSelectScreen.LevelMode == "Buses")
				target.transform.localPosition = new Vector3(-0.6f, 1.97f, 3.97f);
			else if(LevelSelectScreen.LevelMode == "Trailers")
			{
				if(target.root.name == "Steel Blizzard")
					target.transform.localPosition = new Vector3(-0.43f, 1.86f, 1.91f);
				else
					target.transform.localPosition = new Vector3(-0.43f, 1.86f, 0.89f);
			}
			else
				target.transform.localPosition = new Vector3(-0.33f, 1.26f, 1.04f);
			distance = 0.15f;
			
			if(LevelSelectScreen.LevelMode == "Trucks")
				height = 0.11f;
			else
				height = -0.02f;
			
			viewHeightRatio = 1f;
			followVelocity = false;
			CockpitImage.SetActive(true);
			GameConstants.CameraIndex = CamPosIndex;
		}
		else if(CamPosIndex == 3)
		{
			// View 3: close chase, pulled farther back for buses and trailers.
			heightDamping = 2f;
			rotationDamping = 3f;
			target.transform.localPosition = new Vector3(0f,0f,0f);
			if(LevelSelectScreen.LevelMode == "Buses" || LevelSelectScreen.LevelMode == "Trailers")
			{
				distance = 8f;
				height = 5f;
			}
			else
			{
				distance = 5f;
				height = 3.5f;
			}
			viewHeightRatio = 0.32f;
			followVelocity = true;
			CockpitImage.SetActive(false);
			GameConstants.CameraIndex = CamPosIndex;
		}
		else if(CamPosIndex == 4)
		{
			// View 4: high overhead view that follows the vehicle's heading rather than its
			// velocity.
			heightDamping = 2f;
			rotationDamping = 3f;
			target.transform.localPosition = new Vector3(0f,0f,0f);
			if(LevelSelectScreen.LevelMode == "Buses" || LevelSelectScreen.LevelMode == "Trailers")
			{
				distance = 3f;
				height = 17.5f;
			}
			else
			{
				distance = 5f;
				height = 16.75f;
			}
			viewHeightRatio = 0.4f;
			followVelocity = false;
			CockpitImage.SetActive(false);
			GameConstants.CameraIndex = CamPosIndex;
		}
		
		AndroidGoogleAnalytics.Instance.SendEvent("Changed camera to "+CamPosIndex, "", "", 0L);
	}
	
	/// <summary>
	/// Copies of the view saved by BringDownCamera before it eases in, and written back when the
	/// restore finishes.
	/// </summary>
	private float dist, hght, hghtdamp, rotdamp, dsthgtratio;
	public bool followVelocity;
	private bool IsUnderBridge, IsSwipingWhileCam4, CamUnderParking, CrossedHighScore, IsOnHighSpeed, IsTutorialCamChanged, IsRestoringCam;
	private Vector3 tmpCenterPos;
	public tk2dSprite ParkingSlot;
	public tk2dTextMesh SpeedometerTxt, HighSpeedText, BestHighSpeedText, CheckpointText;
	public tk2dTextMesh[] ScreenshotTexts;
	
	/// <summary>
	/// A true status eases the camera closer and lower in fixed steps; a false status eases it back
	/// to the saved view. Nothing happens in cockpit view. Example for the default mode from view
	/// 1: distance falls 10→2 in steps of 0.1, about 80 steps, each lasting at least one frame,
	/// while height falls 5→2.3 in 27 steps.
	/// </summary>
	private IEnumerator BringDownCamera(bool status)
	{
		if(CamPosIndex == 2)
			yield break;
		
		if(status)
		{
			CamUnderParking = true;
			// The current view is saved before easing in, unless a restore is still running: its
			// view is only half restored, so the one saved before it stays. The restore branch runs
			// only while CamUnderParking is set, so it cannot restore values that were never saved.
			if(!IsRestoringCam)
			{
				dist = distance; hght = height; hghtdamp = heightDamping; rotdamp = rotationDamping;
				tmpCenterPos = target.transform.localPosition;
				dsthgtratio = viewHeightRatio;
			}
			IsRestoringCam = false;
			heightDamping = 15f;
			rotationDamping = 15f;
			// These sizes stay while the camera is eased in; the restore sets back the smaller
			// ones.
			ParkColl1.size = new Vector3(35,21,45);
			ParkColl2.size = new Vector3(17,7,41);
			
			if(LevelSelectScreen.LevelMode == "Buses")
			{
				while(distance > 2f || height > 3f)
				{
					// Leaving the slot mid-ease clears the flag, and this ends the loop early.
					if(!CamUnderParking)
						break;
					distance -= (distance > 2f)?0.5f:0f;
					height -= (height > 3f)?0.5f:0f;
					// Keeps the saved x offset but pins y and z for the lowered view.
					target.transform.localPosition = new Vector3(tmpCenterPos.x, 0f, 4f);
					// The look point rises by 0.08 per step until the ratio reaches 0.7.
					viewHeightRatio += (viewHeightRatio < 0.7f)?0.08f:0f;
					yield return new WaitForSeconds(0.05f);
				}
			}
			else if(LevelSelectScreen.LevelMode == "Trailers")
			{
				while(distance > 2f || height > 3f)
				{
					if(!CamUnderParking)
						break;
					distance -= (distance > 2f)?0.5f:0f;
					height -= (height > 3f)?0.5f:0f;
					target.transform.localPosition = new Vector3(tmpCenterPos.x, -0.3f, 2.35f);
					viewHeightRatio += (viewHeightRatio < 0.7f)?0.08f:0f;
					yield return new WaitForSeconds(0.01f);
				}
			}
			else if(LevelSelectScreen.LevelMode == "Ambulances")
			{
				while(distance > 2f || height > 3f)
				{
					if(!CamUnderParking)
						break;
					distance -= (distance > 2f)?0.02f:0f;
					height -= (height > 3f)?0.02f:0f;
					target.transform.localPosition = new Vector3(tmpCenterPos.x, 0.4f, 1.47f);
					viewHeightRatio += (viewHeightRatio < 0.7f)?0.03f:0f;
					yield return new WaitForSeconds(0.05f);
				}			
			}
			else
			{
				while(distance > 2f || height > 2.3f)
				{
					if(!CamUnderParking)
						break;
					distance -= (distance > 2f)?0.1f:0f;
					height -= (height > 2.3f)?0.1f:0f;
					target.transform.localPosition = new Vector3(tmpCenterPos.x, 0f, 0f);
					viewHeightRatio += (viewHeightRatio < 0.7f)?0.03f:0f;
					yield return new WaitForSeconds(0.01f);
				}
			}
			// Set even when the loop broke early, so the lowered view follows the vehicle's
			// heading.
			followVelocity = false;
		}
		else if(CamUnderParking)
		{
			CamUnderParking = false;
			IsRestoringCam = true;
			target.transform.localPosition = tmpCenterPos;
			// Re-entering the spot sets the flag again and ends this restore here, so the ease-in
			// goes on and the assignments below wait for the next exit.
			while(distance < dist || height < hght)
			{
				if(CamUnderParking)
					yield break;
				// Example: easing from 2 back to a saved 10 in steps of 0.05 takes 160 steps.
				distance += (distance < dist)?0.05f:0f;
				height += (height < hght)?0.05f:0f;
				viewHeightRatio -= (viewHeightRatio > dsthgtratio)?0.03f:0f;
				yield return new WaitForSeconds(0.001f);
			}
			// Fixed steps can overshoot the saved values by up to one step, so the exact values
			// are written back here.
			viewHeightRatio = dsthgtratio;
			ParkColl1.size = new Vector3(20,13,30);
			ParkColl2.size = new Vector3(7,7,41);
			distance = dist;
			height = hght;
			heightDamping = hghtdamp;
			rotationDamping = rotdamp;
			CamUnderParking = false;
			IsRestoringCam = false;
		}
	}

	private Quaternion currentRotation;
	private Quaternion desiredRotation;
	private Quaternion rotation;

	public BoxCollider ParkColl1, ParkColl2;
	public AudioSource AudSrc;
	public AudioClip[] AudClips;
	
	private Texture2D SSTexture;
	private void Update()
	{
		// Once parking is complete the camera and HUD stop updating, and only the cockpit overlay
		// is hidden.
		if(HUD.ParkingComplete)
		{
			CockpitImage.SetActive(false);
			return;
		}
		
		// Forward speed is shown times 3 and reverse as its absolute value, padded to three
		// digits: 20 shows "060" and -5 shows "005".
		SpeedometerTxt.text = ((Vehicle.speed > 0f)?Vehicle.speed * 3 : Vehicle.speed * -1).ToString("000");
		
		// The weather object follows the target at a fixed height of 15.
		if(CurrentSeason != null)
			CurrentSeason.transform.position = new Vector3(target.position.x, 15f, target.position.z);
		
		// calculate top speed points
		if(Vehicle.speed >= VehicleTopSpeed)
		{
			if(!IsOnHighSpeed)
			{
				// Start of a run: slide the panel in, reset the timer and tick it every 0.1 s.
				IsOnHighSpeed = true;
				TmpSecs = 0f;
				HOTween.To(HighSpeedText.transform.parent, 0.2f, new TweenParms().Ease(EaseType.EaseOutBounce)
	        		.Prop("localPosition", new PlugVector3X(-0.65f)));
				HighSpeedText.scale = new Vector3(0.4f, 0.4f, 0.4f);
				InvokeRepeating("CalculateHighSpeedPoints", 0f, 0.1f);
				BestHighSpeedText.text = LanguageManager.Instance.GetTextValue("Best") + " : " + GameConstants.GameBestHighSpeed.ToString("00.0") + " sec";
			}
		}
		else
		{
			if(IsOnHighSpeed)
			{
				// End of a run: stop ticking and add the run to the total.
				IsOnHighSpeed = false;
				CancelInvoke("CalculateHighSpeedPoints");
				VehicleTotalTimeOnTopSpeed += TmpSecs;
				
				if(LevelSelectScreen.LevelMode == "TopGear")
					HUDCam.gameObject.SendMessage("CheckLBTopGearScore");

				// When a record was set, the slide-out waits 1 s so the shine plays first.
				HOTween.To(HighSpeedText.transform.parent, 0.2f, new TweenParms().Ease(EaseType.EaseOutBounce)
	        		.Prop("localPosition", new PlugVector3X(0.4f)).Delay((CrossedHighScore)?1f:0f));
				
				if(CrossedHighScore)
				{
					TopSpeedShine.gameObject.SetActive(true);
					if(GameConstants.IsSoundEnabled)
						AudSrc.PlayOneShot(AudClips[0]);
					
					if(TmpSecs > GameConstants.GameBestHighSpeed)
					{
						GameConstants.GameBestHighSpeed = TmpSecs;
						
						// Only the highest matching tier is sent; for example, 27.3 sends the ">
						// 25" event.
						if(GameConstants.GameBestHighSpeed > 50f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 50", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 40f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 40", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 30f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 30", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 25f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 25", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 20f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 20", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 15f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 15", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 10f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 10", "", "", 0L);
						else if(GameConstants.GameBestHighSpeed > 5f)
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed > 5", "", "", 0L);
						else
							AndroidGoogleAnalytics.Instance.SendEvent("TopGear High Speed < 5", "", "", 0L);
						
						HOTween.From(BestHighSpeedText.transform, 0.2f, new TweenParms().Ease(EaseType.EaseOutExpo)
	        				.Prop("localScale", new Vector3(10f, 10f, 10f)));
						BestHighSpeedText.text = LanguageManager.Instance.GetTextValue("Best") + " : " + GameConstants.GameBestHighSpeed.ToString("00.0") + " sec";
						
						// The thresholds add up, so a best of 36 unlocks all three achievements.
						if(GameConstants.GameBestHighSpeed >= 5f)
							GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_HIGH_SPEED_5");
						if(GameConstants.GameBestHighSpeed >= 20f)
							GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_HIGH_SPEED_20");
						if(GameConstants.GameBestHighSpeed >= 35f)
							GooglePlayManager.Instance.UnlockAchievementById("ACHIEVEMENT_ID_HIGH_SPEED_35");
					}
					
					// The shine grows, then slides away after 0.5 s. On completion it is hidden,
					// reset to scale 1, and the record flag is cleared for the next run.
					HOTween.To(TopSpeedShine, 0.2f, new TweenParms().Ease(EaseType.Linear)
		        		.Prop("localScale", new Vector3(3f, 3f, 3f)));
					HOTween.To(TopSpeedShine, 0.3f, new TweenParms().Ease(EaseType.Linear)
		        		.Prop("localPosition", new Vector3(1f, 0.05f, -0.1f)).Delay(0.5f)
						.OnComplete(()=>{
							TopSpeedShine.gameObject.SetActive(false); CrossedHighScore = false;
							TopSpeedShine.transform.localScale = new Vector3(1f, 1f, 1f);
						}));
				}
			}
		}

		if(LevelSelectScreen.LevelMode == "Ambulances")
		{
			// Once every checkpoint is collected the index passes the end, and the arrow points to
			// the parking slot.
			if(CurrentCheckpointIndex >= Checkpoints.Length)
				GPSDir.LookAt(ParkingSlot.transform);
			else
				GPSDir.LookAt(Checkpoints[CurrentCheckpointIndex].transform);
			// The arrow turns in the screen plane by the negative of the bearing relative to the
			// vehicle.
			GPS.rotation = Quaternion.Euler(0, 0, -1*GPSDir.localEulerAngles.y);
		}
		else if(LevelSelectScreen.LevelMode != "TopGear")
		{
			GPSDir.LookAt(ParkingSlot.transform);
			GPS.rotation = Quaternion.Euler(0, 0, -1*GPSDir.localEulerAngles.y);
		}

		// World velocity from the change in position since the last frame.
		Vector3 v = (target.position - m_smoothLastPos) / Time.deltaTime;
		m_smoothLastPos = target.position;

		// filter the x-z movement direction of the target, and use that for deciding which way to be behind target
		v.y = 0;
		// The direction is updated only above 1 unit/s of horizontal motion, so a stopped vehicle
		// keeps its last angle instead of a noisy atan2 of near-zero velocity.
		if (v.magnitude > 1)
		{
			// Blend factor 5·dt; at dt 0.02 the smoothed velocity moves 10% toward the new one per
			// frame.
			m_smoothVelocity = Vector3.Lerp(m_smoothVelocity, v, 5 * Time.deltaTime);
			m_smoothTargetAngle = Mathf.Atan2(m_smoothVelocity.x, m_smoothVelocity.z) * Mathf.Rad2Deg;
		}
		if (!followVelocity)
			m_smoothTargetAngle = target.eulerAngles.y;

		// calculate the current & target rotation angles
		float wantedHeight = target.position.y + height;
		float yaw = m_transform.eulerAngles.y;
		float currentHeight = m_transform.position.y;

		// damp the rotation around the y-axis
		yaw = Mathf.LerpAngle(yaw, m_smoothTargetAngle, rotationDamping * Time.deltaTime);

		// damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// convert the angle into a rotation
		var currentRotation = Quaternion.Euler(0, yaw, 0);

		// set the position of the camera on the x-z plane to:
		// distance meters behind the target
		m_transform.position = target.position;
		// Places the camera distance units behind the target along the damped yaw.
		m_transform.position -= currentRotation * Vector3.forward * distance;

		// set the height of the camera
		Vector3 upPos = m_transform.position;
		// Height is damped separately from yaw, so vertical motion lags at its own rate.
		upPos.y = currentHeight;
		m_transform.position = upPos;

		// look at the target
		m_transform.LookAt(target.position + Vector3.up * height * viewHeightRatio);
	}
	
	/// <summary>
	/// Turns the target yaw around by 180 degrees, but only above a speed of 1.5.
	/// </summary>
	void ChangeCameraFacing()
	{
		if(Vehicle.speed > 1.5f)
			m_smoothTargetAngle -= 180f;
	}
	
	/// <summary>
	/// Wraps the angle by at most one turn, then clamps it: -400 becomes -40 before the clamp.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
		return Mathf.Clamp(angle, min, max);
	}
	
	private void CalculateHighSpeedPoints()
	{
		// Runs every 0.1 s through InvokeRepeating, so the timer counts in tenths.
		TmpSecs += 0.1f;
		HighSpeedText.text = TmpSecs.ToString("00.0") + " sec";
		if(TmpSecs > GameConstants.GameBestHighSpeed)
		{
			// Marks the run as a record as soon as it passes the stored best, and parks the shine
			// at its start position.
			CrossedHighScore = true;
			TopSpeedShine.localPosition = new Vector3(0.05f, 0.05f, -0.1f);
		}
	}
	
	private IEnumerator CauseLightning()
	{
	    // Integer Random.Range excludes its maximum, so this waits 3 or 4 seconds.
	    yield return new WaitForSeconds(Random.Range(3,5));
	    
		if(GameConstants.IsSoundEnabled)
			AudSrc.PlayOneShot(AudClips[2], 1);
		
		// Ambient light goes off, on, off, on to imitate a double flash.
		RenderSettings.ambientIntensity = 0;
		yield return new WaitForSeconds(0.25f);
		RenderSettings.ambientIntensity = 1;
		yield return new WaitForSeconds(0.15f);
		RenderSettings.ambientIntensity = 0;
		yield return new WaitForSeconds(0.1f);
		RenderSettings.ambientIntensity = 1;
		// Waits 7 to 14 seconds, then restarts by name, so StopCoroutine with this name can end
		// the chain.
		yield return new WaitForSeconds(Random.Range(7,15));
		
		StartCoroutine("CauseLightning");
	}
	
	private void CheckPointCollected()
	{
		HOTween.Kill(Checkpoints[CurrentCheckpointIndex].transform);
		
		if(GameConstants.IsSoundEnabled)
			AudSrc.PlayOneShot(AudClips[1]);
		
		// Hides the current checkpoint, then advances the index. Example with 3 checkpoints:
		// collecting index 2 makes it 3, shows "3 / 3", and reveals the slot.
		Checkpoints[CurrentCheckpointIndex++].SetActive(false);
		CheckpointText.text = CurrentCheckpointIndex + " / " + Checkpoints.Length;
		if(CurrentCheckpointIndex >= Checkpoints.Length)
		{
			ParkingSlot.gameObject.SetActive(true);
			CheckpointText.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			Checkpoints[CurrentCheckpointIndex].SetActive(true);
			HOTween.To(Checkpoints[CurrentCheckpointIndex].transform, 2f,new TweenParms().Loops(-1, LoopType.YoyoInverse).Ease(EaseType.Linear)
   	     		.Prop("localRotation", Quaternion.Euler(0,180,0), true));
		}
	}

	private void ShowScreenshotAnim()
	{
		// The camera is reparented to the vehicle's screenshot point, so its position and rotation
		// below are relative to that point.
		Transform SSTr = target.parent.FindChild("Screenshot Point");
		SSCamera.SetActive(true);
		if(LevelSelectScreen.LevelMode == "Ambulances")
			target.root.Find("AmbLights").gameObject.SendMessage("StopAmbulance");
		
		// Random yaw in steps of 20: Range(0,18) yields 0 to 17, giving 0 to 340 degrees.
		SSTr.rotation = Quaternion.Euler(0, Random.Range(0,18)*20, 0);
		transform.parent = SSTr;
		
		ScreenshotTexts[0].text = LevelSelectScreen.LevelNumber.ToString();
		ScreenshotTexts[1].text = ScoreForScreenshot.ToString();
		ScreenshotTexts[2].text = target.root.name;
		transform.localPosition = new Vector3(0,1.65f,-30);
		transform.localRotation = Quaternion.Euler(15f, -1.5f, 0f);
		// Dolly in from -30 to -5 behind the point.
		HOTween.To(transform, 0.3f, new TweenParms().Ease(EaseType.EaseOutQuint)
	       		.Prop("localPosition", new Vector3(0,1.65f,-5f)));
		// i is 1, 2 or 3, giving a starting roll of -7, 7 or 0 that eases back to the current
		// rotation.
		int i = Random.Range(1,4);
		HOTween.From(transform, 0.3f, new TweenParms().Ease(EaseType.EaseOutQuint)
	       		.Prop("localRotation", Quaternion.Euler(0,1.65f,((i == 1)?-7:((i == 2)?7:0)))));
	}
	
	private void ScreenshotReady(Texture2D SSTxtr)
	{
		// Kept for ShareImage, which shares this texture.
		SSTexture = SSTxtr;
		
		if(LevelSelectScreen.LevelMode == "TopGear")
		{
			ScreenshotImage.transform.localPosition = new Vector3(-1.05f,-0.6f,-1.37f);
			ScreenshotImage.transform.localScale 	= new Vector3(0.5f, 0.5f, 0.5f);
		}
		ScreenshotImage.gameObject.SetActive(true);
		// A From tween: the image scales from 1 to its set scale after 0.5 s, then hides when
		// done.
		HOTween.From(ScreenshotImage.transform, 0.5f, new TweenParms().Ease(EaseType.EaseInCirc)
	       		.Prop("localScale", new Vector3(1f,1f,1f))
	       		.OnComplete(()=>{ScreenshotImage.gameObject.SetActive(false);}).Delay(0.5f));
	}
	
	private void ShareImage()
	{
		ScreenshotLoading.SetActive(true);
		// The loading indicator is hidden after 5 s no matter how the share goes.
		Invoke("CloseScreenshotLoading", 5f);
		
		AndroidSocialGate.StartShareIntent("Ultimate Parking Simulator",
			"https://share.example/parking", SSTexture, "");
		
		AndroidGoogleAnalytics.Instance.SendEvent("Shared Screenshot", "", "", 0L);
	}
	
	private void CloseScreenshotLoading()
	{
		ScreenshotLoading.SetActive(false);
	}
}
