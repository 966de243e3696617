using System;
using Android.App;
using Android.Content;

namespace BrateFen.Droid.Classes.Utils
{
    // The welcome at the airport: the beacon service watches for the airport's beacons, and the backend greets (push) the user who comes in range.
    // It needs the location permission, so it starts once the user has given it.
    public class WelcomeService
    {
        private static WelcomeService _instance;

        public static WelcomeService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WelcomeService();
                }
                return _instance;
            }
        }

        public bool IsListening { get; private set; }

        private WelcomeService()
        {
        }

        public void StartListening()
        {
            if (IsListening)
                return;
            try
            {
                var context = Application.Context;
                context.StartService(new Intent(context, typeof(MyBeaconServiceStartup)));
                IsListening = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("WelcomeService: unable to start the beacon service - {0}", ex.Message);
            }
        }
    }
}
