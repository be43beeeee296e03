/*
 * On scene start, decides whether to show the daily-reward panel and which day's reward applies,
 * using the saved "LastDate" and UserPrefs.day. Start runs InitTime, CheckWards and InitItems in
 * that order. InitTime fills lastDt and a provisional validDay, CheckWards turns the whole days
 * elapsed into a day index and reward, and InitItems marks every tile up to that day. Claiming
 * adds the reward to the meat total, then saves the day and today's date.
 */
using UnityEngine;
using MyTools;
using UnityEngine.UI;
using System;

public class DailyReward : MonoBehaviour {

    public DailyRewardItem[] items;

    int validDay;

    int validReward;

    public DateTime lastDt;

    public GameObject TipInfo;

    public GameObject MainMenu;

    void Start() {
        InitTime();
        CheckWards();
        InitItems();
    }

    void InitItems() {
        for (int i = 0; i < items.Length; i++) {
            if (items[i].day <= validDay) {
                items[i].isValid = true;
            }
            items[i].UpdateUI();
        }
    }

    void InitTime() {
        if (UserPrefs.FirstTimeGameRun) {
            lastDt = DateTime.Today;

            UserPrefs.FirstTimeGameRun = false;
            Singleton<SaveManager>.Instance().SetBool("FirstTimeGameRun",false);

            Singleton<SaveManager>.Instance().SetString("LastDate",DateTime.Today.AddDays(-1).ToString("O"));

            validDay = 0;
        }
        else {
            lastDt = DateTime.Parse(Singleton<SaveManager>.Instance().GetString("LastDate",string.Empty),System.Globalization.CultureInfo.InvariantCulture);
            validDay = 1;
        }

    }

    void CheckWards() {
        // The first run arrives here with validDay 0 and always gets day 1's reward, without any
        // date check.
        if (validDay <= 0) {
            validDay = 1;
            gameObject.SetActive(true);

            validReward = items[validDay - 1].reward;

            return;
        }
        TimeSpan span = DateTime.Today - lastDt;

        // Whole days elapsed. A last date of yesterday gives 1, which continues the streak; 0
        // keeps the panel hidden; 2 or more restart at day 1.
        long numDay = (span.Ticks / TimeSpan.TicksPerDay);

        if (numDay == 0) {
            gameObject.SetActive(false);
            MainMenu.SetActive(true);
            return;
        }
        if (numDay == 1 && numDay < 2) {
            // Advances and wraps the streak. With 7 items and a saved day of 7, 7 % 7 + 1 gives
            // day 1; with a saved day of 3 it gives day 4.
            validDay = UserPrefs.day % items.Length + 1;
            gameObject.SetActive(true);
        }
        else {
            validDay = 1;
            gameObject.SetActive(true);
        }

        validReward = items[validDay - 1].reward;
    }


    public void OnClaimRewards() {
        TipInfo.SetActive(true);
        TipInfo.GetComponentInChildren<Text>().text = "You have get " + validReward + " meats.";
        UserPrefs.total_meat_num += validReward;
        Singleton<SaveManager>.Instance().SetInt("total_meat_num",UserPrefs.total_meat_num);

        UserPrefs.day = validDay;
        Singleton<SaveManager>.Instance().SetInt("day",UserPrefs.day);

        Singleton<SaveManager>.Instance().SetString("LastDate",DateTime.Today.ToString("O"));
    }

    public void OnOkClick() {
        gameObject.SetActive(false);
        MainMenu.SetActive(true);
    }
}
