/*
 * Builds the level selection screen from saved PlayerPrefs progress and handles its buttons. Each
 * enable removes lock images for unlocked levels, fills star images, and adds newly earned stars
 * once to the running "BIGSTAR" total. Next and previous page between three ten-level panels,
 * whose lock overlays clear at 22 and 44 total stars, and a level button opens mission selection
 * only for an unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour
{
    public GameObject levelSelectionPanel, missionSelectionPanel;
    public GameObject level1_10Panel, level11_20Panel, level21_30Panel, level11_20LockPanel, level21_30LockPanel;
    public GameObject nextButton, previousButton;

    public Text totalStarsText;

    /// <summary>
    /// Level buttons in order; levels[i] stands for level i + 1 and needs children named LockImage
    /// and StarFilled-1 to StarFilled-3, found by name.
    /// </summary>
    public GameObject[] levels;
    int levelStars;

    bool isOneStarAwarded, isTwoStarAwarded, isThreeStarAwarded;

    private void OnEnable()
    {
        // Unlocks are applied before stars, and both rerun on every enable, so progress saved
        // while this panel was hidden shows on return.
        InitLevels();
        InitStars();
    }
    void InitLevels()
    {
        // Starts at 2 because level 1 never shows a lock; key "LEVEL-i" maps to levels[i - 1], so
        // i runs to levels.Length to check the last element too.
        for (int i = 2; i <= levels.Length; i++)
        {
            if (PlayerPrefs.GetInt("LEVEL-" + i).Equals(1))
            {
                levels[i - 1].transform.Find("LockImage").gameObject.SetActive(false);
            }
        }
        // Marks level 1 unlocked so _LevelButton lets it through like any other unlocked level.
        PlayerPrefs.SetInt("LEVEL-1", 1);
    }
    void InitStars()
    {
        for (int j = 0; j <= levels.Length; j++)
        {
            // A star count of 0, or an unset key, leaves the star images as they are; images are
            // only switched on here, never off.
            if (!PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "STAR").Equals(0))
            {
                if (PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "STAR").Equals(3))
                {
                    levels[j].transform.Find("StarFilled-1").gameObject.SetActive(true);
                    levels[j].transform.Find("StarFilled-2").gameObject.SetActive(true);
                    levels[j].transform.Find("StarFilled-3").gameObject.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "STAR").Equals(2))
                {
                    levels[j].transform.Find("StarFilled-1").gameObject.SetActive(true);
                    levels[j].transform.Find("StarFilled-2").gameObject.SetActive(true);
                }
                else
                {
                    levels[j].transform.Find("StarFilled-1").gameObject.SetActive(true);
                }
            }

            // Each star count has its own awarded flag, and a higher count adds only the stars above
            // the count already added, so a level going from 1 to 3 stars adds 1 then 2, giving 3.
            levelStars = PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "STAR");
            if (levelStars == 1)
            {
                if (PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "ONESTARAWARDED").Equals(0))
                {
                    PlayerPrefs.SetInt("BIGSTAR", PlayerPrefs.GetInt("BIGSTAR") + levelStars);
                    PlayerPrefs.SetInt("LEVEL-" + (j + 1) + "ONESTARAWARDED", 1);
                }
                continue;
            }
            if (levelStars == 2)
            {
                if (PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "TWOSTARAWARDED").Equals(0))
                {
                    // Subtracts the one-star flag, 0 or 1, so a level first seen at 2 stars adds
                    // 2, while one that earlier paid out 1 star adds only 1 more.
                    PlayerPrefs.SetInt("BIGSTAR", PlayerPrefs.GetInt("BIGSTAR") + levelStars - PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "ONESTARAWARDED"));
                    PlayerPrefs.SetInt("LEVEL-" + (j + 1) + "TWOSTARAWARDED", 1);

                }
                continue;
            }
            if (levelStars == 3)
            {
                if (PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "THREESTARAWARDED").Equals(0))
                {
                    // Takes what was already paid: 2 if the two-star award ran, else the one-star
                    // flag; a level that went from 2 to 3 stars adds 2 and then 3 - 2 = 1.
                    int starsAdded = PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "TWOSTARAWARDED").Equals(1) ? 2 : PlayerPrefs.GetInt("LEVEL-" + (j + 1) + "ONESTARAWARDED");
                    PlayerPrefs.SetInt("BIGSTAR", PlayerPrefs.GetInt("BIGSTAR") + levelStars - starsAdded);
                    PlayerPrefs.SetInt("LEVEL-" + (j + 1) + "THREESTARAWARDED", 1);
                }
            }
        }

        // Shows the stored total, which builds up across enables and is never reduced here.
        totalStarsText.text = PlayerPrefs.GetInt("BIGSTAR").ToString();
    }
    void ShowPanel(GameObject panelToShow)
    {
        levelSelectionPanel.SetActive(false);
        missionSelectionPanel.SetActive(false);
        panelToShow.SetActive(true);
    }
    /// <summary>
    /// Pages forward from the active ten-level panel; the lock overlay is switched on first and off
    /// again if the total meets the threshold, so it follows the current total each time.
    /// </summary>
    public void _NextButton()
    {
        MusicController.Instance.PlayButtonSound();
        if (level1_10Panel.activeInHierarchy)
        {
            level1_10Panel.SetActive(false);
            level11_20Panel.SetActive(true);
            level11_20LockPanel.SetActive(true);
            if (PlayerPrefs.GetInt("BIGSTAR") >= 22)
            {
                level11_20LockPanel.SetActive(false);
            }
            nextButton.SetActive(true);
            previousButton.SetActive(true);
        }
        else if (level11_20Panel.activeInHierarchy)
        {
            level11_20Panel.SetActive(false);
            level11_20LockPanel.SetActive(false);
            level21_30Panel.SetActive(true);
            level21_30LockPanel.SetActive(true);
            if (PlayerPrefs.GetInt("BIGSTAR") >= 44)
            {
                level21_30LockPanel.SetActive(false);
            }
            // The 21-30 page is the last one, so only the previous button stays.
            nextButton.SetActive(false);
            previousButton.SetActive(true);
        }
    }
    public void _PreviousButton()
    {
        MusicController.Instance.PlayButtonSound();
        // Mirrors _NextButton in reverse; going back to 11-20 rechecks the 22-star lock.
        if (level11_20Panel.activeInHierarchy)
        {
            level11_20Panel.SetActive(false);
            level11_20LockPanel.SetActive(false);
            level1_10Panel.SetActive(true);
            nextButton.SetActive(true);
            previousButton.SetActive(false);
        }
        else if (level21_30Panel.activeInHierarchy)
        {
            level21_30Panel.SetActive(false);
            level21_30LockPanel.SetActive(false);
            level11_20Panel.SetActive(true);
            level11_20LockPanel.SetActive(true);
            if (PlayerPrefs.GetInt("BIGSTAR") >= 22)
            {
                level11_20LockPanel.SetActive(false);
            }
            nextButton.SetActive(true);
            previousButton.SetActive(true);
        }
    }
    public void _LevelButton(int index)
    {
        MusicController.Instance.PlayButtonSound();
        // Saved even for a locked level; GamePlayController reads it on load to decide whether to
        // show the cutscene.
        PlayerPrefs.SetInt("SELECTEDLEVELINDEX", index);
        // Only a level whose "LEVEL-n" key is 1 goes on to the mission panel; a locked one just
        // plays the click.
        if (PlayerPrefs.GetInt("LEVEL-" + index).Equals(1))
        {
            AdvertisingSystem.ADShowNative();
            ShowPanel(missionSelectionPanel);
        }
    }
}
