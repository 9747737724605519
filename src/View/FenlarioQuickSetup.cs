/*
 * Lets the user pick one of three preset office noise profiles, push the matching light thresholds
 * to a connected level meter, check whether the meter already holds them, or export them to a
 * file. SetType copies the lower and upper limits of the chosen profile into two parallel sets of
 * green, yellow and red LED configs: one measured on laeq1s and one on leq15min. Configure writes
 * both sets, the night window and the default log on a background thread through _socket, so
 * meterSocket must be called first. RefreshSettings asks the device for its configs, which arrive
 * through LevelMeter events into the _device fields, and then compares them with the local set to
 * mark the button Activated.
 */
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.Model;
using static ElreTec.Model.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Properties;
using System.IO;

namespace ElreTec.View
{
    public partial class FenlarioQuickSetup : UserControl
    {
        /// <summary>
        /// Marshals a parameterless call onto the UI thread; DetermineOfficeType uses it to
        /// re-enter itself through Invoke.
        /// </summary>
        private delegate void GuiSync();
        /// <summary>
        /// Carries the success flag from the configure worker thread back to CheckBoxThisOffice on
        /// the UI thread.
        /// </summary>
        private delegate void GuiSyncBool(bool t);

        /// <summary>
        /// Unknown has no entry in _officeLimits and no case in SetType, so passing it leaves both
        /// the levels and the labels unchanged.
        /// </summary>
        public enum QuickSetupType
        {
            Noisy, Normal, Quiet, Unknown
        }

        /// <summary>
        /// Holds one preset: Lower becomes the green/yellow boundary and Upper the yellow/red
        /// boundary for both LED sets.
        /// </summary>
        public class OfficeTypeLimits
        {
            public float Lower { get; set; }
            public float Upper { get; set; }
            public QuickSetupType OfficeType { get; set; }

            public OfficeTypeLimits(QuickSetupType type, float lower, float upper)
            {
                OfficeType = type;
                Lower = lower;
                Upper = upper;
            }
        }

        #region Member variables
        /// <summary>
        /// Set from outside through meterSocket; configure and refresh dereference it on their
        /// worker threads without a null check, so an unset socket ends in their catch blocks.
        /// </summary>
        private MeterSocket _socket;

        /// <summary>
        /// Local LED configs written to the device by WriteLedConfig and measured on laeq1s; their
        /// levels are kept contiguous by SetType.
        /// </summary>
        private LedConfig _greenConfig = new LedConfig();
        private LedConfig _yellowConfig = new LedConfig();
        private LedConfig _redConfig = new LedConfig();

        /// <summary>
        /// Bar LED configs written by WriteLedConfig2 and measured on leq15min; SetType gives them
        /// the same boundaries as the laeq1s set.
        /// </summary>
        private LedConfig _greenBarConfig = new LedConfig();
        private LedConfig _yellowBarConfig = new LedConfig();
        private LedConfig _redBarConfig = new LedConfig();

        /// <summary>
        /// Device values received through OnLedConfiguration2; DetermineOfficeType compares them
        /// with the laeq1s set. Until a reply arrives they hold a fresh LedConfig.
        /// </summary>
        private LedConfig _deviceGreen = new LedConfig();
        private LedConfig _deviceYellow = new LedConfig();
        private LedConfig _deviceRed = new LedConfig();

        /// <summary>
        /// Device values received through OnLedConfiguration, compared with the bar set in
        /// DetermineOfficeType.
        /// </summary>
        private LedConfig _deviceGreenBar = new LedConfig();
        private LedConfig _deviceYellowBar = new LedConfig();
        private LedConfig _deviceRedBar = new LedConfig();

        /// <summary>
        /// SetType looks profiles up with First, so the first entry for a type wins if a type is
        /// ever listed twice.
        /// </summary>
        private List<OfficeTypeLimits> _officeLimits = new List<OfficeTypeLimits>()
        {
            new OfficeTypeLimits(QuickSetupType.Noisy, 60f, 70f),
            new OfficeTypeLimits(QuickSetupType.Normal, 55f, 65f),
            new OfficeTypeLimits(QuickSetupType.Quiet, 50f, 60f),
        };

        /// <summary>
        /// Written to the device and exported as a six-byte interval; only the time of day of Start
        /// and End is used, giving a window from 22:00 to 08:00.
        /// </summary>
        private NightConfig _nightConfig = new NightConfig();
        #endregion

