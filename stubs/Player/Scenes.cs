// Stand-in for the game's Unity scenes and prefabs: each scene's blank placeholder objects, named as the
// scripts look them up and wired to the fields the scripts read. No art: sprites are names, models are empty.
using System;
using System.Linq;
using UnityEngine;
using static Player.Build;

namespace Player
{
	static class Scenes
	{
		public const string First = "1_SplashScreen";

		// Garage order: cars, trucks, ambulances, buses, trailer rigs; top speeds in mph as the garage shows them.
		static readonly string[][] Vehicles =
		{
			new[] { "Mini Zeal", "Vagabond", "Renegade X7", "QuickSilver 5", "Chiron 1" },
			new[] { "Razor Load XL", "Crush 3500", "Militia Claw" },
			new[] { "Lifeguard S3", "Oxirush", "Air Master", "LifeGuard S4" },
			new[] { "Omni Coach", "WW2 Impulse", "School Transit", "Wild Eagle", "Limo" },
			new[] { "Freightranger 230", "Steel Blizzard", "Prime Fueler", "Blue Slinger" },
		};
		static readonly int[][] TopSpeeds =
		{
			new[] { 51, 60, 75, 78, 82 }, new[] { 39, 48, 60 }, new[] { 60, 78, 48, 75 }, new[] { 39, 99, 60, 70, 75 }, new[] { 21, 58, 77, 60 },
		};
		const int Cars = 0, Trucks = 1, Ambulances = 2, Buses = 3, Trailers = 4;

		public static void Register()
		{
			Engine.RegisterScene(First, Splash);
			Engine.RegisterScene("2_TitleScreen", Title);
			Engine.RegisterScene("3_LevelSelectScreen", LevelSelect);
			Engine.RegisterScene("Garage", Garage);
			Engine.RegisterScene("Level", Level);
			// Level assets are built by LevelPrefab from their path rather than read from files.
			// An unknown path gives null, as Resources.Load does in Unity for a missing asset.
			Resources.Prefabs = LevelPrefab;
		}

		// The cross-promotion URL is one of the two settings; by default it is the replacement server on this machine.
		public static string PromoUrl { get { return Environment.GetEnvironmentVariable("PARKING_PROMO_URL") ?? "http://127.0.0.1:8765/promo"; } }

		static void Splash()
		{
			SplashScreen s = Add<SplashScreen>(Obj("SplashScreen"));
			s.Fade = Sprite("Fade", s.gameObject, "Fade", 0, 0, false);
			s.crossPromo = Add<MeshRenderer>(Obj("CrossPromo", s.gameObject));
			CrossPromoManager c = Add<CrossPromoManager>(Obj("CrossPromoManager"));
			c.urlPHP = PromoUrl;
			c.appName = Text("AppName", c.gameObject);
			// A material here needs no shader, unlike Unity's Material, whose constructors take a
			// shader or a material to copy. The same holds for the materials made below.
			c.appMaterial = new Material();
			Add<AppodealScript>(Obj("AppodealScript"));
		}

		static GameObject[] FuelBars(GameObject parent)
		{
			return Many(20, i => Sprite("FuelBar_" + (i + 1), parent, "FuelBar", -1f + i * 0.1f, 0).gameObject);
		}

