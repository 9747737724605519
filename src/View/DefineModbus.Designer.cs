namespace ElreTec.View
{
    partial class DefineModbus
    {
        private System.ComponentModel.IContainer components = null;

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
            ElreTec.Model.Common.ConnectivityConfig connectivityConfig1 = new ElreTec.Model.Common.ConnectivityConfig();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineModbus));
            ElreTec.Model.Common.ConnectivityConfig connectivityConfig2 = new ElreTec.Model.Common.ConnectivityConfig();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this._connectConfig = new ElreTec.View.ConnectivityConfig();
            this.configButton1 = new ElreTec.View.ConfigButton();
            this._modbusConfig = new ElreTec.View.ModbusConfig();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
            this.panel3.Location = new System.Drawing.Point(29, 442);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1010, 3);
            this.panel3.TabIndex = 51;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ElreTec.Properties.Resources.Alarm_40x40;
            this.pictureBox1.Location = new System.Drawing.Point(30, 43);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(40, 40);
            this.pictureBox1.TabIndex = 48;
            this.pictureBox1.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
            this.panel4.Location = new System.Drawing.Point(30, 22);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1010, 3);
            this.panel4.TabIndex = 47;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(30, 456);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(435, 51);
            this.label8.TabIndex = 58;
            this.label8.Text = "Note: WIFI settings can only be transferred to your device when it is directly connected to your PC via a USB cable. ";
            // 
            // _connectConfig
            // 
            this._connectConfig.AutoScroll = true;
            this._connectConfig.AutoSize = true;
            this._connectConfig.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connectivityConfig1.APN = "";
            connectivityConfig1.Dhcp = true;
            connectivityConfig1.Gw = new byte[] { 192, 168, 0, 1 };
            connectivityConfig1.HostName = "";
            connectivityConfig1.Ip = new byte[] { 192, 168, 0, 2 };
            connectivityConfig1.Location = null;
            connectivityConfig1.MAC = null;
            connectivityConfig1.Modbus_Use = false;
            connectivityConfig1.Modbus_IsClient = false;
            connectivityConfig1.Modbus_HostIp = new byte[4];
            connectivityConfig1.Modbus_Port = 0;
            connectivityConfig1.Modbus_UnitId = 0;
            connectivityConfig1.Modbus_Offset_Fast = 0;
            connectivityConfig1.Modbus_Offset_Slow = 0;
            connectivityConfig1.Pass = "";
            connectivityConfig1.Password = new byte[0];
            connectivityConfig1.Port = 1883;
            connectivityConfig1.SiteId = "QUALELIO";
            connectivityConfig1.SSID = "";
            connectivityConfig1.Sub = new byte[] { 255, 255, 255, 0 };
            connectivityConfig1.UpdatePeriod = 1;
            connectivityConfig1.Url = "192.168.68.120";
            connectivityConfig1.User = "";
            connectivityConfig1.Wifi = false;
            this._connectConfig.Config = connectivityConfig1;
            this._connectConfig.Location = new System.Drawing.Point(30, 110);
            this._connectConfig.Name = "_connectConfig";
            this._connectConfig.Size = new System.Drawing.Size(1009, 323);
            this._connectConfig.TabIndex = 52;
            // 
            // configButton1
            // 
            this.configButton1.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton1.ButtonImage")));
            this.configButton1.Enabled = false;
            this.configButton1.ForeColor = System.Drawing.Color.PaleGreen;
            this.configButton1.Location = new System.Drawing.Point(847, 456);
            this.configButton1.Margin = new System.Windows.Forms.Padding(0);
            this.configButton1.Name = "configButton1";
            this.configButton1.Size = new System.Drawing.Size(192, 40);
            this.configButton1.TabIndex = 46;
            this.configButton1.Title = "Configure";
            this.configButton1.Click += new System.EventHandler(this.configButton1_Click);
            // 
            // _modbusConfig
            // 
            this._modbusConfig.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connectivityConfig2.APN = "";
            connectivityConfig2.Dhcp = true;
            connectivityConfig2.Gw = new byte[4];
            connectivityConfig2.HostName = "";
            connectivityConfig2.Ip = new byte[4];
            connectivityConfig2.Location = "";
            connectivityConfig2.MAC = new byte[6];
            connectivityConfig2.Modbus_Use = false;
            connectivityConfig2.Modbus_IsClient = false;
            connectivityConfig2.Modbus_HostIp = new byte[4];
            connectivityConfig2.Modbus_Port = 0;
            connectivityConfig2.Modbus_UnitId = 0;
            connectivityConfig2.Modbus_Offset_Fast = 0;
            connectivityConfig2.Modbus_Offset_Slow = 0;
            connectivityConfig2.Pass = "";
            connectivityConfig2.Password = new byte[0];
            connectivityConfig2.Port = 1883;
            connectivityConfig2.SiteId = "732063";
            connectivityConfig2.SSID = "";
            connectivityConfig2.Sub = new byte[4];
            connectivityConfig2.UpdatePeriod = 5;
            connectivityConfig2.Url = "192.168.68.122";
            connectivityConfig2.User = "";
            connectivityConfig2.Wifi = false;
            this._modbusConfig.Config = connectivityConfig2;
            this._modbusConfig.Location = new System.Drawing.Point(30, 109);
            this._modbusConfig.Name = "_modbusConfig";
            this._modbusConfig.Size = new System.Drawing.Size(1009, 327);
            this._modbusConfig.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(76, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 25);
            this.label2.TabIndex = 59;
            this.label2.Text = "ModbusTCP";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
            this.panel1.Location = new System.Drawing.Point(33, 89);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1010, 1);
            this.panel1.TabIndex = 60;
            // 
            // DefineModbus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this._modbusConfig);
            this.Controls.Add(this.configButton1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel4);
            this.Name = "DefineModbus";
            this.Size = new System.Drawing.Size(1069, 512);
            this.Tag = "";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ConfigButton configButton1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel4;
        private ConnectivityConfig _connectConfig;
        private ModbusConfig _modbusConfig;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
    }
}
