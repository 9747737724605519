namespace ElreTec.View
{
    partial class RealTimeData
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
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.chart = new LiveCharts.WinForms.CartesianChart();
            this.timerRangeChange = new System.Windows.Forms.Timer(this.components);
            this.timerShowValue = new System.Windows.Forms.Timer(this.components);
            this.btnAxis = new System.Windows.Forms.Button();
            this.btnBackward = new UserButton();
            this.btnForward = new UserButton();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 30000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // chart
            // 
            this.chart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            this.chart.Size = new System.Drawing.Size(900, 450);
            this.chart.TabIndex = 10;
            this.chart.Text = "cartesianChart1";
            this.chart.DataHover += new LiveCharts.Events.DataHoverHandler(this.chart_DataHover);
            // 
            // timerRangeChange
            // 
            this.timerRangeChange.Interval = 1000;
            this.timerRangeChange.Tick += new System.EventHandler(this.timerRangeChange_Tick);
            // 
            // timerShowValue
            // 
            this.timerShowValue.Interval = 3000;
            this.timerShowValue.Tick += new System.EventHandler(this.timerShowValue_Tick);
            // 
            // btnAxis
            // 
            this.btnAxis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAxis.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnAxis.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.btnAxis.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnAxis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAxis.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAxis.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAxis.Location = new System.Drawing.Point(-1, 424);
            this.btnAxis.Name = "btnAxis";
            this.btnAxis.Size = new System.Drawing.Size(29, 27);
            this.btnAxis.TabIndex = 11;
            this.btnAxis.Text = "...";
            this.btnAxis.UseVisualStyleBackColor = false;
            this.btnAxis.Click += new System.EventHandler(this.btnAxis_Click_1);
            // 
            // btnBackward
            // 
            this.btnBackward.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.btnBackward.BackColor = System.Drawing.Color.Transparent;
            this.btnBackward.ButtonImage = global::ElreTec.Properties.Resources.left;
            this.btnBackward.Location = new System.Drawing.Point(0, 0);
            this.btnBackward.Name = "btnBackward";
            this.btnBackward.Size = new System.Drawing.Size(29, 417);
            this.btnBackward.TabIndex = 9;
            this.btnBackward.Click += new System.EventHandler(this.btnBackward_Click);
            // 
            // btnForward
            // 
            this.btnForward.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnForward.BackColor = System.Drawing.Color.Transparent;
            this.btnForward.ButtonImage = global::ElreTec.Properties.Resources.right;
            this.btnForward.Location = new System.Drawing.Point(871, 0);
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(29, 450);
            this.btnForward.TabIndex = 8;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // RealTimeData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnAxis);
            this.Controls.Add(this.btnBackward);
            this.Controls.Add(this.btnForward);
            this.Controls.Add(this.chart);
            this.DoubleBuffered = true;
            this.Name = "RealTimeData";
            this.Size = new System.Drawing.Size(900, 450);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private UserButton btnForward;
        private UserButton btnBackward;
        private LiveCharts.WinForms.CartesianChart chart;
        private System.Windows.Forms.Timer timerRangeChange;
        private System.Windows.Forms.Timer timerShowValue;
        private System.Windows.Forms.Button btnAxis;
    }
}
