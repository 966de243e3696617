/*
 * Decides when to prompt for an app rating, using three preferences: a visibility flag, a
 * first-time flag and a counter. IncreaseCountForRating sets these up on its first run and adds
 * one on each later call. ShouldOpenRateApp compares the counter with a threshold of 4 while the
 * first-time flag is set, and 8 afterwards. ResetCountForRating and DontShowMeMoreRate clear the
 * counter, and DontShowMeMoreRate also turns the prompt off.
 */
using System;
using BrateFen.Utils;

namespace BrateFen
{
    public class RateAppManager
    {
        public static void IncreaseCountForRating()
        {
            // Defaults to true, so the first call on a fresh install takes the setup branch and
            // does not count.
            bool firstEntry = NewPreferences.GetPreference<bool>("FIRST_EX", true);

            if (firstEntry)
            {
                // First time that the user opens the app after the update.
                NewPreferences.SetPreference<bool>("FIRST_EX", false);
                NewPreferences.SetPreference<bool>("RATE_FIRST_TIME_KEY", true);
                NewPreferences.SetPreference<int>("COUNT_RATE_APP_KEY", 0);
            }
            else
            {
                int count = NewPreferences.GetPreference<int>("COUNT_RATE_APP_KEY", 0);
                NewPreferences.SetPreference<int>("COUNT_RATE_APP_KEY", count + 1);
            }

        }

        public static void ResetCountForRating()
        {
            NewPreferences.SetPreference<int>("COUNT_RATE_APP_KEY", 0);
        }
        
        public static void DontShowMeMoreRate()
        {
            ResetCountForRating();
            // From here on ShouldOpenRateApp returns false as long as RATE_APP_VIS stays false.
            NewPreferences.SetPreference<bool>("RATE_APP_VIS", false);
        }

        public static bool ShouldOpenRateApp()
        {
            bool result = false;

            try {
                bool visible = NewPreferences.GetPreference<bool>("RATE_APP_VIS", true);
                bool firstCount = NewPreferences.GetPreference<bool>("RATE_FIRST_TIME_KEY", true);

                if (visible) {
                    int count = NewPreferences.GetPreference<int>("COUNT_RATE_APP_KEY", 0);
                    Console.WriteLine("Count: {0}", count);
                    Console.WriteLine("IsFirstTimeFlow: {0}", firstCount);

                    if (firstCount) {
                        // At a count of 4 or more, this returns true once and clears the
                        // first-time flag. The counter is not reset here, so a following check at
                        // count 4 uses the threshold of 8 and returns false.
                        if (count >= 4) {
                            NewPreferences.SetPreference<bool>("RATE_FIRST_TIME_KEY", false);
                            result = true;
                        }
                    } else {
                        result = count >= 8;
                    }
                }
            }
            catch(Exception e) {
                Console.WriteLine("Exception throwed while trying to get info about rate app: {0}", e.Message);
            }

            return result;
        }
    }
}
