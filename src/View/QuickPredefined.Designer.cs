namespace ElreTec.View
{
    partial class QuickPredefined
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickPredefined));
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.mddSelectDevices = new MenuDropDown();
            this.configButton1 = new ConfigButton();
            this.label1 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.noFlickerTableLayout1.SuspendLayout();
            this.SuspendLayout();
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.ColumnCount = 1;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Controls.Add(this.mddSelectDevices, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.configButton1, 0, 6);
            this.noFlickerTableLayout1.Controls.Add(this.label1, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.lblName, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.panel2, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.panel1, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(1, 0);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 7;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 355F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(1079, 574);
            this.noFlickerTableLayout1.TabIndex = 18;
            // 
            // mddSelectDevices
            // 
            this.mddSelectDevices.BackColor = System.Drawing.Color.Transparent;
            this.mddSelectDevices.BorderWhenExpanded = false;
            this.mddSelectDevices.ButtonFont = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mddSelectDevices.ButtonFrame = true;
            this.mddSelectDevices.ButtonImage = null;
            this.mddSelectDevices.ButtonSelectedColor = System.Drawing.Color.Black;
            this.mddSelectDevices.ButtonUnselectedColor = System.Drawing.Color.Black;
            this.mddSelectDevices.ButtonWidth = 155;
            this.mddSelectDevices.HeaderVisible = true;
            this.mddSelectDevices.HelpText = "";
            this.mddSelectDevices.HideIcon = global::ElreTec.Properties.Resources.up_black;
            this.mddSelectDevices.Highlight = false;
            this.mddSelectDevices.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.mddSelectDevices.IsPopup = false;
            this.mddSelectDevices.Location = new System.Drawing.Point(30, 78);
            this.mddSelectDevices.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.mddSelectDevices.MaxHeight = 500;
            this.mddSelectDevices.MenuControl = null;
            this.mddSelectDevices.MenuPadding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.mddSelectDevices.MenuPopup = null;
            this.mddSelectDevices.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.mddSelectDevices.Name = "mddSelectDevices";
            this.mddSelectDevices.ShowIcon = global::ElreTec.Properties.Resources.down_black;
            this.mddSelectDevices.Size = new System.Drawing.Size(183, 35);
            this.mddSelectDevices.TabIndex = 24;
            this.mddSelectDevices.Tag = "";
            this.mddSelectDevices.Title = "Select device(s)";
            this.mddSelectDevices.Underline = false;
            // 
            // configButton1
            // 
            this.configButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.configButton1.ButtonImage = ((System.Drawing.Image)(resources.GetObject("configButton1.ButtonImage")));
            this.configButton1.Enabled = false;
            this.configButton1.ForeColor = System.Drawing.Color.PaleGreen;
            this.configButton1.Location = new System.Drawing.Point(839, 505);
            this.configButton1.Margin = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.configButton1.Name = "configButton1";
            this.configButton1.Size = new System.Drawing.Size(210, 40);
            this.configButton1.TabIndex = 23;
            this.configButton1.Title = "Configure";
            this.configButton1.Click += new System.EventHandler(this.configButton1_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Location = new System.Drawing.Point(23, 15);
            this.label1.Margin = new System.Windows.Forms.Padding(23, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 25);
            this.label1.TabIndex = 15;
            this.label1.Text = "Presets";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblName.Location = new System.Drawing.Point(30, 45);
            this.lblName.Margin = new System.Windows.Forms.Padding(30, 5, 0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(368, 18);
            this.lblName.TabIndex = 16;
            this.lblName.Text = "(Please attach a device to change settings)";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Location = new System.Drawing.Point(30, 488);
            this.panel2.Margin = new System.Windows.Forms.Padding(30, 3, 30, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1019, 2);
            this.panel2.TabIndex = 18;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(30, 119);
            this.panel1.Margin = new System.Windows.Forms.Padding(30, 3, 30, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1019, 2);
            this.panel1.TabIndex = 17;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(30, 133);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(30, 3, 30, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(1019, 349);
            this.flowLayoutPanel1.TabIndex = 19;
            // 
            // QuickPredefined
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "QuickPredefined";
            this.Size = new System.Drawing.Size(1080, 580);
            this.Load += new System.EventHandler(this.QuickPredefined_Load);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private NoFlickerTableLayout noFlickerTableLayout1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private ConfigButton configButton1;
        private MenuDropDown mddSelectDevices;
    }
}
