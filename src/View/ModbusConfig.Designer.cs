namespace ElreTec.View
{
    partial class ModbusConfig
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusConfig));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tblLocalBrokerIp = new ElreTec.View.NoFlickerTableLayout();
            this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
            this.labelModBus = new System.Windows.Forms.Label();
            this.labelClient = new System.Windows.Forms.Label();
            this.numUnitId = new System.Windows.Forms.NumericUpDown();
            this.lblUnitId = new System.Windows.Forms.Label();
            this.chkModbus = new SEcheckBox();
            this.chkClient = new SEcheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tblIp = new ElreTec.View.NoFlickerTableLayout();
            this.numMBIp2 = new System.Windows.Forms.NumericUpDown();
            this.numIpPort = new System.Windows.Forms.NumericUpDown();
            this.numMBIp3 = new System.Windows.Forms.NumericUpDown();
            this.numMBIp4 = new System.Windows.Forms.NumericUpDown();
            this.numMBIp1 = new System.Windows.Forms.NumericUpDown();
            this.tblSubnet = new ElreTec.View.NoFlickerTableLayout();
            this.lblFastOffset = new System.Windows.Forms.Label();
            this.lblSlowOffset = new System.Windows.Forms.Label();
            this.tblGateway = new ElreTec.View.NoFlickerTableLayout();
            this.noFlickerTableLayout3 = new ElreTec.View.NoFlickerTableLayout();
            this.numFastEnd = new System.Windows.Forms.NumericUpDown();
            this.lblToFast = new System.Windows.Forms.Label();
            this.numFastReg = new System.Windows.Forms.NumericUpDown();
            this.noFlickerTableLayout4 = new ElreTec.View.NoFlickerTableLayout();
            this.numSlowEnd = new System.Windows.Forms.NumericUpDown();
            this.lblToSlow = new System.Windows.Forms.Label();
            this.numSlowReg = new System.Windows.Forms.NumericUpDown();
            this.lblPort = new System.Windows.Forms.Label();
            this.noFlickerTableLayout1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUnitId)).BeginInit();
            this.tblIp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp1)).BeginInit();
            this.noFlickerTableLayout3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFastEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFastReg)).BeginInit();
            this.noFlickerTableLayout4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSlowEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlowReg)).BeginInit();
            this.SuspendLayout();
            // 
            // tblLocalBrokerIp
            // 
            this.tblLocalBrokerIp.AutoSize = true;
            this.tblLocalBrokerIp.ColumnCount = 4;
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.Location = new System.Drawing.Point(788, 133);
            this.tblLocalBrokerIp.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLocalBrokerIp.Name = "tblLocalBrokerIp";
            this.tblLocalBrokerIp.RowCount = 1;
            this.tblLocalBrokerIp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLocalBrokerIp.Size = new System.Drawing.Size(0, 0);
            this.tblLocalBrokerIp.TabIndex = 9;
            this.toolTip1.SetToolTip(this.tblLocalBrokerIp, "Local broker means sending the devices to a broker on this network. Typically thi" +
        "s PC");
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.noFlickerTableLayout1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.noFlickerTableLayout1.ColumnCount = 4;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.noFlickerTableLayout1.Controls.Add(this.labelModBus, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.labelClient, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.tblLocalBrokerIp, 3, 5);
            this.noFlickerTableLayout1.Controls.Add(this.chkModbus, 1, 1);
            this.noFlickerTableLayout1.Controls.Add(this.chkClient, 1, 2);
            this.noFlickerTableLayout1.Controls.Add(this.label1, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.tblIp, 1, 3);
            this.noFlickerTableLayout1.Controls.Add(this.tblSubnet, 3, 4);
            this.noFlickerTableLayout1.Controls.Add(this.lblFastOffset, 2, 1);
            this.noFlickerTableLayout1.Controls.Add(this.lblSlowOffset, 2, 2);
            this.noFlickerTableLayout1.Controls.Add(this.tblGateway, 3, 3);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout3, 3, 1);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout4, 3, 2);
            this.noFlickerTableLayout1.Controls.Add(this.lblUnitId, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.numUnitId, 1, 5);
            this.noFlickerTableLayout1.Controls.Add(this.numIpPort, 1, 4);
            this.noFlickerTableLayout1.Controls.Add(this.lblPort, 0, 4);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(0, 0);
            this.noFlickerTableLayout1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 8;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(1128, 265);
            this.noFlickerTableLayout1.TabIndex = 0;
            // 
            // labelModBus
            // 
            this.labelModBus.AutoSize = true;
            this.labelModBus.BackColor = System.Drawing.Color.Transparent;
            this.labelModBus.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelModBus.Location = new System.Drawing.Point(3, 4);
            this.labelModBus.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.labelModBus.Name = "labelModBus";
            this.labelModBus.Size = new System.Drawing.Size(96, 18);
            this.labelModBus.TabIndex = 28;
            this.labelModBus.Text = "Use Modbus";
            // 
            // labelClient
            // 
            this.labelClient.AutoSize = true;
            this.labelClient.BackColor = System.Drawing.Color.Transparent;
            this.labelClient.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClient.Location = new System.Drawing.Point(3, 36);
            this.labelClient.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.labelClient.Name = "labelClient";
            this.labelClient.Size = new System.Drawing.Size(121, 18);
            this.labelClient.TabIndex = 28;
            this.labelClient.Text = "Device is Client:";
            // 
            // numUnitId
            // 
            this.numUnitId.Location = new System.Drawing.Point(228, 131);
            this.numUnitId.Maximum = new decimal(new int[] {254, 0, 0, 0});
            this.numUnitId.Name = "numUnitId";
            this.numUnitId.Size = new System.Drawing.Size(45, 20);
            this.numUnitId.TabIndex = 0;
            // 
            // lblUnitId
            // 
            this.lblUnitId.AutoSize = true;
            this.lblUnitId.BackColor = System.Drawing.Color.Transparent;
            this.lblUnitId.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitId.Location = new System.Drawing.Point(3, 132);
            this.lblUnitId.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblUnitId.Name = "lblUnitId";
            this.lblUnitId.Size = new System.Drawing.Size(54, 18);
            this.lblUnitId.TabIndex = 26;
            this.lblUnitId.Text = "Unit ID";
            // 
            // chkModbus
            // 
            this.chkModbus.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkModbus.BackgroundImage")));
            this.chkModbus.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkModbus.Checked = false;
            this.chkModbus.Location = new System.Drawing.Point(228, 3);
            this.chkModbus.Name = "chkModbus";
            this.chkModbus.Size = new System.Drawing.Size(27, 26);
            this.chkModbus.TabIndex = 0;
            this.chkModbus.CheckedChanged += new SEcheckBox.CheckChange(this.chkModbus_CheckedChanged);
            // 
            // chkClient
            // 
            this.chkClient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkClient.BackgroundImage")));
            this.chkClient.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkClient.Checked = true;
            this.chkClient.Location = new System.Drawing.Point(228, 35);
            this.chkClient.Name = "chkClient";
            this.chkClient.Size = new System.Drawing.Size(27, 26);
            this.chkClient.TabIndex = 0;
            this.chkClient.CheckedChanged += new SEcheckBox.CheckChange(this.chkClient_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 68);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 18);
            this.label1.TabIndex = 28;
            this.label1.Text = "Server IP:";
            // 
            // tblIp
            // 
            this.tblIp.AutoSize = true;
            this.tblIp.ColumnCount = 6;
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.Controls.Add(this.numMBIp2, 1, 0);
            this.tblIp.Controls.Add(this.numMBIp3, 2, 0);
            this.tblIp.Controls.Add(this.numMBIp4, 3, 0);
            this.tblIp.Controls.Add(this.numMBIp1, 0, 0);
            this.tblIp.Location = new System.Drawing.Point(225, 64);
            this.tblIp.Margin = new System.Windows.Forms.Padding(0);
            this.tblIp.Name = "tblIp";
            this.tblIp.RowCount = 1;
            this.tblIp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblIp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tblIp.Size = new System.Drawing.Size(224, 26);
            this.tblIp.TabIndex = 4;
            // 
            // numMBIp2
            // 
            this.numMBIp2.Location = new System.Drawing.Point(54, 3);
            this.numMBIp2.Maximum = new decimal(new int[] {255, 0, 0, 0});
            this.numMBIp2.Name = "numMBIp2";
            this.numMBIp2.Size = new System.Drawing.Size(45, 20);
            this.numMBIp2.TabIndex = 1;
            this.numMBIp2.Value = new decimal(new int[] {168, 0, 0, 0});
            // 
            // numIpPort
            // 
            this.numIpPort.Location = new System.Drawing.Point(228, 99);
            this.numIpPort.Maximum = new decimal(new int[] {65535, 0, 0, 0});
            this.numIpPort.Name = "numIpPort";
            this.numIpPort.Size = new System.Drawing.Size(54, 20);
            this.numIpPort.TabIndex = 0;
            this.numIpPort.Value = new decimal(new int[] {502, 0, 0, 0});
            // 
            // numMBIp3
            // 
            this.numMBIp3.Location = new System.Drawing.Point(105, 3);
            this.numMBIp3.Maximum = new decimal(new int[] {255, 0, 0, 0});
            this.numMBIp3.Name = "numMBIp3";
            this.numMBIp3.Size = new System.Drawing.Size(45, 20);
            this.numMBIp3.TabIndex = 2;
            // 
            // numMBIp4
            // 
            this.numMBIp4.Location = new System.Drawing.Point(156, 3);
            this.numMBIp4.Maximum = new decimal(new int[] {255, 0, 0, 0});
            this.numMBIp4.Name = "numMBIp4";
            this.numMBIp4.Size = new System.Drawing.Size(45, 20);
            this.numMBIp4.TabIndex = 3;
            this.numMBIp4.Value = new decimal(new int[] {2, 0, 0, 0});
            // 
            // numMBIp1
            // 
            this.numMBIp1.Location = new System.Drawing.Point(3, 3);
            this.numMBIp1.Maximum = new decimal(new int[] {255, 0, 0, 0});
            this.numMBIp1.Name = "numMBIp1";
            this.numMBIp1.Size = new System.Drawing.Size(45, 20);
            this.numMBIp1.TabIndex = 0;
            this.numMBIp1.Value = new decimal(new int[] {192, 0, 0, 0});
            // 
            // tblSubnet
            // 
            this.tblSubnet.AutoSize = true;
            this.tblSubnet.ColumnCount = 4;
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.Location = new System.Drawing.Point(788, 96);
            this.tblSubnet.Margin = new System.Windows.Forms.Padding(0);
            this.tblSubnet.Name = "tblSubnet";
            this.tblSubnet.RowCount = 1;
            this.tblSubnet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSubnet.Size = new System.Drawing.Size(0, 0);
            this.tblSubnet.TabIndex = 5;
            // 
            // lblFastOffset
            // 
            this.lblFastOffset.AutoSize = true;
            this.lblFastOffset.BackColor = System.Drawing.Color.Transparent;
            this.lblFastOffset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFastOffset.Location = new System.Drawing.Point(566, 4);
            this.lblFastOffset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblFastOffset.Name = "lblFastOffset";
            this.lblFastOffset.Size = new System.Drawing.Size(152, 18);
            this.lblFastOffset.TabIndex = 46;
            this.lblFastOffset.Text = "Fast Register Range";
            // 
            // lblSlowOffset
            // 
            this.lblSlowOffset.AutoSize = true;
            this.lblSlowOffset.BackColor = System.Drawing.Color.Transparent;
            this.lblSlowOffset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSlowOffset.Location = new System.Drawing.Point(566, 36);
            this.lblSlowOffset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblSlowOffset.Name = "lblSlowOffset";
            this.lblSlowOffset.Size = new System.Drawing.Size(155, 18);
            this.lblSlowOffset.TabIndex = 38;
            this.lblSlowOffset.Text = "Slow Register Range";
            // 
            // tblGateway
            // 
            this.tblGateway.AutoSize = true;
            this.tblGateway.ColumnCount = 4;
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.Location = new System.Drawing.Point(788, 64);
            this.tblGateway.Margin = new System.Windows.Forms.Padding(0);
            this.tblGateway.Name = "tblGateway";
            this.tblGateway.RowCount = 1;
            this.tblGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblGateway.Size = new System.Drawing.Size(0, 0);
            this.tblGateway.TabIndex = 6;
            // 
            // noFlickerTableLayout3
            // 
            this.noFlickerTableLayout3.AutoSize = true;
            this.noFlickerTableLayout3.ColumnCount = 3;
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout3.Controls.Add(this.numFastEnd, 2, 0);
            this.noFlickerTableLayout3.Controls.Add(this.lblToFast, 1, 0);
            this.noFlickerTableLayout3.Controls.Add(this.numFastReg, 0, 0);
            this.noFlickerTableLayout3.Location = new System.Drawing.Point(788, 0);
            this.noFlickerTableLayout3.Margin = new System.Windows.Forms.Padding(0);
            this.noFlickerTableLayout3.Name = "noFlickerTableLayout3";
            this.noFlickerTableLayout3.RowCount = 1;
            this.noFlickerTableLayout3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout3.Size = new System.Drawing.Size(152, 32);
            this.noFlickerTableLayout3.TabIndex = 4;
            // 
            // numFastEnd
            // 
            this.numFastEnd.Location = new System.Drawing.Point(94, 3);
            this.numFastEnd.Maximum = new decimal(new int[] {65535, 0, 0, 0});
            this.numFastEnd.Name = "numFastEnd";
            this.numFastEnd.ReadOnly = true;
            this.numFastEnd.Size = new System.Drawing.Size(55, 20);
            this.numFastEnd.TabIndex = 0;
            // 
            // lblToFast
            // 
            this.lblToFast.AutoSize = true;
            this.lblToFast.BackColor = System.Drawing.Color.Transparent;
            this.lblToFast.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblToFast.Location = new System.Drawing.Point(64, 4);
            this.lblToFast.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblToFast.Name = "lblToFast";
            this.lblToFast.Size = new System.Drawing.Size(21, 18);
            this.lblToFast.TabIndex = 40;
            this.lblToFast.Text = "to";
            // 
            // numFastReg
            // 
            this.numFastReg.Location = new System.Drawing.Point(3, 3);
            this.numFastReg.Maximum = new decimal(new int[] {65528, 0, 0, 0});
            this.numFastReg.Name = "numFastReg";
            this.numFastReg.Size = new System.Drawing.Size(55, 20);
            this.numFastReg.TabIndex = 0;
            this.numFastReg.Value = new decimal(new int[] {1000, 0, 0, 0});
            this.numFastReg.TextChanged += new System.EventHandler(this.numFastReg_CheckedChanged);
            // 
            // noFlickerTableLayout4
            // 
            this.noFlickerTableLayout4.AutoSize = true;
            this.noFlickerTableLayout4.ColumnCount = 3;
            this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout4.Controls.Add(this.numSlowEnd, 2, 0);
            this.noFlickerTableLayout4.Controls.Add(this.lblToSlow, 1, 0);
            this.noFlickerTableLayout4.Controls.Add(this.numSlowReg, 0, 0);
            this.noFlickerTableLayout4.Location = new System.Drawing.Point(788, 32);
            this.noFlickerTableLayout4.Margin = new System.Windows.Forms.Padding(0);
            this.noFlickerTableLayout4.Name = "noFlickerTableLayout4";
            this.noFlickerTableLayout4.RowCount = 1;
            this.noFlickerTableLayout4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout4.Size = new System.Drawing.Size(152, 32);
            this.noFlickerTableLayout4.TabIndex = 4;
            // 
            // numSlowEnd
            // 
            this.numSlowEnd.Location = new System.Drawing.Point(94, 3);
            this.numSlowEnd.Maximum = new decimal(new int[] {65535, 0, 0, 0});
            this.numSlowEnd.Name = "numSlowEnd";
            this.numSlowEnd.ReadOnly = true;
            this.numSlowEnd.Size = new System.Drawing.Size(55, 20);
            this.numSlowEnd.TabIndex = 0;
            // 
            // lblToSlow
            // 
            this.lblToSlow.AutoSize = true;
            this.lblToSlow.BackColor = System.Drawing.Color.Transparent;
            this.lblToSlow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblToSlow.Location = new System.Drawing.Point(64, 4);
            this.lblToSlow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblToSlow.Name = "lblToSlow";
            this.lblToSlow.Size = new System.Drawing.Size(21, 18);
            this.lblToSlow.TabIndex = 40;
            this.lblToSlow.Text = "to";
            // 
            // numSlowReg
            // 
            this.numSlowReg.Location = new System.Drawing.Point(3, 3);
            this.numSlowReg.Maximum = new decimal(new int[] {65516, 0, 0, 0});
            this.numSlowReg.Name = "numSlowReg";
            this.numSlowReg.Size = new System.Drawing.Size(55, 20);
            this.numSlowReg.TabIndex = 0;
            this.numSlowReg.Value = new decimal(new int[] {2000, 0, 0, 0});
            this.numSlowReg.TextChanged += new System.EventHandler(this.numSlowReg_CheckedChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.BackColor = System.Drawing.Color.Transparent;
            this.lblPort.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPort.Location = new System.Drawing.Point(3, 100);
            this.lblPort.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(41, 18);
            this.lblPort.TabIndex = 28;
            this.lblPort.Text = "Port:";
            // 
            // ModbusConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "ModbusConfig";
            this.Size = new System.Drawing.Size(1128, 265);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUnitId)).EndInit();
            this.tblIp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMBIp1)).EndInit();
            this.noFlickerTableLayout3.ResumeLayout(false);
            this.noFlickerTableLayout3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFastEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFastReg)).EndInit();
            this.noFlickerTableLayout4.ResumeLayout(false);
            this.noFlickerTableLayout4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSlowEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlowReg)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private NoFlickerTableLayout tblGateway;
        private System.Windows.Forms.Label lblSlowOffset;
        private System.Windows.Forms.Label lblFastOffset;
        private NoFlickerTableLayout tblSubnet;
        private NoFlickerTableLayout tblIp;
        private System.Windows.Forms.NumericUpDown numMBIp2;
        private System.Windows.Forms.NumericUpDown numIpPort;
        private System.Windows.Forms.NumericUpDown numMBIp3;
        private System.Windows.Forms.NumericUpDown numMBIp4;
        private System.Windows.Forms.NumericUpDown numMBIp1;
        private System.Windows.Forms.Label label1;
        private SEcheckBox chkClient;
        private SEcheckBox chkModbus;
        private NoFlickerTableLayout tblLocalBrokerIp;
        private System.Windows.Forms.Label lblUnitId;
        private System.Windows.Forms.NumericUpDown numUnitId;
        private System.Windows.Forms.Label labelClient;
        private System.Windows.Forms.Label labelModBus;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private NoFlickerTableLayout noFlickerTableLayout3;
        private System.Windows.Forms.NumericUpDown numFastEnd;
        private System.Windows.Forms.Label lblToFast;
        private System.Windows.Forms.NumericUpDown numFastReg;
        private NoFlickerTableLayout noFlickerTableLayout4;
        private System.Windows.Forms.NumericUpDown numSlowEnd;
        private System.Windows.Forms.Label lblToSlow;
        private System.Windows.Forms.NumericUpDown numSlowReg;
        private System.Windows.Forms.Label lblPort;
    }
}
