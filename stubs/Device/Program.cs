// The Device's console: the stand-in of the phone for a person or a script. It starts the app from its launcher, prints the
// first screen, then reads one command a line from standard input (see Phone.Run) until `quit` or the end, printing after each
// the screen once the app has settled. The screens go to standard output; what the app itself writes goes to standard error.
// The data folder is BRATEFEN_DATA (default: a folder under the temp dir); the app reads BRATEFEN_SERVER itself.
// An argument names an activity of the app (class name) to start from instead of the launcher.
using System;
using System.IO;
using System.Linq;

namespace BrateFen.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            TrustStore.Install();
            using (var phone = new Phone(Environment.GetEnvironmentVariable("BRATEFEN_DATA")))
            {
                Type activity = null;
                if (args.Length > 0)
                {
                    activity = typeof(BrateFen.Droid.SplashScreenActivity).Assembly.GetTypes().FirstOrDefault(t => t.Name == args[0] || t.FullName == args[0]);
                    if (activity == null || !typeof(Android.App.Activity).IsAssignableFrom(activity))
                    {
                        Console.Error.WriteLine("No activity " + args[0] + " in the app.");
                        return 2;
                    }
                }
                phone.Start(activity);
                screen.Write(phone.Screen() + "\n");
                screen.Flush();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;
                    if (line.Trim() == "quit")
                        break;
                    screen.Write(phone.Run(line));
                    screen.Flush();
                }
            }
            return 0;
        }
    }
}