		static void Title()
		{
			GameObject go = Obj("TitleScreen");
			Add<AudioSource>(go);
			TitleScreen t = Add<TitleScreen>(go);
			t.Sounds = Clips(4);
			t.PopUp = Popup("CrossPromoPopup", go);
			t.appImage = Add<MeshRenderer>(Obj("CrossPromoImage", t.PopUp));
			t.SettingsPopup = Sprite("SettingsPopup", go, "Panel_Settings", -0.25f, 0).gameObject;
			t.MoreGamesPopup = Sprite("MoreGamesPopup", go, "Panel_MoreGames", -1f, 0).gameObject;
			t.CreditsPopup = Sprite("CreditsPopup", go, "Panel_Credits", -1.6f, 0).gameObject;
			t.Credits = Text("CreditsText", t.CreditsPopup);
			t.ControlsPopup = Sprite("ControlsPopup", go, "Panel_Controls", -1.6f, 0).gameObject;
			t.LeftControls = Sprite("LeftControls", t.ControlsPopup, "Controls_Left").transform;
			t.RightControls = Sprite("RightControls", t.ControlsPopup, "Controls_Right").transform;
			t.LanguagePopup = Sprite("LanguagePopup", go, "Panel_Language", -1.6f, 0).gameObject;
			t.LoadingBG = Sprite("LoadingBG", go, "LoadingBG", 0, 0, false).gameObject;
			t.LoadingBar = Sliced("LoadingBar", t.LoadingBG);
			t.Txt_PercentageLoaded = Text("PercentageLoaded", t.LoadingBG);
			t.FuelBar = FuelBars(Obj("FuelMeter", go, 0, 2));
			t.TitleSlices = Many(4, i => Sprite("TitleSlice_" + (i + 1), go, "Title_" + (i + 1), -3f + i * 2, 1).gameObject);
			t.Fade = Sprite("Fade", go, "Fade", 0, 0, false);
			t.SoundBtn = Sprite("SoundButton", go, "Btn_Sound1", 3, -2);
			t.TopGearIcon = Sprite("TopGearIcon", go, "Topgear_Icon", 2, -1).transform;
			t.Txt_TopGearLockText = Text("TopGearLockText", t.TopGearIcon.gameObject);
			t.Txt_Coins = Text("Coins", go, "", -3, 2);
			t.Txt_Stars = Text("Stars", go, "", 3, 2);
		}

		static void LevelIcon(GameObject tab, string name, int index, bool precision)
		{
			// Ten icons go to a row. Index 23 goes to column 3, row 2, at x 3.8 + 3 × 0.29 = 4.67
			// and y 1.09 − 2 × 0.46 = 0.17.
			GameObject icon = Obj(name, tab, 3.8f + index % 10 * 0.29f, 1.09f - index / 10 * 0.46f);
			icon.tag = "LevelIcon";
			Box(icon, 0.25f, 0.3f, 0.1f);
			Sprite("BG", icon, "Level_Car");
			GameObject[] stars = Many(5, i => Sprite("Star_" + (i + 1), icon, "Star", 0, 0, false).gameObject);
			GameObject lockIcon = Sprite("Lock", icon, "Lock").gameObject;
			tk2dSprite video = Sprite("VideoButton", icon, "Btn_Video", 0, 0, false);
			tk2dTextMesh score = Text("Score", icon), number = Text("Number", icon);
			if (precision)
			{
				LevelIconsPrecision p = Add<LevelIconsPrecision>(icon);
				p.LockIcon = lockIcon; p.LevelStars = stars; p.VedioBtn = video; p.LevelScoreTxt = score; p.LevelNumberTxt = number;
			}
			else
			{
				LevelIcons l = Add<LevelIcons>(icon);
				l.LockIcon = lockIcon; l.LevelStars = stars; l.VedioBtn = video; l.LevelScoreTxt = score; l.LevelNumberTxt = number;
			}
		}

