/*
 * Walks an operator through a production test of one device with five steps: select a results
 * folder, start the test, confirm the LEDs, get the report, then reboot. SetButtonState keeps
 * _buttonState and enables the buttons for the current step. Each click calls a TestSocket request
 * and moves to the next step. Status text from TestSocket builds up in textBox1, and that text is
 * what ReadComplete saves as "<device id>_<UTC time>.txt" in the chosen folder. File reads run
 * through FileSocket.ReaderAsync on worker threads, and their completion handlers switch to the UI
 * thread with Invoke. Call Socket and FileSocket before the buttons are used.
 */
using ElreTec.Controller.UsbSockets;
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ElreTec.View
{
    public class Tester : UserControl
    {
        /// <summary>
        /// Set by Socket(). The Start, LEDs OK and Reboot clicks all use it.
        /// </summary>
        private TestSocket _socket;
        private FileSocket _filesocket;
        private string _folderPath;
        enum ButtonState
        {
            SelectFolder,
            StartTest,
            ConfirmLeds,
            GetResults,
            Reboot
        }

        private ButtonState _buttonState;
        /// <summary>
        /// Set through the TestSocket device-id callback. It stays 0 in the file name if no id has
        /// arrived.
        /// </summary>
        private UInt32 _devId;

        private KnownDevice _selectedDevice;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblHeader;
        private ConfigButton btnStartTest;
        private ConfigButton btnLedsOk;
        private System.Windows.Forms.TextBox textBox1;
        private ConfigButton btnGetResults;
        private ConfigButton btnFinish;
        private ConfigButton btnSelectFolder;

        public KnownDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set { _selectedDevice = value; }
        }

        private ElreTec.Controller.WirelessProtocol.WirelessSocket _wirelessSocket;
        public ElreTec.Controller.WirelessProtocol.WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set {_wirelessSocket = value;}
        }
        private delegate void OnReadComplete(bool isSuccess, byte[] data);
        private bool _wirelessAvailable;
        private bool _usbAvailable;
        /// <summary>
        /// Returns true after running a on c's UI thread (Invoke waits for it to finish) and false
        /// when already on that thread. Callers re-enter themselves and then return.
        /// </summary>
        public bool ControlInvokeRequired(Control c, Action a)
        {
            if (c.InvokeRequired) c.Invoke(new MethodInvoker(delegate { a(); })); else return false;
            return true;
        }
        public Tester()
        {

            InitializeComponent();
            // Both are static events whose handlers may fire on other threads, hence the Invoke
            // checks in the handlers.
            ElreTec.Model.LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            Common.OnUserSelectedDevice += new Common.KnownDeviceEvent(Common_OnUserSelectedDevice);
            textBox1.Clear();
            // No step can run until a results folder is chosen.
            SetButtonState(ButtonState.SelectFolder);
        }

        private void StatusCallback( String str)
        {
            // Status strings are appended exactly as given. Nothing here adds line breaks.
            if (ControlInvokeRequired(textBox1, () => StatusCallback(str))) return;
            textBox1.AppendText(str);
            textBox1.ScrollToCaret();
        }
        private void DeviceIdCallback(UInt32 devId)
        {
            _devId = devId;
        }

        private void Common_OnUserSelectedDevice(KnownDevice newDev)
        {
            // this must run on the right thread
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnUserSelectedDevice), new object[] { newDev });
                return;
            }
            // A null selection is ignored, so the previous device stays selected.
            if (newDev != null)
            {
                _selectedDevice = newDev;
            }
        }
        public void Socket(TestSocket socket)
        {
            _socket = socket;
            // Without this registration, status text never reaches textBox1 and _devId stays 0.
            _socket.SetStatusCallback(StatusCallback);
            _socket.SetDeviceIdCallback(DeviceIdCallback);
        }
        public void FileSocket (FileSocket socket)
        {
            _filesocket = socket;
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            // otherwise we can't update the GUI when we are deselected
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }
            _usbAvailable = isConnected;
            // Enables Start when either link is up, on the Start step only.
            btnStartTest.Enabled = (_usbAvailable | _wirelessAvailable) && _buttonState == ButtonState.StartTest;
            
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // The log is cleared at each start, so a saved report holds only the current run's
            // status.
            textBox1.Clear();
            Thread th;
            // The already-passed check runs only when the USB link is up. It reads on a worker
            // thread and reports through Progress and TestPassedReadComplete.
            if (ElreTec.Model.LevelMeter.IsConnected)
            {
                th = new Thread(delegate ()
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading test results from device..");
                        ProgressIndicator.HandleProgress(0);
                        _filesocket.ReaderAsync("1:/test_passed", Progress, TestPassedReadComplete);
                    }
                    catch
                    {
                        // Catches only exceptions thrown while starting the read. Later failures
                        // arrive as isSuccess in the callback.
                        ProgressIndicator.HandleError("Error reading test results");
                    }
                });
                th.Start();
                
            }
            // These requests go out whether or not the check has finished, with the UI thread
            // paused 50 ms between them. If the file is found, TestPassedReadComplete later resets
            // the buttons to StartTest.
            _socket.RequestDeviceId();
            Thread.Sleep(50);
            _socket.RequestStart();
            SetButtonState(ButtonState.ConfirmLeds);
        }

        private void buttonLedsOk_Click(object sender, EventArgs e)
        {
            _socket.RequestLedsOk();
            SetButtonState(ButtonState.GetResults);
        }
        private void buttonGetResults_Click(object sender, EventArgs e)
        {
            // Without a USB link the click does nothing and the step stays at GetResults.
            if (ElreTec.Model.LevelMeter.IsConnected)
            {
                Thread th;
                th = new Thread(delegate ()
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading test results from device..");
                        ProgressIndicator.HandleProgress(0);
                        // ReadComplete ignores the bytes read and saves textBox1's contents
                        // instead.
                        _filesocket.ReaderAsync("1:/result.txt", Progress, ReadComplete);
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error reading test results");
                    }
                });
                th.Start();


            }
        }
        private void buttonReboot_Click(object sender, EventArgs e)
        {
            // The folder is kept, so the next device can start right away.
            _socket.RequestReboot();
            SetButtonState(ButtonState.StartTest);
        }

        private void buttonSetResultsPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDig = new FolderBrowserDialog();

            // Cancel leaves both the path and the step unchanged. This button is enabled in every
            // step, so the folder can be changed mid-run.
            if (folderDig.ShowDialog() == DialogResult.OK)
            {
                _folderPath = folderDig.SelectedPath;
                DebugLog.Log(_folderPath);
                SetButtonState(ButtonState.StartTest);
            }
        }

        private void ReadComplete(bool isSuccess, byte[] data)
        {
            // otherwise we can't update the GUI when we are deselected
            if (this.InvokeRequired)
            {
                this.Invoke(new OnReadComplete(ReadComplete), new object[] { isSuccess, data });
                return;
            }
            try
            {
                if (isSuccess)
                {
                    ProgressIndicator.HandleProgress(100);
                    // The state advances before the file write; a failed write goes back to the
                    // Get Results step.
                    SetButtonState(ButtonState.Reboot);
                    DateTime rawTime = DateTime.UtcNow;
                    string timestamp = rawTime.ToString("yyyy-MM-dd_HH-mm-ss");
                    // Example: device id 4660 gives "<folder>\4660_<UTC yyyy-MM-dd_HH-mm-ss>.txt".
                    // Two reports for one device in the same second share a name, and the later
                    // one replaces the earlier.
                    string writePath = _folderPath + "\\" + _devId.ToString() + "_" + timestamp + ".txt";
                    DebugLog.Log(writePath);
                    try
                    {
                        if (File.Exists(writePath))
                        {
                            File.Delete(writePath);
                        }
                        using (FileStream fs = File.Create(writePath))
                        {
                            // ASCII encodes one byte per character, so TextLength matches the byte
                            // count. Non-ASCII characters are written as '?'.
                            fs.Write(Encoding.ASCII.GetBytes(textBox1.Text), 0, textBox1.TextLength);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Get Test Report can be pressed again once the folder can be written.
                        Console.WriteLine(ex.ToString());
                        SetButtonState(ButtonState.GetResults);
                        ProgressIndicator.HandleError("Error saving test report");
                    }
                }
                else
                {
                    // A failed read leaves the step at GetResults, so the report can be requested
                    // again.
                    ProgressIndicator.HandleError("No connectivity settings on the device");
                }
            }
            catch (Exception e)
            {
                // Catches anything not already handled by the inner file-write catch.
                DebugLog.Log(e.Message);
                ProgressIndicator.HandleError("Error decoding connectivity settings");
            }
        }

        private void TestPassedReadComplete(bool isSuccess, byte[] data)
        {
            // otherwise we can't update the GUI when we are deselected
            if (this.InvokeRequired)
            {
                this.Invoke(new OnReadComplete(TestPassedReadComplete), new object[] { isSuccess, data });
                return;
            }
            try
            {
                if (isSuccess)
                {
                    ProgressIndicator.HandleProgress(100);
                    // Finding the file returns the buttons to Start, undoing the ConfirmLeds step
                    // set by buttonStart_Click, and the message is shown through HandleError.
                    SetButtonState(ButtonState.StartTest);
                    ProgressIndicator.HandleError("Device Already Passed the production Test");
                }
                else
                {
                    // No test_passed file: the device has not passed yet, and the test goes on.
                    ProgressIndicator.HandleProgress(100);
                }
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
                ProgressIndicator.HandleError("Error decoding connectivity settings");
            }
        }
        private void Progress(float percent)
        {
            // Truncates toward zero, so 99.9 is shown as 99.
            ProgressIndicator.HandleProgress((int)percent);
        }
        private void SetButtonState(ButtonState state)
        {
            // btnSelectFolder stays enabled in every step. Each step enables at most one of the
            // other four buttons, and SelectFolder enables none of them. StartTest enables Start
            // without checking either link, unlike LevelMeter_OnConnectionChange.
            _buttonState = state;
            switch (_buttonState)
            {
                case ButtonState.SelectFolder:
                    btnStartTest.Enabled = false;
                    btnLedsOk.Enabled = false;
                    btnGetResults.Enabled = false;
                    btnFinish.Enabled = false;
                    btnSelectFolder.Enabled = true;
                    break;
                case ButtonState.StartTest:
                    btnStartTest.Enabled = true;
                    btnLedsOk.Enabled = false;
                    btnGetResults.Enabled = false;
                    btnFinish.Enabled = false;
                    btnSelectFolder.Enabled = true;
                    break;
                case ButtonState.ConfirmLeds:
                    btnStartTest.Enabled = false;
                    btnLedsOk.Enabled = true;
                    btnGetResults.Enabled = false;
                    btnFinish.Enabled = false;
                    btnSelectFolder.Enabled = true;
                    break;
                case ButtonState.GetResults:
                    btnStartTest.Enabled = false;
                    btnLedsOk.Enabled = false;
                    btnGetResults.Enabled = true;
                    btnFinish.Enabled = false;
                    btnSelectFolder.Enabled = true;
                    break;
                case ButtonState.Reboot:
                    btnStartTest.Enabled = false;
                    btnLedsOk.Enabled = false;
                    btnGetResults.Enabled = false;
                    btnFinish.Enabled = true;
                    btnSelectFolder.Enabled = true;
                    break;
            }
                    
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalogOutput));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btnFinish = new ConfigButton();
            this.btnGetResults = new ConfigButton();
            this.btnLedsOk = new ConfigButton();
            this.btnStartTest = new ConfigButton();
            this.btnSelectFolder = new ConfigButton();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.lblHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnFinish, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnGetResults, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnLedsOk, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnStartTest, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSelectFolder, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(20, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1022, 91);
            this.tableLayoutPanel1.TabIndex = 13;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblHeader.Location = new System.Drawing.Point(0, 11);
            this.lblHeader.Margin = new System.Windows.Forms.Padding(0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(196, 25);
            this.lblHeader.TabIndex = 17;
            this.lblHeader.Text = "Production Test";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnFinish.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton4.ButtonImage")));
            this.btnFinish.Enabled = false;
            this.btnFinish.ForeColor = System.Drawing.Color.PaleGreen;
            this.btnFinish.Location = new System.Drawing.Point(816, 43);
            this.btnFinish.Margin = new System.Windows.Forms.Padding(0);
            this.btnFinish.Name = "configButton4";
            this.btnFinish.Size = new System.Drawing.Size(192, 40);
            this.btnFinish.TabIndex = 5;
            this.btnFinish.Title = "Reboot";
            this.btnFinish.Click += new System.EventHandler(this.buttonReboot_Click);
            // 
            // btnGetResults
            // 
            this.btnGetResults.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnGetResults.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton3.ButtonImage")));
            this.btnGetResults.Enabled = false;
            this.btnGetResults.ForeColor = System.Drawing.Color.PaleGreen;
            this.btnGetResults.Location = new System.Drawing.Point(612, 43);
            this.btnGetResults.Margin = new System.Windows.Forms.Padding(0);
            this.btnGetResults.Name = "configButton3";
            this.btnGetResults.Size = new System.Drawing.Size(192, 40);
            this.btnGetResults.TabIndex = 4;
            this.btnGetResults.Title = "Get Test Report";
            this.btnGetResults.Click += new System.EventHandler(this.buttonGetResults_Click);
            // 
            // btnLedsOk
            // 
            this.btnLedsOk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnLedsOk.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton2.ButtonImage")));
            this.btnLedsOk.Enabled = false;
            this.btnLedsOk.ForeColor = System.Drawing.Color.PaleGreen;
            this.btnLedsOk.Location = new System.Drawing.Point(408, 43);
            this.btnLedsOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnLedsOk.Name = "configButton2";
            this.btnLedsOk.Size = new System.Drawing.Size(192, 40);
            this.btnLedsOk.TabIndex = 3;
            this.btnLedsOk.Title = "Leds OK";
            this.btnLedsOk.Click += new System.EventHandler(this.buttonLedsOk_Click);
            // 
            // btnStartTest
            // 
            this.btnStartTest.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnStartTest.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton1.ButtonImage")));
            this.btnStartTest.Enabled = false;
            this.btnStartTest.ForeColor = System.Drawing.Color.PaleGreen;
            this.btnStartTest.Location = new System.Drawing.Point(204, 43);
            this.btnStartTest.Margin = new System.Windows.Forms.Padding(0);
            this.btnStartTest.Name = "configButton1";
            this.btnStartTest.Size = new System.Drawing.Size(192, 40);
            this.btnStartTest.TabIndex = 2;
            this.btnStartTest.Title = "Start Test";
            this.btnStartTest.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnSelectFolder.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton5.ButtonImage")));
            this.btnSelectFolder.Enabled = false;
            this.btnSelectFolder.ForeColor = System.Drawing.Color.PaleGreen;
            this.btnSelectFolder.Location = new System.Drawing.Point(0, 43);
            this.btnSelectFolder.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelectFolder.Name = "configButton5";
            this.btnSelectFolder.Size = new System.Drawing.Size(192, 40);
            this.btnSelectFolder.TabIndex = 1;
            this.btnSelectFolder.Title = "Select Results Folder";
            this.btnSelectFolder.Click += new System.EventHandler(this.buttonSetResultsPath_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(20, 94);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(1022, 374);
            this.textBox1.TabIndex = 14;
            this.textBox1.TabStop = false;
            // 
            // Tester
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "AnalogOutput";
            this.Size = new System.Drawing.Size(1097, 485);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
