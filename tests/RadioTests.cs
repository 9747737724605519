using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ElreTec.Controller.WirelessProtocol;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The 868 MHz receiver's link: losing it, and frames that arrive damaged.
    /// </summary>
    public class RadioTests
    {
        [Fact]
        public async Task RemovedReceiverIsReportedAtTheNextWriteAndNoLongerListed()
        {
            using (var standIn = new ReceiverStandIn())
            {
                var amber = new AmberProtocol();
                bool removed = false;
                amber.OnDeviceRemoved += () => removed = true;
                Assert.True(await amber.Start(standIn.Port));

                standIn.Command("unplug");
                standIn.WaitFor("unplugged");

                Assert.Empty(amber.GetAmberDevices());
                Assert.False(amber.ResetDevice());
                Assert.True(removed);
            }
        }

        [Fact]
        public async Task FrameWithABadChecksumIsDroppedAndTheNextOneTaken()
        {
            // The test plays the receiver here, behind a pseudo-terminal of its own.
            string port = Path.Combine(Path.GetTempPath(), "tty-" + Guid.NewGuid().ToString("N"));
            var socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={port} STDIO")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            try
            {
                // Waits up to 5 s (50 × 100 ms) for socat to create the link.
                for (int i = 0; i < 50 && !File.Exists(port); i++)
                    await Task.Delay(100);
                var amber = new AmberProtocol();
                var opening = amber.Start(port);
                Answer(socat, new byte[] { 0x02, 0x4B, 0x04, 0x78, 0x56, 0x34, 0x12, 0x45 });
                Assert.True(await opening);

                var request = amber.RequestSerialNumber();
                // Two frames back to back: the awaited value equals the second frame's payload, so
                // the first must be dropped.
                Answer(socat, new byte[] { 0x02, 0x4B, 0x04, 0x11, 0x11, 0x11, 0x11, 0x00, 0x02, 0x4B, 0x04, 0x22, 0x22, 0x22, 0x22, 0x4D });
                Assert.Equal(0x22222222u, await request);
                amber.Close();
            }
            finally
            {
                // Closing socat's standard input ends its STDIO side so it exits; the wait is
                // bounded to 2 s.
                socat.StandardInput.Close();
                socat.WaitForExit(2000);
            }
        }

        /// <summary>
        /// Reads the serial number request (02 0B 00 09) and writes the answer.
        /// </summary>
        private static void Answer(Process socat, byte[] answer)
        {
            byte[] request = new byte[4];
            // Read may return fewer bytes than asked, so it loops until all 4 request bytes are
            // in.
            for (int n = 0; n < 4; )
                n += socat.StandardOutput.BaseStream.Read(request, n, 4 - n);
            Assert.Equal(new byte[] { 0x02, 0x0B, 0x00, 0x09 }, request);
            socat.StandardInput.BaseStream.Write(answer, 0, answer.Length);
            socat.StandardInput.BaseStream.Flush();
        }
    }
}
