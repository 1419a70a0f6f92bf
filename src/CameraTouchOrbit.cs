/*
 * Runs the vehicle selection screen shown before a level. It loads the city, then either the level
 * prefab or one of five fixed spawn poses for TopGear. It clones every vehicle of the current mode
 * as hidden, frozen copies and lets the player step through them while the camera orbits the shown
 * one. Start fills CurrentVehicleCollections and VehicleTopSpeeds with matching indices, and
 * ChangeCar, VideoWatched and StartLevel all read them through CurrentVehicleIndex. The "GoPark"
 * button checks the season's star requirement and spends one fuel unit, then schedules StartLevel.
 * StartLevel hands the chosen vehicle to CF, destroys the other clones and removes this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;
using SmartLocalization;

/// <summary>
/// Lives on the camera object: LateUpdate rewrites this transform every frame until StartLevel
/// destroys the component.
/// </summary>
public class CameraTouchOrbit : MonoBehaviour
{
	/// <summary>
	/// Rewarded-video offer for a random unowned vehicle. Start shows it; CloseVideoAdPanel,
	/// CloseVideoPanel and VideoWatched hide it.
	/// </summary>
	public GameObject VideoAdPanel;
	/// <summary>
	/// Set only by VideoWatched. Because it is static it outlives the scene's objects. While true,
	/// Start makes no ad offer and ChangeCar hides both arrows when an unowned vehicle is shown.
	/// </summary>
	public static bool WatchVideo;
	/// <summary>
	/// Copy of CurrentVehicleIndex taken in Start. It is restored when LevelFailedCheck is set and
	/// no video was watched.
	/// </summary>
	public static int StoredIndex;
	/// <summary>
	/// Index into CurrentVehicleCollections of the vehicle picked by InstantiateModel. It is never
	/// 0, because the candidates start at index 1.
	/// </summary>
	public static int BonusLevelIndex;
	/// <summary>
	/// Only read here. When true it blocks the ad offer, and it makes ChangeCar bring up the drive
	/// button even for an unowned vehicle.
	/// </summary>
	public static bool LevelFailedCheck;
	public tk2dTextMesh VehicleModelName;
	/// <summary>
	/// Preview models indexed like CurrentVehicleCollections. InstantiateModel reads the array for
	/// the current mode at BonusLevelIndex, so that array needs at least as many entries as the
	/// clone list.
	/// </summary>
	public GameObject[] CarModels,  BusModels,  AmbulanceModels,  TrucksModels,  TrailerModels;
	public GameObject VehicleModel;

	public GameObject CityPrefab;

	/// <summary>
	/// Pitch limits in degrees, applied by ClampAngle to yDeg on every orbit update.
	/// </summary>
	public int yMinLimit = -80;
	public int yMaxLimit = 80;
	
	/// <summary>
	/// Direction of the idle drift in LateUpdate. It takes the sign of the last touch's horizontal
	/// delta, so the view keeps turning the way the player last swiped.
	/// </summary>
	bool RotatingClockwise = true;
	[Space(10)]
	public CameraFollow CF;
	public tk2dTextMesh FuelDecreaseText;
	public GameObject LockIcon;
	public GameObject FuelTutPopup,  SeasonLockPopup;
	public GameObject FuelShine;

	/// <summary>
	/// Source prefabs for each mode. Start clones only the array that matches
	/// LevelSelectScreen.LevelMode. TopGear clones all five, in the order Cars, Trucks, Buses,
	/// Ambulances, Trailers.
	/// </summary>
	public GameObject[] Cars, Trucks, Buses, Trailers, Ambulances;
    /// <summary>
    /// Used by index. 0 and 1 are the previous and next arrows, since ChangeCar hides 0 at the
    /// first vehicle and 1 at the last. 3 holds the top speed text and 4 the name. 5 is the drive
    /// button, and 6 and 7 move with the price. 8 holds the second name label, 10 coins, 11 stars,
    /// and 12 and 13 the power-up markers.
    /// </summary>
    public GameObject[] BottomStripButtons;
    /// <summary>
    /// SeasonLocks 0, 1 and 2 are shown once the Night, Snow and Rain star thresholds are met; 3, 4
    /// and 5 are shown while they are not. TruckObjects holds the loads StartLevel places on a
    /// truck for certain level numbers.
    /// </summary>
    public GameObject[] SeasonsPrefab,SeasonLocks,TruckObjects;
	/// <summary>
	/// Instance of CityPrefab made in Awake, so Start can read its CompleteCity component.
	/// </summary>
	GameObject City;
	public GameObject FuelMeter,CarLockedPopup;
	
	/// <summary>
	/// One clone per selectable vehicle. The index matches VehicleTopSpeeds and
	/// CurrentVehicleIndex. In the tutorial the list holds only the first car.
	/// </summary>
	public List<GameObject> CurrentVehicleCollections;
	/// <summary>
	/// Clones of SeasonsPrefab. ChangeSeason treats index 0 as the Rain effect, a particle system
	/// with an audio source, and index 1 as Snow. StartLevel keeps whichever is active and destroys
	/// the other.
	/// </summary>
	List<GameObject> LoadedSeasons;
    /// <summary>
    /// Top speed shown for each clone: the clone's maxSpeedForward times 3, added in the same order
    /// as CurrentVehicleCollections.
    /// </summary>
    List<float> VehicleTopSpeeds;
    /// <summary>
    /// Pose the chosen vehicle is shown and started at. It comes from a child of the level prefab,
    /// or from a new empty GameObject in TopGear.
    /// </summary>
    public Transform CarInitalPosition;

    /// <summary>
    /// SeasonIndicator moves under the selected season button. SeasonInfo slides away on "GoPark",
    /// and while it is tweening ChangeSeason does nothing.
    /// </summary>
    public Transform SeasonIndicator,SeasonInfo;

    
    
    /// <summary>
    /// Point the orbit camera circles. It is set to the start pose position once a vehicle is
    /// placed there.
    /// </summary>
    Vector3 TargetPosition;
    /// <summary>
    /// Index of the displayed vehicle. Being static, Start begins from whatever value the previous
    /// scene left, unless TopGear finds a name match.
    /// </summary>
    public static int CurrentVehicleIndex;

	/// <summary>
	/// Orbit radius. Start sets it per mode, e.g. 5 for cars and 10 for buses and trailers.
	/// </summary>
	public int distance;
	
	/// <summary>
	/// Yaw in degrees. It accumulates without wrapping, which the quaternion built from it
	/// tolerates.
	/// </summary>
	float xDeg;
	float yDeg;  
	Quaternion currentRotation;
	Quaternion desiredRotation;
	Quaternion rotation;
	/// <summary>
	/// True for the whole of a ChangeCar run, including its waits, so "GoPark" is ignored
	/// mid-switch.
	/// </summary>
	bool IsChangingCar;
	/// <summary>
	/// True only until the first ChangeSeason finishes, so the season applied by Start appears
	/// without the fade.
	/// </summary>
	bool DontBlink = true;
    
    /// <summary>
    /// Twenty fuel segment sprites. UpdateFuelMeter indexes 0 to 19, so the array needs at least
    /// twenty entries.
    /// </summary>
    public tk2dSprite[] FuelBar;

	public tk2dSlicedSprite FadeScreen;
	/// <summary>
	/// Looked up from BottomStripButtons in Start, and only outside the tutorial.
	/// </summary>
	tk2dTextMesh CarName,CarNameBlack,VehicleTopSpeed,VehiclePrice;
	public tk2dTextMesh TotalCoinsHUD,TotalStarsHUD;
	public tk2dTextMesh LevelNumber,SeasonName,SeasonLockInfo,SeasonRewardText,SeasonLockPopupText;
	/// <summary>
	/// CompleteCity component of City. It supplies the colliders given to CF and the lights, sun,
	/// lines and road that ChangeSeason changes.
	/// </summary>
	CompleteCity CityMesh;

	
	/// <summary>
	/// AudClips[0] plays on each button, car change and season change. AudClips[1] plays when a
	/// season unlock is shown for the first time.
	/// </summary>
	public AudioSource AudSrc;
	public AudioClip[] AudClips;


	public Material[] AllVehicleMaterials;

	/// <summary>
	/// Runs before Start, so CarInitalPosition and CF's parking slot exist when Start positions the
	/// vehicles.
	/// </summary>
	void Awake()
    {
        // Made in every mode, because Start reads CompleteCity from it unconditionally.
        City = (GameObject)Instantiate(CityPrefab);
        GameObject CurrentLevelObj = null;
        // Non-TopGear levels load a prefab from Resources by level number. Normal levels use the
        // Levels folder and others the Precision folder, so normal level 12 loads "Levels/12".
        if (LevelSelectScreen.LevelMode != "TopGear")
        {
            if (SplashScreen.isNormalLevel)
            {
                CurrentLevelObj = (GameObject)Instantiate(Resources.Load("Levels/" + LevelSelectScreen.LevelNumber));
            }
            else
            {
                CurrentLevelObj = (GameObject)Instantiate(Resources.Load("Precision/" + LevelSelectScreen.LevelNumber));  
            }


            HUD.LevelInstance = CurrentLevelObj.GetComponent<Level>();
            // The tutorial takes its start pose from under the Tut_1 child instead of the level
            // root.
            if (GameConstants.IsTutorialOn)
            {
                CarInitalPosition = CurrentLevelObj.transform.FindChild("Tut_1").FindChild("Car Initial Position");
            }
            else
            {
                CarInitalPosition = CurrentLevelObj.transform.FindChild("Car Initial Position");
            }
            // Outside the tutorial the regular parking spot is used. The tutorial uses its own
            // spot and hides it at first.
            if (!GameConstants.IsTutorialOn)
                CF.ParkingSlot = CurrentLevelObj.transform.Find("Parking Spot").GetComponent<tk2dSprite>();
            else
            {
                CF.ParkingSlot = CurrentLevelObj.transform.Find("Tut Parking Spot").GetComponent<tk2dSprite>();
                CF.ParkingSlot.gameObject.SetActive(false);
            }

            // Only Ambulances levels are expected to have a Checkpoints child.
            if (LevelSelectScreen.LevelMode == "Ambulances")
                CF.Checkpoints = CurrentLevelObj.transform.Find("Checkpoints").GetComponent<Checkpoints>().CheckpointObjects;
        }
        else
        {
            // The integer overload of Random.Range excludes the maximum, so this yields 1 to 5 and
            // each value picks one of the five poses below.
            int RandomTopGearPosition = Random.Range(1, 6);
            // This empty object exists only to carry the chosen pose, because CarInitalPosition
            // must be a Transform.
            GameObject TopGearPosition = new GameObject();
            if (RandomTopGearPosition == 1)
            {
                TopGearPosition.transform.position = new Vector3(-53f, 00f, -25f);
                TopGearPosition.transform.rotation = Quaternion.Euler(0, 100f, 0);
            }
            else if (RandomTopGearPosition == 2)
            {
                TopGearPosition.transform.position = new Vector3(-80f, 0f, -61.38f);
                TopGearPosition.transform.rotation = Quaternion.Euler(0, 21f, 0);
            }
            else if (RandomTopGearPosition == 3)
            {
                TopGearPosition.transform.position = new Vector3(90f, 0f, 9f);
                TopGearPosition.transform.rotation = Quaternion.Euler(0, 170f, 0);
            }
            else if (RandomTopGearPosition == 4)
            {
                TopGearPosition.transform.position = new Vector3(-21f, 0f, -111f);
                TopGearPosition.transform.rotation = Quaternion.Euler(0, 95, 0);
            }
            else if (RandomTopGearPosition == 5)
            {
                TopGearPosition.transform.position = new Vector3(-37.3f, 0f, 22.6f);
                TopGearPosition.transform.rotation = Quaternion.Euler(0, -20, 0);
            }

            CarInitalPosition = TopGearPosition.transform;

            // TopGear shows a drive sprite on button 5 instead of the level button art.
            BottomStripButtons[5].GetComponent<tk2dSprite>().SetSprite("Btn_Drive");


        }
        
    }
	
	void Start()
    {

        // Hides any banner ads while the selection screen is up.
        AppodealScript.Ref.hideBanner();
        AppodealScript.Ref.hideBannerRect();

		CityMesh = City.GetComponent<CompleteCity>();
		// Hands the city's parking and bridge colliders to CF before any vehicle is placed.
		CF.ParkColl1 = CityMesh.ParkingCollider;
		CF.ParkColl2 = CityMesh.BridgeCollider;

		// Created for both branches; the tutorial branch below adds its single car to it.
		CurrentVehicleCollections = new List<GameObject>();
		// Outside the tutorial the full selection UI is built. The tutorial skips straight to
		// "GoPark".
		if(!GameConstants.IsTutorialOn)
		{
            LoadedSeasons = new List<GameObject>();
            VehicleTopSpeeds = new List<float>();

            VehicleTopSpeed = BottomStripButtons[3].GetComponent<tk2dTextMesh>();
            CarName = BottomStripButtons[4].GetComponent<tk2dTextMesh>();
            CarNameBlack = BottomStripButtons[8].GetComponentInChildren<tk2dTextMesh>();
            VehiclePrice = BottomStripButtons[6].GetComponentInChildren<tk2dTextMesh>();
            TotalCoinsHUD = BottomStripButtons[10].GetComponentInChildren<tk2dTextMesh>();
            TotalStarsHUD = BottomStripButtons[11].GetComponentInChildren<tk2dTextMesh>();

            // Positive level numbers get a label and level 0 gets an empty one. A negative number
            // leaves the label as it was.
            if (LevelSelectScreen.LevelNumber > 0)
                LevelNumber.text = "Level - " + LevelSelectScreen.LevelNumber;
            else if (LevelSelectScreen.LevelNumber == 0)
                LevelNumber.text = string.Empty;

            UpdateCoinsAndStars();

            // A fresh list is made here, so the one created above is not reused.
            CurrentVehicleCollections = new List<GameObject>();
            HUD.ChoosingCar = true;

            // Each clone is parked 5 units further along x at y = -5 before it is hidden. The
            // first goes to x = 5 and the second to x = 10. ChangeCar swaps these parking spots
            // when switching.
            int XPosition = 0;

            // Every season effect is cloned 15 units above the start pose and hidden until
            // ChangeSeason enables one.
            for (int i = 0; i < SeasonsPrefab.Length; i++)
            {
                GameObject clone = (GameObject)Instantiate(SeasonsPrefab[i]);
                clone.transform.position = CarInitalPosition.position + new Vector3(0f, 15f, 0f);
                LoadedSeasons.Add(clone);
                clone.SetActive(false);
            }

            // Star thresholds are 100 for Night, 50 for Snow and 12 for Rain. The first time a
            // threshold is met, the marker scales in from twice its size and the saved flag stops
            // the effect from repeating. For example, 60 stars shows the Snow and Rain markers and
            // hides Night's.
            if (GameConstants.GameTotalStars >= 100)
            {
                SeasonLocks[0].SetActive(true);
                SeasonLocks[3].SetActive(false);
                if (!GameConstants.IsNightUnlocked)
                {
                    HOTween.From(SeasonLocks[0].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f), false).Delay(1f).Ease(EaseType.Linear));
                    GameConstants.IsNightUnlocked = true;
                    if (GameConstants.IsSoundEnabled)
                        AudSrc.PlayOneShot(AudClips[1]);
                }
            }
            else
            {
                SeasonLocks[0].SetActive(false);
                SeasonLocks[3].SetActive(true);
            }
            if (GameConstants.GameTotalStars >= 50)
            {

                SeasonLocks[1].SetActive(true);
                SeasonLocks[4].SetActive(false);
                if (!GameConstants.IsSnowUnlocked)
                {
                    HOTween.From(SeasonLocks[1].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f), false).Delay(1f).Ease(EaseType.Linear));
                    GameConstants.IsSnowUnlocked = true;
                    if (GameConstants.IsSoundEnabled)
                        AudSrc.PlayOneShot(AudClips[1]);
                }
            }
            else
            {
                SeasonLocks[1].SetActive(false);
                SeasonLocks[4].SetActive(true);
            }
            if (GameConstants.GameTotalStars >= 12)
            {
                SeasonLocks[2].SetActive(true);
                if (!GameConstants.IsRainUnlocked)
                {
                    HOTween.From(SeasonLocks[2].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 2f), false).Delay(1f).Ease(EaseType.Linear));
                    GameConstants.IsRainUnlocked = true;
                    if (GameConstants.IsSoundEnabled)
                        AudSrc.PlayOneShot(AudClips[1]);
                }
                SeasonLocks[5].SetActive(false);
            }
            else
            {
                SeasonLocks[2].SetActive(false);
                SeasonLocks[5].SetActive(true);
            }

            // TopGear has no season panel; other modes place it on screen so "GoPark" can slide it
            // out.
            if (LevelSelectScreen.LevelMode == "TopGear")
                SeasonInfo.gameObject.SetActive(false); 
            else
                SeasonInfo.localPosition = new Vector3(0.15f, 0.65f, 0f);

            // Applies the last chosen season. DontBlink is still true here, so this first call
            // skips the fade.
            StartCoroutine("ChangeSeason", GameConstants.LastSeasonSelected);

            // Every clone is frozen as kinematic so it does not fall while parked. Its top speed
            // is recorded at the same index. Its name is reset to the prefab name, because Unity
            // adds "(Clone)" and purchase status and price are looked up by that name.
            if (LevelSelectScreen.LevelMode == "Cars")
            {
                for (int i = 0; i < Cars.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Cars[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Cars[i].name;

                    CurrentVehicleCollections.Add(clone);
                    clone.SetActive(false);
                    // Set on every iteration to the same value, so distance is only set if the
                    // array is not empty.
                    distance = 5;
                }
            }
            else if (LevelSelectScreen.LevelMode == "Buses")
            {
                for (int i = 0; i < Buses.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Buses[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Buses[i].name;

                    CurrentVehicleCollections.Add(clone);
                    clone.SetActive(false);
                    distance = 10;
                }
            }

            else if (LevelSelectScreen.LevelMode == "Ambulances")
            {
                for (int i = 0; i < Ambulances.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Ambulances[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Ambulances[i].name;

                    CurrentVehicleCollections.Add(clone);
                    clone.SetActive(false);
                    distance = 7;
                }
            }
            else if (LevelSelectScreen.LevelMode == "Trucks")
            {
                for (int i = 0; i < Trucks.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Trucks[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Trucks[i].name;

                    CurrentVehicleCollections.Add(clone);
                    clone.SetActive(false);
                    distance = 5;
                }
            }
            else if (LevelSelectScreen.LevelMode == "Trailers")
            {
                for (int i = 0; i < Trailers.Length; i++)
                {
                    // The name is set before the child search, because the two parts are found by
                    // the clone's name plus "_Front" and "_Back". Both parts are frozen, and the
                    // top speed comes from the front part.
                    GameObject clone = (GameObject)Instantiate(Trailers[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.name = Trailers[i].name;
                    Transform F = clone.transform.FindChild(clone.name + "_Front");
                    Transform B = clone.transform.FindChild(clone.name + "_Back");
                    VehicleTopSpeeds.Add((F.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    F.GetComponent<Rigidbody>().isKinematic = true;
                    B.GetComponent<Rigidbody>().isKinematic = true;

                    clone.SetActive(false);
                    CurrentVehicleCollections.Add(clone);
                    distance = 10;
                    // Trailers raise the start pose to a height of 0.2. This changes the shared
                    // Transform, which in TopGear is the pose object made in Awake.
                    CarInitalPosition.position = new Vector3(CarInitalPosition.position.x, 0.2f, CarInitalPosition.position.z);
                }
            }

            else if (LevelSelectScreen.LevelMode == "TopGear")
            {
                // TopGear fills one list from all five arrays in a fixed order, so the indices run
                // on from one group to the next. With 4 cars and 3 trucks, the first truck is
                // index 4 and the first bus index 7.
                for (int i = 0; i < Cars.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Cars[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Cars[i].name;
                    clone.SetActive(false);

                    CurrentVehicleCollections.Add(clone);

                }
                for (int i = 0; i < Trucks.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Trucks[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Trucks[i].name;
                    clone.SetActive(false);

                    CurrentVehicleCollections.Add(clone);

                }
                for (int i = 0; i < Buses.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Buses[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Buses[i].name;
                    clone.SetActive(false);
                    CurrentVehicleCollections.Add(clone);

                }
                for (int i = 0; i < Ambulances.Length; i++)
                {
                    GameObject clone = (GameObject)Instantiate(Ambulances[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);
                    clone.GetComponent<Rigidbody>().isKinematic = true;

                    VehicleTopSpeeds.Add((clone.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    clone.name = Ambulances[i].name;
                    clone.SetActive(false);


                    CurrentVehicleCollections.Add(clone);

                }
                for (int i = 0; i < Trailers.Length; i++)
                {

                    GameObject clone = (GameObject)Instantiate(Trailers[i], new Vector3(XPosition += 5, -5f, 0f), CarInitalPosition.rotation);

                    clone.name = Trailers[i].name;
                    Transform F = clone.transform.FindChild(clone.name + "_Front");
                    Transform B = clone.transform.FindChild(clone.name + "_Back");
                    VehicleTopSpeeds.Add((F.GetComponent<EVP.VehicleController>().maxSpeedForward * 3.0f));

                    F.GetComponent<Rigidbody>().isKinematic = true;
                    B.GetComponent<Rigidbody>().isKinematic = true;

                    clone.SetActive(false);
                    CurrentVehicleCollections.Add(clone);

                }
                // TopGear uses a single orbit radius for the mixed list.
                distance = 10;
            }


            // Selects the vehicle whose name matches the saved TopGear choice. With no match,
            // CurrentVehicleIndex keeps its previous static value.
            if (LevelSelectScreen.LevelMode == "TopGear")
            {
                for (int i = 0; i < CurrentVehicleCollections.Count; i++)
                {
                    if (GameConstants.TopGearVehicle == CurrentVehicleCollections[i].name)
                    {
                        CurrentVehicleIndex = i;
                        break;
                    }
                }
            }

            // Remembered so that a failed-level return without a video can restore it below.
            StoredIndex = CurrentVehicleIndex;

            CurrentVehicleIndex = StoredIndex;
            // The ad offer skips a fixed set of level numbers, which differs between normal and
            // precision levels. It is also skipped after a failure or a watched video. It appears
            // only if a vehicle at index 1 or above is unowned; index 0 is never offered.
            if (SplashScreen.isNormalLevel)
            {
                if (LevelSelectScreen.LevelNumber != 0 && LevelSelectScreen.LevelNumber != 1 && LevelSelectScreen.LevelNumber != 3 && LevelSelectScreen.LevelNumber != 4 && LevelSelectScreen.LevelNumber != 9 && LevelSelectScreen.LevelNumber != 18 && !LevelFailedCheck && !WatchVideo)
                {
                    for (int i = 1; i < CurrentVehicleCollections.Count; i++)
                        if (!GameConstants.GetPurchaseStatus(CurrentVehicleCollections[i].name))
                        {
                            VideoAdPanel.SetActive(true);
                            InstantiateModel();
                            break;
                        }
                }
            }
            else
            {
                if (LevelSelectScreen.LevelNumber != 1 && LevelSelectScreen.LevelNumber != 3 && LevelSelectScreen.LevelNumber != 9 && LevelSelectScreen.LevelNumber != 4 && !LevelFailedCheck && !WatchVideo)
                {
                    for (int i = 1; i < CurrentVehicleCollections.Count; i++)
                        if (!GameConstants.GetPurchaseStatus(CurrentVehicleCollections[i].name))
                        {
                            VideoAdPanel.SetActive(true);
                            InstantiateModel();
                            break;
                        }
                }
            }

            // A failed level after a watched video resumes with the reward vehicle. A failure
            // without a video returns to the stored index.
            if (WatchVideo)
            {
                if (LevelFailedCheck)
                {
                    CurrentVehicleIndex = BonusLevelIndex;
                }
            }
            else
            {
                if (LevelFailedCheck)
                {

                    CurrentVehicleIndex = StoredIndex;
                }
            }


            // Moves the chosen clone from its parking spot to the start pose, shows it, and
            // centres the orbit on it.
            CurrentVehicleCollections[CurrentVehicleIndex].transform.position = CarInitalPosition.position;
            CurrentVehicleCollections[CurrentVehicleIndex].gameObject.SetActive(true);
            TargetPosition = CarInitalPosition.position;

            // The first two letters of a button's name encode its screen edge. "RT" moves it 1
            // unit toward -x, "LT" toward +x, "UP" toward -y and "DN" toward +y. The move is
            // relative, so a button named "RT…" slides 1 unit left into view. StartLevel applies
            // the opposite signs to slide the buttons out.
            string ButtonLocationCode = BottomStripButtons[0].name.Substring(0, 2);
            HOTween.To(BottomStripButtons[0].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(ButtonLocationCode == "RT" ? -1 : ButtonLocationCode == "LT" ? 1 : 0, ButtonLocationCode == "UP" ? -1 : (ButtonLocationCode == "DN" ? 1 : 0), 0), true).Ease(EaseType.Linear));

            ButtonLocationCode = BottomStripButtons[1].name.Substring(0, 2);
            HOTween.To(BottomStripButtons[1].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(ButtonLocationCode == "RT" ? -1 : ButtonLocationCode == "LT" ? 1 : 0, ButtonLocationCode == "UP" ? -1 : (ButtonLocationCode == "DN" ? 1 : 0), 0), true).Ease(EaseType.Linear));

            ButtonLocationCode = BottomStripButtons[2].name.Substring(0, 2);
            HOTween.To(BottomStripButtons[2].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(ButtonLocationCode == "RT" ? -1 : ButtonLocationCode == "LT" ? 1 : 0, ButtonLocationCode == "UP" ? -1 : (ButtonLocationCode == "DN" ? 1 : 0), 0), true).Ease(EaseType.Linear));

            ButtonLocationCode = BottomStripButtons[4].name.Substring(0, 2);
            HOTween.To(BottomStripButtons[4].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(ButtonLocationCode == "RT" ? -1 : ButtonLocationCode == "LT" ? 1 : 0, ButtonLocationCode == "UP" ? -1 : (ButtonLocationCode == "DN" ? 1 : 0), 0), true).Ease(EaseType.Linear));

            // "NoSide" matches neither switch branch, so ChangeCar only fills the labels and sets
            // the button states for the current vehicle.
            StartCoroutine("ChangeCar", "NoSide");

            HOTween.To(BottomStripButtons[10].transform, 1f, new TweenParms().Prop("localPosition", new Vector3(1, 0f, 0), true).Ease(EaseType.Linear));

            HOTween.To(BottomStripButtons[11].transform, 1f, new TweenParms().Prop("localPosition", new Vector3(-1, 0f, 0), true).Ease(EaseType.Linear));

            // The fuel meter slides to an absolute x of 0.7. StartLevel later sends it to -1.
            HOTween.To(FuelMeter.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(0.7f, FuelMeter.transform.localPosition.y, FuelMeter.transform.localPosition.z), false).Ease(EaseType.Linear));

        }

        else
        {
            // The tutorial creates only the first car, directly at the start pose, then presses
            // "GoPark" at once, so the player never sees the chooser.
            GameObject clone = (GameObject)Instantiate(Cars[0], CarInitalPosition.position, CarInitalPosition.rotation);
            clone.GetComponent<Rigidbody>().isKinematic = true;
            clone.name = Cars[0].name;

            CurrentVehicleCollections.Add(clone);
            distance = 5;

            CarSelectButtonPressed("GoPark");

        }
		// xDeg and yDeg are still 0 here, so the camera starts 2% of the way from its scene
		// rotation toward an unrotated view.
		yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
        
		desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
		currentRotation = transform.rotation;
		
		rotation = Quaternion.Lerp(currentRotation, desiredRotation,0.02f);
		transform.rotation = rotation;
		
        // Level 0 and below are reported as the TopGear screen view.
        if (LevelSelectScreen.LevelNumber > 0)
            Singleton<AndroidGoogleAnalytics>.Instance.SendView("Level Number " + LevelSelectScreen.LevelNumber.ToString());
        else
            Singleton<AndroidGoogleAnalytics>.Instance.SendView("Top Gear Mode");

		UpdateFuelMeter();
	}

	/// <summary>
	/// Precondition: at least one vehicle at index 1 or above must be unowned, or the random pick
	/// has an empty list. Start calls this only after finding one. It collects those indices and
	/// picks one uniformly, e.g. from [2, 5, 6] each has a one-in-three chance. Then it spawns the
	/// matching preview model at a fixed pose.
	/// </summary>
	public void InstantiateModel()
	{
		List<int> NumberofVehicles = new List<int>();
		
		for(int i=1;i<CurrentVehicleCollections.Count;i++)
			if(!GameConstants.GetPurchaseStatus(CurrentVehicleCollections[i].name))
		{ 
				NumberofVehicles.Add(i);
		}
		
		BonusLevelIndex = NumberofVehicles[Random.Range(0,NumberofVehicles.Count)];
		
		VehicleModelName.text = CurrentVehicleCollections[BonusLevelIndex].name;

		// Each mode reads its own preview array at BonusLevelIndex. TopGear matches no branch, so
		// VehicleModel is left unchanged.
		if(LevelSelectScreen.LevelMode == "Cars")
		{
			VehicleModel = Instantiate(CarModels[BonusLevelIndex],new Vector3(-5.05f,-5.41f,-2.39f),
			                           Quaternion.Euler(new Vector3(0f,-67f,0f))) as GameObject;
			
		}
		if(LevelSelectScreen.LevelMode == "Buses")
		{
			VehicleModel = Instantiate(BusModels[BonusLevelIndex],new Vector3(-5.05f,-5.41f,-2.39f),
			                           Quaternion.Euler(new Vector3(0f,-67f,0f))) as GameObject;
		}
		if(LevelSelectScreen.LevelMode == "Trucks")
		{
			VehicleModel = Instantiate(TrucksModels[BonusLevelIndex],new Vector3(-5.05f,-5.41f,-2.39f),
			                           Quaternion.Euler(new Vector3(0f,-67f,0f))) as GameObject;
		}
		if(LevelSelectScreen.LevelMode == "Ambulances")
		{
			VehicleModel = Instantiate(AmbulanceModels[BonusLevelIndex],new Vector3(-5.05f,-5.41f,-2.39f),
			                           Quaternion.Euler(new Vector3(0f,-67f,0f))) as GameObject;
		}
		if(LevelSelectScreen.LevelMode == "Trailers")
		{
			VehicleModel = Instantiate(TrailerModels[BonusLevelIndex],new Vector3(-5.05f,-5.41f,-2.39f),
			                           Quaternion.Euler(new Vector3(0f,-67f,0f))) as GameObject;
		}
	}

	public void CloseVideoAdPanel()
	{
		// Removes the preview model created by InstantiateModel along with the panel.
		Destroy(VehicleModel);
		VideoAdPanel.SetActive(false);
	}


	public void ShowVideoAd()
	{
        // The reward callback is named by a string, so renaming VideoWatched requires the same
        // change here.
        AppodealScript.CallbackGO = gameObject;
        AppodealScript.CallbackFunction = "VideoWatched";
        AppodealScript.Ref.showRewardedVideo();
	}

	/// <summary>
	/// Runs once the rewarded video completes. It swaps the displayed clone for the offered one and
	/// marks WatchVideo, so ChangeCar then hides the arrows while an unowned vehicle is shown.
	/// </summary>
	public void VideoWatched()
	{	
		WatchVideo = true;
        VideoAdPanel.SetActive(false);
		

		Destroy(VehicleModel);

		// Hides the old clone before the index changes; afterwards it could no longer be reached
		// through the index.
		CurrentVehicleCollections[CurrentVehicleIndex].gameObject.SetActive(false);

			
		
		CurrentVehicleIndex =BonusLevelIndex;

        // The reward vehicle is moved to the start pose and shown, and the orbit re-centres on it.
        CurrentVehicleCollections[CurrentVehicleIndex].transform.position = CarInitalPosition.position;
        CurrentVehicleCollections[CurrentVehicleIndex].gameObject.SetActive(true);
        TargetPosition = CarInitalPosition.position;
		
		StartCoroutine("ChangeCar", "NoSide");
		
		
		
		
		
	}

	public void CloseVideoPanel()
	{
		VideoAdPanel.SetActive(false);
	}



	public void UpdateFuelMeter()
	{
		// Segment i is visible while i is below the fuel level, so level 7 shows segments 0 to 6
		// and level 0 shows none.
		for (int i = 0; i < 20; i++)
		{
			FuelBar[i].gameObject.SetActive(i < GameConstants.CurrentFuelLevel ? true : false);
		}
		
	}

	/// <summary>
	/// Slides the power-up marker for the given name one unit left. Other names do nothing.
	/// </summary>
	void ShowPowerUpDuringGameplay(string Power)
	{
		if(Power == "LT_Invincibility")
		{
			HOTween.To(BottomStripButtons[12].transform,1f, new TweenParms().Prop("localPosition", new Vector3(-1, 00, 0), true).Ease(EaseType.Linear));
		}
		else if(Power == "LT_Freeze")
		{
			HOTween.To(BottomStripButtons[13].transform,1f, new TweenParms().Prop("localPosition", new Vector3(-1, 00, 0), true).Ease(EaseType.Linear));
		}

	}

    void Update()
    {

        // GetKey holds true every frame while Escape is down. Each frame closes the season popup
        // first, and the car-locked popup only when the season popup is not open.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (SeasonLockPopup.activeSelf)
                SeasonLockPopup.SetActive(false);
            else if (CarLockedPopup.activeSelf)
                CarLockedPopup.SetActive(false);

        }
    }
 
    /// <summary>
    /// Orbit logic runs in LateUpdate, after other scripts have moved things this frame. The
    /// tutorial skips it because the tutorial hands over to play at once.
    /// </summary>
    void LateUpdate() 
    {
		
		if (GameConstants.IsTutorialOn)
            return;
        
		if(Input.touchCount > 0)
		{        
			Touch touch = Input.GetTouch(0);
			
			// Touch deltas in pixels are added directly as degrees. Dragging up lowers the pitch,
			// and the pitch is clamped to the limits.
			xDeg += touch.deltaPosition.x;
			yDeg -= touch.deltaPosition.y;
			
			if(touch.deltaPosition.x > 0)
			{
				RotatingClockwise = true;
			}
			else
			{
				RotatingClockwise = false;
			}
			yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
			
			desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
			currentRotation = transform.rotation;
			
			// Moves only 2% of the way toward the target each frame, which smooths fast drags.
			rotation = Quaternion.Lerp(currentRotation, desiredRotation,0.02f);
			transform.rotation = rotation;
		}
		
		else
		{
			// Without a touch the yaw drifts 0.1 degrees per frame in the last swipe direction and
			// is followed more closely, at 4% per frame.
			if(!RotatingClockwise)
			{
				xDeg -= 0.1f;
			}
			else
			{
				xDeg += 0.1f;
			}
			
			yDeg = ClampAngle(yDeg, yMinLimit, yMaxLimit);
			
			desiredRotation = Quaternion.Euler(yDeg, xDeg, 0);
			currentRotation = transform.rotation;
			
			rotation = Quaternion.Lerp(currentRotation, desiredRotation,0.04f);
			transform.rotation = rotation;
		}
		// Places the camera distance units behind the target along its view direction. With an
		// unrotated view and distance 5, the camera sits at the target minus 5 on z, looking at
		// it.
		transform.position = TargetPosition - (rotation * Vector3.forward * distance);
		
	}
	
	/// <summary>
	/// Wraps once by 360 when the angle is beyond ±360, then clamps. 400 becomes 40 and stays
	/// within ±80. -100 clamps to -80.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) 
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

	void UpdateCoinsAndStars()
	{
		// The "000" format pads to three digits, so 7 coins shows as "007" and 1200 as "1200".
		// Stars are shown out of a fixed total of 510.
		TotalCoinsHUD.text =  GameConstants.GameTotalCoins.ToString("000");
		TotalStarsHUD.text = GameConstants.GameTotalStars.ToString("000") + "/510";
	}






	/// <summary>
	/// "Right" and "Left" switch only when a neighbour exists. Any other value just refreshes the
	/// labels and buttons. IsChangingCar stays set across the waits.
	/// </summary>
	IEnumerator ChangeCar(string WhichSide)
	{
		IsChangingCar = true;
        
		if( GameConstants.IsSoundEnabled)
			AudSrc.PlayOneShot(AudClips[0]);
        
		LockIcon.SetActive(false);
        
		if (WhichSide == "Right" && CurrentVehicleIndex < CurrentVehicleCollections.Count - 1)
		{
            // The outgoing clone is hidden and moved into the incoming clone's parking spot, so
            // the parked row keeps one free slot per clone. Two 0.1 s waits then move the new
            // clone to the start pose and show it.
            CurrentVehicleCollections[CurrentVehicleIndex].SetActive(false);
			CurrentVehicleCollections[CurrentVehicleIndex].transform.position = CurrentVehicleCollections[CurrentVehicleIndex + 1].transform.position;
			CurrentVehicleIndex++;
			

			yield return new WaitForSeconds(0.1f);
            CurrentVehicleCollections[CurrentVehicleIndex].transform.position = CarInitalPosition.position;
			yield return new WaitForSeconds(0.1f);
            CurrentVehicleCollections[CurrentVehicleIndex].SetActive(true);
			
		}
		else if (WhichSide == "Left" && CurrentVehicleIndex > 0)
		{
            CurrentVehicleCollections[CurrentVehicleIndex].SetActive(false);
            CurrentVehicleCollections[CurrentVehicleIndex].transform.position = CurrentVehicleCollections[CurrentVehicleIndex - 1].transform.position;
			CurrentVehicleIndex--;
			

			yield return new WaitForSeconds(0.1f);
            CurrentVehicleCollections[CurrentVehicleIndex].transform.position = CarInitalPosition.position;
			yield return new WaitForSeconds(0.1f);
            CurrentVehicleCollections[CurrentVehicleIndex].SetActive(true);

			
		}
		
		CarName.text = CurrentVehicleCollections[CurrentVehicleIndex].name;
		CarNameBlack.text= CurrentVehicleCollections[CurrentVehicleIndex].name;
        // The top speed uses the same index as the clone list, e.g. a maxSpeedForward of 40 is
        // shown as 120.
        VehicleTopSpeed.text =   LanguageManager.Instance.GetTextValue("TopSpeed") + "  " + VehicleTopSpeeds[CurrentVehicleIndex] + " mph";
		// The price label later feeds int.Parse in "BuyWithCoins", so it must hold the plain
		// number written here.
		VehiclePrice.text = GameConstants.GetVehiclePrice(CarName.text).ToString();
		// The next arrow hides at the last index and the previous arrow hides at index 0.
		BottomStripButtons[1].gameObject.SetActive(CurrentVehicleIndex >= CurrentVehicleCollections.Count - 1 ? false : true);
		BottomStripButtons[0].gameObject.SetActive(CurrentVehicleIndex <= 0? false : true);

        
		// For an unowned vehicle in normal browsing, the lock shows, the drive button drops to y =
		// -0.72 and the buy buttons rise to 0.29. Owned vehicles get the reverse layout.
		if(!GameConstants.GetPurchaseStatus(CurrentVehicleCollections[CurrentVehicleIndex].name ))
		{
            print("1");
			if(!WatchVideo && !LevelFailedCheck)
			{
                print("2");
                print("3");
                LockIcon.SetActive(true);
                HOTween.To(BottomStripButtons[5].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, -0.72f, -0.12f), false).Ease(EaseType.Linear));
                HOTween.To(BottomStripButtons[6].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(BottomStripButtons[6].transform.localPosition.x, 0.29f, -0.12f), false).Ease(EaseType.Linear));
                HOTween.To(BottomStripButtons[7].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(BottomStripButtons[7].transform.localPosition.x, 0.29f, -0.12f), false).Ease(EaseType.Linear));
			}
            else
            {
                // After a reward or a failure the player is held on this vehicle: both arrows
                // hide. Only a failure also brings the drive button up.
                print("4");
                BottomStripButtons[0].gameObject.SetActive(false);
                BottomStripButtons[1].gameObject.SetActive(false);

                if (LevelFailedCheck)
                {
                    HOTween.To(BottomStripButtons[5].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, 0.29f, -0.12f), false).Ease(EaseType.Linear));
                    HOTween.To(BottomStripButtons[6].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(BottomStripButtons[6].transform.localPosition.x, -0.72f, -0.12f), false).Ease(EaseType.Linear));
                    HOTween.To(BottomStripButtons[7].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(BottomStripButtons[7].transform.localPosition.x, -0.72f, -0.12f), false).Ease(EaseType.Linear));
                }
            }
		}
		else
		{
			HOTween.To(BottomStripButtons[5].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, 0.29f, -0.12f), false).Ease(EaseType.Linear));
			HOTween.To(BottomStripButtons[6].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3( BottomStripButtons[6].transform.localPosition.x, -0.72f, -0.12f), false).Ease(EaseType.Linear));
			HOTween.To(BottomStripButtons[7].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3( BottomStripButtons[7].transform.localPosition.x, -0.72f, -0.12f), false).Ease(EaseType.Linear));
		}
		
		IsChangingCar = false;
		
	}

	/// <summary>
	/// Receives string commands from the UI. "GoPark" is also called directly by Start in the
	/// tutorial.
	/// </summary>
	void CarSelectButtonPressed(string str)
	{
		if(GameConstants.IsSoundEnabled)
			AudSrc.PlayOneShot(AudClips[0]);
		
		if(str == "GoToGarage")
		{

            // Store reads these two static fields so the garage can open on this vehicle and
            // return to this scene.
            Store.PreviousScreen = SceneManager.GetActiveScene().name;
            Store.GoToThisVehicle = CurrentVehicleCollections[CurrentVehicleIndex].name;
            SceneManager.LoadSceneAsync("Garage");

		}
		else if(str =="BuyWithCoins")
		{
			// The price is read back from the label that ChangeCar filled, and ownership is saved
			// under the name label's text.
			if(GameConstants.GameTotalCoins >= int.Parse(VehiclePrice.text))
			{
				GameConstants.GameTotalCoins -= int.Parse(VehiclePrice.text);
				GameConstants.SetPurchaseStatus(CarName.text,true);
				
				
				UpdateCoinsAndStars();
				LockIcon.SetActive(false);
				
				// The buttons are swapped only if button 3 currently sits below y = 0.
				if( BottomStripButtons[3].transform.localPosition.y < 0)
				{
					HOTween.To(BottomStripButtons[5].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0, 0.29f, -0.12f), false).Ease(EaseType.Linear));
					HOTween.To(BottomStripButtons[6].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3( BottomStripButtons[6].transform.localPosition.x, -0.72f, -0.12f), false).Ease(EaseType.Linear));
					HOTween.To(BottomStripButtons[7].transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3( BottomStripButtons[7].transform.localPosition.x, -0.72f, -0.12f), false).Ease(EaseType.Linear));
				}
				GameConstants.OwnedVehicles++;
                AndroidMessage.Create(LanguageManager.Instance.GetTextValue("WellDone"), CarName.text);
				
				// Achievements fire only at exactly 8, 10 or 16 owned vehicles, counted by
				// purchases.
				if(GameConstants.OwnedVehicles == 8)
				{
					Singleton<GooglePlayManager>.Instance.UnlockAchievementById ("ACHIEVEMENT_ID_OWN_8_VEHICLES");
				}
				else if(GameConstants.OwnedVehicles == 10)
				{
					Singleton<GooglePlayManager>.Instance.UnlockAchievementById ("ACHIEVEMENT_ID_OWN_10_VEHICLES");
				}
				else if(GameConstants.OwnedVehicles == 16)
				{
					Singleton<GooglePlayManager>.Instance.UnlockAchievementById ("ACHIEVEMENT_ID_OWN_16_VEHICLES");
				}
				Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Purchased Car " + CarName.text + " from level start",string.Empty, string.Empty, 0);
			}
			else
			{
                CarLockedPopup.SetActive(true);
			}
		}
        else if (str == "CloseCarLockedPopup")
        {
            CarLockedPopup.SetActive(false);
        }
		else if(str == "GoPark")
		{
			// Ignored while the drive button is moving or a car switch is running, so a double tap
			// cannot start the level twice.
			if(HOTween.IsTweening(BottomStripButtons[5].transform) || IsChangingCar)
				return;

            // Uses the same star thresholds as Start: 12 for Rain, 50 for Snow and 100 for Night.
            // A locked season opens the popup instead of starting, and no fuel is spent.
            if (GameConstants.LastSeasonSelected == "Rain" && GameConstants.GameTotalStars < 12)
            {
                SeasonLockPopupText.text = string.Format(LanguageManager.Instance.GetTextValue("CollectToUnlockRaIn"), "12", LanguageManager.Instance.GetTextValue("Rain"));
                SeasonLockPopup.SetActive(true);
                return;
            }
            else if (GameConstants.LastSeasonSelected == "Snow" && GameConstants.GameTotalStars < 50)
            {
                SeasonLockPopupText.text = string.Format(LanguageManager.Instance.GetTextValue("CollectToUnlockRaIn"), "50", LanguageManager.Instance.GetTextValue("Snow"));
                SeasonLockPopup.SetActive(true);
                return;
            }
            else if (GameConstants.LastSeasonSelected == "Night" && GameConstants.GameTotalStars < 100)
            {
                SeasonLockPopupText.text = string.Format(LanguageManager.Instance.GetTextValue("CollectToUnlockRaIn"), "100", LanguageManager.Instance.GetTextValue("Night"));
                SeasonLockPopup.SetActive(true);
                return;
            }


            LockIcon.SetActive(false);
			// Parks the lock icon off to the side, which keeps it out of view during play.
			LockIcon.transform.localPosition = new Vector3(-5, 0f, 0f);
            HOTween.To(SeasonInfo, 0.6f, new TweenParms().Prop("localPosition",new Vector3(1.5f, 0.65f, 0f),false).Ease(EaseType.EaseInCubic));

			HOTween.To(FuelShine.transform,1f, new TweenParms().Prop("localPosition",new Vector3(0.3f,0f,0f),true).OnStart(() =>
			                                                       {
                                                                        FuelShine.gameObject.SetActive(true);
				                                               }).OnComplete(() =>
			                                                       {
                                                                        FuelShine.gameObject.SetActive(false);
				                                               }).Ease(EaseType.EaseInCubic));

			// The first time outside the tutorial, the fuel tutorial popup appears and the drive
			// button hides. Unlike the else branch, StartLevel is not scheduled from this method.
			if(!GameConstants.IsFuelTutorialShown && !GameConstants.IsTutorialOn)
			{
				BottomStripButtons[5].SetActive(false);
				FuelTutPopup.SetActive(true);
				GameConstants.IsFuelTutorialShown = true;
				
				// Animates the top lit segment, index fuel level minus 1: with 7 units, FuelBar[6]
				// slides down 0.15 and fades out.
				HOTween.To(FuelBar[GameConstants.CurrentFuelLevel - 1].transform,0.5f, new TweenParms().Prop("localPosition", new
				                                                                      Vector3(0, -0.15f, 0), true).Delay(.3f)
				           .Ease(EaseType.EaseInCubic));
				
				HOTween.To(FuelBar[GameConstants.CurrentFuelLevel - 1], 0.5f, new TweenParms().Prop("color",
				                                                               new PlugColor(new Color32(0, 0, 0, 0)), true).Delay(.3f)
				           .Ease(EaseType.EaseInCubic));
				
				FuelDecreaseText.gameObject.SetActive(true);
				
				HOTween.To(FuelDecreaseText.transform,1f, new TweenParms().Prop("localPosition",new Vector3(0.1f,0f,0f),true));
				HOTween.To(FuelDecreaseText,2f, new TweenParms().Prop("color",
				                                                     new PlugColor(new Color32(0, 0, 0, 0)), true).OnComplete(() => 
				{
                    // After the fade the text is put back at its start position, hidden and reset
                    // to opaque red, so the next use starts the same way.
                    FuelDecreaseText.transform.localPosition = new Vector3(0.51f, .01f, 0f);
					FuelDecreaseText.gameObject.SetActive(false);
					FuelDecreaseText.color  = new Color32(255, 0, 0, 255);
				}));
				
			}
			else
			{
				HOTween.To(FuelBar[GameConstants.CurrentFuelLevel - 1].transform,0.5f, new TweenParms().Prop("localPosition", new Vector3(0, -0.15f, 0), true)
				           .Ease(EaseType.EaseInCubic));
				
				HOTween.To(FuelBar[GameConstants.CurrentFuelLevel - 1], 0.5f, new TweenParms().Prop("color",
				                                                               new PlugColor(new Color32(0, 0, 0, 0)), true)
				           .Ease(EaseType.EaseInCubic));
				
				FuelDecreaseText.gameObject.SetActive(true);
				
				HOTween.To(FuelDecreaseText.transform,1f, new TweenParms().Prop("localPosition",new Vector3(0.1f,0f,0f),true));
				HOTween.To(FuelDecreaseText,2f, new TweenParms().Prop("color",
				                                                     new PlugColor(new Color32(0, 0, 0, 0)), true).OnComplete(() => 
				{
                    FuelDecreaseText.transform.localPosition = new Vector3(0.51f, .01f, 0f);
					FuelDecreaseText.gameObject.SetActive(false);
					FuelDecreaseText.color  = new Color32(255, 0, 0, 255);
				}));
				
				// The 0.7 s delay lets the fuel and button animations play before StartLevel tears
				// down the chooser.
				Invoke("StartLevel",.7f);
				
			}
			// Decremented after the animations above, which used the pre-decrement value to pick
			// the segment.
			GameConstants.CurrentFuelLevel--;
			
		}
        else if (str == "SeasonNo")
        {
            SeasonLockPopup.SetActive(false);
        }
        else if (str == "BackToLevelSelect")
        {
            SceneManager.LoadSceneAsync("3_LevelSelectScreen");
        }
		
	}
	
	void StartLevel()
	{
        // Hides the fuel tutorial popup, in case it was open when this ran.
        FuelTutPopup.SetActive(false);
		// Truck levels get a load spawned at the chosen truck's "Truck Load" child, with the
		// prefab picked by level number. Levels not listed get no load.
		if(LevelSelectScreen.LevelMode == "Trucks")
		{
			GameObject clone;
		    if(LevelSelectScreen.LevelNumber == 3 || LevelSelectScreen.LevelNumber == 61)
		    {
			    clone = Instantiate(TruckObjects[0],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
			                        CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
		    }
		    else if(LevelSelectScreen.LevelNumber == 6 || LevelSelectScreen.LevelNumber == 66 || LevelSelectScreen.LevelNumber == 95)
		    {
			    clone = Instantiate(TruckObjects[1],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
			                        CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
		    }
			else if(LevelSelectScreen.LevelNumber == 8 || LevelSelectScreen.LevelNumber == 70)
			{
				clone = Instantiate(TruckObjects[2],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}else if(LevelSelectScreen.LevelNumber == 10 || LevelSelectScreen.LevelNumber == 75)
			{
				clone = Instantiate(TruckObjects[3],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 14 || LevelSelectScreen.LevelNumber == 80)
			{
				clone = Instantiate(TruckObjects[4],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 19)
			{
				clone = Instantiate(TruckObjects[5],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 28 || LevelSelectScreen.LevelNumber == 90)
			{
				clone = Instantiate(TruckObjects[6],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 35)
			{
				clone = Instantiate(TruckObjects[7],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 39 || LevelSelectScreen.LevelNumber == 85)
			{
				clone = Instantiate(TruckObjects[8],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 44)
			{
				clone = Instantiate(TruckObjects[9],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			else if(LevelSelectScreen.LevelNumber == 50 || LevelSelectScreen.LevelNumber == 55)
			{
				clone = Instantiate(TruckObjects[10],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
			
			else if(LevelSelectScreen.LevelNumber == 22 || LevelSelectScreen.LevelNumber == 18)
			{
				clone = Instantiate(TruckObjects[8],CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").position,
				                    CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("Truck Load").rotation) as GameObject;
			}
            	
		}
		
	 	// Buttons 0 to 5 slide out using the opposite signs of Start, e.g. "RT" moves 1 unit
	 	// toward +x, over one second.
	 	for (int i = 0; i < 6; i++)
		{
			string ButtonLocationCode = BottomStripButtons[i].name.Substring(0, 2);
			HOTween.To(BottomStripButtons[i].transform,1f, new TweenParms().Prop("localPosition", new Vector3(ButtonLocationCode == "RT" ? 1 : ButtonLocationCode == "LT" ? -1 : 0, ButtonLocationCode == "UP" ? 1 : (ButtonLocationCode == "DN" ? -1 : 0), 0), true).Ease(EaseType.Linear));
		}
		
		HOTween.To(BottomStripButtons[10].transform, 0.6f, new TweenParms().Prop("localPosition", new Vector3(-1, 0f, 0), true).Ease(EaseType.Linear));
		
		HOTween.To(BottomStripButtons[11].transform, 0.6f, new TweenParms().Prop("localPosition", new Vector3(1, 0f, 0), true).Ease(EaseType.Linear));
        
		HOTween.To(FuelMeter.transform, 1f, new TweenParms().Prop("localPosition", new Vector3( -1, FuelMeter.transform.localPosition.y, FuelMeter.transform.localPosition.z), false).Ease(EaseType.Linear));
		
        // These four named vehicles are two-part rigs. The target is the front part's CentrePoint,
        // and the back part is unfrozen with its RigidbodySleepPrevention enabled. The parts are
        // found using the name label's text.
        if (CurrentVehicleCollections[CurrentVehicleIndex].name == "Freightranger 230" || CurrentVehicleCollections[CurrentVehicleIndex].name == "Prime Fueler" || CurrentVehicleCollections[CurrentVehicleIndex].name == "Steel Blizzard" || CurrentVehicleCollections[CurrentVehicleIndex].name == "Blue Slinger")
		{
            Transform F = CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild(CarName.text + "_Front");
			CF.target = F.FindChild("CentrePoint");

            Transform B = CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild(CarName.text + "_Back");
            B.transform.GetComponent<RigidbodySleepPrevention>().enabled = true;
			B.GetComponent<Rigidbody>().isKinematic = false;
		}
		else
		{
            // Single-body vehicles take the clone's own CentrePoint child as the target.
            CF.target = CurrentVehicleCollections[CurrentVehicleIndex].transform.FindChild("CentrePoint");
			
		}
		
		CF.GPSDir = CarInitalPosition;
		
        if (CurrentVehicleCollections[CurrentVehicleIndex].name == "Freightranger 230" || CurrentVehicleCollections[CurrentVehicleIndex].name == "Prime Fueler" || CurrentVehicleCollections[CurrentVehicleIndex].name == "Steel Blizzard" || CurrentVehicleCollections[CurrentVehicleIndex].name == "Blue Slinger")
		{
			// For two-part rigs the front part, the parent of CentrePoint, is sent instead of the
			// whole clone.
			tk2dCamera.Instance.SendMessage("ShowControls",CF.target.parent.gameObject);
		}
		else
		{
            tk2dCamera.Instance.SendMessage("ShowControls", CurrentVehicleCollections[CurrentVehicleIndex]);
		}

        // LoadedSeasons only exists outside the tutorial. The active Rain effect is kept and its
        // audio started, the active Snow effect is kept, and an inactive one is destroyed.
        if (!GameConstants.IsTutorialOn)
        {
            if (LoadedSeasons[0].activeSelf)
            {
                CF.CurrentSeason = LoadedSeasons[0];
                LoadedSeasons[0].gameObject.GetComponent<AudioSource>().Play();
            }
            else
                Destroy(LoadedSeasons[0]);

            if (LoadedSeasons[1].activeSelf)
                CF.CurrentSeason = LoadedSeasons[1];
            else
                Destroy(LoadedSeasons[1]);
        }

		CF.enabled = true;
		
		// The chosen clone is taken out of the list first, so the loop below destroys only the
		// unchosen clones.
		CurrentVehicleCollections.Remove(CurrentVehicleCollections[CurrentVehicleIndex]);
		// Unfreezes the body that holds the CentrePoint: the clone itself, or the front part of a
		// two-part rig.
		CF.target.parent.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		
		foreach (GameObject Clone in CurrentVehicleCollections)
		{
			Destroy(Clone);
		}
		
		// Removing this component stops LateUpdate from overriding the camera once play begins.
		Destroy(gameObject.GetComponent<CameraTouchOrbit>());
		
        if (!GameConstants.IsTutorialOn)
        {
            Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Started Level with " + CarName.text, GameConstants.LastSeasonSelected, string.Empty, LevelSelectScreen.LevelNumber);
        }
	}

    /// <summary>
    /// Called by name from Start and, by its string form, from the season buttons.
    /// </summary>
    IEnumerator ChangeSeason(string WhichSeason)
    {
        if (GameConstants.IsSoundEnabled)
            AudSrc.PlayOneShot(AudClips[0]);

        // Ignored after "GoPark", because SeasonInfo is then sliding out.
        if (HOTween.IsTweening(SeasonInfo))
            yield break;


        // Saved before any visuals change, so an unknown season name is still stored even though
        // no branch below matches it.
        GameConstants.LastSeasonSelected = WhichSeason;
        
        if(!DontBlink)
        {
            FadeScreen.gameObject.SetActive(true);
            
            // Fades to black in ten steps of 0.1 alpha, from 0 to 0.9. Each wait lasts at least
            // one frame, so the fade takes ten frames or more.
            for (float f = 0f; f < 1f; f += 0.1f)
            {
                FadeScreen.color = new Color(0, 0, 0, f);
                
                yield return new WaitForSeconds(0.01f);
            }
        }
		
		
		if (WhichSeason == "Day")
		{
            SeasonName.text = LanguageManager.Instance.GetTextValue("Mode") + " " + LanguageManager.Instance.GetTextValue("Day");
            SeasonRewardText.text = "No reward";
			SeasonIndicator.localPosition = new Vector3(-.774f, -0.077f, -.1f);
			LoadedSeasons[0].SetActive(false);
			LoadedSeasons[1].SetActive(false);
			// Each season sends a number to the city: Day 1, Night 2, Snow 3, Rain 4.
			CityMesh.SendMessage("ChangeSeason",1);
			Camera.main.backgroundColor = new Color32(113, 187, 217, 255);
            RenderSettings.ambientSkyColor = new Color32(255, 255, 255, 255);
			RenderSettings.ambientIntensity = 1;
			RenderSettings.fog = true;
			RenderSettings.fogColor = new Color32(160, 243, 255, 255);
			// Day is the only season that sets fog colour, mode and distances. Rain turns fog on
			// but keeps the settings left by earlier calls.
			RenderSettings.fogMode = FogMode.Linear;
			RenderSettings.fogStartDistance = 0;
			RenderSettings.fogEndDistance = 150;
			CityMesh.NightModeLights.SetActive(false);
			CityMesh.Sun.gameObject.SetActive(true);
			CityMesh.Sun.SetSprite("sun");
			foreach (tk2dSprite X in CityMesh.CityLines)
			{
				X.color = new Color(X.color.r, X.color.g, X.color.b, 255);
			}
			
			// Day has no star lock, so the drive button is always shown at full colour.
			BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 255);
			
			
		}
		else if (WhichSeason == "Night")
		{
			SeasonIndicator.localPosition = new Vector3(0.796f, -0.077f, -.1f);
			LoadedSeasons[0].SetActive(false);
			LoadedSeasons[1].SetActive(false);
			CityMesh.SendMessage("ChangeSeason",2);
			SeasonName.text = LanguageManager.Instance.GetTextValue("Mode") + " " + LanguageManager.Instance.GetTextValue("Night");
            SeasonRewardText.text = string.Format(LanguageManager.Instance.GetTextValue("SeasonInfo"), "^GFFCD31FFFF6900FF200^ ");

			// Below the season's threshold, the drive button is greyed to 170 and a lock hint is
			// shown. The threshold is 100 stars here, 50 for Snow and 12 for Rain, matching the
			// checks in "GoPark".
			if (GameConstants.GameTotalStars < 100)
			{
                SeasonLockInfo.text = string.Format(LanguageManager.Instance.GetTextValue("SeasonLock"), "^GFFCD31FFFF6900FF100^ ");
				BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(170, 170, 170, 255);
			}
			else
			{
				SeasonLockInfo.text = " ";
				BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 255);
			}
			
			
			Camera.main.backgroundColor = new Color32(0, 0, 0, 255);
			RenderSettings.ambientSkyColor = new Color32(83, 166, 209, 255);
			RenderSettings.ambientIntensity = .4f;
			RenderSettings.fog = false;
			CityMesh.NightModeLights.SetActive(true);
			CityMesh.Sun.gameObject.SetActive(true);
			CityMesh.Sun.SetSprite("Moon");
			// Night dims the city lines to 0.3 alpha. The other seasons restore them.
			foreach (tk2dSprite X in CityMesh.CityLines)
			{
				X.color = new Color(X.color.r, X.color.g, X.color.b, .3f);
			}
			
		}
		else if (WhichSeason == "Snow")
		{
			SeasonIndicator.localPosition = new Vector3(0.28f, -0.077f, -.1f);
			LoadedSeasons[0].SetActive(false);
			LoadedSeasons[1].SetActive(true);
			CityMesh.SendMessage("ChangeSeason",3);
			SeasonName.text = LanguageManager.Instance.GetTextValue("Mode") + " " + LanguageManager.Instance.GetTextValue("Snow");
            SeasonRewardText.text = string.Format(LanguageManager.Instance.GetTextValue("SeasonInfo"), "^GFFCD31FFFF6900FF150^ ");

			if (GameConstants.GameTotalStars < 50)
			{
                SeasonLockInfo.text = string.Format(LanguageManager.Instance.GetTextValue("SeasonLock"), "^GFFCD31FFFF6900FF50^ ");
				BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(170, 170, 170, 255);
			}
			else
			{
				SeasonLockInfo.text = " ";
				BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 255);
			}
			
			Camera.main.backgroundColor = new Color32(200, 217, 215, 255);
            RenderSettings.ambientSkyColor = new Color32(255, 255, 255, 255);
			RenderSettings.ambientIntensity = 1;
			RenderSettings.fog = false;
			CityMesh.NightModeLights.SetActive(false);
			CityMesh.Sun.gameObject.SetActive(false);
			foreach (tk2dSprite X in CityMesh.CityLines)
			{
				X.color = new Color(X.color.r, X.color.g, X.color.b, 255);
			}
			
		}
		else if (WhichSeason == "Rain")
		{
			// Rain enables the rain clone and uses the city road as its particle collision plane,
			// so drops stop at the road surface.
			SeasonIndicator.localPosition = new Vector3(-0.225f, -0.077f, -.1f);
			LoadedSeasons[0].SetActive(true);
			(LoadedSeasons[0].GetComponent<ParticleSystem>().collision).SetPlane(0, CityMesh.Road.transform);
			LoadedSeasons[1].SetActive(false);
			CityMesh.SendMessage("ChangeSeason",4);
			CityMesh.Sun.gameObject.SetActive(false);
			SeasonName.text =LanguageManager.Instance.GetTextValue("Mode") + " " + LanguageManager.Instance.GetTextValue("Rain");
            SeasonRewardText.text = string.Format(LanguageManager.Instance.GetTextValue("SeasonInfo"), "^GFFCD31FFFF6900FF100^ ");
			
			
			if (GameConstants.GameTotalStars < 12)
			{
                SeasonLockInfo.text = string.Format(LanguageManager.Instance.GetTextValue("SeasonLock"), "^GFFCD31FFFF6900FF12^ ");
				BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(170, 170, 170, 255);
			}
			else
			{
				SeasonLockInfo.text = " ";
				BottomStripButtons[5].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 255);
			}
			Camera.main.backgroundColor = new Color32(147, 154, 176, 255);
            RenderSettings.ambientSkyColor = new Color32(255, 255, 255, 255);
			RenderSettings.ambientIntensity = 1;
			RenderSettings.fog = true;
			CityMesh.NightModeLights.SetActive(false);
			foreach (tk2dSprite X in CityMesh.CityLines)
			{
				X.color = new Color(X.color.r, X.color.g, X.color.b, 255);
			}
			
		}
		
		if(!DontBlink)
		{
			// Fades back out from 1 in 0.1 steps, then hides the overlay.
			for (float f = 1f; f > 0; f -= 0.1f)
			{
				FadeScreen.color = new Color(0, 0, 0, f);
				
				yield return new WaitForSeconds(0.01f);
			}
			FadeScreen.gameObject.SetActive(false);
		}
		
		// Cleared after the first call, so every later season change fades.
		DontBlink = false;

    }

}
