using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller.UsbSockets;
using ElreTec.DebugTools;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// Firmware update of the USB meter: the window checks the update server for the latest
    /// firmware, which Download fetches, or the user chooses a firmware file; it shows the version
    /// the file holds and, for a valid file, writes it to the meter's drive as 1:/firmware.bin,
    /// starts the update and follows its progress until 100 %, an error or Cancel.
    /// </summary>
    public class FirmwareUpdate : Form
    {
        /// <summary>Where the firmware file is written on the meter's drive.</summary>
        public const string MeterPath = "1:/firmware.bin";

        /// <summary>
        /// The update server's firmware folder: latest.txt holds the latest version, and
        /// {version}/firmware.bin is its file.
        /// </summary>
        public const string ServerFolder = "firmware";

        private FileSocket _fileSocket;
        private MeterSocket _meterSocket;
        private Common.FirmwareFile _firmware;
        private Thread _update;
        private volatile bool _cancel;
        private string _latest;

        private readonly TextBox _file = new TextBox { ReadOnly = true, Bounds = new Rectangle(20, 45, 390, 28) };
        private readonly Label _version = new Label { Bounds = new Rectangle(20, 85, 490, 24) };
        private readonly ProgressBar _progress = new ProgressBar { Bounds = new Rectangle(20, 120, 490, 24) };
        private readonly Label _status = new Label { Bounds = new Rectangle(20, 152, 490, 24) };
        private readonly Button _start = new Button { Text = "Update", Enabled = false, Bounds = new Rectangle(330, 190, 85, 32) };
        private readonly Button _close = new Button { Text = "Close", Bounds = new Rectangle(425, 190, 85, 32) };
        private readonly Label _server = new Label { Text = "Checking for updates...", Bounds = new Rectangle(20, 196, 210, 24) };
        private readonly Button _download = new Button { Text = "Download", Enabled = false, Bounds = new Rectangle(235, 190, 85, 32) };

        public FirmwareUpdate()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            Font = new Font("Arial", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Text = "Firmware update";
            ClientSize = new Size(530, 240);

            Button browse = new Button { Text = "Browse...", Bounds = new Rectangle(420, 44, 90, 30) };
            browse.Click += (s, e) => ChooseFile();
            _start.Click += (s, e) => StartUpdate();
            _close.Click += (s, e) => Close();
            _download.Click += (s, e) => DownloadLatest();
            Controls.Add(new Label { Text = "Firmware file:", Bounds = new Rectangle(20, 18, 300, 24) });
            Controls.AddRange(new Control[] { _file, browse, _version, _progress, _status, _start, _close, _server, _download });
            FormClosing += FirmwareUpdate_FormClosing;
            Shown += (s, e) => new Thread(CheckServer) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Asks the update server for the latest firmware version and shows it beside the meter's.
        /// </summary>
        private void CheckServer()
        {
            string latest = new Controller.RemoteServer().LatestVersion(ServerFolder).Result.Trim();
            bool found = Version.TryParse(latest, out Version _);
            BeginInvoke(new Action(() =>
            {
                _latest = found ? latest : null;
                _server.Text = found ? "Latest: " + latest + (LevelMeter.IsConnected ? ", meter: " + LevelMeter.FwVersion : "") : "No answer from the update server.";
                _download.Enabled = found;
            }));
        }

        /// <summary>
        /// Fetches the latest firmware from the update server into the temporary folder and
        /// takes it as the chosen file.
        /// </summary>
        private void DownloadLatest()
        {
            byte[] data = new Controller.RemoteServer().Download(ServerFolder + "/" + _latest + "/", "firmware.bin");
            if (data.Length == 0)
            {
                _status.Text = "The download failed.";
                return;
            }
            string path = Path.Combine(Path.GetTempPath(), "firmware-" + _latest + ".bin");
            File.WriteAllBytes(path, data);
            LoadFile(path);
        }

        public void fileSocket(FileSocket socket)
        {
            _fileSocket = socket;
        }

        public void meterSocket(MeterSocket socket)
        {
            _meterSocket = socket;
        }

        private void ChooseFile()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Firmware files (*.bin)|*.bin|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    LoadFile(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Reads the version the file holds: three version bytes followed by the product id, which
        /// starts with "SE ". The first place where they make a valid version is taken.
        /// </summary>
        private void LoadFile(string path)
        {
            _file.Text = path;
            _firmware = new Common.FirmwareFile { Filename = path };
            byte[] raw = File.ReadAllBytes(path);
            byte[] mark = Encoding.ASCII.GetBytes("SE ");
            for (int i = 3; i + Common.FwVersion.VersionAndProductLength - 3 <= raw.Length && !_firmware.IsValid; i++)
            {
                if (raw[i] == mark[0] && raw[i + 1] == mark[1] && raw[i + 2] == mark[2])
                {
                    _firmware.FwInfoLocation = i - 3;
                    _firmware.VersionFromFile(path);
                }
            }
            if (_firmware.IsValid)
            {
                _version.Text = "Version " + _firmware.FwFileVersion + " (" + Encoding.ASCII.GetString(_firmware.FwFileVersion.ProductId).TrimEnd('\0') + ")";
            }
            else
            {
                _version.Text = "This is not a firmware file for the meter.";
            }
            _start.Enabled = _firmware.IsValid;
        }

        private void StartUpdate()
        {
            if (!LevelMeter.IsConnected || _fileSocket == null || _meterSocket == null)
            {
                ShowStatus("Connect the meter with the USB cable first.", 0);
                return;
            }
            byte[] data = File.ReadAllBytes(_firmware.Filename);
            _start.Enabled = false;
            _cancel = false;
            _close.Text = "Cancel";
            _update = new Thread(() => RunUpdate(data)) { IsBackground = true };
            _update.Start();
        }

        /// <summary>
        /// Writes the file (the first half of the bar), then starts the update and asks for its
        /// progress every second (the second half) until the meter reports 100 %.
        /// </summary>
        private void RunUpdate(byte[] data)
        {
            string result;
            try
            {
                ShowStatus("Writing the firmware to the meter...", 0);
                SettingsPage.WriteFile(_fileSocket, MeterPath, data, percent => ShowStatus(null, percent / 2));
                ShowStatus("Updating the meter...", 50);
                _meterSocket.RequestOTAStart();
                float progress = 0;
                while (progress < 100 && !_cancel)
                {
                    Thread.Sleep(1000);
                    _meterSocket.RequestOTAProgress();
                    progress = _meterSocket.Progress;
                    ShowStatus(null, 50 + progress / 2);
                }
                if (_cancel)
                {
                    _meterSocket.RequestOTACancel();
                    result = "The update was cancelled.";
                }
                else
                {
                    result = "The meter is updated. It restarts with the new firmware.";
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
                result = "The update failed: " + ex.Message;
            }
            ShowStatus(result, -1);
        }

        /// <summary>
        /// On the window's thread: text (null keeps it) and percent; a negative percent ends the
        /// update.
        /// </summary>
        private void ShowStatus(string text, float percent)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, float>(ShowStatus), text, percent);
                return;
            }
            if (text != null)
            {
                _status.Text = text;
            }
            if (percent >= 0)
            {
                _progress.Value = (int)Math.Max(0, Math.Min(100, percent));
            }
            else
            {
                _update = null;
                _close.Text = "Close";
                _start.Enabled = _firmware != null && _firmware.IsValid;
            }
        }

        /// <summary>
        /// While the update runs, Cancel (the close button) asks the meter to cancel it and the
        /// window stays open until the meter has answered.
        /// </summary>
        private void FirmwareUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_update != null)
            {
                _cancel = true;
                _status.Text = "Cancelling...";
                e.Cancel = true;
            }
        }
    }
}
