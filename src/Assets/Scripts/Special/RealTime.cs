/*
 * Decides whether a timed prize can be collected by fetching the current date and hour from a web
 * service and comparing them with the last collection time kept in PlayerPrefs. Start loads the
 * stored time, then starts the coroutine that requests the time, parses it and sets CanGetPrize.
 * SaveCurrentTimeToPlayerPrefs records the fetched time as the new collection point and clears the
 * flag. Other scripts reach it through the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Special
{
    public class RealTime : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the most recently awakened component; other scripts read CanGetPrize and
        /// call SaveCurrentTimeToPlayerPrefs through it.
        /// </summary>
        public static RealTime instance;

        int CurrentDay;
        int CurrentMonth;
        int CurrentYear;
        int CurrentHour;

        /// <summary>
        /// True only after a successful parse; while it is false, CheckPrizeAvailability leaves
        /// CanGetPrize unchanged.
        /// </summary>
        bool GotCurrentTime;

        int previousHour;
        int PreviousDay;
        int PreviousMonth;
        int PreviousYear;

        /// <summary>
        /// Stays false until the time request has finished, so reading it earlier reports no prize.
        /// </summary>
        public bool CanGetPrize;

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            LoadPreviousTimeFromPlayerPrefs();
            // The stored time is loaded before the request starts, so both sides of the comparison
            // are ready when the response arrives.
            StartCoroutine("getTime");
        }

        /// <summary>
        /// Stores whatever the current fields hold: before a fetch they are 0, and after a failed
        /// parse they are -1.
        /// </summary>
        public void SaveCurrentTimeToPlayerPrefs()
        {
            PlayerPrefs.SetInt("CollectedDay", CurrentDay);
            PlayerPrefs.SetInt("CollectedMonth", CurrentMonth);
            PlayerPrefs.SetInt("CollectedYear", CurrentYear);
            PlayerPrefs.SetInt("CollectedHour", CurrentHour);

            PreviousDay = CurrentDay;
            PreviousMonth = CurrentMonth;
            PreviousYear = CurrentYear;
            previousHour = CurrentHour;

            CanGetPrize = false;
        }

        void LoadPreviousTimeFromPlayerPrefs()
        {
            if (PlayerPrefs.HasKey("CollectedDay"))
            {
                PreviousDay = PlayerPrefs.GetInt("CollectedDay");
                PreviousMonth = PlayerPrefs.GetInt("CollectedMonth");
                PreviousYear = PlayerPrefs.GetInt("CollectedYear");

                // The hour key is read separately; if only the day keys exist, previousHour keeps
                // its default of 0.
                if (PlayerPrefs.HasKey("CollectedHour"))
                {
                    previousHour = PlayerPrefs.GetInt("CollectedHour");
                }
            }
            else
            {
                // With no stored collection, year 1 makes any fetched year later, so the first
                // check grants the prize.
                PreviousDay = 1;
                PreviousMonth = 1;
                PreviousYear = 1;
                previousHour = 0;
            }
        }

        IEnumerator getTime()
        {
            WWW www = new WWW("http://time-service.example/GetDateWithHour.php");

            yield return www;
            ConvertToVariables(www.text);
        }

        void ConvertToVariables(string response)
        {
            try
            {
                // Expects slash-separated day, month, four-digit year and a 0–23 hour; day and
                // month may be one digit.
                string format = "d'/'M'/'yyyy'/'H";
                DateTime parsedDate = DateTime.ParseExact(response, format, null);

                CurrentDay = parsedDate.Day;
                CurrentMonth = parsedDate.Month;
                CurrentYear = parsedDate.Year;
                CurrentHour = parsedDate.Hour;

                GotCurrentTime = true;
            }
            catch (System.FormatException)
            {
                Console.WriteLine("d'/'M'/'yyyy'/'H is not in the correct format.", response);

                // On a malformed response all fields become -1 and GotCurrentTime is false, so the
                // check below changes nothing.
                CurrentDay = -1;
                CurrentMonth = -1;
                CurrentYear = -1;
                CurrentHour = -1;

                GotCurrentTime = false;
            }

            // Runs for both outcomes; the check itself has no effect when the parse failed.
            CheckPrizeAvailability();
        }

        void CheckPrizeAvailability()
        {
            if (GotCurrentTime)
            {
                // The units are checked in order and the first one that is later than its stored
                // value grants the prize; each unit is compared on its own.
                if (CurrentYear > PreviousYear)
                {
                    CanGetPrize = true;
                    return;
                }

                if (CurrentMonth > PreviousMonth)
                {
                    CanGetPrize = true;
                    return;
                }

                if (CurrentDay > PreviousDay)
                {
                    CanGetPrize = true;
                    return;
                }

                // The hour must be more than six past the stored one; for example, stored hour 8
                // needs a current hour of 15 or more.
                if (CurrentHour > previousHour + 6)
                {
                    CanGetPrize = true;
                    return;
                }

                // Reached only when no unit is later, so an earlier true value is cleared.
                CanGetPrize = false;
            }
        }

        void OnGUI()
        {
        }
    }
}
