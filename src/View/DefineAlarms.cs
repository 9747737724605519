/*
 * Shows four input rows on a SettingsPage and, on Configure, checks the addresses and applies the
 * values to a copy of the selected device list inside Run. ShowDevice fills the inputs from one
 * device, clamping its values into the ranges of the boxes. Each device is stored through
 * Common.UpdateKnownDevice before its radio write. A radio failure therefore still leaves the new
 * settings stored, and the loop moves on to the next device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Model;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    /// <summary>
    /// The e-mail alarm of the selected devices: a mail goes to the listed addresses when the
    /// chosen measurement has stayed at or above the threshold for the delay. Configure keeps the
    /// settings in each device (AlarmThreshold, AlarmDelay in milliseconds, AlarmMeasurement,
    /// AlarmEmail) and, while the 868 MHz receiver is connected, sends them to each radio device
    /// (SetEmailAlarmConfig), which counts its alarms itself.
    /// </summary>
    public class DefineAlarms : SettingsPage
    {
        /// <summary>
        /// The threshold is in dB with one decimal, from 30 to 130. The delay box is in whole
        /// seconds and is turned into milliseconds only in Write.
        /// </summary>
        private readonly NumericUpDown _threshold = new NumericUpDown { Minimum = 30, Maximum = 130, Value = 94, DecimalPlaces = 1, Width = 100 };
        private readonly NumericUpDown _delay = new NumericUpDown { Minimum = 1, Maximum = 3600, Value = 1, Width = 100 };
        private readonly ComboBox _measurement = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
        private readonly TextBox _emails = new TextBox { Width = 450 };

        public DefineAlarms() : base("Alarm", true)
        {
            // The combo box holds the descriptions of these four measurements in this order. Write
            // maps the chosen text back with GetValueFromDescription.
            foreach (Measurement m in new[] { Measurement.fastdBA, Measurement.slowdBA, Measurement.laeq1s, Measurement.LCpeak })
            {
                _measurement.Items.Add(m.TypeDescription());
            }
            // Index 2 is laeq1s, which stays selected until a device is shown.
            _measurement.SelectedIndex = 2;
            AddRow("Alarm level (dB):", _threshold);
            AddRow("Above the level for (seconds):", _delay);
            AddRow("Measurement:", _measurement);
            AddRow("Send e-mail to:", _emails);
            Note.Text = "Separate several e-mail addresses with ';'. The e-mail account is set in Setup -> Email configuration.";
            Configure.Click += (s, e) => Write();
        }

        protected override bool CanConfigure
        {
            get { return true; }
        }

        protected override void ShowDevice(KnownDevice first)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<KnownDevice>(ShowDevice), first);
                return;
            }
            // Stored values are clamped into the box range, because NumericUpDown rejects values
            // outside it. For example, a threshold of 135 shows as 130.
            _threshold.Value = Math.Max(_threshold.Minimum, Math.Min(_threshold.Maximum, (decimal)first.AlarmThreshold));
            // AlarmDelay is kept in milliseconds, so 5000 shows as 5 seconds and anything under
            // 1000 ms shows as the minimum of 1.
            _delay.Value = Math.Max(_delay.Minimum, Math.Min(_delay.Maximum, (decimal)first.AlarmDelay / 1000));
            // A measurement that is not among the four leaves the previous selection in place.
            int index = _measurement.Items.IndexOf(first.AlarmMeasurement.TypeDescription());
            if (index >= 0)
            {
                _measurement.SelectedIndex = index;
            }
            _emails.Text = string.Join("; ", first.AlarmEmail ?? new List<string>());
        }

        private void Write()
        {
            // Addresses may be separated by ';', ',' or spaces, and empty pieces are dropped, so
            // "a; b" gives two entries. An empty box gives an empty list, which passes the check.
            List<string> emails = _emails.Text.Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string invalid = emails.FirstOrDefault(x => !Helpers.IsValidEmail(x));
            if (invalid != null)
            {
                SEdialog dlg = new SEdialog();
                dlg.ShowCancel = false;
                dlg.Title = "Invalid email";
                dlg.Message = "The email '" + invalid + "' is not valid. Please correct.";
                dlg.ShowDialog();
                return;
            }
            float threshold = (float)_threshold.Value;
            float delayMs = (float)_delay.Value * 1000;
            Measurement measurement = ((string)_measurement.SelectedItem).GetValueFromDescription<Measurement>();
            // The values and the device list are copied first, so the work inside Run does not
            // read the controls.
            List<KnownDevice> devices = new List<KnownDevice>(SelectedDevices ?? new List<KnownDevice>());
            // Radio writes happen only while wireless is available and its socket exists.
            // Otherwise the settings are only stored in each device.
            bool radio = WirelessAvailable && WirelessSocket != null;
            Run("Writing alarm settings..", "Error setting the alarm", () =>
            {
                foreach (KnownDevice d in devices)
                {
                    d.AlarmThreshold = threshold;
                    d.AlarmDelay = delayMs;
                    d.AlarmMeasurement = measurement;
                    d.AlarmEmail = new List<string>(emails);
                    Common.UpdateKnownDevice(d);
                    // Only 868 MHz devices receive the settings over the radio. Channel, net and
                    // id are cast to byte for the call.
                    if (radio && d.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz)
                    {
                        try
                        {
                            // An error on one device is logged and reported, and the loop
                            // continues with the remaining devices.
                            ProgressIndicator.DescribeAction("Writing settings to " + d.Name + " (id: " + d.WirelessId + ")");
                            WirelessSocket.SetEmailAlarmConfig((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, measurement, threshold, (int)delayMs);
                        }
                        catch (Exception ex)
                        {
                            DebugTools.DebugLog.Log(ex.Message);
                            ProgressIndicator.HandleError("Error setting the alarm on " + d.Name);
                        }
                    }
                }
            });
        }
    }
}
