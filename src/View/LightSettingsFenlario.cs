using System;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    /// <summary>
    /// Light settings of the office meter variant: its ears follow LAeq 1 s (the first
    /// LED set) and its line the LAeq over 15 minutes (the second LED set), each green below the
    /// yellow level, yellow up to the red level and red above it; at night (the night window) the
    /// lights are off. Read from and written to the USB meter.
    /// </summary>
    public class LightSettingsFenlario : SettingsPage
    {
        private MeterSocket _socket;
        private readonly LedConfig[] _ears = Defaults(Measurement.laeq1s);
        private readonly LedConfig[] _line = Defaults(Measurement.leq15min);
        private readonly LimitSlider _earLimits = new LimitSlider { Size = new System.Drawing.Size(800, 62) };
        private readonly LimitSlider _lineLimits = new LimitSlider { Size = new System.Drawing.Size(800, 62) };
        private readonly SEcheckBox _night = CheckBox();
        private readonly DateTimePicker _start = TimePicker(22);
        private readonly DateTimePicker _end = TimePicker(8);

        public LightSettingsFenlario() : base("Light", false)
        {
            AddRow("Ears (LAeq 1 s):", _earLimits);
            AddRow("Line (LAeq 15 min):", _lineLimits);
            AddRow("Lights off at night:", _night);
            AddRow("Night from:", _start);
            AddRow("Night until:", _end);
            _earLimits.ShowGreenButon(false);
            _lineLimits.ShowGreenButon(false);
            ShowLimits(_earLimits, _ears);
            ShowLimits(_lineLimits, _line);
            Configure.Click += (s, e) => Write();
            LevelMeter.OnLedConfiguration += (led, config) => Received(_ears, _earLimits, led, config);
            LevelMeter.OnLedConfiguration2 += (led, config) => Received(_line, _lineLimits, led, config);
            LevelMeter.OnNightConfiguration += ShowNight;
        }

        private static LedConfig[] Defaults(Measurement measurement)
        {
            LedConfig[] leds = new LedConfig[3];
            float[] low = { 0f, 55f, 65f };
            for (int i = 0; i < 3; i++)
            {
                leds[i] = new LedConfig { LowLevel = low[i], HighLevel = i < 2 ? low[i + 1] : 120f, Intensity = 255, NoiseMeasurement = measurement, uiDelayAfterActivation = 1000 };
            }
            return leds;
        }

        private static DateTimePicker TimePicker(int hour)
        {
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Width = 100, Value = new DateTime(2012, 1, 1, hour, 0, 0) };
        }

        public void meterSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        public void RefreshSettings()
        {
            ReadSettings(() =>
            {
                foreach (LED led in new[] { LED.Green, LED.Yellow, LED.Red })
                {
                    _socket.RequestLedConfig(led);
                    _socket.RequestLedConfig2(led);
                }
                _socket.RequestNightConfig();
            }, null, null);
        }

        /// <summary>The ears' three LED configs as set on the page (config.bin's first part).</summary>
        public byte[] GetRawConfig()
        {
            return Raw(Limits(_ears, _earLimits));
        }

        /// <summary>The line's three LED configs as set on the page (config.bin's last part).</summary>
        public byte[] GetRawConfig2()
        {
            return Raw(Limits(_line, _lineLimits));
        }

        /// <summary>The night window as set on the page, in the meter's six bytes.</summary>
        public byte[] GetNightInterval()
        {
            return LevelMeter.NightConfigToBytes(Night());
        }

        private NightConfig Night()
        {
            return new NightConfig { Start = _start.Value, End = _end.Value, TopEnabled = _night.Checked, BottomEnabled = _night.Checked };
        }

        /// <summary>
        /// The configs with the slider's levels: yellow from the yellow level, red from the red
        /// level, each band ending where the next begins and red at 120 dB.
        /// </summary>
        private static LedConfig[] Limits(LedConfig[] leds, LimitSlider slider)
        {
            LedConfig[] result = (LedConfig[])leds.Clone();
            float yellow = slider.GetValue(LED.Yellow), red = slider.GetValue(LED.Red);
            result[0].LowLevel = 0f;
            result[0].HighLevel = yellow;
            result[1].LowLevel = yellow;
            result[1].HighLevel = red;
            result[2].LowLevel = red;
            result[2].HighLevel = 120f;
            return result;
        }

        private static byte[] Raw(LedConfig[] leds)
        {
            return leds.SelectMany(x => Helpers.SerializeMessage(x)).ToArray();
        }

        private void Write()
        {
            LedConfig[] ears = Limits(_ears, _earLimits), line = Limits(_line, _lineLimits);
            NightConfig night = Night();
            WriteSettings("Error setting light configuration", () =>
            {
                for (int i = 0; i < 3; i++)
                {
                    _socket.WriteLedConfig((LED)i, ears[i]);
                    _socket.WriteLedConfig2((LED)i, line[i]);
                }
                _socket.WriteNightConfig(night.Start, night.End, night.TopEnabled, night.BottomEnabled);
            }, null, d =>
            {
                d.LedConfigGreen = ears[0];
                d.LedConfigYellow = ears[1];
                d.LedConfigRed = ears[2];
                d.LedConfigGreenNight = line[0];
                d.LedConfigYellowNight = line[1];
                d.LedConfigRedNight = line[2];
                d.NightConfig = night;
            });
        }

        private void Received(LedConfig[] leds, LimitSlider slider, LED led, LedConfig config)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<LedConfig[], LimitSlider, LED, LedConfig>(Received), leds, slider, led, config);
                return;
            }
            leds[(int)led] = config;
            if (led == LED.Red)
            {
                ShowLimits(slider, leds);
            }
        }

        private static void ShowLimits(LimitSlider slider, LedConfig[] leds)
        {
            slider.SetLimits(0f, leds[1].LowLevel, leds[2].LowLevel);
        }

        private void ShowNight(DateTime start, DateTime end, bool top, bool bottom)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dNightConfiguration(ShowNight), start, end, top, bottom);
                return;
            }
            _start.Value = start;
            _end.Value = end;
            _night.Checked = top;
        }
    }
}
