using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Runs the reward wheel. Entries in prize map to rewards in pairs: 1 and 6 give energy, 2 and 4
/// give gold, 3 and 7 give cash, and 5 and 8 give a grenade.
/// </summary>
public class SpinWheelManager : MonoBehaviour {

    public GameObject rewardPanel;

    public GameObject grenadePanel;
    public GameObject cashPanel;
    public GameObject goldPanel;
    public GameObject energyPanel;

    public Text timeText;

    public List<int> prize = new List<int>();//a list form to store value

    //An animation curve,u can shape this curve as you like   
    public AnimationCurve animationCurve;

    //Judging whether the wheel is spinning
    bool spinning = false;

    //360 / number of the number of spinWheel
    int anglePerItem;

    //the number that shows what reward you gain
    int itemNumber;

    void OnDisable()        //Hide the reward panel
    {
        rewardPanel.SetActive(false);
    }

    void Start()
    {
        //if is the first time player open the spin wheel,we should check the indicator of it
        if (PlayerPrefs.GetInt("FIRSTTIMESPIN").Equals(0))      //When the indicator's fixed value is 0 
        {
            PlayerPrefs.SetInt("FIRSTTIMESPIN", 1);
            PlayerPrefs.SetInt("FREESPIN", 1);
            //first time play, then allow
        }

        //Get the value of anglePerItem
        anglePerItem = 360 / prize.Count;
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("FREESPIN").Equals(0))
        {
            // SPINTIME is parsed with the current culture, the same culture DateTime.Now.ToString
            // used when saving it.
            DateTime oldDate = Convert.ToDateTime(PlayerPrefs.GetString("SPINTIME"));
            DateTime newDate = DateTime.Now;

            TimeSpan difference = newDate.Subtract(oldDate);
            // After 12 hours the free spin is available again. Until then the display counts down
            // from 11:59:59.
            if (difference.TotalHours >= 12)
            {
                PlayerPrefs.SetInt("FREESPIN", 1);
            }

            // Only the hour, minute and second parts of the elapsed span are used. For example, 2h
            // 10m 5s elapsed shows 09:49:54.
            timeText.text = string.Format("{00:00}:{01:00}:{02:00}", 11-difference.Hours, 59-difference.Minutes, 59-difference.Seconds);
        }
        else
        {
            timeText.text = String.Format("{00:00}:{01:00}:{02:00}", 0, 0, 0); 
        }
    }

    //Show certain panel and hide others
    void ShowPanel(GameObject panelToShow)
    {
        grenadePanel.SetActive(false);
        cashPanel.SetActive(false);
        goldPanel.SetActive(false);
        energyPanel.SetActive(false);

        panelToShow.SetActive(true);
    }

    IEnumerator SpinWheel(float time, float maxAngle)       //Method with multiple yield statements is Coroutine
    {
        //Mark the wheel as spinning
        spinning = true;

        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;
        // The target angle is made relative to the current rotation, so each spin starts where the
        // last one stopped.
        maxAngle = maxAngle - startAngle;

        while (timer < time)
        {
            //to calculate the value of angle
            float angle = maxAngle * animationCurve.Evaluate(timer / time);
            transform.eulerAngles = new Vector3(0, 0, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }

        // Snaps to the exact end angle, because the loop's last frame falls short of it.
        transform.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);
        spinning = false;

        rewardPanel.SetActive(true);
        if (prize[itemNumber] == 1 || prize[itemNumber] == 6)
        {
            ShowPanel(energyPanel);
        }
        else if (prize[itemNumber] == 2 || prize[itemNumber] == 4)
        {
            ShowPanel(goldPanel);
        }
        else if (prize[itemNumber] == 3 || prize[itemNumber] == 7)
        {
            ShowPanel(cashPanel);
        }
        else if (prize[itemNumber] == 5 || prize[itemNumber] == 8)
        {
            ShowPanel(grenadePanel);
        }
    }

    public void _FreeButton()
    {
        MusicController.Instance.PlayButtonSound();

        if (PlayerPrefs.GetInt("FREESPIN").Equals(1) && spinning == false)
        {
            itemNumber = UnityEngine.Random.Range(0, prize.Count); //randomly get
            // 1800 degrees is five full turns. For example, item 3 with 45 degrees per item stops
            // at 1935 degrees.
            float angle = 1800 + itemNumber * anglePerItem; //five full turns before stopping at the item

            // The spin time is saved and FREESPIN is cleared before the animation starts, so
            // Update begins the 12-hour countdown at once.
            PlayerPrefs.SetString("SPINTIME", DateTime.Now.ToString());
            PlayerPrefs.SetInt("FREESPIN", 0); 
            StartCoroutine(SpinWheel(5.0f, angle));
        }
    }

    public void _SpinButton()
    {
        MusicController.Instance.PlayButtonSound();

        // A paid spin costs 10 gold, taken only when the wheel is idle.
        if (PlayerPrefs.GetInt("GOLD") >= 10)
        {
            if (spinning == false)
            {
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 10);
                MainMenuManager.Instance.UpdateText();

                itemNumber = UnityEngine.Random.Range(0, prize.Count);
                float angle = 1800 + itemNumber * anglePerItem;
                StartCoroutine(SpinWheel(5.0f, angle));
            }
        }

        else
        {
            MainMenuManager.Instance._GoldShopButton();
        }
    }

    public void _CollectButton()
    {
        MusicController.Instance.PlayButtonSound();

        // Claims the reward for the last itemNumber. Each press grants the reward again, because
        // nothing here clears it.
        if (prize[itemNumber] == 1 || prize[itemNumber] == 6)
        {
            PlayerPrefs.SetInt("ENERGY", PlayerPrefs.GetInt("ENERGY") + 5);
        }
        else if (prize[itemNumber] == 2 || prize[itemNumber] == 4)
        {
            PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 5);
        }
        else if (prize[itemNumber] == 3 || prize[itemNumber] == 7)
        {
            PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 200);
        }
        else if (prize[itemNumber] == 5 || prize[itemNumber] == 8)
        {
            PlayerPrefs.SetInt("GRENADE", PlayerPrefs.GetInt("GRENADE") + 1);
        }

        MainMenuManager.Instance.UpdateText();
        rewardPanel.SetActive(false);

    }

}
