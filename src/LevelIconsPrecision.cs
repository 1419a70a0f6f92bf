/*
 * Configures one precision-mode level icon in Start. The number comes from the object's name after
 * ten characters, the sprite from the first matching LevelSelectScreen precision list, and the
 * score and stars from the precision getters in GameConstants. Level 1 is always unlocked. Other
 * levels unlock by a purchase or by enough precision stars for their row; otherwise they show the
 * lock and take the LevelLocked tag.
 */
using UnityEngine;

public class LevelIconsPrecision : MonoBehaviour
{
    public GameObject LockIcon;
    public GameObject[] LevelStars;
    public tk2dSprite LevelIcon;
    public tk2dSprite VedioBtn;
    public tk2dTextMesh LevelScoreTxt;
    public tk2dTextMesh LevelNumberTxt;
    public static bool EnableVideoAdUnlocking = false;
    public int StarsToUnlock;
    private int LevelNumber;
    /// <summary>
    /// Stops later list searches once a sprite is set, so the earliest matching list wins.
    /// </summary>
    private bool FoundAlready;
    public NormalLevelCheck levelCheck;
    public bool IsLocked;

    // Use this for initialization
    void Start()
    {

        LevelIcon = transform.Find("BG").GetComponent<tk2dSprite>();
        // Expects ten prefix characters followed by digits; a shorter or non-numeric name throws.
        LevelNumber = int.Parse(gameObject.name.Substring(10));
        // Uses the same row grouping as the normal icons: level 9 gives (9-1)/3 = 2, and level 10
        // gives 10/3 = 3.
        StarsToUnlock = GameConstants.GetLevelRowStarsReq(LevelNumber % 3 == 0 ? (LevelNumber - 1) / 3 : LevelNumber / 3);
        LevelNumberTxt.text = LevelNumber.ToString();
        foreach (int level in LevelSelectScreen.BusPrecision)
        {
            if (level == LevelNumber)
            {
                LevelIcon.SetSprite("Level_Bus");
                FoundAlready = true;
                break;
            }
        }

        if (!FoundAlready)
        {
            foreach (int level in LevelSelectScreen.CarsPrecision)
            {
                if (level == LevelNumber)
                {
                    LevelIcon.SetSprite("Level_Car");
                    FoundAlready = true;
                    break;
                }
            }
        }

        if (!FoundAlready)
        {
            foreach (int level in LevelSelectScreen.TrailersPrecision)
            {
                if (level == LevelNumber)
                {
                    LevelIcon.SetSprite("Level_FuelTruck");
                    FoundAlready = true;
                    break;
                }
            }
        }
        if (!FoundAlready)
        {
            foreach (int level in LevelSelectScreen.TrucksPrecision)
            {
                if (level == LevelNumber)
                {
                    LevelIcon.SetSprite("Level_Truck");
                    FoundAlready = true;
                    break;
                }
            }
        }
        LevelScoreTxt.text = GameConstants.GetLevelScorePrecision(LevelNumber).ToString();
        LevelNumberTxt.text = LevelNumber.ToString();

        // LevelStars must hold at least as many entries as the precision stars for this level.
        for (int i = 0; i < GameConstants.GetLevelStarsPrecision(LevelNumber); i++)
        {
            LevelStars[i].SetActive(true);
            
        }

        if (LevelNumber == 1)
        {
            LockIcon.SetActive(false);
        }
        else
        {
            if (GameConstants.IsLevelUnlockPurchased == true)
            {
                LockIcon.SetActive(false);

            }
            else if (LevelNumber > 1 && GameConstants.GameTotalStarsPrecision >= StarsToUnlock)
            {
                LockIcon.SetActive(false);
            }
            else
            {
                // Only this branch sets the tag, so unlocked icons keep their scene tag.
                LockIcon.SetActive(true);
                gameObject.tag = "LevelLocked";
            }
        }

    }

    private void ShowFirstVideoIcon()
    {
        VedioBtn.gameObject.SetActive(true);
        EnableVideoAdUnlocking = false;
    }
    private void ShowVideoAdIcon()
    {
        VedioBtn.gameObject.SetActive(true);
        print("videoo ad icon");
    }

    void UnlockStartRowLevels()
    {

        // Applies the same rule as the normal icons, but uses level 1's precision score.
        if (GameConstants.GetLevelScorePrecision(1) <= 0)
        {
            gameObject.tag = "LevelLocked";
        }
        else
        {
            gameObject.tag = "LevelIcon";
        }

    }
}
