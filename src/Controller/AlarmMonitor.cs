using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace ElreTec.Controller
{
    /// <summary>
    /// Sends the level-alarm e-mails of the known devices to their AlarmEmail addresses and reports
    /// each sent mail through Common.AlarmEmailSent. It runs on the arrival of measurements:
    /// - a radio meter checks its level itself against the alarm settings it was given
    ///   (WirelessSocket.SetEmailAlarmConfig) and counts its alarms in EmailAlarmCounter, so a mail
    ///   goes out when that counter rises;
    /// - the per-second levels of high-resolution records are checked here: a mail goes out once
    ///   the device's AlarmMeasurement has stayed at or above AlarmThreshold for AlarmDelay
    ///   milliseconds, and the next one only after the level has dropped below the threshold.
    /// </summary>
    public class AlarmMonitor
    {
        private readonly object _lock = new object();
        private readonly Dictionary<int, AlarmState> _states = new Dictionary<int, AlarmState>();

        public AlarmMonitor()
        {
            WirelessDevices.OnMeasurementReceived += WirelessDevices_OnMeasurementReceived;
            Common.OnNewHighResRecord += Common_OnNewHighResRecord;
        }

        private void WirelessDevices_OnMeasurementReceived(int id, Common.MeasurementFromWirelessV2 meas, int rssi)
        {
            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());
            if (dev == null)
                return;

            bool raised;
            lock (_lock)
            {
                AlarmState state = StateOf(id);
                // The first record only sets the starting count.
                raised = state.Counter.HasValue && meas.EmailAlarmCounter > state.Counter.Value;
                state.Counter = meas.EmailAlarmCounter;
            }

            if (raised)
                SendAlarmEmail(dev, meas.MeasurementTime, LevelOf(meas, dev.AlarmMeasurement));
        }

        private void Common_OnNewHighResRecord(int id, Common.HighResRecordV2 record)
        {
            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());
            if (dev == null)
                return;

            List<float> levels = LevelsOf(record, dev.AlarmMeasurement);
            DateTime time = record.StartTime;
            foreach (float level in levels)
            {
                bool due = false;
                lock (_lock)
                {
                    AlarmState state = StateOf(id);
                    if (level < dev.AlarmThreshold)
                    {
                        state.AboveSince = null;
                        state.Sent = false;
                    }
                    else
                    {
                        if (state.AboveSince == null)
                            state.AboveSince = time;
                        due = !state.Sent && (time - state.AboveSince.Value).TotalMilliseconds >= dev.AlarmDelay;
                        state.Sent |= due;
                    }
                }

                if (due)
                    SendAlarmEmail(dev, time, level);
                time = time.AddSeconds(record.IntervalSecs);
            }
        }

        private AlarmState StateOf(int id)
        {
            if (!_states.ContainsKey(id))
                _states[id] = new AlarmState();
            return _states[id];
        }

        /// <summary>
        /// The per-second levels of the measurement; empty for the types a record does not hold.
        /// </summary>
        private static List<float> LevelsOf(Common.HighResRecordV2 record, Common.Measurement type)
        {
            switch (type)
            {
                case Common.Measurement.fastdBA: return record.LAFmax;
                case Common.Measurement.slowdBA: return record.LAS;
                case Common.Measurement.laeq1s: return record.LAeq1s;
                case Common.Measurement.LCpeak: return record.LCpeakMax;
                case Common.Measurement.fastdBC: return record.LCFmax;
                case Common.Measurement.slowdBC: return record.LCS;
                case Common.Measurement.lceq1s: return record.LCeq1s;
                default: return new List<float>();
            }
        }

        private static float LevelOf(Common.MeasurementFromWirelessV2 meas, Common.Measurement type)
        {
            switch (type)
            {
                case Common.Measurement.fastdBA: return meas.LAFmax;
                case Common.Measurement.slowdBA: return meas.LASmax;
                case Common.Measurement.LCpeak: return meas.LCpeak;
                case Common.Measurement.fastdBC: return meas.LCFmax;
                case Common.Measurement.slowdBC: return meas.LCSmax;
                case Common.Measurement.lceq1s: return meas.LCeq1sMax;
                case Common.Measurement.leq1min: return meas.LAeq1min;
                case Common.Measurement.leq10min: return meas.LAeq10min;
                case Common.Measurement.leq15min: return meas.LAeq15min;
                case Common.Measurement.leq60min: return meas.LAeq60min;
                default: return meas.LAeq1sMax;
            }
        }

        /// <summary>
        /// Sends on its own thread, as DeviceMonitor does; a failure is only logged and is not
        /// reported as sent.
        /// </summary>
        private void SendAlarmEmail(KnownDevice dev, DateTime time, float level)
        {
            List<string> recipients = (dev.AlarmEmail ?? new List<string>()).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            if (recipients.Count == 0)
                return;

            Thread thrMail = new Thread(() =>
            {
                try
                {
                    var ec = Common.GetEmailConfig();
                    using (MailMessage mailMsg = new MailMessage())
                    using (SmtpClient mailClient = new SmtpClient(ec.Host, ec.Port))
                    {
                        recipients.ForEach(x => mailMsg.To.Add(x));
                        mailMsg.From = new MailAddress(ec.Sender, "Noise level alarm");
                        mailMsg.Subject = string.Format("Device {0} is above {1} dB", dev.Name, dev.AlarmThreshold);
                        mailMsg.Body = string.Format("{0} measured {1:0.0} dB {2} at {3}, above the alarm level of {4} dB.\r\n" +
                            "This is an auto - generated message - please do not reply!",
                            dev.MeasPointName, level, dev.AlarmMeasurement.TypeDescription(), time, dev.AlarmThreshold);

                        mailClient.EnableSsl = ec.UseSSL;
                        mailClient.Timeout = 120 * 1000;
                        mailClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                        mailClient.UseDefaultCredentials = false;
                        mailClient.Credentials = new NetworkCredential(ec.Sender, ec.Password);
                        mailClient.Send(mailMsg);
                    }
                    Common.AlarmEmailSent(time, dev, level);
                }
                catch (Exception ex)
                {
                    DebugLog.Log("Alarm e-mail: " + ex.Message);
                }
            });
            thrMail.IsBackground = true;
            thrMail.Start();
        }

        /// <summary>
        /// Per-device state, changed only under _lock.
        /// </summary>
        private class AlarmState
        {
            public byte? Counter { get; set; }
            public DateTime? AboveSince { get; set; }
            public bool Sent { get; set; }
        }
    }
}
