/*
 * Shows and edits the meter's microphone calibration and runs its test signal. Calibration values
 * arrive through LevelMeter.OnMicrophoneConfiguration and fill the fields. Configure writes the
 * edited value through the socket and then asks for it again. The signal button is enabled
 * whenever Configure is, and toggles the streamed sine; while it runs, a background thread asks
 * for the RMS each second, and replies arrive through LevelMeter.OnRms. SetSocket has to come
 * before RefreshSettings, Configure or the signal button, which use the socket without a null
 * check.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller.UsbSockets;
using ElreTec.DebugTools;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// Microphone calibration of the USB meter: the calibration value (dB) with when it was set
    /// and the lot number, written with Configure; and the test signal, a sine of the given
    /// frequency and amplitude that the program streams to the meter, whose RMS the meter
    /// reports every second while the signal runs.
    /// </summary>
    public class Microphone : SettingsPage
    {
        private MeterSocket _socket;
        private readonly NumericUpDown _calibration = new NumericUpDown { Minimum = -100, Maximum = 20, DecimalPlaces = 2, Increment = 0.1M, Width = 100 };
        private readonly Label _calibrated = new Label { AutoSize = true, Text = "-" };
        private readonly Label _lot = new Label { AutoSize = true, Text = "-" };
        private readonly NumericUpDown _frequency = new NumericUpDown { Minimum = 20, Maximum = 20000, Value = 1000, Width = 100 };
        private readonly NumericUpDown _amplitude = new NumericUpDown { Minimum = 0, Maximum = 1, Value = 0.5M, DecimalPlaces = 3, Increment = 0.01M, Width = 100 };
        private readonly Button _signal = new Button { Text = "Start test signal", AutoSize = true, Enabled = false };
        private readonly Label _rms = new Label { AutoSize = true, Text = "-" };
        /// <summary>
        /// Written on the UI thread and read by the polling thread. Clearing it ends the loop at
        /// its next check, so one more RequestRms may follow a stop.
        /// </summary>
        private volatile bool _signalOn;

        public Microphone() : base("Microphone calibration", false)
        {
            AddRow("Calibration (dB):", _calibration);
            AddRow("Calibrated:", _calibrated);
            AddRow("Lot number:", _lot);
            AddRow("Test signal frequency (Hz):", _frequency);
            AddRow("Test signal amplitude (V):", _amplitude);
            AddRow("", _signal);
            AddRow("Measured RMS (V):", _rms);
            Note.Text = "Configure writes the calibration value to the meter.";
            Configure.Click += (s, e) => Write();
            _signal.Enabled = Configure.Enabled;
            Configure.EnabledChanged += (s, e) => _signal.Enabled = Configure.Enabled;
            _signal.Click += (s, e) => ToggleSignal();
            // Changes made before SetSocket stay only in the fields. The start call reads both
            // fields again.
            _frequency.ValueChanged += (s, e) => _socket?.SetFrequency((float)_frequency.Value);
            _amplitude.ValueChanged += (s, e) => _socket?.SetAmplitude((float)_amplitude.Value);
            LevelMeter.OnMicrophoneConfiguration += ShowCalibration;
            LevelMeter.OnRms += ShowRms;
            LevelMeter.OnConnectionChange += connected =>
            {
                // Stopping through ToggleSignal clears the flag, ends the polling thread and
                // resets the button text.
                if (!connected && _signalOn)
                {
                    ToggleSignal();
                }
            };
        }

        public void SetSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        public void RefreshSettings()
        {
            ReadSettings(() => _socket.RequestCalibration(), null, null);
        }

        private void Write()
        {
            // Read here, so the lambda writes the value shown when Configure was clicked.
            float value = (float)_calibration.Value;
            WriteSettings("Error writing the microphone calibration", () =>
            {
                _socket.WriteCalibration(value);
                _socket.RequestCalibration();
            }, null, null);
        }

        /// <summary>
        /// Starts the test signal and a thread that asks for the RMS every second, or stops both.
        /// </summary>
        private void ToggleSignal()
        {
            // Marshals to the UI thread, because the connection-change handler may call this from
            // another thread, and the method changes the button.
            if (InvokeRequired)
            {
                Invoke(new Action(ToggleSignal));
                return;
            }
            _signalOn = !_signalOn;
            _signal.Text = _signalOn ? "Stop test signal" : "Start test signal";
            if (!_signalOn)
            {
                // The stop request runs on its own background thread. The start request below runs
                // on the UI thread.
                new Thread(() => _socket.StopTestSignal()) { IsBackground = true }.Start();
                return;
            }
            _socket.StartTestSignal((float)_frequency.Value, (float)_amplitude.Value);
            new Thread(() =>
            {
                while (_signalOn)
                {
                    Thread.Sleep(1000);
                    try
                    {
                        _socket.RequestRms();
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        private void ShowCalibration(float value, DateTime time, string lot)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dMicrophoneConfiguration(ShowCalibration), value, time, lot);
                return;
            }
            // Clamped to the field's range, since NumericUpDown.Value throws outside it. For
            // example, 25 dB shows as 20, and -120 dB shows as -100.
            _calibration.Value = Math.Max(_calibration.Minimum, Math.Min(_calibration.Maximum, (decimal)value));
            // DateTime.MinValue and an empty lot are shown as "-".
            _calibrated.Text = time == DateTime.MinValue ? "-" : time.ToString("yyyy-MM-dd HH:mm");
            _lot.Text = lot == "" ? "-" : lot;
        }

        private void ShowRms(float rms)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dRms(ShowRms), rms);
                return;
            }
            // Four decimals, so 0.35355 shows as 0.3536.
            _rms.Text = rms.ToString("0.0000");
        }
    }
}
