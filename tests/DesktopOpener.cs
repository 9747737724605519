using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// The desktop's opener, as xdg-open is called: an xdg-open of the test's own, first on the
    /// path while this lives, that notes what it is given.
    /// </summary>
    sealed class DesktopOpener : IDisposable
    {
        readonly string _bin = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
        readonly string _path = Environment.GetEnvironmentVariable("PATH");

        public DesktopOpener()
        {
            Directory.CreateDirectory(_bin);
            File.WriteAllText(Path.Combine(_bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"" + Path.Combine(_bin, "opened") + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(_bin, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", _bin + ":" + _path);
        }

        /// <summary>What the opener was given, once it has written it whole; else null.</summary>
        public string Opened
        {
            get
            {
                string file = Path.Combine(_bin, "opened");
                string text = File.Exists(file) ? File.ReadAllText(file) : "";
                return text.EndsWith("\n") ? text.Trim() : null;
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", _path);
            Directory.Delete(_bin, true);
        }
    }
}
