/*
 * A WinForms panel for editing a day profile and a night profile of noise thresholds for green,
 * yellow and red LEDs, plus a night time window. It fills its controls from static LevelMeter,
 * Common and WirelessDevices events, which may fire on other threads, so every handler re-invokes
 * itself on the UI thread. The six LedConfig fields are shared state: the LED events fill them,
 * and configButton1_Click or GetRawConfig overwrite them from the controls before sending. On
 * Configure the values are written over the USB MeterSocket, or else over the WirelessSocket to
 * each selected device. Each write runs on a background thread that reports through
 * ProgressIndicator. meterSocket and the WirelessSocket property must be set before a write can
 * reach a device.
 */
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using ElreTec.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ElreTec.View
{
	public class DefineNoiseLevels : UserControl
	{
		/// <summary>
		/// Day-profile green LED settings. LevelMeter_OnLedConfiguration stores them, and the write
		/// paths overwrite their levels and measurement from the day controls.
		/// </summary>
		private LedConfig _green;

		private LedConfig _yellow;

		private LedConfig _red;

		/// <summary>
		/// Night-profile counterparts of the day fields. LevelMeter_OnLedConfiguration2 fills them,
		/// and limitSlider2 and the controls ending in 2 drive them.
		/// </summary>
		private LedConfig _greenNight;

		private LedConfig _yellowNight;

		private LedConfig _redNight;

		/// <summary>
		/// Devices the Configure button targets. The setter stores the caller's list reference, so
		/// the in-place Clear/Add in LevelMeter_OnFirmwareVersion also changes the caller's list.
		/// </summary>
		private List<KnownDevice> _selectedDevices;

		/// <summary>
		/// Combined with _wirelessAvailable to decide whether configButton1 is enabled.
		/// </summary>
		private bool _usbAvailable = false;

		/// <summary>
		/// USB socket, assigned only through meterSocket and used by both configButton1_Click and
		/// RefreshSettings.
		/// </summary>
		private MeterSocket _socket;

		private WirelessSocket _wirelessSocket;

		private bool _wirelessAvailable = false;

		private IContainer components = null;

		private LimitSlider limitSlider1;

		private LimitSlider limitSlider2;

		private NoFlickerTableLayout noFlickerTableLayout1;

		private Panel panel4;

		private PictureBox pictureBox1;

		private Label label1;

		private Label label2;

		private Panel panel2;

		private Label label3;

		private Label label4;

		private Panel panel3;

		private NoFlickerTableLayout noFlickerTableLayout2;

		private Label label5;

		private ComboBox cmbFlashing;

		private Label label6;

		private NumericUpDown numDelayAfter;

		private Label label7;

		private ComboBox cmbMeasurement;

		private Label label8;

		private NumericUpDown numDelayBefore;

		private NoFlickerTableLayout noFlickerTableLayout3;

		private Label label9;

		private ComboBox cmbFlashing2;

		private Label label10;

		private NumericUpDown numDelayAfter2;

		private Label label11;

		private ComboBox cmbMeasurement2;

		private Label label12;

		private NumericUpDown numDelayBefore2;

		private ConfigButton configButton1;

		private NoFlickerTableLayout noFlickerTableLayout4;

		private Label label13;

		private SEcheckBox chkNight;

		private DateTimePicker dtpEnd;

		private Label label15;

		private DateTimePicker dtpStart;

		public List<KnownDevice> SelectedDevices
		{
			get
			{
				return _selectedDevices;
			}
			set
			{
				try
				{
					// With neither a USB meter nor an 868 MHz receiver connected, the assignment
					// is ignored and the previous selection stays.
					if (!(LevelMeter.IsConnected || WirelessDevices.F868MhzConnected))
					{
						return;
					}
					_selectedDevices = value;
					// A null or empty list is stored but leaves every control as it was.
					if (_selectedDevices != null && _selectedDevices.Count > 0)
					{
						// When the selected devices disagree, the form shows fixed defaults
						// instead of any one device's values. Measurement index 2 is laeq1s,
						// following the item order added in the constructor.
						if (!SettingsEqual(_selectedDevices))
						{
							cmbFlashing.SelectedIndex = 0;
							cmbFlashing2.SelectedIndex = 0;
							cmbMeasurement.SelectedIndex = 2;
							cmbMeasurement2.SelectedIndex = 2;
							numDelayBefore.Value = new decimal(2);
							numDelayBefore2.Value = new decimal(2);
							numDelayAfter.Value = new decimal(2);
							numDelayAfter2.Value = new decimal(2);
							dtpStart.Value = new DateTime(2016, 1, 1, 22, 0, 0);
							dtpEnd.Value = new DateTime(2016, 1, 1, 7, 0, 0);
							// Arguments are the green, yellow and red lower limits in that order,
							// matching how UpdateGuiWithDevice passes them.
							limitSlider1.SetLimits(20f, 80f, 85f);
							limitSlider2.SetLimits(20f, 80f, 85f);
							chkNight.Checked = true;
						}
						else
						{
							// All devices share identical settings, so the first one stands for
							// the whole selection.
							UpdateGuiWithDevice(_selectedDevices[0]);
						}
						// With USB, Configure is always enabled. Without it, the button is
						// disabled as soon as any selected device is of Mqtt type.
						configButton1.Enabled = (LevelMeter.IsConnected || !_selectedDevices.Exists((KnownDevice x) => x.WirelessDeviceType == WirelessDevices.WirelessType.Mqtt));
					}
				}
				catch
				{
				}
			}
		}

		public WirelessSocket WirelessSocket
		{
			get
			{
				return _wirelessSocket;
			}
			set
			{
				_wirelessSocket = value;
			}
		}

		public DefineNoiseLevels()
		{
			InitializeComponent();
			limitSlider1.SetLimits(20f, 80f, 85f);
			limitSlider2.SetLimits(20f, 80f, 85f);
			// Item order fixes the indices: 0 fastdBA, 1 slowdBA, 2 laeq1s, 3 LCpeak. The handlers
			// select items by comparing against these same TypeDescription strings.
			cmbMeasurement.Items.Add(ElreTec.Model.Common.Measurement.fastdBA.TypeDescription());
			cmbMeasurement.Items.Add(ElreTec.Model.Common.Measurement.slowdBA.TypeDescription());
			cmbMeasurement.Items.Add(ElreTec.Model.Common.Measurement.laeq1s.TypeDescription());
			cmbMeasurement.Items.Add(ElreTec.Model.Common.Measurement.LCpeak.TypeDescription());
			cmbMeasurement.SelectedIndex = 2;
			cmbMeasurement2.Items.Add(ElreTec.Model.Common.Measurement.fastdBA.TypeDescription());
			cmbMeasurement2.Items.Add(ElreTec.Model.Common.Measurement.slowdBA.TypeDescription());
			cmbMeasurement2.Items.Add(ElreTec.Model.Common.Measurement.laeq1s.TypeDescription());
			cmbMeasurement2.Items.Add(ElreTec.Model.Common.Measurement.LCpeak.TypeDescription());
			cmbMeasurement2.SelectedIndex = 2;
			// The pickers show HH:mm, and GetNightInterval reads only hour, minute and second, so
			// the date part plays no role.
			dtpStart.Value = new DateTime(2000, 1, 1, 22, 0, 0);
			dtpEnd.Value = new DateTime(2000, 1, 2, 7, 0, 0);
			// All of these are static events. The handlers below use InvokeRequired/Invoke so the
			// controls are touched only on the UI thread.
			WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
			Common.OnKnownDeviceUpdated += Common_OnKnownDeviceUpdated;
			LevelMeter.OnLedConfiguration += LevelMeter_OnLedConfiguration;
			LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
			LevelMeter.OnLedConfiguration2 += LevelMeter_OnLedConfiguration2;
			LevelMeter.OnNightConfiguration += LevelMeter_OnNightConfiguration;
			LevelMeter.OnFirmwareVersion += LevelMeter_OnFirmwareVersion;
		}

		/// <summary>
		/// Looks up the known device by LevelMeter.Id rather than by the id argument. It replaces
		/// the current selection with that single device, but only if a selection list already
		/// exists.
		/// </summary>
		private void LevelMeter_OnFirmwareVersion(string version, string id, string longId)
		{
			if (InvokeRequired)
			{
				Invoke(new Common.dFirmwareVersion(LevelMeter_OnFirmwareVersion), version, id, longId);
				return;
			}
			try
			{
				KnownDevice knownDevice = Common.DeviceFromUniqueId(LevelMeter.Id);
				if (_selectedDevices != null)
				{
					_selectedDevices.Clear();
					_selectedDevices.Add(knownDevice);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Must be called with the USB socket before configButton1_Click or RefreshSettings runs
		/// with a meter connected.
		/// </summary>
		public void meterSocket(MeterSocket socket)
		{
			_socket = socket;
		}

		/// <summary>
		/// Copies one stored device into the controls. Flashing, measurement and delays come only
		/// from the red configs, while green and yellow contribute just their LowLevel to the
		/// sliders.
		/// </summary>
		private void UpdateGuiWithDevice(KnownDevice dev)
		{
			// A Flashing value of zero or below selects "Lit" (index 1). Any positive value
			// selects "Flashing" (index 0).
			cmbFlashing.SelectedIndex = ((dev.LedConfigRed.Flashing <= 0) ? 1 : 0);
			cmbFlashing2.SelectedIndex = ((dev.LedConfigRedNight.Flashing <= 0) ? 1 : 0);
			// If no item text matches the device's measurement description, the current selection
			// is left unchanged.
			for (int i = 0; i < cmbMeasurement.Items.Count; i++)
			{
				if (cmbMeasurement.Items[i] as string == dev.LedConfigRed.NoiseMeasurement.TypeDescription())
				{
					cmbMeasurement.SelectedIndex = i;
					break;
				}
			}
			for (int j = 0; j < cmbMeasurement2.Items.Count; j++)
			{
				if (cmbMeasurement2.Items[j] as string == dev.LedConfigRedNight.NoiseMeasurement.TypeDescription())
				{
					cmbMeasurement2.SelectedIndex = j;
					break;
				}
			}
			// Delays are stored in milliseconds and shown in seconds, with a floor of 1 s. For
			// example, 500 ms becomes 0.5 and is shown as 1.0, while 2500 ms is shown as 2.5.
			float delaySeconds = (float)dev.LedConfigRed.DelayBeforeActivation / 1000f;
			if (delaySeconds < 1f)
			{
				delaySeconds = 1f;
			}
			numDelayBefore.Value = (decimal)delaySeconds;
			delaySeconds = (float)dev.LedConfigRedNight.DelayBeforeActivation / 1000f;
			if (delaySeconds < 1f)
			{
				delaySeconds = 1f;
			}
			numDelayBefore2.Value = (decimal)delaySeconds;
			delaySeconds = (float)dev.LedConfigRed.uiDelayAfterActivation / 1000f;
			if (delaySeconds < 1f)
			{
				delaySeconds = 1f;
			}
			numDelayAfter.Value = (decimal)delaySeconds;
			delaySeconds = (float)dev.LedConfigRedNight.uiDelayAfterActivation / 1000f;
			if (delaySeconds < 1f)
			{
				delaySeconds = 1f;
			}
			numDelayAfter2.Value = (decimal)delaySeconds;
			dtpStart.Value = dev.NightConfig.Start;
			dtpEnd.Value = dev.NightConfig.End;
			limitSlider1.SetLimits(dev.LedConfigGreen.LowLevel, dev.LedConfigYellow.LowLevel, dev.LedConfigRed.LowLevel);
			limitSlider2.SetLimits(dev.LedConfigGreenNight.LowLevel, dev.LedConfigYellowNight.LowLevel, dev.LedConfigRedNight.LowLevel);
			// Only TopEnabled is reflected, because configButton1_Click always writes the same
			// value to TopEnabled and BottomEnabled.
			chkNight.Checked = dev.NightConfig.TopEnabled;
		}

		private void LevelMeter_OnConnectionChange(bool isConnected)
		{
			if (InvokeRequired)
			{
				Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
				return;
			}
			// USB and wireless availability are tracked separately, so losing one link keeps
			// Configure enabled while the other is up.
			_usbAvailable = isConnected;
			configButton1.Enabled = (_usbAvailable || _wirelessAvailable);
		}

		/// <summary>
		/// Green and yellow replies are only cached. The red reply refreshes the controls from all
		/// three, so it must arrive after green and yellow have been stored.
		/// </summary>
		private void LevelMeter_OnLedConfiguration(Common.LED led, LedConfig ledConfig)
		{
			if (InvokeRequired)
			{
				Invoke(new LevelMeter.dLedConfiguration(LevelMeter_OnLedConfiguration), led, ledConfig);
				return;
			}
			switch (led)
			{
			case Common.LED.Green:
				_green = ledConfig;
				break;
			case Common.LED.Yellow:
				_yellow = ledConfig;
				break;
			case Common.LED.Red:
				_red = ledConfig;
				limitSlider1.SetLimits(_green.LowLevel, _yellow.LowLevel, _red.LowLevel);
				// There is no 1 s floor here, unlike in UpdateGuiWithDevice. No Maximum is set in
				// InitializeComponent, so the NumericUpDown default range of 0 to 100 applies. A
				// value outside it makes the Value setter throw.
				numDelayAfter.Value = (decimal)((float)_red.uiDelayAfterActivation / 1000f);
				numDelayBefore.Value = (decimal)((float)_red.DelayBeforeActivation / 1000f);
				for (int i = 0; i < cmbMeasurement.Items.Count; i++)
				{
					if (cmbMeasurement.Items[i] as string == _red.NoiseMeasurement.TypeDescription())
					{
						cmbMeasurement.SelectedIndex = i;
						break;
					}
				}
				// Maps Flashing 1 to index 0 ("Flashing") and 0 to index 1 ("Lit"). Other values
				// give an index outside the two items.
				cmbFlashing.SelectedIndex = 1 - _red.Flashing;
				break;
			}
		}

		/// <summary>
		/// Night-profile mirror of LevelMeter_OnLedConfiguration, driving limitSlider2 and the
		/// controls ending in 2. It has the same rule that red must come last.
		/// </summary>
		private void LevelMeter_OnLedConfiguration2(Common.LED led, LedConfig ledConfig)
		{
			if (InvokeRequired)
			{
				Invoke(new LevelMeter.dLedConfiguration(LevelMeter_OnLedConfiguration2), led, ledConfig);
				return;
			}
			switch (led)
			{
			case Common.LED.Green:
				_greenNight = ledConfig;
				break;
			case Common.LED.Yellow:
				_yellowNight = ledConfig;
				break;
			case Common.LED.Red:
				_redNight = ledConfig;
				limitSlider2.SetLimits(_greenNight.LowLevel, _yellowNight.LowLevel, _redNight.LowLevel);
				numDelayAfter2.Value = (decimal)((float)_redNight.uiDelayAfterActivation / 1000f);
				numDelayBefore2.Value = (decimal)((float)_redNight.DelayBeforeActivation / 1000f);
				for (int i = 0; i < cmbMeasurement2.Items.Count; i++)
				{
					if (cmbMeasurement2.Items[i] as string == _redNight.NoiseMeasurement.TypeDescription())
					{
						cmbMeasurement2.SelectedIndex = i;
						break;
					}
				}
				cmbFlashing2.SelectedIndex = 1 - _redNight.Flashing;
				break;
			}
		}

		/// <summary>
		/// Only enabled1 affects the checkbox; enabled2 is not read.
		/// </summary>
		private void LevelMeter_OnNightConfiguration(DateTime dtstart, DateTime dtEnd, bool enabled1, bool enabled2)
		{
			if (InvokeRequired)
			{
				Invoke(new LevelMeter.dNightConfiguration(LevelMeter_OnNightConfiguration), dtstart, dtEnd, enabled1, enabled2);
				return;
			}
			try
			{
				dtpStart.Value = dtstart;
				dtpEnd.Value = dtEnd;
				if (enabled1)
				{
					chkNight.Checked = true;
				}
				else
				{
					chkNight.Checked = false;
				}
				// Called directly so the night controls' Enabled state follows the new checkbox
				// value.
				chkNight_CheckedChanged(this, null);
			}
			catch
			{
				// If setting the pickers throws, they fall back to a fixed 08:00 to 23:00 window.
				dtpStart.Value = new DateTime(2012, 1, 1, 8, 0, 0);
				dtpEnd.Value = new DateTime(2012, 1, 1, 23, 0, 0);
			}
		}

		/// <summary>
		/// Refreshes the controls whenever an updated device matches any selected UniqueId. With
		/// several selections, the last-updated device's values are shown even if the others
		/// differ.
		/// </summary>
		private void Common_OnKnownDeviceUpdated(KnownDevice newDev)
		{
			if (InvokeRequired)
			{
				Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceUpdated), newDev);
				return;
			}
			try
			{
				if (_selectedDevices == null)
				{
					return;
				}
				for (int i = 0; i < _selectedDevices.Count; i++)
				{
					if (!(_selectedDevices[i].UniqueId != newDev.UniqueId))
					{
						UpdateGuiWithDevice(newDev);
					}
				}
			}
			catch
			{
			}
		}

		private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), isConnected, type);
					return;
				}
				// Only a connected receiver whose type list includes f868MHz counts as wireless
				// availability. An Mqtt-only connection does not.
				_wirelessAvailable = (isConnected && type.Contains(WirelessDevices.WirelessType.f868MHz));
				configButton1.Enabled = (_usbAvailable || _wirelessAvailable);
			}
			catch (Exception ex)
			{
				DebugLog.Log(ex.Message);
			}
		}

		/// <summary>
		/// Returns true when every device has the same value for all six LED configs and the night
		/// config. The LED configs are compared with Distinct's default equality for LedConfig, and
		/// NightConfig with NightConfigComparer. One device, or an empty list, gives true because
		/// no property can have more than one distinct value. An exception is logged and yields
		/// false.
		/// </summary>
		private bool SettingsEqual(List<KnownDevice> devices)
		{
			bool result = false;
			try
			{
				if (devices.Select((KnownDevice x) => x.LedConfigGreen).ToList().Distinct().Count() > 1 || devices.Select((KnownDevice x) => x.LedConfigYellow).ToList().Distinct().Count() > 1 || devices.Select((KnownDevice x) => x.LedConfigRed).ToList().Distinct().Count() > 1 || devices.Select((KnownDevice x) => x.LedConfigGreenNight).ToList().Distinct().Count() > 1 || devices.Select((KnownDevice x) => x.LedConfigYellowNight).ToList().Distinct().Count() > 1 || devices.Select((KnownDevice x) => x.LedConfigRedNight).ToList().Distinct().Count() > 1 || devices.Select((KnownDevice x) => x.NightConfig).ToList().Distinct(new NightConfigComparer())
					.Count()
					> 1)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			catch (Exception ex)
			{
				DebugLog.Log(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Copies the controls into the six config fields, then writes them. USB takes precedence:
		/// the wireless path runs only when no meter is connected.
		/// </summary>
		private void configButton1_Click(object sender, EventArgs e)
		{
			DateTime start = dtpStart.Value;
			DateTime end = dtpEnd.Value;
			bool bEnabled = chkNight.Checked;
			// The single checkbox drives both enabled flags, so the two cannot be set differently
			// from this form.
			NightConfig configuration = new NightConfig
			{
				BottomEnabled = bEnabled,
				TopEnabled = bEnabled,
				Start = start,
				End = end
			};
			// Slider values are rounded to whole dB with Math.Round's default to-even rule, so
			// 80.5 becomes 80 and 81.5 becomes 82.
			_green.LowLevel = (float)Math.Round(limitSlider1.GetValue(Common.LED.Green));
			_yellow.LowLevel = (float)Math.Round(limitSlider1.GetValue(Common.LED.Yellow));
			_red.LowLevel = (float)Math.Round(limitSlider1.GetValue(Common.LED.Red));
			// Every upper level is fixed at 130, so only the lower levels come from the sliders.
			_green.HighLevel = 130f;
			_yellow.HighLevel = 130f;
			_red.HighLevel = 130f;
			// All three LEDs of a profile share the one measurement type chosen in the combo box.
			_green.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
			_yellow.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
			_red.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
			if (cmbFlashing.SelectedIndex == 0)
			{
				_red.Flashing = 1;
			}
			else
			{
				_red.Flashing = 0;
			}
			// Seconds become milliseconds, so 2.5 gives 2500. The decimal-to-uint cast drops any
			// fraction below 1 ms.
			_red.DelayBeforeActivation = (uint)(new decimal(1000) * numDelayBefore.Value);
			_red.uiDelayAfterActivation = (uint)(new decimal(1000) * numDelayAfter.Value);
			if (cmbFlashing2.SelectedIndex == 0)
			{
				_redNight.Flashing = 1;
			}
			else
			{
				_redNight.Flashing = 0;
			}
			_redNight.DelayBeforeActivation = (uint)(new decimal(1000) * numDelayBefore2.Value);
			_redNight.uiDelayAfterActivation = (uint)(new decimal(1000) * numDelayAfter2.Value);
			_greenNight.LowLevel = (float)Math.Round(limitSlider2.GetValue(Common.LED.Green));
			_yellowNight.LowLevel = (float)Math.Round(limitSlider2.GetValue(Common.LED.Yellow));
			_redNight.LowLevel = (float)Math.Round(limitSlider2.GetValue(Common.LED.Red));
			_greenNight.HighLevel = 130f;
			_yellowNight.HighLevel = 130f;
			_redNight.HighLevel = 130f;
			_greenNight.NoiseMeasurement = ((string)cmbMeasurement2.SelectedItem).GetValueFromDescription<Measurement>();
			_yellowNight.NoiseMeasurement = ((string)cmbMeasurement2.SelectedItem).GetValueFromDescription<Measurement>();
			_redNight.NoiseMeasurement = ((string)cmbMeasurement2.SelectedItem).GetValueFromDescription<Measurement>();
			if (LevelMeter.IsConnected)
			{
				// Runs off the UI thread so the form stays responsive. start, end, bEnabled and
				// configuration were captured as locals before the thread began.
				Thread thread = new Thread(delegate ()
				{
					try
					{
						ProgressIndicator.DescribeAction("Writing settings to device..");
						_socket.WriteLedConfig(Common.LED.Green, _green);
						ProgressIndicator.HandleProgress(10);
						_socket.WriteLedConfig(Common.LED.Yellow, _yellow);
						ProgressIndicator.HandleProgress(20);
						_socket.WriteLedConfig(Common.LED.Red, _red);
						ProgressIndicator.HandleProgress(50);
						_socket.WriteLedConfig2(Common.LED.Green, _greenNight);
						_socket.WriteLedConfig2(Common.LED.Yellow, _yellowNight);
						_socket.WriteLedConfig2(Common.LED.Red, _redNight);
						_socket.WriteNightConfig(start, end, bEnabled, bEnabled);
						ProgressIndicator.HandleProgress(80);
						// After writing, every config is requested again so the device's stored
						// values are read back.
						_socket.RequestLedConfig(Common.LED.Green);
						_socket.RequestLedConfig(Common.LED.Yellow);
						_socket.RequestLedConfig(Common.LED.Red);
						_socket.RequestLedConfig2(Common.LED.Green);
						_socket.RequestLedConfig2(Common.LED.Yellow);
						_socket.RequestLedConfig2(Common.LED.Red);
						_socket.RequestNightConfig();
						// Only a single selection is written back to the known-device store. With
						// several devices, only the meter is updated.
						if (_selectedDevices != null && _selectedDevices.Count == 1)
						{
							KnownDevice knownDevice = _selectedDevices[0];
							knownDevice.LedConfigGreen = _green;
							knownDevice.LedConfigYellow = _yellow;
							knownDevice.LedConfigRed = _red;
							knownDevice.LedConfigGreenNight = _greenNight;
							knownDevice.LedConfigYellowNight = _yellowNight;
							knownDevice.LedConfigRedNight = _redNight;
							knownDevice.NightConfig = configuration;
							Common.UpdateKnownDevice(knownDevice);
						}
						ProgressIndicator.HandleProgress(100);
					}
					catch
					{
						ProgressIndicator.HandleError("Error setting light configuration");
					}
				});
				thread.Start();
			}
			else
			{
				// With no wireless receiver or no selection, the click does nothing and reports
				// nothing.
				if (!_wirelessAvailable || _selectedDevices == null)
				{
					return;
				}
				Thread writeThread = new Thread(delegate ()
				{
					// Each device has its own try, so a failure moves on to the next device. The
					// failed flag is reset per device, so only the last device's outcome decides
					// whether 100% is reported.
					int deviceNumber = 1;
					bool failed = false;
					// Iterates the live _selectedDevices list. Progress restarts from 10 to 90 for
					// each device, and the description shows the running device count.
					foreach (KnownDevice selectedDevice in _selectedDevices)
					{
						try
						{
							failed = false;
							ProgressIndicator.DescribeAction("(" + deviceNumber + " of " + _selectedDevices.Count + ") Writing settings to " + selectedDevice.Name);
							deviceNumber++;
							ProgressIndicator.HandleProgress(10);
							_wirelessSocket.SetLedConfig((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, Common.LED.Green, _green);
							ProgressIndicator.HandleProgress(20);
							_wirelessSocket.SetLedConfig((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, Common.LED.Yellow, _yellow);
							ProgressIndicator.HandleProgress(30);
							_wirelessSocket.SetLedConfig((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, Common.LED.Red, _red);
							ProgressIndicator.HandleProgress(40);
							_wirelessSocket.SetLedConfig2((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, Common.LED.Green, _greenNight);
							ProgressIndicator.HandleProgress(50);
							_wirelessSocket.SetLedConfig2((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, Common.LED.Yellow, _yellowNight);
							ProgressIndicator.HandleProgress(70);
							_wirelessSocket.SetLedConfig2((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, Common.LED.Red, _redNight);
							ProgressIndicator.HandleProgress(90);
							_wirelessSocket.SetNightConfig((byte)selectedDevice.WirelessChannel, (byte)selectedDevice.WirelessNet, (byte)selectedDevice.WirelessId, configuration);
							// The device record is updated only after all seven writes to it
							// succeed, so a failed device keeps its old stored settings.
							selectedDevice.LedConfigGreen = _green;
							selectedDevice.LedConfigYellow = _yellow;
							selectedDevice.LedConfigRed = _red;
							selectedDevice.LedConfigGreenNight = _greenNight;
							selectedDevice.LedConfigYellowNight = _yellowNight;
							selectedDevice.LedConfigRedNight = _redNight;
							selectedDevice.NightConfig = configuration;
							Common.UpdateKnownDevice(selectedDevice);
						}
						catch
						{
							ProgressIndicator.HandleError("Error setting light configuration on " + selectedDevice.Name);
							// Waits one second after an error before moving on to the next device.
							Thread.Sleep(1000);
							failed = true;
						}
					}
					if (!failed)
					{
						ProgressIndicator.HandleProgress(100);
					}
				});
				writeThread.Start();
			}
		}

		/// <summary>
		/// Only night-profile controls follow the checkbox. The day slider and day controls stay
		/// enabled.
		/// </summary>
		private void chkNight_CheckedChanged(object sender, EventArgs e)
		{
			dtpStart.Enabled = chkNight.Checked;
			dtpEnd.Enabled = chkNight.Checked;
			limitSlider2.Enabled = chkNight.Checked;
			cmbMeasurement2.Enabled = chkNight.Checked;
			cmbFlashing2.Enabled = chkNight.Checked;
			numDelayAfter2.Enabled = chkNight.Checked;
			numDelayBefore2.Enabled = chkNight.Checked;
		}

		/// <summary>
		/// Only the USB path is supported. Without a connected meter this method does nothing.
		/// </summary>
		public void RefreshSettings()
		{
			if (LevelMeter.IsConnected)
			{
				Thread thread = new Thread(delegate ()
				{
					try
					{
						ProgressIndicator.DescribeAction("Reading settings from device..");
						ProgressIndicator.HandleProgress(0);
						_socket.RequestLedConfig(Common.LED.Green);
						_socket.RequestLedConfig(Common.LED.Yellow);
						_socket.RequestLedConfig(Common.LED.Red);
						_socket.RequestLedConfig2(Common.LED.Green);
						_socket.RequestLedConfig2(Common.LED.Yellow);
						_socket.RequestLedConfig2(Common.LED.Red);
						_socket.RequestNightConfig();
						ProgressIndicator.HandleProgress(100);
					}
					catch
					{
						ProgressIndicator.HandleError("Error reading light configuration");
					}
				});
				thread.Start();
			}
		}

		/// <summary>
		/// Builds the day profile from the controls, like configButton1_Click but without rounding
		/// the slider values. It overwrites the day fields as a side effect and returns green,
		/// yellow and red serialized back to back.
		/// </summary>
		public byte[] GetRawConfig()
		{
			_green.LowLevel = limitSlider1.GetValue(Common.LED.Green);
			_yellow.LowLevel = limitSlider1.GetValue(Common.LED.Yellow);
			_red.LowLevel = limitSlider1.GetValue(Common.LED.Red);
			_green.HighLevel = 130f;
			_yellow.HighLevel = 130f;
			_red.HighLevel = 130f;
			_green.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
			_yellow.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
			_red.NoiseMeasurement = ((string)cmbMeasurement.SelectedItem).GetValueFromDescription<Measurement>();
			if (cmbFlashing.SelectedIndex == 0)
			{
				_red.Flashing = 1;
			}
			else
			{
				_red.Flashing = 0;
			}
			_red.DelayBeforeActivation = (uint)(new decimal(1000) * numDelayBefore.Value);
			_red.uiDelayAfterActivation = (uint)(new decimal(1000) * numDelayAfter.Value);
			byte[] greenData = Helpers.SerializeMessage(_green);
			byte[] yellowData = Helpers.SerializeMessage(_yellow);
			byte[] redData = Helpers.SerializeMessage(_red);
			// The length is the sum of the three parts. For example, if each serializes to 10
			// bytes, green sits at offset 0, yellow at 10 and red at 20, for 30 bytes in total.
			byte[] config = new byte[greenData.Length + yellowData.Length + redData.Length];
			Array.Copy(greenData, config, greenData.Length);
			Array.Copy(yellowData, 0, config, greenData.Length, yellowData.Length);
			Array.Copy(redData, 0, config, greenData.Length + yellowData.Length, redData.Length);
			return config;
		}

		/// <summary>
		/// Night-profile version of GetRawConfig, built from limitSlider2 and the controls ending
		/// in 2. It overwrites the night fields.
		/// </summary>
		public byte[] GetRawConfig2()
		{
			_greenNight.LowLevel = limitSlider2.GetValue(Common.LED.Green);
			_yellowNight.LowLevel = limitSlider2.GetValue(Common.LED.Yellow);
			_redNight.LowLevel = limitSlider2.GetValue(Common.LED.Red);
			_greenNight.HighLevel = 130f;
			_yellowNight.HighLevel = 130f;
			_redNight.HighLevel = 130f;
			_greenNight.NoiseMeasurement = ((string)cmbMeasurement2.SelectedItem).GetValueFromDescription<Measurement>();
			_yellowNight.NoiseMeasurement = ((string)cmbMeasurement2.SelectedItem).GetValueFromDescription<Measurement>();
			_redNight.NoiseMeasurement = ((string)cmbMeasurement2.SelectedItem).GetValueFromDescription<Measurement>();
			if (cmbFlashing2.SelectedIndex == 0)
			{
				_redNight.Flashing = 1;
			}
			else
			{
				_redNight.Flashing = 0;
			}
			_redNight.DelayBeforeActivation = (uint)(new decimal(1000) * numDelayBefore2.Value);
			_redNight.uiDelayAfterActivation = (uint)(new decimal(1000) * numDelayAfter2.Value);
			byte[] greenData = Helpers.SerializeMessage(_greenNight);
			byte[] yellowData = Helpers.SerializeMessage(_yellowNight);
			byte[] redData = Helpers.SerializeMessage(_redNight);
			byte[] config = new byte[greenData.Length + yellowData.Length + redData.Length];
			Array.Copy(greenData, config, greenData.Length);
			Array.Copy(yellowData, 0, config, greenData.Length, yellowData.Length);
			Array.Copy(redData, 0, config, greenData.Length + yellowData.Length, redData.Length);
			return config;
		}

		/// <summary>
		/// Packs the night window into six bytes: start hour, minute and second, then end hour,
		/// minute and second. Bit 7 of the first byte carries the checkbox.
		/// </summary>
		public byte[] GetNightInterval()
		{
			byte[] interval = new byte[6];
			if (chkNight.Checked)
			{
				// Hours never exceed 23, so they fit in the low 7 bits. For example, 22:00 with
				// night enabled gives 128|22 = 150, and 22 when disabled.
				interval[0] = (byte)(128 | dtpStart.Value.Hour);
			}
			else
			{
				interval[0] = (byte)dtpStart.Value.Hour;
			}
			interval[1] = (byte)dtpStart.Value.Minute;
			interval[2] = (byte)dtpStart.Value.Second;
			interval[3] = (byte)dtpEnd.Value.Hour;
			interval[4] = (byte)dtpEnd.Value.Minute;
			interval[5] = (byte)dtpEnd.Value.Second;
			return interval;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires chkNight's CheckedChanged and configButton1's Click.
		/// configButton1 starts disabled, and a connection event or a SelectedDevices assignment
		/// enables it. chkNight starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ElreTec.View.DefineNoiseLevels));
			this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
			this.panel4 = new System.Windows.Forms.Panel();
			this.limitSlider2 = new ElreTec.View.LimitSlider();
			this.limitSlider1 = new ElreTec.View.LimitSlider();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.noFlickerTableLayout2 = new ElreTec.View.NoFlickerTableLayout();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbFlashing = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.numDelayAfter = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.cmbMeasurement = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.numDelayBefore = new System.Windows.Forms.NumericUpDown();
			this.noFlickerTableLayout3 = new ElreTec.View.NoFlickerTableLayout();
			this.label9 = new System.Windows.Forms.Label();
			this.cmbFlashing2 = new System.Windows.Forms.ComboBox();
			this.label10 = new System.Windows.Forms.Label();
			this.numDelayAfter2 = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.cmbMeasurement2 = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.numDelayBefore2 = new System.Windows.Forms.NumericUpDown();
			this.noFlickerTableLayout4 = new ElreTec.View.NoFlickerTableLayout();
			this.label13 = new System.Windows.Forms.Label();
			this.chkNight = new ElreTec.View.SEcheckBox();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.label15 = new System.Windows.Forms.Label();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.configButton1 = new ElreTec.View.ConfigButton();
			this.noFlickerTableLayout1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.noFlickerTableLayout2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDelayAfter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDelayBefore)).BeginInit();
			this.noFlickerTableLayout3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDelayAfter2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDelayBefore2)).BeginInit();
			this.noFlickerTableLayout4.SuspendLayout();
			base.SuspendLayout();
			this.noFlickerTableLayout1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.noFlickerTableLayout1.ColumnCount = 3;
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.96f));
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 91.04f));
			this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 420f));
			this.noFlickerTableLayout1.Controls.Add(this.panel4, 0, 0);
			this.noFlickerTableLayout1.Controls.Add(this.limitSlider2, 0, 8);
			this.noFlickerTableLayout1.Controls.Add(this.limitSlider1, 0, 5);
			this.noFlickerTableLayout1.Controls.Add(this.pictureBox1, 0, 1);
			this.noFlickerTableLayout1.Controls.Add(this.label1, 1, 1);
			this.noFlickerTableLayout1.Controls.Add(this.label2, 0, 2);
			this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 3);
			this.noFlickerTableLayout1.Controls.Add(this.label3, 0, 4);
			this.noFlickerTableLayout1.Controls.Add(this.panel3, 0, 10);
			this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 2, 5);
			this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout3, 2, 8);
			this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout4, 1, 7);
			this.noFlickerTableLayout1.Controls.Add(this.label4, 0, 7);
			this.noFlickerTableLayout1.Controls.Add(this.configButton1, 2, 11);
			this.noFlickerTableLayout1.Location = new System.Drawing.Point(27, 0);
			this.noFlickerTableLayout1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
			this.noFlickerTableLayout1.RowCount = 13;
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 14f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120f));
			this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8f));
			this.noFlickerTableLayout1.Size = new System.Drawing.Size(1009, 497);
			this.noFlickerTableLayout1.TabIndex = 31;
			this.panel4.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
			this.noFlickerTableLayout1.SetColumnSpan(this.panel4, 3);
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Margin = new System.Windows.Forms.Padding(0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(1009, 3);
			this.panel4.TabIndex = 30;
			this.limitSlider2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.limitSlider2.BackgroundImage = (System.Drawing.Image)resources.GetObject("limitSlider2.BackgroundImage");
			this.limitSlider2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.noFlickerTableLayout1.SetColumnSpan(this.limitSlider2, 2);
			this.limitSlider2.Location = new System.Drawing.Point(0, 251);
			this.limitSlider2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.limitSlider2.Name = "limitSlider2";
			this.limitSlider2.Size = new System.Drawing.Size(588, 61);
			this.limitSlider2.TabIndex = 30;
			this.limitSlider1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.limitSlider1.BackgroundImage = (System.Drawing.Image)resources.GetObject("limitSlider1.BackgroundImage");
			this.limitSlider1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.noFlickerTableLayout1.SetColumnSpan(this.limitSlider1, 2);
			this.limitSlider1.Location = new System.Drawing.Point(0, 128);
			this.limitSlider1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.limitSlider1.Name = "limitSlider1";
			this.limitSlider1.Size = new System.Drawing.Size(588, 61);
			this.limitSlider1.TabIndex = 29;
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.pictureBox1.Image = global::ElreTec.Properties.Resources.Alarm_40x40;
			this.pictureBox1.Location = new System.Drawing.Point(3, 17);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(35, 40);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 31;
			this.pictureBox1.TabStop = false;
			this.label1.Font = new System.Drawing.Font("Verdana", 15.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label1.Location = new System.Drawing.Point(55, 19);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(257, 41);
			this.label1.TabIndex = 33;
			this.label1.Text = "Noise Levels";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.AutoSize = true;
			this.noFlickerTableLayout1.SetColumnSpan(this.label2, 3);
			this.label2.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label2.Location = new System.Drawing.Point(3, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(745, 18);
			this.label2.TabIndex = 34;
			this.label2.Text = "Set green, yellow and red settings for your AlnoTor 3 and keep track of critical noise levels in the software";
			this.panel2.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
			this.noFlickerTableLayout1.SetColumnSpan(this.panel2, 3);
			this.panel2.Location = new System.Drawing.Point(3, 83);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1003, 1);
			this.panel2.TabIndex = 35;
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label3.AutoSize = true;
			this.noFlickerTableLayout1.SetColumnSpan(this.label3, 3);
			this.label3.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label3.Location = new System.Drawing.Point(3, 107);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 18);
			this.label3.TabIndex = 36;
			this.label3.Text = "Day:";
			this.panel3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel3.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
			this.noFlickerTableLayout1.SetColumnSpan(this.panel3, 3);
			this.panel3.Location = new System.Drawing.Point(0, 332);
			this.panel3.Margin = new System.Windows.Forms.Padding(0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1009, 3);
			this.panel3.TabIndex = 46;
			this.noFlickerTableLayout2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.noFlickerTableLayout2.BackgroundImage = global::ElreTec.Properties.Resources.limit_back;
			this.noFlickerTableLayout2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.noFlickerTableLayout2.ColumnCount = 5;
			this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.10471f));
			this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.638743f));
			this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.01571f));
			this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.06283f));
			this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.90361f));
			this.noFlickerTableLayout2.Controls.Add(this.label5, 0, 0);
			this.noFlickerTableLayout2.Controls.Add(this.cmbFlashing, 0, 1);
			this.noFlickerTableLayout2.Controls.Add(this.label6, 1, 1);
			this.noFlickerTableLayout2.Controls.Add(this.numDelayAfter, 2, 1);
			this.noFlickerTableLayout2.Controls.Add(this.label7, 3, 1);
			this.noFlickerTableLayout2.Controls.Add(this.cmbMeasurement, 4, 0);
			this.noFlickerTableLayout2.Controls.Add(this.label8, 3, 0);
			this.noFlickerTableLayout2.Controls.Add(this.numDelayBefore, 2, 0);
			this.noFlickerTableLayout2.Location = new System.Drawing.Point(588, 128);
			this.noFlickerTableLayout2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
			this.noFlickerTableLayout2.RowCount = 2;
			this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
			this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
			this.noFlickerTableLayout2.Size = new System.Drawing.Size(421, 61);
			this.noFlickerTableLayout2.TabIndex = 48;
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.noFlickerTableLayout2.SetColumnSpan(this.label5, 2);
			this.label5.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label5.Location = new System.Drawing.Point(10, 5);
			this.label5.Margin = new System.Windows.Forms.Padding(10, 5, 3, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(108, 18);
			this.label5.TabIndex = 0;
			this.label5.Text = "Reaction time:";
			this.cmbFlashing.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmbFlashing.FormattingEnabled = true;
			this.cmbFlashing.Items.AddRange(new object[2] { "Flashing", "Lit" });
			this.cmbFlashing.Location = new System.Drawing.Point(10, 33);
			this.cmbFlashing.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.cmbFlashing.Name = "cmbFlashing";
			this.cmbFlashing.Size = new System.Drawing.Size(108, 26);
			this.cmbFlashing.TabIndex = 4;
			this.cmbFlashing.Text = "Flashing";
			this.label6.AutoSize = true;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label6.Location = new System.Drawing.Point(130, 35);
			this.label6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(26, 18);
			this.label6.TabIndex = 5;
			this.label6.Text = "for";
			this.numDelayAfter.DecimalPlaces = 1;
			this.numDelayAfter.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.numDelayAfter.Increment = new decimal(new int[4]
			{
				5,
				0,
				0,
				65536
			});
			this.numDelayAfter.Location = new System.Drawing.Point(166, 33);
			this.numDelayAfter.Name = "numDelayAfter";
			this.numDelayAfter.Size = new System.Drawing.Size(63, 26);
			this.numDelayAfter.TabIndex = 6;
			this.numDelayAfter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numDelayAfter.Value = new decimal(new int[4]
			{
				1,
				0,
				0,
				0
			});
			this.label7.AutoSize = true;
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label7.Location = new System.Drawing.Point(237, 35);
			this.label7.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(67, 18);
			this.label7.TabIndex = 7;
			this.label7.Text = "seconds";
			this.cmbMeasurement.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmbMeasurement.FormattingEnabled = true;
			this.cmbMeasurement.Location = new System.Drawing.Point(313, 3);
			this.cmbMeasurement.Name = "cmbMeasurement";
			this.cmbMeasurement.Size = new System.Drawing.Size(101, 26);
			this.cmbMeasurement.TabIndex = 3;
			this.label8.AutoSize = true;
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label8.Location = new System.Drawing.Point(237, 5);
			this.label8.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(67, 18);
			this.label8.TabIndex = 8;
			this.label8.Text = "seconds";
			this.numDelayBefore.DecimalPlaces = 1;
			this.numDelayBefore.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.numDelayBefore.Increment = new decimal(new int[4]
			{
				5,
				0,
				0,
				65536
			});
			this.numDelayBefore.Location = new System.Drawing.Point(166, 3);
			this.numDelayBefore.Name = "numDelayBefore";
			this.numDelayBefore.Size = new System.Drawing.Size(63, 26);
			this.numDelayBefore.TabIndex = 1;
			this.numDelayBefore.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numDelayBefore.Value = new decimal(new int[4]
			{
				2,
				0,
				0,
				0
			});
			this.noFlickerTableLayout3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.noFlickerTableLayout3.BackgroundImage = global::ElreTec.Properties.Resources.limit_back;
			this.noFlickerTableLayout3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.noFlickerTableLayout3.ColumnCount = 5;
			this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.70822f));
			this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.114583f));
			this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.40625f));
			this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.96875f));
			this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.5625f));
			this.noFlickerTableLayout3.Controls.Add(this.label9, 0, 0);
			this.noFlickerTableLayout3.Controls.Add(this.cmbFlashing2, 0, 1);
			this.noFlickerTableLayout3.Controls.Add(this.label10, 1, 1);
			this.noFlickerTableLayout3.Controls.Add(this.numDelayAfter2, 2, 1);
			this.noFlickerTableLayout3.Controls.Add(this.label11, 3, 1);
			this.noFlickerTableLayout3.Controls.Add(this.cmbMeasurement2, 4, 0);
			this.noFlickerTableLayout3.Controls.Add(this.label12, 3, 0);
			this.noFlickerTableLayout3.Controls.Add(this.numDelayBefore2, 2, 0);
			this.noFlickerTableLayout3.Location = new System.Drawing.Point(588, 251);
			this.noFlickerTableLayout3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.noFlickerTableLayout3.Name = "noFlickerTableLayout3";
			this.noFlickerTableLayout3.RowCount = 2;
			this.noFlickerTableLayout3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
			this.noFlickerTableLayout3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
			this.noFlickerTableLayout3.Size = new System.Drawing.Size(421, 61);
			this.noFlickerTableLayout3.TabIndex = 49;
			this.label9.AutoSize = true;
			this.label9.BackColor = System.Drawing.Color.Transparent;
			this.noFlickerTableLayout3.SetColumnSpan(this.label9, 2);
			this.label9.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label9.Location = new System.Drawing.Point(10, 5);
			this.label9.Margin = new System.Windows.Forms.Padding(10, 5, 3, 0);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(108, 18);
			this.label9.TabIndex = 0;
			this.label9.Text = "Reaction time:";
			this.cmbFlashing2.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmbFlashing2.FormattingEnabled = true;
			this.cmbFlashing2.Items.AddRange(new object[2] { "Flashing", "Lit" });
			this.cmbFlashing2.Location = new System.Drawing.Point(10, 33);
			this.cmbFlashing2.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.cmbFlashing2.Name = "cmbFlashing2";
			this.cmbFlashing2.Size = new System.Drawing.Size(107, 26);
			this.cmbFlashing2.TabIndex = 4;
			this.cmbFlashing2.Text = "Flashing";
			this.label10.AutoSize = true;
			this.label10.BackColor = System.Drawing.Color.Transparent;
			this.label10.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label10.Location = new System.Drawing.Point(128, 35);
			this.label10.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(26, 18);
			this.label10.TabIndex = 5;
			this.label10.Text = "for";
			this.numDelayAfter2.DecimalPlaces = 1;
			this.numDelayAfter2.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.numDelayAfter2.Increment = new decimal(new int[4]
			{
				5,
				0,
				0,
				65536
			});
			this.numDelayAfter2.Location = new System.Drawing.Point(166, 33);
			this.numDelayAfter2.Name = "numDelayAfter2";
			this.numDelayAfter2.Size = new System.Drawing.Size(60, 26);
			this.numDelayAfter2.TabIndex = 6;
			this.numDelayAfter2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numDelayAfter2.Value = new decimal(new int[4]
			{
				1,
				0,
				0,
				0
			});
			this.label11.AutoSize = true;
			this.label11.BackColor = System.Drawing.Color.Transparent;
			this.label11.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label11.Location = new System.Drawing.Point(235, 35);
			this.label11.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(67, 18);
			this.label11.TabIndex = 7;
			this.label11.Text = "seconds";
			this.cmbMeasurement2.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmbMeasurement2.FormattingEnabled = true;
			this.cmbMeasurement2.Location = new System.Drawing.Point(310, 3);
			this.cmbMeasurement2.Name = "cmbMeasurement2";
			this.cmbMeasurement2.Size = new System.Drawing.Size(104, 26);
			this.cmbMeasurement2.TabIndex = 3;
			this.label12.AutoSize = true;
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label12.Location = new System.Drawing.Point(235, 5);
			this.label12.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(67, 18);
			this.label12.TabIndex = 8;
			this.label12.Text = "seconds";
			this.numDelayBefore2.DecimalPlaces = 1;
			this.numDelayBefore2.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.numDelayBefore2.Increment = new decimal(new int[4]
			{
				5,
				0,
				0,
				65536
			});
			this.numDelayBefore2.Location = new System.Drawing.Point(166, 3);
			this.numDelayBefore2.Name = "numDelayBefore2";
			this.numDelayBefore2.Size = new System.Drawing.Size(60, 26);
			this.numDelayBefore2.TabIndex = 1;
			this.numDelayBefore2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numDelayBefore2.Value = new decimal(new int[4]
			{
				2,
				0,
				0,
				0
			});
			this.noFlickerTableLayout4.ColumnCount = 5;
			this.noFlickerTableLayout1.SetColumnSpan(this.noFlickerTableLayout4, 2);
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 34f));
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 53f));
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 94f));
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 42f));
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 296f));
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			this.noFlickerTableLayout4.Controls.Add(this.label13, 1, 0);
			this.noFlickerTableLayout4.Controls.Add(this.chkNight, 0, 0);
			this.noFlickerTableLayout4.Controls.Add(this.dtpEnd, 4, 0);
			this.noFlickerTableLayout4.Controls.Add(this.label15, 3, 0);
			this.noFlickerTableLayout4.Controls.Add(this.dtpStart, 2, 0);
			this.noFlickerTableLayout4.Location = new System.Drawing.Point(55, 212);
			this.noFlickerTableLayout4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.noFlickerTableLayout4.Name = "noFlickerTableLayout4";
			this.noFlickerTableLayout4.RowCount = 1;
			this.noFlickerTableLayout4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
			this.noFlickerTableLayout4.Size = new System.Drawing.Size(519, 36);
			this.noFlickerTableLayout4.TabIndex = 51;
			this.label13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label13.AutoSize = true;
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label13.ForeColor = System.Drawing.Color.Black;
			this.label13.Location = new System.Drawing.Point(37, 3);
			this.label13.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(39, 33);
			this.label13.TabIndex = 38;
			this.label13.Text = "from";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkNight.BackgroundImage = (System.Drawing.Image)resources.GetObject("chkNight.BackgroundImage");
			this.chkNight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.chkNight.Checked = true;
			this.chkNight.Location = new System.Drawing.Point(3, 10);
			this.chkNight.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
			this.chkNight.Name = "chkNight";
			this.chkNight.Size = new System.Drawing.Size(20, 20);
			this.chkNight.TabIndex = 34;
			this.chkNight.CheckedChanged += new ElreTec.View.SEcheckBox.CheckChange(chkNight_CheckedChanged);
			this.dtpEnd.CustomFormat = "HH:mm";
			this.dtpEnd.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEnd.Location = new System.Drawing.Point(226, 8);
			this.dtpEnd.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.ShowUpDown = true;
			this.dtpEnd.Size = new System.Drawing.Size(91, 26);
			this.dtpEnd.TabIndex = 36;
			this.label15.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label15.AutoSize = true;
			this.label15.BackColor = System.Drawing.Color.Transparent;
			this.label15.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label15.ForeColor = System.Drawing.Color.Black;
			this.label15.Location = new System.Drawing.Point(184, 3);
			this.label15.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(21, 33);
			this.label15.TabIndex = 37;
			this.label15.Text = "to";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.dtpStart.CustomFormat = "HH:mm";
			this.dtpStart.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStart.Location = new System.Drawing.Point(90, 8);
			this.dtpStart.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.ShowUpDown = true;
			this.dtpStart.Size = new System.Drawing.Size(88, 26);
			this.dtpStart.TabIndex = 35;
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.label4.Location = new System.Drawing.Point(3, 215);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(44, 33);
			this.label4.TabIndex = 37;
			this.label4.Text = "Night:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.configButton1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.configButton1.ButtonImage = (System.Drawing.Image)resources.GetObject("configButton1.ButtonImage");
			this.configButton1.Enabled = false;
			this.configButton1.ForeColor = System.Drawing.Color.PaleGreen;
			this.configButton1.Location = new System.Drawing.Point(817, 363);
			this.configButton1.Margin = new System.Windows.Forms.Padding(0, 28, 0, 0);
			this.configButton1.Name = "configButton1";
			this.configButton1.Size = new System.Drawing.Size(192, 40);
			this.configButton1.TabIndex = 50;
			this.configButton1.Title = "Configure";
			this.configButton1.Click += new System.EventHandler(configButton1_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.noFlickerTableLayout1);
			base.Name = "DefineNoiseLevels";
			base.Size = new System.Drawing.Size(1069, 510);
			this.noFlickerTableLayout1.ResumeLayout(false);
			this.noFlickerTableLayout1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.noFlickerTableLayout2.ResumeLayout(false);
			this.noFlickerTableLayout2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDelayAfter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDelayBefore)).EndInit();
			this.noFlickerTableLayout3.ResumeLayout(false);
			this.noFlickerTableLayout3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDelayAfter2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDelayBefore2)).EndInit();
			this.noFlickerTableLayout4.ResumeLayout(false);
			this.noFlickerTableLayout4.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
