using System;
using Android.Content;
using Android.OS;
using BrateFen.Utils;

namespace BrateFen.Droid.Classes.Utils
{
    // MIUI (Xiaomi) stops the apps' background work unless the user lets the app off its battery saver:
    // on those phones, the first time, the app opens MIUI's battery-saver page of the app.
    public static class MIUIUtils
    {
        const string PREF_POWER_SAVER_ASKED = "MIUI_POWER_SAVER_ASKED";
        const string MIUI_POWER_KEEPER_PACKAGE = "com.miui.powerkeeper";
        const string MIUI_POWER_KEEPER_ACTIVITY = "com.miui.powerkeeper.ui.HiddenAppsConfigActivity";

        public static bool IsMIUI()
        {
            return "Xiaomi".Equals(Build.Manufacturer, StringComparison.OrdinalIgnoreCase);
        }

        public static void StartPowerSaverIntent(Context context)
        {
            if (!IsMIUI() || NewPreferences.GetPreference<bool>(PREF_POWER_SAVER_ASKED, false))
                return;

            NewPreferences.SetPreference<bool>(PREF_POWER_SAVER_ASKED, true);
            try
            {
                var intent = new Intent();
                intent.SetComponent(new ComponentName(MIUI_POWER_KEEPER_PACKAGE, MIUI_POWER_KEEPER_ACTIVITY));
                intent.PutExtra("package_name", context.PackageName);
                intent.PutExtra("package_label", context.ApplicationInfo.LoadLabel(context.PackageManager));
                context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Console.WriteLine("MIUIUtils: power saver settings not found");
            }
        }
    }
}