        /// <summary>
        /// InitializeComponent must run before SetupDefaultConfigs only in the sense that later
        /// SetType calls touch the labels; the defaults themselves already match the Normal
        /// profile.
        /// </summary>
        public FenlarioQuickSetup()
        {
            InitializeComponent();
            SetupDefaultConfigs();

            // Subscribe to connection and led configuration events
            LevelMeter.OnConnectionChange += new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange);
            // Both LED configuration events share one delegate type, so each handler tells the LED
            // apart only by the led argument.
            LevelMeter.OnLedConfiguration += new LevelMeter.dLedConfiguration(LevelMeter_OnLedConfiguration);
            LevelMeter.OnLedConfiguration2 += new LevelMeter.dLedConfiguration(LevelMeter_OnLedConfiguration2);
        }

        /// <summary>
        /// Defaults equal the Normal preset: green 0–55, yellow 55–65, red 65–120 dB, the same for
        /// both sets apart from the measurement.
        /// </summary>
        private void SetupDefaultConfigs()
        {
            // Setup the green led
            _greenConfig.DelayBeforeActivation = 0;
            _greenConfig.Flashing = 0;
            _greenConfig.HighLevel = 55f;
            _greenConfig.Intensity = 255;
            _greenConfig.LowLevel = 0f;
            _greenConfig.NightDisable = 0;
            _greenConfig.NoiseMeasurement = Measurement.laeq1s;
            _greenConfig.uiDelayAfterActivation = 1000;
            _greenConfig.UseAmbientLight = 0;

            // Setup the yellow led
            _yellowConfig.DelayBeforeActivation = 0;
            _yellowConfig.Flashing = 0;
            _yellowConfig.HighLevel = 65f;
            _yellowConfig.Intensity = 255;
            _yellowConfig.LowLevel = 55f;
            _yellowConfig.NightDisable = 0;
            _yellowConfig.NoiseMeasurement = Measurement.laeq1s;
            _yellowConfig.uiDelayAfterActivation = 1000;
            _yellowConfig.UseAmbientLight = 0;

            // Setup the red led
            _redConfig.DelayBeforeActivation = 0;
            _redConfig.Flashing = 0;
            _redConfig.HighLevel = 120f;
            _redConfig.Intensity = 255;
            _redConfig.LowLevel = 65f;
            _redConfig.NightDisable = 0;
            _redConfig.NoiseMeasurement = Measurement.laeq1s;
            _redConfig.uiDelayAfterActivation = 1000;
            _redConfig.UseAmbientLight = 0;

            // Bar meter

            // Setup the green led
            _greenBarConfig.DelayBeforeActivation = 0;
            _greenBarConfig.Flashing = 0;
            _greenBarConfig.HighLevel = 55f;
            _greenBarConfig.Intensity = 255;
            _greenBarConfig.LowLevel = 0f;
            _greenBarConfig.NightDisable = 0;
            _greenBarConfig.NoiseMeasurement = Measurement.leq15min;
            _greenBarConfig.uiDelayAfterActivation = 1000;
            _greenBarConfig.UseAmbientLight = 0;

            // Setup the yellow led
            _yellowBarConfig.DelayBeforeActivation = 0;
            _yellowBarConfig.Flashing = 0;
            _yellowBarConfig.HighLevel = 65f;
            _yellowBarConfig.Intensity = 255;
            _yellowBarConfig.LowLevel = 55f;
            _yellowBarConfig.NightDisable = 0;
            _yellowBarConfig.NoiseMeasurement = Measurement.leq15min;
            _yellowBarConfig.uiDelayAfterActivation = 1000;
            _yellowBarConfig.UseAmbientLight = 0;

            // Setup the red led
            _redBarConfig.DelayBeforeActivation = 0;
            _redBarConfig.Flashing = 0;
            _redBarConfig.HighLevel = 120f;
            _redBarConfig.Intensity = 255;
            _redBarConfig.LowLevel = 65f;
            _redBarConfig.NightDisable = 0;
            _redBarConfig.NoiseMeasurement = Measurement.leq15min;
            _redBarConfig.uiDelayAfterActivation = 1000;
            _redBarConfig.UseAmbientLight = 0;

            // Setup the night config
            _nightConfig.TopEnabled = false;
            _nightConfig.BottomEnabled = false;
            _nightConfig.Start = new DateTime(2012, 1, 1, 22, 0, 0);
            _nightConfig.End = new DateTime(2012, 1, 1, 8, 0, 0);
        }

