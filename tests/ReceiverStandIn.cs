using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the receiver stand-in (stubs/receiver) with its example meters on a pseudo-terminal
    /// and a device folder of its own (FTD2XX_DEVICES), and collects the lines it prints.
    /// </summary>
    sealed class ReceiverStandIn : IDisposable
    {
        private readonly Process _process;
        private readonly List<string> _lines = new List<string>();
        private readonly string _folder;

        public string Port { get; }

        public ReceiverStandIn()
        {
            _folder = Path.Combine(Path.GetTempPath(), "receiver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            Port = Path.Combine(_folder, "ttyAMB0");
            string here = AppDomain.CurrentDomain.BaseDirectory;
            JObject input = JObject.Parse(File.ReadAllText(Path.Combine(here, "example.json")));
            input["receiver"]["port"] = Port;
            File.WriteAllText(Path.Combine(_folder, "input.json"), input.ToString());
            Environment.SetEnvironmentVariable("FTD2XX_DEVICES", Path.Combine(_folder, "devices"));

            _process = Process.Start(new ProcessStartInfo("mono", $"\"{here}/Receiver.exe\" \"{_folder}/input.json\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            _process.OutputDataReceived += (s, e) =>
            {
                lock (_lines)
                {
                    if (e.Data != null)
                        _lines.Add(e.Data);
                    Monitor.PulseAll(_lines);
                }
            };
            _process.BeginOutputReadLine();
            WaitFor("receiver: ready");
        }

        /// <summary>How many lines it printed so far.</summary>
        public int Count
        {
            get { lock (_lines) return _lines.Count; }
        }

        /// <summary>Whether it printed a line that contains text, from line number from on.</summary>
        public bool Printed(string text, int from = 0)
        {
            lock (_lines)
                return _lines.Skip(from).Any(x => x.Contains(text));
        }

        /// <summary>All it printed, one line each.</summary>
        public override string ToString()
        {
            lock (_lines)
                return string.Join("\n", _lines);
        }

        public void Command(string line)
        {
            _process.StandardInput.WriteLine(line);
            _process.StandardInput.Flush();
        }

        /// <summary>
        /// The first line printed so far or within 10 s that contains text.
        /// </summary>
        public string WaitFor(string text)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            lock (_lines)
            {
                string line;
                while ((line = _lines.FirstOrDefault(x => x.Contains(text))) == null && DateTime.Now < end)
                    Monitor.Wait(_lines, 200);
                Assert.True(line != null, $"the stand-in did not print \"{text}\":\n" + string.Join("\n", _lines));
                return line;
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                try
                {
                    Command("unplug");
                }
                catch (IOException)
                {
                    // It was ending already: a test's own unplug ends it.
                }
                if (!_process.WaitForExit(5000))
                    _process.Kill();
            }
            Directory.Delete(_folder, true);
        }
    }
}