		static void LevelSelect()
		{
			GameObject go = Obj("LevelSelectScreen");
			Add<AudioSource>(go);
			LevelSelectScreen s = Add<LevelSelectScreen>(go);
			s.Sounds = Clips(1);
			s.HUDCam = Cam("HUDCamera");
			s.PopUp = Popup("PromoPopup", go);
			s.CCTCrossPromotion = Popup("CrossPromotionPanel", go);
			s.appImage = Add<MeshRenderer>(Obj("CrossPromoImage", s.CCTCrossPromotion));
			s.WatchVideoPopup = Popup("WatchVideoPopup", go);
			s.LoadingBG = Sprite("LoadingBG", go, "LoadingBG", 0, 0, false).gameObject;
			s.LoadingBar = Sliced("LoadingBar", s.LoadingBG);
			s.PercentageLoadedTxt = Text("PercentageLoaded", s.LoadingBG);
			s.NoFuelPopup = Popup("NoFuelPopup", go);
			s.NotEnoughStarsPopup = Popup("NotEnoughStarsPopup", go);
			s.NotEnoughCoinsPopup = Popup("NotEnoughCoinsPopup", go);
			s.UnlockPrecisionPopUp = Popup("UnlockPrecisionPopup", go);
			s.BuyLevelsWithCoinsPopup = Popup("BuyLevelsWithCoinsPopup", go);
			s.UnlockusingCoinsText = Text("UnlockText", s.BuyLevelsWithCoinsPopup);
			s.LocalizedTexts = new[]
			{
				Text("FillSlotsNow", s.NoFuelPopup), Text("Wait5minutes", s.NoFuelPopup), Text("Watch", s.NoFuelPopup),
				Text("UnlockThisLevel", s.WatchVideoPopup), Text("Watch", s.WatchVideoPopup), Text("NotEnoughStars", s.NotEnoughStarsPopup),
				Text("NotEnoughCoins", s.NotEnoughCoinsPopup), Text("UnlockLevels", s.BuyLevelsWithCoinsPopup), Text("Yes", s.BuyLevelsWithCoinsPopup),
				Text("FuelMeterTitle", go, "", 0, 2.2f), Text("LevelSelectTitle", go, "", 0, 2.3f),
			};
			s.FuelBar = FuelBars(Obj("FuelMeter", go, 0, 2));
			s.FuelTimer = Text("FuelTimer", go, "", 1.5f, 2);
			s.StarsTxt = Text("StarsTotal", Obj("StarsCounter", go, 3, 2.2f));
			s.CoinsTxt = Text("CoinsTotal", go, "", -3, 2.2f);
			s.precisionText = Text("PrecisionLockText", go, "Unlock after 10th level", 0, 0, false).gameObject;
			s.precisionLock = Sprite("PrecisionLock", go, "Lock");
			s.ScrollArea = Obj("ScrollArea", go).transform;
			s.Fade = Sprite("Fade", go, "Fade", 0, 0, false);
			s.AllLevelIcons = Obj("AllLevelIcons", go);
			s.RowsStarsText = Many(33, i => Text("RowStars_" + (i + 1), s.AllLevelIcons));
			s.RowUnlockButtons = Many(33, i => Sprite("RowUnlock_" + (i + 1), s.AllLevelIcons, "Btn_UnlockCoins", 0, 0, false).gameObject);
			s.RowsStarsTextPrecision = Many(10, i => Text("PrecisionRowStars_" + (i + 1), s.AllLevelIcons));

			NormalLevelCheck n = Add<NormalLevelCheck>(Obj("NormalLevelCheck", go));
			n.normalLevelTab = Obj("NormalLevels", s.AllLevelIcons, -5.09f, 1.01f, -0.1f);
			n.precisionLevelTab = Obj("PrecisionLevels", s.AllLevelIcons, 0.42f, 1.01f, -0.1f);
			n.NormalLevelBG = Sprite("NormalTab", n.gameObject, "Btn_Car2");
			n.PrecisionLevelBG = Sprite("PrecisionTab", n.gameObject, "Btn_Car1");
			n.levelTxt = Text("NormalTabText", n.NormalLevelBG.gameObject, "Normal");
			n.precisionText = Text("PrecisionTabText", n.PrecisionLevelBG.gameObject, "Precision");
			n.StarsText = s.StarsTxt;
			for (int i = 0; i < 100; i++) LevelIcon(n.normalLevelTab, "Level_" + (i + 1), i, false);
			for (int i = 0; i < 30; i++) LevelIcon(n.precisionLevelTab, "Precision_" + (i + 1), i, true);
			s.LevelLocks = new[] { "Level_2", "Level_3", "Level_1" }.Select(l => n.normalLevelTab.transform.Find(l + "/Lock").GetComponent<tk2dSprite>()).ToArray();
			s.Level2Col = n.normalLevelTab.transform.Find("Level_2").GetComponent<BoxCollider>();
			s.Level3Col = n.normalLevelTab.transform.Find("Level_3").GetComponent<BoxCollider>();
		}

