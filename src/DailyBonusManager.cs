/*
 * Tracks a daily login streak in PlayerPrefs. On start it compares the saved last-login date with
 * today: the next day extends the streak and shows the bonus, the same day goes straight to the
 * main menu, and a first run or a gap resets the streak to 1 with a bonus. It then saves today's
 * date. The streak runs from 1 to 5 and maps to a coin reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusManager : SingletonBehaviour<DailyBonusManager>
{
    /// <summary>
    /// PlayerPrefs keys for the streak count and the last login date.
    /// </summary>
    const string consecutiveLogInNum = "ConsecutiveLogInNum";
    const string lastLogIn = "LastLogIn";

    void Start()
    {
        // Each call re-reads the saved date; it is unchanged until the save below, so all three
        // calls agree.
        if (CheckLastLogIn() == 1)
        {
            ConsecutiveDaysAddOne();
            SingletonBehaviour<UIManager>.Instance.ShowDailyBonus(GetConsecutiveLogInNum());
        }
        else if(CheckLastLogIn() == 0)
        {
            SingletonBehaviour<UIManager>.Instance.ShowMainMenuPnl();
        }
        else if(CheckLastLogIn() == -1)
        {
            PlayerPrefs.SetInt(consecutiveLogInNum, 1);
            SingletonBehaviour<UIManager>.Instance.ShowDailyBonus(1);
        }
        // Saved as eight digits, year, month and day with no separators, the form CheckLastLogIn
        // parses.
        PlayerPrefs.SetString(lastLogIn, DateTime.Now.ToString("yyyy-MM-dd").Replace("-", string.Empty));
    }

    /// <summary>
    /// return value means how many days have elapsed since last login.
    /// 1 means two consecutive days, 0 means they're the same day, -1 means big elapse.
    /// </summary>
    /// <returns></returns>
    public int CheckLastLogIn()
    {
        int returnValue = 0;
        string lastLogInYMD = PlayerPrefs.GetString(lastLogIn, string.Empty);
        // No saved date, as on a first run, reports a broken streak.
        if (lastLogInYMD.CompareTo(string.Empty) == 0)
        {
            returnValue = -1;
        }
        else
        {
            // Characters 0-3 give the year, 4-5 the month and 6 onward the day.
            int lastYear = int.Parse(lastLogInYMD.Remove(4));
            int lastMonth = int.Parse(lastLogInYMD.Remove(0, 4).Remove(2));
            int lastDay = int.Parse(lastLogInYMD.Remove(0, 6));
            DateTime lastLogInTime = new DateTime(lastYear, lastMonth, lastDay);
            DateTime nowTime = DateTime.Now;
            // The span runs from midnight of the saved day to now, so a login the next day gives
            // Days 1 at any hour, and the same day gives 0.
            TimeSpan elapsedTimeSpan = nowTime - lastLogInTime;
            int countOfDay = elapsedTimeSpan.Days;
            if (countOfDay == 1)
            {
                returnValue = 1;
            }
            else if (countOfDay == 0)
            {
                returnValue = 0;
            }
            else
            {
                // A gap of two or more days, or a saved date later than now, resets the streak.
                returnValue = -1;
            }
        }
        return returnValue;
    }

    public int GetConsecutiveLogInNum()
    {
        return PlayerPrefs.GetInt(consecutiveLogInNum, 0);
    }

    public void ConsecutiveDaysAddOne()
    {
        int consecutiveDays = PlayerPrefs.GetInt(consecutiveLogInNum, 0) + 1;
        // The streak wraps after five days: a stored 5 becomes 6 and is saved as 1.
        consecutiveDays = consecutiveDays > 5 ? 1 : consecutiveDays;
        PlayerPrefs.SetInt(consecutiveLogInNum, consecutiveDays);
    }

    public int GetCoinsNumAccordingConsecutiveDays()
    {
        int coinCount = 0;
        // A streak outside 1 to 5, such as the default 0, earns no coins.
        switch (GetConsecutiveLogInNum())
        {
            case 1:
                coinCount = 40;
                break;
            case 2:
                coinCount = 60;
                break;
            case 3:
                coinCount = 100;
                break;
            case 4:
                coinCount = 150;
                break;
            case 5:
                coinCount = 200;
                break;
        }

        return coinCount;
    }
}