        #region UI events
        /// <summary>
        /// Raised from outside the UI thread at times, so it re-invokes itself on the UI thread
        /// before touching the button.
        /// </summary>
        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }

            // The configure button is usable only while a meter is connected; the designer starts
            // it disabled.
            configButton1.Enabled = isConnected;
        }

        /// <summary>
        /// Only stores the reply; no UI is touched, so no Invoke is needed. LEDs other than the
        /// three named ones are ignored.
        /// </summary>
        private void LevelMeter_OnLedConfiguration2(LED led, LedConfig ledConfig)
        {
            switch(led)
            {
                case LED.Green:
                    _deviceGreen = ledConfig;
                    break;
                case LED.Yellow:
                    _deviceYellow = ledConfig;
                    break;
                case LED.Red:
                    _deviceRed = ledConfig;
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the handler above, but fills the bar-set device fields that
        /// DetermineOfficeType compares against the leq15min configs.
        /// </summary>
        private void LevelMeter_OnLedConfiguration(LED led, LedConfig ledConfig)
        {
            switch (led)
            {
                case LED.Green:
                    _deviceGreenBar = ledConfig;
                    break;
                case LED.Yellow:
                    _deviceYellowBar = ledConfig;
                    break;
                case LED.Red:
                    _deviceRedBar = ledConfig;
                    break;
            }
        }
        #endregion

        #region External interfaces
        /// <summary>
        /// Set the meter socket to use for communication with a device
        /// </summary>
        /// <param name="socket">The meter socket</param>
        public void meterSocket(MeterSocket socket)
        {
            _socket = socket;
        }

        /// <summary>
        /// Set the quick setup configuration to use
        /// </summary>
        /// <param name="type"></param>
        public void SetType(QuickSetupType type)
        {
            // An unlisted type makes First throw, which the empty catch absorbs, leaving all
            // levels and the lower/upper labels as they were.
            try
            {
                // Set the desired levels of the configurations
                _greenConfig.HighLevel = _officeLimits.First(x => x.OfficeType == type).Lower;
                _yellowConfig.LowLevel = _greenConfig.HighLevel;
                _yellowConfig.HighLevel = _officeLimits.First(x => x.OfficeType == type).Upper;
                _redConfig.LowLevel = _yellowConfig.HighLevel;

                // Bar meter
                _greenBarConfig.HighLevel = _greenConfig.HighLevel;
                _yellowBarConfig.LowLevel = _greenConfig.HighLevel;
                _yellowBarConfig.HighLevel = _yellowConfig.HighLevel;
                _redBarConfig.LowLevel = _yellowConfig.HighLevel;
                // Shows the yellow band as the two numbers, e.g. 55 and 65 for Normal.
                lblLower.Text = _yellowConfig.LowLevel.ToString();
                lblUpper.Text = _yellowConfig.HighLevel.ToString();
            }
            catch { }

            switch (type)
            {
                case QuickSetupType.Noisy:
                    lblTitle.Text = "Noisy Office:";
                    lblOffice.Text = "Noisy Office";
                    break;
                case QuickSetupType.Normal:
                    lblTitle.Text = "Normal Office:";
                    lblOffice.Text = "Normal Office";
                    break;
                case QuickSetupType.Quiet:
                    lblTitle.Text = "Quiet Office:";
                    lblOffice.Text = "Quiet Office";
                    break;
            }
        }
        #endregion

        #region Private helper methods
        private void configButton1_Click(object sender, EventArgs e)
        {
           // Once the device is marked as holding this profile the button does nothing until
           // CheckBoxThisOffice resets it.
           if (configButton1.Title == "Activated")
           {
               return;
           }

            // Set the configuration
            Thread thread = new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            ProgressIndicator.DescribeAction("Writing settings to device..");                            
                            _socket.WriteLedConfig(LED.Green, _greenConfig);
                            _socket.WriteLedConfig(LED.Yellow, _yellowConfig);
                            _socket.WriteLedConfig(LED.Red, _redConfig);
                            // Progress reaches 50 after the three laeq1s LEDs and 100 only after
                            // the whole sequence succeeds.
                            ProgressIndicator.HandleProgress(50);

                            _socket.WriteLedConfig2(LED.Green, _greenBarConfig);
                            _socket.WriteLedConfig2(LED.Yellow, _yellowBarConfig);
                            _socket.WriteLedConfig2(LED.Red, _redBarConfig);


                            _socket.WriteNightConfig(_nightConfig.Start, _nightConfig.End, _nightConfig.TopEnabled, _nightConfig.BottomEnabled);
                            _socket.WriteLogConfig(Common.FenlarioDefaultLog);
                                                        
                            // The button is marked Activated right after the writes, without
                            // waiting to read the values back.
                            this.Invoke(new GuiSyncBool(CheckBoxThisOffice), new object[] { true });

                            // Asks the device to report the yellow LED again; its reply refreshes
                            // _deviceYellow through the event handler.
                            _socket.RequestLedConfig(LED.Yellow);
                            ProgressIndicator.HandleProgress(100);
                        }
                        catch
                        {
                            ProgressIndicator.HandleError("Error setting light configuration");
                            // Any exception in the sequence resets the button to Configure, while
                            // writes already done stay on the device.
                            this.Invoke(new GuiSyncBool(CheckBoxThisOffice), new object[] { false });
                        }
                    }));
            thread.Start();
        }

        /// <summary>
        /// Both branches re-enable the button; only the title and image record whether the device
        /// matches this profile.
        /// </summary>
        private void CheckBoxThisOffice(bool check)
        {
            if (check)
            {
                configButton1.Title = "Activated";
                configButton1.Enabled = true;
                configButton1.ButtonImage = Resources._192x40_configurer_aktiv;
            }
            else
            {
                configButton1.Title = "Configure";
                configButton1.Enabled = true;
                configButton1.ButtonImage = Resources._192x40_configuration_pasiv;
            }
        }

        /// <summary>
        /// Does nothing when no meter is connected; otherwise the requests and the comparison run
        /// on a worker thread.
        /// </summary>
        public void RefreshSettings()
        {
            // Download from the connected device
            if (LevelMeter.IsConnected)
            {
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading settings from device..");
                        ProgressIndicator.HandleProgress(0);

                        // Requests only send queries; the answers arrive through the LevelMeter
                        // events, and the short sleeps space the requests out.
                        _socket.RequestLedConfig(LED.Green);
                        Thread.Sleep(100);
                        _socket.RequestLedConfig(LED.Yellow);
                        _socket.RequestLedConfig(LED.Red);
                        ProgressIndicator.HandleProgress(50);

                        Thread.Sleep(100);
                        _socket.RequestLedConfig2(LED.Green);
                        _socket.RequestLedConfig2(LED.Yellow);
                        _socket.RequestLedConfig2(LED.Red);
                        Thread.Sleep(50);

                        _socket.RequestNightConfig();
                        ProgressIndicator.HandleProgress(100);                        

                        // Runs straight after the requests, so it compares whatever the device
                        // fields hold at that moment.
                        DetermineOfficeType();
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error reading light configuration");
                    }
                }));
                thread.Start();
            }
        }

        /// <summary>
        /// Called from the refresh worker thread, so it re-enters itself on the UI thread before
        /// calling CheckBoxThisOffice.
        /// </summary>
        private void DetermineOfficeType()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new GuiSync(DetermineOfficeType));
                return;
            }

            // Only the low and high levels of all six LED pairs are compared; flashing, intensity
            // and delays are ignored. A single difference leaves the button on Configure.
            bool thisOffice =   _greenConfig.LowLevel == _deviceGreen.LowLevel && _greenConfig.HighLevel == _deviceGreen.HighLevel &&
                                _yellowConfig.LowLevel == _deviceYellow.LowLevel && _yellowConfig.HighLevel == _deviceYellow.HighLevel &&
                                _redConfig.LowLevel == _deviceRed.LowLevel && _redConfig.HighLevel == _deviceRed.HighLevel && 
                                _greenBarConfig.LowLevel == _deviceGreenBar.LowLevel && _greenBarConfig.HighLevel == _deviceGreenBar.HighLevel &&
                                _yellowBarConfig.LowLevel == _deviceYellowBar.LowLevel && _yellowBarConfig.HighLevel == _deviceYellowBar.HighLevel &&
                                _redBarConfig.LowLevel == _deviceRedBar.LowLevel && _redBarConfig.HighLevel == _deviceRedBar.HighLevel;
            CheckBoxThisOffice(thisOffice);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string path;
            // Nothing is reported when the dialog is cancelled or the save fails; the failure is
            // shown by SaveConfiguration itself.
            if (SaveConfiguration(out path))
            {
                ProgressIndicator.DescribeAction("Successfully saved configuration to: " + path);
                ProgressIndicator.HandleProgress(100);
            }
        }

        private bool SaveConfiguration(out string destPath)
        {
            bool returnValue = false;
            // The dialog starts in the user's documents folder, or in the root of the first
            // removable drive when one is present.
            var usbDrives = DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable);
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (usbDrives.Count() > 0)
            {
                path = usbDrives.ElementAt(0).RootDirectory.FullName;
            }

            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = path;
            destPath = "";

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The file name is fixed, so saving twice to the same folder overwrites the
                    // earlier config.bin.
                    destPath = fbd.SelectedPath + @"\config.bin";

                    byte[] raw = GetRawConfig();
                    byte[] log = DefaultLogConfig();
                    byte[] display = DefaultDisplayConfig();
                    byte[] analog = DefaultAnalogConfig();
                    byte[] nightInterval = GetNightInterval();
                    byte[] raw2 = GetRawConfig2();

                    // BinaryWriter.Write of a byte array writes the bytes with no length prefix,
                    // so the file is the six blocks back to back in this order.
                    BinaryWriter bwb = new BinaryWriter(File.Open(destPath, FileMode.Create));
                    bwb.Write(raw);
                    bwb.Write(log);
                    bwb.Write(display);
                    bwb.Write(analog);
                    bwb.Write(nightInterval);
                    bwb.Write(raw2);
                    bwb.Close();
                
                    returnValue = true;
                }
                catch (Exception e)
                {
                    // On failure destPath may already hold the chosen path, but the false return
                    // keeps the caller from reporting it.
                    MessageBox.Show(e.Message, "Failed to save all settings...");
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Concatenates green, yellow and red in that order; if each serialises to n bytes, yellow
        /// starts at n and red at 2n.
        /// </summary>
        public byte[] GetRawConfig()
        {
            byte[] green = Helpers.SerializeMessage<LedConfig>(_greenConfig);
            byte[] yellow = Helpers.SerializeMessage<LedConfig>(_yellowConfig);
            byte[] red = Helpers.SerializeMessage<LedConfig>(_redConfig);

            byte[] returnArray = new byte[green.Length + yellow.Length + red.Length];
            Array.Copy(green, returnArray, green.Length);
            Array.Copy(yellow, 0, returnArray, green.Length, yellow.Length);
            Array.Copy(red, 0, returnArray, green.Length + yellow.Length, red.Length);

            return returnArray;
        }

        public byte[] GetNightInterval()
        {
            // Layout: start hour, minute, second, then end hour, minute, second.
            byte[] interval = new byte[6];

            interval[0] = (byte)_nightConfig.Start.Hour;                        
            if (_nightConfig.TopEnabled)
            {
                // Hours 0–23 need only the low five bits, so the two enable flags in bits 7 and 6
                // share the first byte without overlap; for a 22:00 start with the top flag set
                // the byte is 22 | 0x80.
                interval[0] |= 0x80;
            }
            if (_nightConfig.BottomEnabled)
            {
                interval[0] |= 0x40;
            }
            
            interval[1] = (byte)_nightConfig.Start.Minute;
            interval[2] = (byte)_nightConfig.Start.Second;
            interval[3] = (byte)_nightConfig.End.Hour;
            interval[4] = (byte)_nightConfig.End.Minute;
            interval[5] = (byte)_nightConfig.End.Second;

            return interval;
        }

        /// <summary>
        /// Same layout as GetRawConfig but for the leq15min bar set, exported last in the file.
        /// </summary>
        public byte[] GetRawConfig2()
        {
            byte[] green = Helpers.SerializeMessage<LedConfig>(_greenBarConfig);
            byte[] yellow = Helpers.SerializeMessage<LedConfig>(_yellowBarConfig);
            byte[] red = Helpers.SerializeMessage<LedConfig>(_redBarConfig);

            byte[] returnArray = new byte[green.Length + yellow.Length + red.Length];
            Array.Copy(green, returnArray, green.Length);
            Array.Copy(yellow, 0, returnArray, green.Length, yellow.Length);
            Array.Copy(red, 0, returnArray, green.Length + yellow.Length, red.Length);

            return returnArray;
        }

        private byte[] DefaultAnalogConfig()
        {
            // The two analog outputs carry the same measurements as the two LED sets, scaled 0–100
            // dB onto a 0–10 V signal.
            Model.AnalogOutput.Config config = new Model.AnalogOutput.Config();
            config.Out1 = Measurement.laeq1s;
            config.Out2 = Measurement.leq15min;
            config.outputType = Model.AnalogOutput.OutputType.U0_10V;
            config.minimumDB = 0.0f;
            config.maximumDB = 100.0f;

            return Helpers.SerializeMessage<Model.AnalogOutput.Config>(config);
        }


        private byte[] DefaultDisplayConfig()
        {
            byte[] buffer = new byte[1];

            byte show = 0x00;
            byte smiley = 0x00;

            // The display byte is the OR of the show and smiley flags, both cleared for this
            // export.
            buffer[0] = (byte)(smiley | show);

            return buffer;
        }

        private byte[] DefaultLogConfig()
        {
            // Uses the same log config that the configure sequence writes to the device, so the
            // file and the device agree on logging.
            return Helpers.SerializeMessage<LogConfig>(Common.FenlarioDefaultLog);
        }
        #endregion
    }
}
