using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace BrateFen.Tests
{
    // The app on the Device, in its own process (a phone of its own), driven by the Device's commands.
    public sealed class DeviceSession : IDisposable
    {
        readonly Process process;

        public string DataFolder { get; }

        // The first screen, once the app has settled after its start.
        public string Screen { get; private set; }

        public DeviceSession(AppServer server, string dataFolder = null, string activity = null)
        {
            // Each session gets a new folder unless one is given; passing an earlier folder
            // reopens that phone with its stored data.
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "bratefen-tests", Guid.NewGuid().ToString("N"));
            // The Device must be built in the same configuration as these tests.
            var device = Path.Combine(Root(), "stubs", "Device", "bin", Configuration(), "net10.0", "BrateFen.Device.dll");
            var info = new ProcessStartInfo("dotnet", "\"" + device + "\"" + (activity == null ? "" : " " + activity))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8,
            };
            info.Environment["BRATEFEN_SERVER"] = server.Url;
            info.Environment["BRATEFEN_DATA"] = DataFolder;
            process = Process.Start(info);
            // The error output is read and discarded, so the pipe never fills up and blocks the
            // Device.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            Screen = Read();
        }

        // Runs one command; answers with the screen after it.
        public string Run(string command)
        {
            process.StandardInput.WriteLine(command);
            process.StandardInput.Flush();
            // Screen keeps the last output, which WaitFor checks.
            return Screen = Read();
        }

        // Waits a second at a time, at most the seconds given, until the screen shows the text; answers with the screen.
        public string WaitFor(string text, int seconds)
        {
            // Stops after the given number of seconds even if the text never shows; the caller has
            // to assert on the screen.
            for (int i = 0; i < seconds && !Screen.Contains(text); i++)
                Run("wait 1");
            return Screen;
        }

        // Logs in from the home's "Log in" with e-mail and password; answers with the screen after it.
        public string LogIn(string email, string password)
        {
            Run("tap Log in");
            Run("type login_email " + email);
            Run("type login_password " + password);
            return Run("tap login_button");
        }

        // The home's flights menu, the list given, on tomorrow at the airports: the list opens on the first flight
        // from half an hour ago, so just after midnight on yesterday's, and the forward arrow is tapped until tomorrow.
        public string OpenTomorrowsFlights(string list)
        {
            Run("tap FLIGHTS");
            Run("tap " + list);
            // At most two taps, from yesterday to today to tomorrow. The quote and the space make
            // day 1 match "1 " but not "12 ".
            for (int i = 0; i < 2 && !Screen.Contains("#textViewData \"" + Tomorrow().Day + " "); i++)
                Run("tap imageViewDateForward");
            return Screen;
        }

        // Tomorrow at the airports, where the phone is.
        public static DateTime Tomorrow()
        {
            return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Europe/Rome").Date.AddDays(1);
        }

        string Read()
        {
            var text = new StringBuilder();
            string line;
            // A screen ends at the first empty line.
            while ((line = ReadLine()) != null && line.Length > 0)
                text.AppendLine(line);
            // End of output with nothing read means the Device process has ended.
            if (line == null && text.Length == 0)
                throw new InvalidOperationException("The Device ended.");
            return text.ToString();
        }

        // A line of the Device, or an error when it stays silent past its own time limits.
        string ReadLine()
        {
            var next = process.StandardOutput.ReadLineAsync();
            // The 90 seconds apply to each line, not to the whole screen.
            if (next.Wait(TimeSpan.FromSeconds(90)))
                return next.Result;
            process.Kill(true);
            throw new TimeoutException("The Device printed nothing for 90 s.");
        }

        static string Configuration()
        {
            // Release when the test output path runs through a Release folder, otherwise Debug.
            return AppContext.BaseDirectory.Contains(Path.DirectorySeparatorChar + "Release" + Path.DirectorySeparatorChar) ? "Release" : "Debug";
        }

        static string Root()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test output to the folder holding BrateFen.sln.
            while (!File.Exists(Path.Combine(dir.FullName, "BrateFen.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            try
            {
                // Asks the Device to quit, then kills it after 10 s, or at once if writing fails.
                process.StandardInput.WriteLine("quit");
                if (!process.WaitForExit(10000)) process.Kill(true);
            }
            catch (Exception)
            {
                process.Kill(true);
            }
            process.Dispose();
        }
    }
}
