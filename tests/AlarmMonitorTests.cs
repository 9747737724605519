/*
 * Tests the e-mail alarm path end to end: it points the mail settings at a local SMTP sink,
 * registers a known device with an 80 dB threshold and a 3000 ms delay, feeds high-resolution
 * records and radio measurements through Common and WirelessDevices, and checks which mails arrive
 * and which values the sent-mail event reports. The mail config, known device, database tables and
 * event handler are restored in the finally block, so later tests see the defaults again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElreTec.Controller;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    public class AlarmMonitorTests
    {
        /// <summary>
        /// A high-resolution record as the MQTT topic carries it: start time, then per-second LAFmax,
        /// LAS, LAeq1s and LCpeak values.
        /// </summary>
        static byte[] HighRes(DateTime start, params float[] laeq1s)
        {
            // The six-byte start time keeps the year less 2000, so 2024 is stored as 24.
            var raw = new List<byte> { (byte)(start.Year - 2000), (byte)start.Month, (byte)start.Day, (byte)start.Hour, (byte)start.Minute, (byte)start.Second };
            // The same values fill all four series, so any one the monitor checks sees the given
            // levels; three values give 6 + 4 × 3 × 4 = 54 bytes.
            foreach (var series in new[] { laeq1s, laeq1s, laeq1s, laeq1s })
                raw.AddRange(series.SelectMany(BitConverter.GetBytes));
            return raw.ToArray();
        }

        /// <summary>
        /// A radio measurement (V4 layout, 43 bytes) with the meter's alarm counter in its last byte.
        /// </summary>
        static byte[] RadioMeasurement(DateTime utc, byte alarmCounter)
        {
            var raw = new byte[43];
            new byte[] { (byte)(utc.Year - 2000), (byte)utc.Month, (byte)utc.Day, (byte)utc.Hour, (byte)utc.Minute, (byte)utc.Second }.CopyTo(raw, 0);
            // Level fields hold tenths of a dB, so 915 is the 91.5 expected later among the
            // reported values.
            BitConverter.GetBytes((ushort)915).CopyTo(raw, 10); // LAeq1sMax 91.5 dB
            raw[42] = alarmCounter;
            return raw;
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls for at most 200 × 100 ms, 20 s, and returns without failing; the asserts that
            // follow decide.
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void MailsOnceWhenALevelStaysAboveTheThresholdForTheDelayAndWhenTheMeterCountsAnAlarm()
        {
            var files = new Common.Files();
            new FileHelper.RsDirPermissions().SetEveryoneAccess(files.FileDir());
            var reported = new List<float>();
            Common.dEmailSent onSent = (dt, dev, value) => { lock (reported) reported.Add(value); };
            using (var sink = new MailSink())
            {
                try
                {
                    Common.SaveCustomEmailConfig(new Common.EmailConfig { Sender = "monitor@site.example", Password = "pw", Host = "127.0.0.1", Port = sink.Port, UseSSL = false });
                    Common.AddKnownDevice(new KnownDevice { UniqueId = "4711", Name = "Alarm meter", AlarmThreshold = 80, AlarmDelay = 3000, AlarmEmail = new List<string> { "ops@site.example" } });
                    Common.OnEmailSent += onSent;
                    new AlarmMonitor();

                    var t0 = new DateTime(2024, 5, 1, 12, 0, 0);
                    Common.NewHighResRecord(4711, HighRes(t0, 70, 79.9f, 75, 79.9f));     // never above
                    Common.NewHighResRecord(4711, HighRes(t0.AddSeconds(4), 81, 82, 79)); // above for 1 s only
                    // The level first passes 80 at second 7, so the 3000 ms delay is met at second
                    // 10, whose value 84 is the expected report.
                    Common.NewHighResRecord(4711, HighRes(t0.AddSeconds(7), 81, 82, 83, 84, 85, 86)); // above for 5 s
                    WaitFor(() => sink.Mails.Length > 0);
                    // The extra second gives a wrong second mail for 85 or 86 time to arrive
                    // before Single checks.
                    Thread.Sleep(1000);
                    Assert.Single(sink.Mails);
                    Assert.Contains("ops@site.example", sink.Mails[0]);
                    Assert.Contains("Device Alarm meter is above 80 dB", sink.Mails[0]);
                    lock (reported) Assert.Equal(new[] { 84f }, reported);

                    // The radio meter checks its level itself: a rising counter is one more alarm.
                    WirelessDevices.NewMeasurementV4(4711, RadioMeasurement(DateTime.UtcNow, 5), 0);
                    Thread.Sleep(500);
                    WirelessDevices.NewMeasurementV4(4711, RadioMeasurement(DateTime.UtcNow, 5), 0);
                    Thread.Sleep(500);
                    WirelessDevices.NewMeasurementV4(4711, RadioMeasurement(DateTime.UtcNow, 6), 0);
                    WaitFor(() => sink.Mails.Length > 1);
                    Thread.Sleep(1000);
                    Assert.Equal(2, sink.Mails.Length);
                    lock (reported) Assert.Equal(new[] { 84f, 91.5f }, reported);
                }
                finally
                {
                    Common.OnEmailSent -= onSent;
                    Common.RemoveKnownDevice("4711");
                    Common.MeasurementDatabase.DropAllTables(4711);
                    Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
                }
            }
        }
    }
}
