/*
 * Configures one level-select icon in Start. The level number comes from the object's name, the
 * sprite from the first LevelSelectScreen list holding that number, and the lock state from
 * GameConstants. Levels above 3 unlock through a purchase, enough row stars or a video unlock;
 * otherwise they are tagged LevelLocked. Levels 2 and 3 get their tag from level 1's score through
 * UnlockStartRowLevels.
 */
using UnityEngine;

public class LevelIcons : MonoBehaviour
{
		public GameObject LockIcon;
		public GameObject[] LevelStars;
		public tk2dSprite LevelIcon;
		public tk2dSprite VedioBtn;
		public tk2dTextMesh LevelScoreTxt;
		public tk2dTextMesh LevelNumberTxt;
		/// <summary>
		/// Shared by every icon. The first icon that shows its video button through the first
		/// branch clears it, so later icons skip that branch.
		/// </summary>
		public static bool EnableVideoAdUnlocking = false;
		[HideInInspector]
		public int StarsToUnlock; 

		
		private int LevelNumber;
		/// <summary>
		/// Set once a list matches, so a number that appears in several lists takes the first
		/// list's sprite.
		/// </summary>
		private bool FoundAlready;
		public bool IsLocked;
	// Use this for initialization
	void Start ()
		{
		LevelIcon = transform.Find ("BG").GetComponent<tk2dSprite> ();
		// Expects six prefix characters followed by digits; a shorter or non-numeric name throws.
		LevelNumber = int.Parse (gameObject.name.Substring (6));
		// Groups levels by three into row indexes: levels 1–3 give 0 and levels 4–6 give 1, since
		// for 6, 6 % 3 == 0 yields (6-1)/3 = 1.
		StarsToUnlock = GameConstants.GetLevelRowStarsReq (LevelNumber % 3 == 0 ? (LevelNumber - 1) / 3 : LevelNumber / 3);

		foreach (int level in LevelSelectScreen.AmbulanceLevel) {
			if (level == LevelNumber) {
				LevelIcon.SetSprite ("Level_Ambulance");
				FoundAlready = true;
				break;
			}
		}
		if (!FoundAlready) {
			foreach (int level in LevelSelectScreen.BusLevel) {
				if (level == LevelNumber) {
					LevelIcon.SetSprite ("Level_Bus");
					FoundAlready = true;
					break;
				}
			}
		}
		if (!FoundAlready) {
			foreach (int level in LevelSelectScreen.CarsLevel) {
				if (level == LevelNumber) {
					LevelIcon.SetSprite ("Level_Car");
					FoundAlready = true;
					break;
				}
			}
		}
		if (!FoundAlready) {
			foreach (int level in LevelSelectScreen.TrailersLevel) {
				if (level == LevelNumber) {
					LevelIcon.SetSprite ("Level_FuelTruck");
					FoundAlready = true;
					break;
				}
			}
		}
		if (!FoundAlready) {
			foreach (int level in LevelSelectScreen.TrucksLevel) {
				if (level == LevelNumber) {
					LevelIcon.SetSprite ("Level_Truck");
					FoundAlready = true;
					break;
				}
			}
		}
			

		if (LevelNumber > 3) {	

				if (GameConstants.IsLevelUnlockPurchased == true) {
						LockIcon.SetActive (false);

				} else if (GameConstants.GameTotalStars >= StarsToUnlock) {
						LockIcon.SetActive (false);

				} else if (GameConstants.GetVideoUnlockedLevel (LevelNumber) == true) {
						LockIcon.SetActive (false);
				} else {
						
					if (EnableVideoAdUnlocking == true && LevelNumber == GameConstants.IsVideoAdUnlockable) {
						VedioBtn.gameObject.SetActive (true);
						EnableVideoAdUnlocking = false;

					}

					if (LevelNumber == GameConstants.IsVideoAdUnlockable && GameConstants.IsFreshGame == false)
					{
						VedioBtn.gameObject.SetActive (true);
					}				
								// Only locked levels above 3 are retagged here; unlocked ones keep
								// their scene tag.
								gameObject.tag = "LevelLocked";
				}

		} else if (LevelNumber <= 3 && LevelNumber > 1) {
			
			if (GameConstants.IsFreshGame == true) {
				
				LockIcon.SetActive (true);
			} else {
				
				LockIcon.SetActive (false);
			}

			// Scheduled by name, so this string must match the method below.
			Invoke ("UnlockStartRowLevels", 0f);
	}
		LevelScoreTxt.text = GameConstants.GetLevelScore (LevelNumber).ToString ();
		LevelNumberTxt.text = LevelNumber.ToString ();

		// LevelStars needs at least as many entries as the stars returned for this level.
		for (int i = 0; i < GameConstants.GetLevelStars(LevelNumber); i++) {
			LevelStars [i].SetActive (true);

	}


		// Level 1 falls outside both lock branches, so its lock icon is only hidden here.
		if (LevelNumber == 1 && GameConstants.IsFirstGameStarted == false) {
			
			LockIcon.SetActive (false);
		}

}
	private void ShowFirstVideoIcon()
	{
		VedioBtn.gameObject.SetActive (true);
		EnableVideoAdUnlocking = false;
	}
		private void ShowVideoAdIcon()
		{
		VedioBtn.gameObject.SetActive (true);
		print("videoo ad icon");
		}

	void UnlockStartRowLevels()
	{
		// The tag stays locked until level 1 has a positive score.
		if (GameConstants.GetLevelScore (1) <= 0) {
			gameObject.tag = "LevelLocked";
		} else {
			gameObject.tag = "LevelIcon";
		}
	}
}
