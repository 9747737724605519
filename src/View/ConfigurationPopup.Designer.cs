namespace ElreTec.View
{
    partial class ConfigurationPopup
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationPopup));
            this.btnClose = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.deviceList1 = new ElreTec.View.DeviceList();
            this.noFlickerTableLayout1 = new ElreTec.View.NoFlickerTableLayout();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblUniqueId = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblRow3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblType = new System.Windows.Forms.Label();
            this.tblRow4Col0 = new ElreTec.View.NoFlickerTableLayout();
            this.lblRow4 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAlarmEmail = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblRow5 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.tblRow4Col1 = new ElreTec.View.NoFlickerTableLayout();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.numAlarmValue = new System.Windows.Forms.NumericUpDown();
            this.numAlarmDelay = new System.Windows.Forms.NumericUpDown();
            this.wirelessConfig1 = new ElreTec.View.WirelessConfig();
            this.btnDontAdd = new System.Windows.Forms.Button();
            this.connectionType1 = new ElreTec.View.ConnectionType();
            this.noFlickerTableLayout1.SuspendLayout();
            this.tblRow4Col0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tblRow4Col1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAlarmValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAlarmDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::ElreTec.Properties.Resources.close_black;
            this.btnClose.Location = new System.Drawing.Point(776, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(20, 20);
            this.btnClose.TabIndex = 13;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(12, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(117, 16);
            this.label6.TabIndex = 15;
            this.label6.Text = "Configure device";
            // 
            // deviceList1
            // 
            this.deviceList1.BackColor = System.Drawing.Color.Transparent;
            this.deviceList1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("deviceList1.BackgroundImage")));
            this.deviceList1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.deviceList1.Location = new System.Drawing.Point(31, 236);
            this.deviceList1.Name = "deviceList1";
            this.deviceList1.Size = new System.Drawing.Size(204, 331);
            this.deviceList1.TabIndex = 1;
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.AutoSize = true;
            this.noFlickerTableLayout1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.noFlickerTableLayout1.BackColor = System.Drawing.Color.Transparent;
            this.noFlickerTableLayout1.ColumnCount = 2;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.noFlickerTableLayout1.Controls.Add(this.btnOk, 1, 8);
            this.noFlickerTableLayout1.Controls.Add(this.lblUniqueId, 1, 2);
            this.noFlickerTableLayout1.Controls.Add(this.label2, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.lblRow3, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 7);
            this.noFlickerTableLayout1.Controls.Add(this.lblType, 1, 0);
            this.noFlickerTableLayout1.Controls.Add(this.tblRow4Col0, 0, 4);
            this.noFlickerTableLayout1.Controls.Add(this.label4, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.txtAlarmEmail, 1, 5);
            this.noFlickerTableLayout1.Controls.Add(this.label3, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.lblRow5, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.txtName, 1, 1);
            this.noFlickerTableLayout1.Controls.Add(this.txtLocation, 1, 3);
            this.noFlickerTableLayout1.Controls.Add(this.tblRow4Col1, 1, 4);
            this.noFlickerTableLayout1.Controls.Add(this.wirelessConfig1, 0, 6);
            this.noFlickerTableLayout1.Controls.Add(this.btnDontAdd, 0, 8);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(296, 109);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 9;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(490, 366);
            this.noFlickerTableLayout1.TabIndex = 24;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Image = global::ElreTec.Properties.Resources.SHOW_140x36;
            this.btnOk.Location = new System.Drawing.Point(328, 318);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(159, 45);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblUniqueId
            // 
            this.lblUniqueId.AutoSize = true;
            this.lblUniqueId.BackColor = System.Drawing.Color.Transparent;
            this.lblUniqueId.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUniqueId.Location = new System.Drawing.Point(199, 61);
            this.lblUniqueId.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.lblUniqueId.Name = "lblUniqueId";
            this.lblUniqueId.Size = new System.Drawing.Size(13, 18);
            this.lblUniqueId.TabIndex = 29;
            this.lblUniqueId.Text = "-";
            this.lblUniqueId.Click += new System.EventHandler(this.label10_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 18);
            this.label2.TabIndex = 18;
            this.label2.Text = "Type:";
            // 
            // lblRow3
            // 
            this.lblRow3.AutoSize = true;
            this.lblRow3.BackColor = System.Drawing.Color.Transparent;
            this.lblRow3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRow3.Location = new System.Drawing.Point(3, 93);
            this.lblRow3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblRow3.Name = "lblRow3";
            this.lblRow3.Size = new System.Drawing.Size(72, 18);
            this.lblRow3.TabIndex = 21;
            this.lblRow3.Text = "Location:";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.noFlickerTableLayout1.SetColumnSpan(this.panel2, 2);
            this.panel2.Location = new System.Drawing.Point(3, 298);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(475, 1);
            this.panel2.TabIndex = 17;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.BackColor = System.Drawing.Color.Transparent;
            this.lblType.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType.Location = new System.Drawing.Point(199, 0);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(13, 18);
            this.lblType.TabIndex = 28;
            this.lblType.Text = "-";
            // 
            // tblRow4Col0
            // 
            this.tblRow4Col0.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblRow4Col0.ColumnCount = 2;
            this.tblRow4Col0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.55319F));
            this.tblRow4Col0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.44681F));
            this.tblRow4Col0.Controls.Add(this.lblRow4, 0, 0);
            this.tblRow4Col0.Controls.Add(this.pictureBox1, 1, 0);
            this.tblRow4Col0.Location = new System.Drawing.Point(0, 121);
            this.tblRow4Col0.Margin = new System.Windows.Forms.Padding(0);
            this.tblRow4Col0.Name = "tblRow4Col0";
            this.tblRow4Col0.RowCount = 1;
            this.tblRow4Col0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblRow4Col0.Size = new System.Drawing.Size(196, 41);
            this.tblRow4Col0.TabIndex = 29;
            // 
            // lblRow4
            // 
            this.lblRow4.AutoSize = true;
            this.lblRow4.BackColor = System.Drawing.Color.Transparent;
            this.lblRow4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRow4.Location = new System.Drawing.Point(3, 4);
            this.lblRow4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblRow4.Name = "lblRow4";
            this.lblRow4.Size = new System.Drawing.Size(120, 18);
            this.lblRow4.TabIndex = 22;
            this.lblRow4.Text = "Alarm threshold:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ElreTec.Properties.Resources.device_icon2;
            this.pictureBox1.Location = new System.Drawing.Point(135, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(35, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(3, 61);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 18);
            this.label4.TabIndex = 20;
            this.label4.Text = "Unique id:";
            // 
            // txtAlarmEmail
            // 
            this.txtAlarmEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAlarmEmail.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAlarmEmail.Location = new System.Drawing.Point(199, 165);
            this.txtAlarmEmail.Name = "txtAlarmEmail";
            this.txtAlarmEmail.Size = new System.Drawing.Size(288, 23);
            this.txtAlarmEmail.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(3, 32);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 18);
            this.label3.TabIndex = 19;
            this.label3.Text = "Name:";
            this.label3.Visible = false;
            // 
            // lblRow5
            // 
            this.lblRow5.AutoSize = true;
            this.lblRow5.BackColor = System.Drawing.Color.Transparent;
            this.lblRow5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRow5.Location = new System.Drawing.Point(3, 166);
            this.lblRow5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblRow5.Name = "lblRow5";
            this.lblRow5.Size = new System.Drawing.Size(100, 18);
            this.lblRow5.TabIndex = 23;
            this.lblRow5.Text = "Alarm e-mail:";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.Location = new System.Drawing.Point(199, 31);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(288, 23);
            this.txtName.TabIndex = 2;
            this.txtName.Visible = false;
            // 
            // txtLocation
            // 
            this.txtLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocation.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocation.Location = new System.Drawing.Point(199, 92);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.Size = new System.Drawing.Size(288, 23);
            this.txtLocation.TabIndex = 3;
            // 
            // tblRow4Col1
            // 
            this.tblRow4Col1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblRow4Col1.ColumnCount = 4;
            this.tblRow4Col1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.223F));
            this.tblRow4Col1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.48084F));
            this.tblRow4Col1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.52613F));
            this.tblRow4Col1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.4216F));
            this.tblRow4Col1.Controls.Add(this.label12, 3, 0);
            this.tblRow4Col1.Controls.Add(this.label11, 1, 0);
            this.tblRow4Col1.Controls.Add(this.numAlarmValue, 0, 0);
            this.tblRow4Col1.Controls.Add(this.numAlarmDelay, 2, 0);
            this.tblRow4Col1.Location = new System.Drawing.Point(196, 121);
            this.tblRow4Col1.Margin = new System.Windows.Forms.Padding(0);
            this.tblRow4Col1.Name = "tblRow4Col1";
            this.tblRow4Col1.RowCount = 1;
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tblRow4Col1.Size = new System.Drawing.Size(294, 38);
            this.tblRow4Col1.TabIndex = 30;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(245, 4);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 18);
            this.label12.TabIndex = 28;
            this.label12.Text = "sec.";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(86, 4);
            this.label11.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(71, 18);
            this.label11.TabIndex = 27;
            this.label11.Text = "dB(A) for ";
            // 
            // numAlarmValue
            // 
            this.numAlarmValue.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numAlarmValue.Location = new System.Drawing.Point(3, 3);
            this.numAlarmValue.Maximum = new decimal(new int[] {
            130,
            0,
            0,
            0});
            this.numAlarmValue.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numAlarmValue.Name = "numAlarmValue";
            this.numAlarmValue.Size = new System.Drawing.Size(48, 26);
            this.numAlarmValue.TabIndex = 4;
            this.numAlarmValue.Value = new decimal(new int[] {
            85,
            0,
            0,
            0});
            // 
            // numAlarmDelay
            // 
            this.numAlarmDelay.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numAlarmDelay.Location = new System.Drawing.Point(164, 3);
            this.numAlarmDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numAlarmDelay.Name = "numAlarmDelay";
            this.numAlarmDelay.Size = new System.Drawing.Size(47, 26);
            this.numAlarmDelay.TabIndex = 5;
            this.numAlarmDelay.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // wirelessConfig1
            // 
            this.wirelessConfig1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wirelessConfig1.BackColor = System.Drawing.Color.White;
            this.noFlickerTableLayout1.SetColumnSpan(this.wirelessConfig1, 2);
            this.wirelessConfig1.Location = new System.Drawing.Point(0, 194);
            this.wirelessConfig1.Margin = new System.Windows.Forms.Padding(0);
            this.wirelessConfig1.Name = "wirelessConfig1";
            this.wirelessConfig1.Size = new System.Drawing.Size(490, 101);
            this.wirelessConfig1.TabIndex = 31;
            // 
            // btnDontAdd
            // 
            this.btnDontAdd.BackColor = System.Drawing.Color.Transparent;
            this.btnDontAdd.BackgroundImage = global::ElreTec.Properties.Resources._158x22_software_update;
            this.btnDontAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDontAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDontAdd.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDontAdd.ForeColor = System.Drawing.Color.White;
            this.btnDontAdd.Location = new System.Drawing.Point(3, 318);
            this.btnDontAdd.Name = "btnDontAdd";
            this.btnDontAdd.Size = new System.Drawing.Size(188, 45);
            this.btnDontAdd.TabIndex = 32;
            this.btnDontAdd.Text = "Dont add more...";
            this.btnDontAdd.UseVisualStyleBackColor = false;
            this.btnDontAdd.Click += new System.EventHandler(this.button1_Click);
            // 
            // connectionType1
            // 
            this.connectionType1.BackColor = System.Drawing.Color.White;
            this.connectionType1.Location = new System.Drawing.Point(292, 36);
            this.connectionType1.Name = "connectionType1";
            this.connectionType1.Size = new System.Drawing.Size(498, 59);
            this.connectionType1.TabIndex = 33;
            this.connectionType1.Visible = false;
            // 
            // ConfigurationPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ElreTec.Properties.Resources._950x780_devices;
            this.ClientSize = new System.Drawing.Size(808, 730);
            this.Controls.Add(this.connectionType1);
            this.Controls.Add(this.deviceList1);
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnClose);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConfigurationPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ConfigurationPopup";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ConfigurationPopup_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConfigurationPopup_MouseDown);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.tblRow4Col0.ResumeLayout(false);
            this.tblRow4Col0.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tblRow4Col1.ResumeLayout(false);
            this.tblRow4Col1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAlarmValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAlarmDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblRow3;
        private System.Windows.Forms.Label lblRow4;
        private System.Windows.Forms.Label lblRow5;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.TextBox txtAlarmEmail;
        private System.Windows.Forms.TextBox txtLocation;
        private System.Windows.Forms.TextBox txtName;
        private DeviceList deviceList1;
        private NoFlickerTableLayout tblRow4Col0;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblUniqueId;
        private NoFlickerTableLayout tblRow4Col1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numAlarmValue;
        private System.Windows.Forms.NumericUpDown numAlarmDelay;
        private WirelessConfig wirelessConfig1;
        private System.Windows.Forms.Button btnDontAdd;
        private ConnectionType connectionType1;
    }
}
