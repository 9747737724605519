// The stand-in USB sound level meter: a small program that plays the meter this machine lacks. It
// plugs itself into the stand-in HID bus of stubs/UsbLibrary (a folder, see HIDDevice.cs) and answers
// the program's USB sockets. Its first state comes from a state file, what the program writes is kept
// (and with --save written to a file), and it streams levels from a levels file. It reads commands,
// one a line, from its input; it unplugs and ends when its input ends.
using System;
using System.IO;

namespace StandInMeter
{
    internal static class Program
    {
        private const string Usage =
            "usage: mono meter.exe --state FILE --levels FILE [--save FILE] [--name NAME] [--dir BUSDIR] [--interval MS] [--unplugged]\n" +
            "commands: plug, unplug, reboot, usbcopy, usberror, quit";

        private static int Main(string[] args)
        {
            string state = null, levels = null, save = null, name = "meter", dir = null;
            int interval = 1000;
            bool plugged = true;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--state": state = value; i++; break;
                    case "--levels": levels = value; i++; break;
                    case "--save": save = value; i++; break;
                    case "--name": name = value; i++; break;
                    case "--dir": dir = value; i++; break;
                    case "--interval": interval = int.Parse(value); i++; break;
                    case "--unplugged": plugged = false; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            if (state == null || levels == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            dir = dir ?? Environment.GetEnvironmentVariable("USB_STANDIN_DIR") ?? Path.Combine(Path.GetTempPath(), "usb-standin");

            Meter meter = new Meter(MeterState.Load(state), save, new Levels(levels, interval), dir, name);
            Console.CancelKeyPress += (sender, e) => meter.Unplug();
            if (plugged)
            {
                meter.Plug();
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                switch (line.Trim())
                {
                    case "plug": meter.Plug(); break;
                    case "unplug": meter.Unplug(); break;
                    case "reboot": meter.Reboot(); break;
                    case "usbcopy": meter.UsbCopy(false); break;
                    case "usberror": meter.UsbCopy(true); break;
                    case "quit": meter.Unplug(); return 0;
                    case "": break;
                    default: Console.WriteLine(Usage); break;
                }
            }
            meter.Unplug();
            return 0;
        }
    }
}