		static void Garage()
		{
			// Store turns its parent, the orbit, and moves the main camera inside it; the labels are on the HUD camera.
			GameObject orbit = Obj("Orbit");
			Cam("MainCamera", orbit, 0, 1, -6, "MainCamera");
			GameObject go = Obj("Store", orbit);
			Add<AudioSource>(go);
			Store s = Add<Store>(go);
			s.AudClips = Clips(2);
			s.HUD = Cam("GarageHUD", null, 0, 100);
			GameObject ui = Obj("UI", s.HUD.gameObject, 0, 0, 10);
			s.StoreButtons = Many(11, i => Sprite("StoreButton_" + i, ui, "Btn_" + i));
			s.StoreButtons[9].name = "TopGearButton";
			s.StoreButtons[10].name = "RemoveAdsButton";
			s.CoinsTab = Obj("CoinsTab", ui, 0, 0, 0, false);
			s.DealsTab = Obj("DealsTab", ui, 0, 0, 0, false);
			s.LockIcon = Sprite("Lock", ui, "Lock").gameObject;
			s.LoadingPopup = Popup("LoadingPopup", ui);
			s.DealsBuyButtons = Many(8, i => Sprite("DealBuy_" + (i + 1), s.DealsTab, "Btn_Buy").gameObject);
			s.DealsPurchased = Many(8, i => Sprite("DealPurchased_" + (i + 1), s.DealsTab, "Purchased", 0, 0, false).gameObject);
			s.CarName = Text("CarName", ui);
			s.TotalCoins = Text("TotalCoins", ui);
			s.VehiclePrice = Text("VehiclePrice", ui);
			s.VehicleTopSpeed = Text("VehicleTopSpeed", ui);
			s.Txt_PercentageLoaded = Text("PercentageLoaded", s.LoadingPopup);
			s.VehicleCategory = Text("VehicleCategory", ui);
			s.StoreTxt = Text("StoreText", ui);
			s.GarageTxt = Text("GarageText", ui);
			s.DealsTxt = Text("DealsText", ui);
			s.CoinsTxt = Text("CoinsText", ui);
			s.SpeedTxt = Text("SpeedText", ui);
			s.BrakeTxt = Text("BrakeText", ui);
			s.HandlingTxt = Text("HandlingText", ui);
			s.TopSpeedTxt = Text("TopSpeedText", ui);
			s.NotEnoughCoinsTxt = Text("NotEnoughCoinsText", Popup("NotEnoughCoinsPopup", ui));
			s.NoCoinsPopup = s.NotEnoughCoinsTxt.transform.parent.gameObject;
			s.DealTxt = Many(16, i => Text("DealText_" + (i + 1), s.DealsTab));
			s.EarnFreeCoinsTxt = Text("EarnFreeCoinsText", ui);
			s.NoAdsTxt = Text("NoAdsText", s.StoreButtons[10].gameObject);
			s.RestorePurchaseTxt = Text("RestorePurchaseText", ui);
			s.Fade = Sprite("Fade", ui, "Fade", 0, 0, false);
			s.CarAlreadyPurchased = Sprite("AlreadyPurchased", ui, "Purchased");
			s.LoadingBar = Sliced("LoadingBar", s.LoadingPopup);
			s.CarStats = Many(3, i => Sliced("Stat_" + new[] { "Speed", "Brake", "Handling" }[i], ui, true));
			s.FreeCoinsIcon = Sprite("FreeCoinsIcon", Obj("FreeCoins", ui, 0, 0, 0, false), "Btn_FreeCoins").transform;
			s.target = Obj("Target").transform;
			int n = 0;
			s.Vehicles = Vehicles.SelectMany((names, kind) => names.Select(name =>
			{
				// The count n runs across all five lists, so the 21 vehicles, each an empty model,
				// stand in one line at x 10, 15, and so on up to 110.
				GameObject v = Obj(name, null, 10 + 5 * n++);
				Add<MeshRenderer>(v);
				if (kind == Buses || kind == Trailers) v.tag = "BigVehicles";
				return v.transform;
			})).ToArray();
		}

		static GameObject Corners(GameObject body)
		{
			GameObject c = Obj("CentrePoint", body, 0, 1, 0);
			Obj("Screenshot Point", body);
			float[] xs = { -0.8f, 0.8f, -0.8f, 0.8f }, zs = { 1.6f, 1.6f, -1.6f, -1.6f };
			for (int i = 0; i < 4; i++)
			{
				GameObject corner = Obj("Corner_" + (i + 1), body, xs[i], 0.2f, zs[i]);
				corner.tag = "ParkingPoints";
				Box(corner, 0.2f, 0.2f, 0.2f);
			}
			return c;
		}

