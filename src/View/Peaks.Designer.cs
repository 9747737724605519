namespace ElreTec.View
{
    partial class Peaks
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
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtP4 = new System.Windows.Forms.TextBox();
            this.txtP3 = new System.Windows.Forms.TextBox();
            this.txtP2 = new System.Windows.Forms.TextBox();
            this.txtP1 = new System.Windows.Forms.TextBox();
            this.txtPeak = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlPeak = new NoFlickerPanel();
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.lblMin = new System.Windows.Forms.Label();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.lblDb3 = new System.Windows.Forms.Label();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.lblDb2 = new System.Windows.Forms.Label();
            this.lblDb1 = new System.Windows.Forms.Label();
            this.txtTotal = new System.Windows.Forms.TextBox();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblAvg = new System.Windows.Forms.Label();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDevice2 = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.pnlPeak.SuspendLayout();
            this.noFlickerTableLayout1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(261, 98);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 18);
            this.label7.TabIndex = 34;
            this.label7.Text = ">120";
            this.toolTip1.SetToolTip(this.label7, "Number of LC peak measurements above 120 dB(C)");
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(209, 98);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 18);
            this.label6.TabIndex = 33;
            this.label6.Text = ">115";
            this.toolTip1.SetToolTip(this.label6, "Number of LC peak measurements above 115 dB(C)");
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(155, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 18);
            this.label5.TabIndex = 32;
            this.label5.Text = ">110";
            this.toolTip1.SetToolTip(this.label5, "Number of LC peak measurements above 110 dB(C)");
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(102, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 18);
            this.label4.TabIndex = 31;
            this.label4.Text = ">105";
            this.toolTip1.SetToolTip(this.label4, "Number of LC peak measurements above 105 dB(C)");
            // 
            // txtP4
            // 
            this.txtP4.BackColor = System.Drawing.Color.White;
            this.txtP4.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtP4.Location = new System.Drawing.Point(258, 116);
            this.txtP4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtP4.Name = "txtP4";
            this.txtP4.ReadOnly = true;
            this.txtP4.Size = new System.Drawing.Size(50, 22);
            this.txtP4.TabIndex = 30;
            this.toolTip1.SetToolTip(this.txtP4, "Number of LC peak measurements above 120 dB(C)");
            // 
            // txtP3
            // 
            this.txtP3.BackColor = System.Drawing.Color.White;
            this.txtP3.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtP3.Location = new System.Drawing.Point(205, 116);
            this.txtP3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtP3.Name = "txtP3";
            this.txtP3.ReadOnly = true;
            this.txtP3.Size = new System.Drawing.Size(50, 22);
            this.txtP3.TabIndex = 29;
            this.toolTip1.SetToolTip(this.txtP3, "Number of LC peak measurements above 115 dB(C)");
            // 
            // txtP2
            // 
            this.txtP2.BackColor = System.Drawing.Color.White;
            this.txtP2.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtP2.Location = new System.Drawing.Point(152, 116);
            this.txtP2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtP2.Name = "txtP2";
            this.txtP2.ReadOnly = true;
            this.txtP2.Size = new System.Drawing.Size(50, 22);
            this.txtP2.TabIndex = 28;
            this.toolTip1.SetToolTip(this.txtP2, "Number of LC peak measurements above 110 dB(C)");
            // 
            // txtP1
            // 
            this.txtP1.BackColor = System.Drawing.Color.White;
            this.txtP1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtP1.Location = new System.Drawing.Point(99, 116);
            this.txtP1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtP1.Name = "txtP1";
            this.txtP1.ReadOnly = true;
            this.txtP1.Size = new System.Drawing.Size(50, 22);
            this.txtP1.TabIndex = 27;
            this.toolTip1.SetToolTip(this.txtP1, "Number of LC peak measurements above 105 dB(C)");
            // 
            // txtPeak
            // 
            this.txtPeak.BackColor = System.Drawing.Color.White;
            this.txtPeak.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPeak.Location = new System.Drawing.Point(322, 116);
            this.txtPeak.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPeak.Name = "txtPeak";
            this.txtPeak.ReadOnly = true;
            this.txtPeak.Size = new System.Drawing.Size(47, 22);
            this.txtPeak.TabIndex = 24;
            this.toolTip1.SetToolTip(this.txtPeak, "Maximal LC peak value measured in dB(C)");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(322, 97);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 18);
            this.label1.TabIndex = 23;
            this.label1.Text = "max:";
            this.toolTip1.SetToolTip(this.label1, "Maximal LC peak value measured in dB(C)");
            // 
            // refreshTimer
            // 
            this.refreshTimer.Enabled = true;
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // pnlPeak
            // 
            this.pnlPeak.Controls.Add(this.noFlickerTableLayout1);
            this.pnlPeak.Controls.Add(this.lblTo);
            this.pnlPeak.Controls.Add(this.lblFrom);
            this.pnlPeak.Controls.Add(this.label7);
            this.pnlPeak.Controls.Add(this.label6);
            this.pnlPeak.Controls.Add(this.label5);
            this.pnlPeak.Controls.Add(this.label4);
            this.pnlPeak.Controls.Add(this.txtP4);
            this.pnlPeak.Controls.Add(this.txtP3);
            this.pnlPeak.Controls.Add(this.txtP2);
            this.pnlPeak.Controls.Add(this.txtP1);
            this.pnlPeak.Controls.Add(this.label3);
            this.pnlPeak.Controls.Add(this.txtPeak);
            this.pnlPeak.Controls.Add(this.label1);
            this.pnlPeak.Location = new System.Drawing.Point(3, 39);
            this.pnlPeak.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlPeak.Name = "pnlPeak";
            this.pnlPeak.Size = new System.Drawing.Size(376, 143);
            this.pnlPeak.TabIndex = 27;
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.ColumnCount = 3;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout1.Controls.Add(this.lblMin, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.txtMin, 1, 0);
            this.noFlickerTableLayout1.Controls.Add(this.lblDb3, 2, 2);
            this.noFlickerTableLayout1.Controls.Add(this.txtMax, 1, 1);
            this.noFlickerTableLayout1.Controls.Add(this.lblDb2, 2, 1);
            this.noFlickerTableLayout1.Controls.Add(this.lblDb1, 2, 0);
            this.noFlickerTableLayout1.Controls.Add(this.txtTotal, 1, 2);
            this.noFlickerTableLayout1.Controls.Add(this.lblMax, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.lblAvg, 0, 2);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(3, 1);
            this.noFlickerTableLayout1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 3;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(237, 79);
            this.noFlickerTableLayout1.TabIndex = 47;
            // 
            // lblMin
            // 
            this.lblMin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMin.AutoSize = true;
            this.lblMin.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMin.Location = new System.Drawing.Point(0, 4);
            this.lblMin.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.lblMin.Name = "lblMin";
            this.lblMin.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblMin.Size = new System.Drawing.Size(83, 22);
            this.lblMin.TabIndex = 43;
            this.lblMin.Text = "LAeq,min:";
            // 
            // txtMin
            // 
            this.txtMin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMin.BackColor = System.Drawing.Color.White;
            this.txtMin.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMin.Location = new System.Drawing.Point(86, 4);
            this.txtMin.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.txtMin.Name = "txtMin";
            this.txtMin.ReadOnly = true;
            this.txtMin.Size = new System.Drawing.Size(47, 21);
            this.txtMin.TabIndex = 42;
            // 
            // lblDb3
            // 
            this.lblDb3.AutoSize = true;
            this.lblDb3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDb3.Location = new System.Drawing.Point(136, 56);
            this.lblDb3.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.lblDb3.Name = "lblDb3";
            this.lblDb3.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblDb3.Size = new System.Drawing.Size(49, 22);
            this.lblDb3.TabIndex = 38;
            this.lblDb3.Text = "dB(A)";
            // 
            // txtMax
            // 
            this.txtMax.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMax.BackColor = System.Drawing.Color.White;
            this.txtMax.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMax.Location = new System.Drawing.Point(86, 30);
            this.txtMax.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.txtMax.Name = "txtMax";
            this.txtMax.ReadOnly = true;
            this.txtMax.Size = new System.Drawing.Size(47, 21);
            this.txtMax.TabIndex = 39;
            // 
            // lblDb2
            // 
            this.lblDb2.AutoSize = true;
            this.lblDb2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDb2.Location = new System.Drawing.Point(136, 30);
            this.lblDb2.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.lblDb2.Name = "lblDb2";
            this.lblDb2.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblDb2.Size = new System.Drawing.Size(49, 22);
            this.lblDb2.TabIndex = 40;
            this.lblDb2.Text = "dB(A)";
            // 
            // lblDb1
            // 
            this.lblDb1.AutoSize = true;
            this.lblDb1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDb1.Location = new System.Drawing.Point(136, 4);
            this.lblDb1.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.lblDb1.Name = "lblDb1";
            this.lblDb1.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblDb1.Size = new System.Drawing.Size(49, 22);
            this.lblDb1.TabIndex = 44;
            this.lblDb1.Text = "dB(A)";
            // 
            // txtTotal
            // 
            this.txtTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTotal.BackColor = System.Drawing.Color.White;
            this.txtTotal.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTotal.Location = new System.Drawing.Point(86, 56);
            this.txtTotal.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new System.Drawing.Size(47, 21);
            this.txtTotal.TabIndex = 37;
            // 
            // lblMax
            // 
            this.lblMax.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMax.AutoSize = true;
            this.lblMax.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMax.Location = new System.Drawing.Point(0, 30);
            this.lblMax.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.lblMax.Name = "lblMax";
            this.lblMax.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblMax.Size = new System.Drawing.Size(83, 22);
            this.lblMax.TabIndex = 41;
            this.lblMax.Text = "LAeq,max:";
            // 
            // lblAvg
            // 
            this.lblAvg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAvg.AutoSize = true;
            this.lblAvg.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAvg.Location = new System.Drawing.Point(0, 56);
            this.lblAvg.Margin = new System.Windows.Forms.Padding(0, 4, 3, 0);
            this.lblAvg.Name = "lblAvg";
            this.lblAvg.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblAvg.Size = new System.Drawing.Size(83, 23);
            this.lblAvg.TabIndex = 36;
            this.lblAvg.Text = "LAeq,total:";
            // 
            // lblTo
            // 
            this.lblTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTo.Location = new System.Drawing.Point(227, 44);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(143, 40);
            this.lblTo.TabIndex = 46;
            this.lblTo.Text = "To 12:00:00";
            this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFrom
            // 
            this.lblFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFrom.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrom.Location = new System.Drawing.Point(224, 5);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(146, 39);
            this.lblFrom.TabIndex = 45;
            this.lblFrom.Text = "From 12:00:00";
            this.lblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(5, 115);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 18);
            this.label3.TabIndex = 26;
            this.label3.Text = "Peak count:";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // lblDevice2
            // 
            this.lblDevice2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevice2.Location = new System.Drawing.Point(57, 1);
            this.lblDevice2.Name = "lblDevice2";
            this.lblDevice2.Size = new System.Drawing.Size(274, 32);
            this.lblDevice2.TabIndex = 26;
            this.lblDevice2.Text = "...";
            this.lblDevice2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDevice
            // 
            this.lblDevice.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDevice.Location = new System.Drawing.Point(57, 10);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(285, 32);
            this.lblDevice.TabIndex = 25;
            this.lblDevice.Text = "Device 1";
            this.lblDevice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnRight
            // 
            this.btnRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRight.FlatAppearance.BorderSize = 0;
            this.btnRight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRight.Image = global::ElreTec.Properties.Resources.green_right;
            this.btnRight.Location = new System.Drawing.Point(343, 1);
            this.btnRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(36, 35);
            this.btnRight.TabIndex = 24;
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // btnLeft
            // 
            this.btnLeft.FlatAppearance.BorderSize = 0;
            this.btnLeft.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLeft.Image = global::ElreTec.Properties.Resources.green_left;
            this.btnLeft.Location = new System.Drawing.Point(12, 1);
            this.btnLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(36, 35);
            this.btnLeft.TabIndex = 23;
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // Peaks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlPeak);
            this.Controls.Add(this.lblDevice2);
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnLeft);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.Name = "Peaks";
            this.Size = new System.Drawing.Size(385, 185);
            this.Load += new System.EventHandler(this.Peaks_Load);
            this.pnlPeak.ResumeLayout(false);
            this.pnlPeak.PerformLayout();
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Label lblDevice2;
        private NoFlickerPanel pnlPeak;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtP4;
        private System.Windows.Forms.TextBox txtP3;
        private System.Windows.Forms.TextBox txtP2;
        private System.Windows.Forms.TextBox txtP1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtPeak;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblDb2;
        private System.Windows.Forms.TextBox txtMax;
        private System.Windows.Forms.Label lblDb3;
        private System.Windows.Forms.TextBox txtTotal;
        private System.Windows.Forms.Label lblAvg;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblDb1;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.Label lblFrom;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private System.Windows.Forms.Timer refreshTimer;
    }
}
