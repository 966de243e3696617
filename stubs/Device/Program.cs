// The Device's console: the stand-in of the phone for a person or a script. It starts the app from its launcher, prints the
// first screen, then reads one command a line from standard input (see Phone.Run) until `quit` or the end, printing after each
// the screen once the app has settled. The screens go to standard output; what the app itself writes goes to standard error.
// The data folder is BRATEFEN_DATA (default: a folder under the temp dir); the app reads BRATEFEN_SERVER itself.
using System;
using System.IO;

namespace BrateFen.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            using (var phone = new Phone(Environment.GetEnvironmentVariable("BRATEFEN_DATA")))
            {
                phone.Start();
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