		static GameObject Drivable(GameObject go, int mph)
		{
			go.tag = "Player";
			Add<MeshRenderer>(go);
			Add<Rigidbody>(go);
			// Top speed is set to the mph figure divided by three, so the 82 mph Chiron 1 gets
			// about 27.3.
			Add<EVP.VehicleController>(go).maxSpeedForward = mph / 3f;
			Box(go, 1.8f, 1.5f, 3.6f);
			Corners(go);
			return go;
		}

		static GameObject Vehicle(int kind, int i)
		{
			string name = Vehicles[kind][i];
			int mph = TopSpeeds[kind][i];
			return Prefab(() =>
			{
				GameObject go = Obj(name);
				if (kind != Trailers) Drivable(go, mph);
				if (kind == Trucks) Obj("Truck Load", go, 0, 1.5f, -1);
				if (kind == Ambulances)
				{
					AmbLights a = Add<AmbLights>(Obj("AmbLights", go, 0, 2, 0));
					a.Lights = new[] { Add<Light>(Obj("RedLight", a.gameObject)), Add<Light>(Obj("BlueLight", a.gameObject)) };
					// The two lights start out of step, red on and blue off, so each
					// AmbLights.Flash toggle swaps which one is lit.
					a.Lights[1].enabled = false;
				}
				if (kind == Trailers)
				{
					// A trailer rig's root is not driven. Its front child carries the Player tag
					// and the controller, and the back is a kinematic body 6 units behind whose
					// sleep script is off and has no wheels.
					Drivable(Obj(name + "_Front", go), mph);
					GameObject back = Obj(name + "_Back", go, 0, 0, -6);
					Add<MeshRenderer>(back);
					Add<Rigidbody>(back).isKinematic = true;
					RigidbodySleepPrevention r = Add<RigidbodySleepPrevention>(back);
					r.Wheels = new Transform[0];
					r.WheelCollider = new WheelCollider[0];
					r.enabled = false;
				}
				return go;
			});
		}

		static GameObject[] Category(int kind) { return Many(Vehicles[kind].Length, i => Vehicle(kind, i)); }

		static GameObject[] Models(int kind)
		{
			return Many(Vehicles[kind].Length, i => Prefab(() =>
			{
				GameObject go = Obj("Model " + Vehicles[kind][i]);
				Add<MeshRenderer>(go);
				Add<RotateVehileModels>(go);
				return go;
			}));
		}

		static GameObject City()
		{
			return Prefab(() =>
			{
				GameObject go = Obj("City");
				CompleteCity c = Add<CompleteCity>(go);
				c.NightModeLights = Obj("NightModeLights", go, 0, 0, 0, false);
				Add<Light>(c.NightModeLights);
				c.UDLogo = Sprite("CityLogo", go, "Logo", 0, 20).transform;
				c.Sun = Sprite("Sun", go, "sun", 0, 60);
				c.City = Add<MeshRenderer>(Obj("Buildings", go));
				c.Pavement = Add<MeshRenderer>(Obj("Pavement", go));
				c.Road = Add<MeshRenderer>(Obj("Road", go));
				c.CityMaterials = Many(4, i => new Material { name = "City " + i });
				c.PavementMaterials = Many(4, i => new Material { name = "Pavement " + i });
				c.RoadMaterials = Many(4, i => new Material { name = "Road " + i });
				c.CityLines = Many(2, i => Sprite("CityLine_" + (i + 1), go, "Line"));
				c.ParkingCollider = Box(Obj("ParkingArea", go, 0, 0, 25), 20, 13, 30, true);
				Add<ParkingAreaTrigger>(c.ParkingCollider.gameObject);
				c.BridgeCollider = Box(Obj("Bridge", go, -40, 0, 0), 7, 7, 41, true);
				Add<ParkingAreaTrigger>(c.BridgeCollider.gameObject);
				for (int i = 0; i < 3; i++)
				{
					Add<PoleBarrier>(Sprite("PoleBarrier_" + (i + 1), go, "Barrier", 10 + i * 10, 0).gameObject);
					Add<RoadBlocker>(Sprite("RoadBlocker_" + (i + 1), go, "Blocker", -10 - i * 10, 0).gameObject);
				}
				return go;
			});
		}

