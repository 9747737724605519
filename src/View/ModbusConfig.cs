/*
 * Edits the Modbus part of a connectivity configuration, moving values between a
 * ConnectivityConfig object and the control's numeric fields and check boxes. Reading Config
 * copies the control values into the stored object. Assigning it stores the object and pushes its
 * values into the controls through UpdateConfig, which moves to the UI thread when needed.
 * ShowHide sets which fields are visible from the two check boxes, and the register-start handlers
 * keep the read-only end fields in step.
 */
using ElreTec.DebugTools;
using static ElreTec.Model.Common;
using System;
using System.Windows.Forms;


namespace ElreTec.View
{
    public partial class ModbusConfig : UserControl
    {
        /// <summary>
        /// Signature matching UpdateConfig, so Invoke can re-enter it on the UI thread.
        /// </summary>
        private delegate void dUpdateConfig(Model.Common.ConnectivityConfig config);

        public Model.Common.ConnectivityConfig Config
        {
            // Writes the control values into the stored _config and returns that same instance, so
            // a caller holding an earlier result sees these changes too.
            get
            {
                _config.Modbus_HostIp = GetIp();
                _config.Modbus_Use = chkModbus.Checked;
                _config.Modbus_IsClient = chkClient.Checked;
                _config.Modbus_UnitId = (int)numUnitId.Value;
                _config.Modbus_Port = (int)numIpPort.Value;
                _config.Modbus_Offset_Fast = (int)numFastReg.Value;
                _config.Modbus_Offset_Slow = (int)numSlowReg.Value;
                return _config;
            }
            set
            {
                // UpdateConfig reads its values from _config, so it must be assigned before the
                // call.
                _config = value;
                UpdateConfig(_config);
            }
        }
        public void UpdateConfig(Model.Common.ConnectivityConfig config)
        {
            // When called from a worker thread, the call is re-posted synchronously to the
            // control's thread and this pass returns.
            if (InvokeRequired)
            {
                Invoke(new dUpdateConfig(UpdateConfig), config);
                return;
            }
            try
            {
                DeviceInformation di = new DeviceInformation();

                // The IP is set first. If it throws, for example for an array shorter than four
                // bytes, the later fields and ShowHide are skipped and only the message is logged.
                // NumericUpDown also throws for a value outside its range, such as a unit ID above
                // 254.
                SetIp(_config.Modbus_HostIp);
                chkModbus.Checked = _config.Modbus_Use;
                chkClient.Checked = _config.Modbus_IsClient;
                numUnitId.Value = _config.Modbus_UnitId;
                numIpPort.Value = _config.Modbus_Port;
                numFastReg.Value = _config.Modbus_Offset_Fast;
                numSlowReg.Value = _config.Modbus_Offset_Slow;

                ShowHide();

            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
            }
        }

        private byte[] GetIp()
        {
            // Each octet field has a maximum of 255, so the casts to byte keep the value.
            return new byte[] { (byte)numMBIp1.Value, (byte)numMBIp2.Value, (byte)numMBIp3.Value, (byte)numMBIp4.Value };
        }
        private void SetIp(byte[] ip)
        {
            numMBIp1.Value = ip[0];
            numMBIp2.Value = ip[1];
            numMBIp3.Value = ip[2];
            numMBIp4.Value = ip[3];
        }
        private Model.Common.ConnectivityConfig _config = new Model.Common.ConnectivityConfig();
    
    public ModbusConfig()
        {
            InitializeComponent();
            // InitializeComponent must run first because both calls touch the controls.
            ClearFields();
            ShowHide();
        }

        public void ClearFields()
        {
            Model.Common.ConnectivityConfig config = new Model.Common.ConnectivityConfig();
            DeviceInformation di = new DeviceInformation();

            config.Modbus_Use = false;
            config.Modbus_IsClient = false;
            config.Modbus_HostIp = new byte[4];
            config.Modbus_Port = 0;
            config.Modbus_UnitId = 0;
            config.Modbus_Offset_Fast = 0;
            config.Modbus_Offset_Slow = 0;
            Config = config;
            chkModbus.Checked = false;
        }

        private void chkModbus_CheckedChanged(object sender, EventArgs e)
        {
            ShowHide();
        }
        
        private void chkClient_CheckedChanged(object sender, EventArgs e)
        {
            ShowHide();
        }
        private void numFastReg_CheckedChanged(object sender, EventArgs e)
        {
            // The fast range spans eight registers, so a start of 1000 shows 1000 to 1007. The
            // start maximum of 65528 keeps the end within its 65535 limit.
            numFastEnd.Value = numFastReg.Value + 7;
        }

        private void numSlowReg_CheckedChanged(object sender, EventArgs e)
        {
            // The slow end is the start plus 16, so a start of 2000 shows 2016.
            numSlowEnd.Value = numSlowReg.Value + 16;
        }

        private void ShowHide()
        {


            // Modbus off hides every setting except the client check box's effect below.
            if (chkModbus.Checked == true)
            {
                chkClient.Visible = true;
                labelClient.Visible = true;
                lblUnitId.Visible = true;
                numUnitId.Visible = true;
                lblFastOffset.Visible = true;
                lblSlowOffset.Visible = true;
                numFastReg.Visible = true;
                numSlowReg.Visible = true;
                lblToFast.Visible = true;
                lblToSlow.Visible = true;
                numFastEnd.Visible = true;
                numSlowEnd.Visible = true;
                lblPort.Visible = true;
                numIpPort.Visible = true;
            }
            else
            {
                chkClient.Visible = false;
                labelClient.Visible = false;
                lblUnitId.Visible = false;
                numUnitId.Visible = false;
                lblFastOffset.Visible = false;
                lblSlowOffset.Visible = false;
                numFastReg.Visible = false;
                numSlowReg.Visible = false;
                lblToFast.Visible = false;
                lblToSlow.Visible = false;
                numFastEnd.Visible = false;
                numSlowEnd.Visible = false;
                lblPort.Visible = false;
                numIpPort.Visible = false;
            }
            // This depends only on chkClient, so the server IP row can stay visible while Modbus
            // is off.
            if (chkClient.Checked == true) 
            { 
                label1.Visible = true;
                tblIp.Visible = true;  
            }
            else
            {
                label1.Visible = false;
                tblIp.Visible = false;
            }
        }
    }

}
