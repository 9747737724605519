using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    partial class AnalogOutput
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalogOutput));
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            cmbDB1 = new ComboBox();
            cmbOut = new ComboBox();
            numMin = new NumericUpDown();
            numMax = new NumericUpDown();
            cmbDB2 = new ComboBox();
            label6 = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel1 = new Panel();
            lblHeader = new Label();
            panel3 = new Panel();
            tableLayoutPanel2 = new TableLayoutPanel();
            configButton1 = new ConfigButton();
            ((System.ComponentModel.ISupportInitialize)numMin).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numMax).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = Color.Transparent;
            label2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.ForeColor = Color.Black;
            label2.Location = new Point(3, 0);
            label2.Name = "label2";
            label2.Size = new Size(166, 18);
            label2.TabIndex = 2;
            label2.Text = "Measurement output 1:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = Color.Transparent;
            label3.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.ForeColor = Color.Black;
            label3.Location = new Point(3, 100);
            label3.Name = "label3";
            label3.Size = new Size(90, 18);
            label3.TabIndex = 3;
            label3.Text = "Output type:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = Color.Transparent;
            label4.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label4.ForeColor = Color.Black;
            label4.Location = new Point(403, 0);
            label4.Name = "label4";
            label4.Size = new Size(155, 18);
            label4.TabIndex = 4;
            label4.Text = "Minimum output (dB):";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.BackColor = Color.Transparent;
            label5.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.ForeColor = Color.Black;
            label5.Location = new Point(403, 50);
            label5.Name = "label5";
            label5.Size = new Size(159, 18);
            label5.TabIndex = 5;
            label5.Text = "Maximum output (dB):";
            // 
            // cmbDB1
            // 
            cmbDB1.BackColor = Color.White;
            cmbDB1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmbDB1.ForeColor = Color.Black;
            cmbDB1.FormattingEnabled = true;
            cmbDB1.Location = new Point(221, 3);
            cmbDB1.Name = "cmbDB1";
            cmbDB1.Size = new Size(156, 26);
            cmbDB1.TabIndex = 1;
            cmbDB1.Text = "LAS max";
            // 
            // cmbOut
            // 
            cmbOut.BackColor = Color.White;
            cmbOut.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmbOut.ForeColor = Color.Black;
            cmbOut.FormattingEnabled = true;
            cmbOut.Items.AddRange(new object[] { "0-10V", "4-20mA" });
            cmbOut.Location = new Point(221, 103);
            cmbOut.Name = "cmbOut";
            cmbOut.Size = new Size(156, 26);
            cmbOut.TabIndex = 3;
            cmbOut.Text = "0-10V";
            // 
            // numMin
            // 
            numMin.BackColor = Color.White;
            numMin.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            numMin.ForeColor = Color.Black;
            numMin.Location = new Point(617, 3);
            numMin.Maximum = new decimal(new int[] { 140, 0, 0, 0 });
            numMin.Name = "numMin";
            numMin.Size = new Size(93, 26);
            numMin.TabIndex = 4;
            numMin.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // numMax
            // 
            numMax.BackColor = Color.White;
            numMax.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            numMax.ForeColor = Color.Black;
            numMax.Location = new Point(617, 53);
            numMax.Maximum = new decimal(new int[] { 140, 0, 0, 0 });
            numMax.Name = "numMax";
            numMax.Size = new Size(92, 26);
            numMax.TabIndex = 5;
            numMax.Value = new decimal(new int[] { 120, 0, 0, 0 });
            // 
            // cmbDB2
            // 
            cmbDB2.BackColor = Color.White;
            cmbDB2.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmbDB2.ForeColor = Color.Black;
            cmbDB2.FormattingEnabled = true;
            cmbDB2.Location = new Point(221, 53);
            cmbDB2.Name = "cmbDB2";
            cmbDB2.Size = new Size(156, 26);
            cmbDB2.TabIndex = 2;
            cmbDB2.Text = "LCpeak";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.BackColor = Color.Transparent;
            label6.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.ForeColor = Color.Black;
            label6.Location = new Point(3, 50);
            label6.Name = "label6";
            label6.Size = new Size(166, 18);
            label6.TabIndex = 11;
            label6.Text = "Measurement output 2:";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(panel1, 0, 1);
            tableLayoutPanel1.Controls.Add(lblHeader, 0, 0);
            tableLayoutPanel1.Controls.Add(panel3, 0, 3);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 2);
            tableLayoutPanel1.Controls.Add(configButton1, 0, 4);
            tableLayoutPanel1.Location = new Point(20, 0);
            tableLayoutPanel1.Margin = new Padding(20, 0, 0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            tableLayoutPanel1.Size = new Size(1022, 376);
            tableLayoutPanel1.TabIndex = 13;
            tableLayoutPanel1.Paint += tableLayoutPanel1_Paint;
            // 
            // panel1
            // 
            panel1.BackColor = Color.FromArgb(58, 69, 76);
            panel1.Location = new Point(10, 67);
            panel1.Margin = new Padding(10, 27, 3, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(1009, 3);
            panel1.TabIndex = 16;
            // 
            // lblHeader
            // 
            lblHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblHeader.AutoSize = true;
            lblHeader.BackColor = Color.Transparent;
            lblHeader.Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblHeader.ForeColor = Color.FromArgb(51, 51, 51);
            lblHeader.Location = new Point(0, 15);
            lblHeader.Margin = new Padding(0);
            lblHeader.Name = "lblHeader";
            lblHeader.Size = new Size(183, 25);
            lblHeader.TabIndex = 17;
            lblHeader.Text = "Analog Output";
            lblHeader.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            panel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel3.BackColor = Color.FromArgb(58, 69, 76);
            panel3.Location = new Point(10, 302);
            panel3.Margin = new Padding(10, 3, 3, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(1009, 3);
            panel3.TabIndex = 21;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 4;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 218F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 182F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 214F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 305F));
            tableLayoutPanel2.Controls.Add(label2, 0, 0);
            tableLayoutPanel2.Controls.Add(numMax, 3, 1);
            tableLayoutPanel2.Controls.Add(label6, 0, 1);
            tableLayoutPanel2.Controls.Add(numMin, 3, 0);
            tableLayoutPanel2.Controls.Add(label3, 0, 2);
            tableLayoutPanel2.Controls.Add(label5, 2, 1);
            tableLayoutPanel2.Controls.Add(cmbOut, 1, 2);
            tableLayoutPanel2.Controls.Add(label4, 2, 0);
            tableLayoutPanel2.Controls.Add(cmbDB1, 1, 0);
            tableLayoutPanel2.Controls.Add(cmbDB2, 1, 1);
            tableLayoutPanel2.Location = new Point(3, 93);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 3;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(919, 187);
            tableLayoutPanel2.TabIndex = 23;
            // 
            // configButton1
            // 
            configButton1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            configButton1.ButtonImage = (Image)resources.GetObject("configButton1.ButtonImage");
            configButton1.Enabled = false;
            configButton1.ForeColor = Color.PaleGreen;
            configButton1.Location = new Point(830, 333);
            configButton1.Margin = new Padding(0);
            configButton1.Name = "configButton1";
            configButton1.Size = new Size(192, 40);
            configButton1.TabIndex = 6;
            configButton1.Title = "Configure";
            configButton1.Click += button1_Click;
            configButton1.Load += configButton1_Load;
            // 
            // AnalogOutput
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            BackgroundImageLayout = ImageLayout.Stretch;
            Controls.Add(tableLayoutPanel1);
            DoubleBuffered = true;
            Name = "AnalogOutput";
            Size = new Size(1097, 485);
            ((System.ComponentModel.ISupportInitialize)numMin).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMax).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbDB1;
        private System.Windows.Forms.ComboBox cmbOut;
        private System.Windows.Forms.NumericUpDown numMin;
        private System.Windows.Forms.NumericUpDown numMax;
        private System.Windows.Forms.ComboBox cmbDB2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private ConfigButton configButton1;
    }
}