		static GameObject Spot(string name, GameObject parent, float length)
		{
			GameObject spot = Sprite(name, parent, "ParkingSpot").gameObject;
			spot.transform.localPosition = new Vector3(0, 0, 20);
			Box(spot, length / 2, 2, length, true);
			Add<ParkingSpot>(spot);
			return spot;
		}

		// Levels/0 (the tutorial) to Levels/100 and Precision/1 to Precision/30: the start, the spot 20 units
		// ahead, the level's times and, on ambulance levels, three checkpoints on the way.
		static UnityEngine.Object LevelPrefab(string path)
		{
			string[] parts = path.Split('/');
			bool precision = parts[0] == "Precision";
			if (parts.Length != 2 || !(precision || parts[0] == "Levels") || !int.TryParse(parts[1], out int number)) return null;
			GameObject go = Obj("Level " + number);
			Level l = Add<Level>(go);
			// Every level gets the same times. Finishing after 12 s of driving gives HUD 4 stars
			// (over 10 s, within 15 s) and, with 48 s left, a score of 480.
			l.LevelTotalTime = 60;
			l.TimeFor5Star = 10; l.TimeFor4Star = 15; l.TimeFor3Star = 22; l.TimeFor2Star = 30;
			if (number == 0 && !precision)
			{
				string[] hints = { "Turn the steering wheel to steer", "Hold the gas pedal to drive", "Hold the brake to stop and reverse", "This is the cockpit view", "Tap the camera button to change the view", "Park in the spot and stop" };
				// There are six steps, so in HUD step 6 is the last one, the step that turns on
				// the camera's parking slot.
				l.TutorialLevels = Many(6, i => Obj("Tut_" + (i + 1), go));
				for (int i = 0; i < 6; i++) Text("Hint", l.TutorialLevels[i], hints[i]);
				Obj("Car Initial Position", l.TutorialLevels[0]);
				Spot("Tut Parking Spot", go, 6);
				return go;
			}
			l.TutorialLevels = new GameObject[0];
			Obj("Car Initial Position", go);
			// The spot's trigger is half as wide as it is long and 2 high: 3 by 2 by 6 on normal
			// levels and 2.4 by 2 by 4.8 on precision ones.
			Spot("Parking Spot", go, precision ? 4.8f : 6f);
			if (!precision && LevelSelectScreen.AmbulanceLevel.Contains(number))
			{
				Checkpoints c = Add<Checkpoints>(Obj("Checkpoints", go));
				c.CheckpointObjects = Many(3, i =>
				{
					GameObject p = Sprite("Checkpoint_" + (i + 1), c.gameObject, "Checkpoint").gameObject;
					// Checkpoints lie at z 6, 10 and 14, between the start and the spot at 20.
					p.transform.localPosition = new Vector3(0, 0, 6 + 4 * i);
					Add<Light>(p).enabled = false;
					Box(p, 4, 3, 1, true);
					Add<CheckpointTrigger>(p);
					return p;
				});
			}
			return go;
		}

		static void Level()
		{
			GameObject hudGo = Obj("HUD", null, 0, 100, -10);
			Camera hudCam = Add<Camera>(hudGo);
			Add<tk2dCamera>(hudGo);
			HUD hud = Add<HUD>(hudGo);
			GameObject ui = Obj("UI", hudGo, 0, 0, 10);
			hud.Controls = Obj("Controls", ui, 0, 0, 0, false);
			GameObject wheel = Sprite("SteeringWheel", hud.Controls, "SteeringWheel", -2.8f, -1.4f).gameObject;
			wheel.layer = 10;
			Box(wheel, 1.6f, 1.6f, 0.1f);
			Add<SteeringWheel>(wheel).HUDCam = hudCam;
			// HUD.ShowControls rewrites both x positions. With the steering on the left the wheel
			// goes to −2.8 and the pedals to 2.8; otherwise it is the other way round.
			hud.Wheel = wheel.transform;
			hud.Pedals = Sprite("Pedals", hud.Controls, "Pedals", 2.8f, -1.4f).transform;
			hud.ParkText = Text("ParkText", ui, "PARK", 0, 1, false).gameObject;
			hud.ParkingGearTutorial = Text("ParkingGearTutorial", ui, "Stop inside the spot to park", 0, 0.6f, false).gameObject;
			hud.TutorialNextButton = Sprite("TutorialNextButton", ui, "Btn_Next", 3, 0, false).gameObject;
			hud.TimerText = Text("Timer", ui, "", 0, 2.2f, false);
			GameEndScreen end = Add<GameEndScreen>(Obj("GameEndScreen", ui, 0, 0, -1, false));
			end.WinPopup = Sprite("WinPopup", end.gameObject, "Popup_Win", 0, 0, false).gameObject;
			end.LosePopup = Sprite("LosePopup", end.gameObject, "Popup_Lose", 0, 0, false).gameObject;
			// There are ten stars: the five filled ones start hidden and the five empty places are
			// shown.
			end.Stars = Many(10, i => Sprite(i < 5 ? "Star_" + (i + 1) : "StarPlace_" + (i - 4), end.gameObject, i < 5 ? "Star" : "StarEmpty", 0, 0, i >= 5).transform);
			end.Fade = Sprite("Fade", end.gameObject, "Fade");
			hud.ResultText = Text("Result", end.gameObject);
			hud.EndScreen = end;

			GameObject main = Obj("MainCamera", null, 0, 3, -8);
			main.tag = "MainCamera";
			Add<Camera>(main);
			AudioSource audio = Add<AudioSource>(main);
			CameraTouchOrbit o = Add<CameraTouchOrbit>(main);
			CameraFollow f = Add<CameraFollow>(main);
			f.enabled = false;
			o.CF = f;
			o.AudSrc = f.AudSrc = audio;
			o.AudClips = Clips(2);
			f.AudClips = Clips(4);
			f.HUDCam = hudCam;
			f.CockpitImage = Sprite("CockpitImage", ui, "Cockpit_Car", 0, 0, false).gameObject;
			GameObject shot = Obj("ScreenshotCamera", null, 0, 0, 0, false);
			ScreenshotCamera sc = Add<ScreenshotCamera>(shot);
			sc.SSCamera = Add<Camera>(shot);
			sc.SSMaterial = new Material();
			f.SSCamera = shot;
			f.ScreenshotImage = Sprite("ScreenshotImage", ui, "Screenshot", 0, 0, false).gameObject;
			f.ScreenshotLoading = Sprite("ScreenshotLoading", ui, "Loading", 0, 0, false).gameObject;
			f.GPS = Sprite("GPS", ui, "GPS_Arrow", 0, 1.8f).transform;
			f.GPSIndctr = Sprite("GPSIndicator", f.GPS.gameObject, "GPS_UpDown", 0, 0, false).transform;
			f.TopSpeedShine = Sprite("TopSpeedShine", ui, "Shine", 0, 0, false).transform;
			f.SpeedometerTxt = Text("Speedometer", ui, "000", 3, 2);
			f.HighSpeedText = Text("HighSpeed", Obj("HighSpeedPanel", ui, 0.4f, 1.5f));
			f.BestHighSpeedText = Text("BestHighSpeed", f.HighSpeedText.transform.parent.gameObject);
			f.CheckpointText = Text("Checkpoints", Obj("CheckpointPanel", ui, -3, 2, 0, false));
			f.ScreenshotTexts = new[] { Text("ShotLevel", f.ScreenshotImage), Text("ShotScore", f.ScreenshotImage), Text("ShotVehicle", f.ScreenshotImage) };

			GameObject strip = Obj("BottomStrip", ui, 0, -2);
			string[] codes = { "LT_ArrowLeft", "RT_ArrowRight", "DN_Seasons", "DN_TopSpeed", "UP_CarName", "DN_Drive", "DN_Price", "DN_Garage", "UP_CarNameShadow", "LT_Back", "LT_Coins", "RT_Stars", "LT_Invincibility", "LT_Freeze" };
			// Each by its code's edge, a unit beyond where it slides in; DN_ ones below the strip's line, the
			// Drive, Price and Garage row hidden at -0.72 until CameraTouchOrbit raises one to 0.29.
			float[] xs = { -4.5f, 4.5f, -2, 0, 0, 0, 0, 1.5f, 0, -3.5f, -3.6f, 3.6f, -3.5f, -3.5f };
			float[] ys = { 1.6f, 1.6f, -0.72f, -0.2f, 1.7f, -0.72f, -0.72f, -0.72f, 0.7f, 4.1f, 4.2f, 4.2f, 3, 2.5f };
			// Each sprite is named from its code without the three-letter prefix, so LT_ArrowLeft
			// shows Btn_ArrowLeft.
			o.BottomStripButtons = Many(codes.Length, i => Sprite(codes[i], strip, "Btn_" + codes[i].Substring(3), xs[i], ys[i]).gameObject);
			o.BottomStripButtons[3].AddComponent<tk2dTextMesh>();
			o.BottomStripButtons[4].AddComponent<tk2dTextMesh>();
			foreach (int i in new[] { 6, 8, 10, 11 }) Text("Text", o.BottomStripButtons[i]);
			o.VideoAdPanel = Popup("VideoAdPanel", ui);
			o.VehicleModelName = Text("VehicleModelName", o.VideoAdPanel);
			o.CarModels = Models(Cars); o.TrucksModels = Models(Trucks); o.AmbulanceModels = Models(Ambulances); o.BusModels = Models(Buses); o.TrailerModels = Models(Trailers);
			o.Cars = Category(Cars); o.Trucks = Category(Trucks); o.Ambulances = Category(Ambulances); o.Buses = Category(Buses); o.Trailers = Category(Trailers);
			o.CityPrefab = City();
			o.FuelDecreaseText = Text("FuelDecrease", ui, "-1", 0.51f, 0.01f, false);
			o.LockIcon = Sprite("Lock", ui, "Lock", 0, 0, false).gameObject;
			o.FuelTutPopup = Text("FuelTutorial", Popup("FuelTutorialPopup", ui), "Every drive uses one fuel slot").transform.parent.gameObject;
			o.SeasonLockPopup = Popup("SeasonLockPopup", ui);
			o.SeasonLockPopupText = Text("SeasonLockText", o.SeasonLockPopup);
			o.CarLockedPopup = Text("NotEnoughCoins", Popup("CarLockedPopup", ui), "Not enough coins").transform.parent.gameObject;
			o.FuelShine = Sprite("FuelShine", ui, "Shine", 0, 0, false).gameObject;
			o.FuelMeter = Obj("FuelMeter", ui, 2, 2.2f);
			o.FuelBar = Many(20, i => Sprite("FuelBar_" + (i + 1), o.FuelMeter, "FuelBar", -1f + i * 0.1f, 0));
			o.SeasonsPrefab = new[]
			{
				Prefab(() => { GameObject r = Obj("Rain"); Add<ParticleSystem>(r); Add<AudioSource>(r); Sprite("RainDrops", r, "Rain"); return r; }),
				Prefab(() => { GameObject s = Obj("Snow"); Add<ParticleSystem>(s); Sprite("SnowFlakes", s, "Snow"); return s; }),
			};
			GameObject seasons = Obj("Seasons", ui, 0, -1);
			string[] marks = { "Night", "Snow", "Rain" };
			// There are six marks: NightUnlocked, SnowUnlocked and RainUnlocked show their season,
			// then NightLock, SnowLock and RainLock show the lock.
			o.SeasonLocks = Many(6, i => Sprite(i < 3 ? marks[i] + "Unlocked" : marks[i - 3] + "Lock", seasons, i < 3 ? "Season_" + marks[i] : "Lock").gameObject);
			o.SeasonIndicator = Sprite("SeasonIndicator", seasons, "Indicator").transform;
			o.SeasonInfo = Obj("SeasonInfo", ui, 1.5f, 0.65f).transform;
			o.SeasonName = Text("SeasonName", o.SeasonInfo.gameObject);
			o.SeasonRewardText = Text("SeasonReward", o.SeasonInfo.gameObject);
			o.SeasonLockInfo = Text("SeasonLockInfo", o.SeasonInfo.gameObject);
			o.LevelNumber = Text("LevelNumber", ui, "", -3, 2.2f);
			o.TruckObjects = Many(11, i => Prefab(() => { GameObject c = Obj("Cargo " + (i + 1)); Add<Rigidbody>(c); Add<MeshRenderer>(c); return c; }));
			o.FadeScreen = Sliced("FadeScreen", ui);
			o.AllVehicleMaterials = new Material[0];
		}
	}
}
