/*
 * A horizontal threshold slider with three draggable markers (green, yellow, red) that turns pixel
 * positions into whole values from 20 to 120. All three marker buttons share one set of mouse
 * handlers: MouseDown records the pressed button, MouseMove shifts it sideways, and
 * UpdateAllLimits then clamps the markers, keeps them in green, yellow, red order, stretches the
 * coloured bar panels between them, recomputes the stored values and raises OnLimitChange. The
 * _green, _yellow and _red fields keep the last values so that SetLimits and Resize can re-place
 * the markers from values through ValueToAbsolutePosition before calling UpdateAllLimits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Properties;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    public partial class LimitSlider : UserControl
    {
        /// <summary>
        /// Button being dragged; null when no drag is in progress, so MouseMove over an unpressed
        /// button does nothing.
        /// </summary>
        private Control _activeControl;
        /// <summary>
        /// Grip point inside the dragged button at press time. It is not updated while moving
        /// because e.Location is relative to the button, which follows the cursor, so the same
        /// point keeps the grip offset.
        /// </summary>
        private Point _previousLocation;
        /// <summary>
        /// Last computed thresholds; _green starts at 0, which maps to the lower end, while yellow
        /// and red start at 60 and 80.
        /// </summary>
        private float _green, _yellow = 60, _red = 80;
        #region Constructor
        public LimitSlider()
        {
            InitializeComponent();
        }
        #endregion
        private void LimitSlider_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
        }
        public void ShowGreenButon(bool show)
        {
            btnGreenLevel.Visible = show;
            // Hiding the green marker parks it at the lower end; after clamping in UpdateAllLimits
            // its centre sits on pnlLowerLimit, so _green is read back as 20, not 0.
            if (show == false)
            {
                _green = 0;
                btnGreenLevel.Left = ValueToAbsolutePosition(_green);
                UpdateAllLimits();
                this.Invalidate();
            }
        }
        private void btnGreenLevel_MouseDown(object sender, MouseEventArgs e)
        {
            //keep track of control being moved and where mouse
            //was when moving started
            _activeControl = sender as Control;
            _previousLocation = e.Location;
            this.Cursor = Cursors.Hand;
        }
		/// <summary>
		/// Values outside 20 to 120 land at the ends through ValueToAbsolutePosition, and
		/// UpdateAllLimits then overwrites the fields with rounded values read back from the marker
		/// positions.
		/// </summary>
		public void SetLimits(float green, float yellow, float red)
        {
            _green = green;
            _yellow = yellow;
            _red = red;
            btnGreenLevel.Left = ValueToAbsolutePosition(green);
            btnYellowLevel.Left = ValueToAbsolutePosition(yellow);
            btnRedLevel.Left = ValueToAbsolutePosition(red);
            UpdateAllLimits();
            this.Invalidate();
        }
        /// <summary>
        /// Retrieves the value at which a particular LED will illuminate.
        /// </summary>
        public float GetValue(LED led)
        {
            // Reads the button centre rather than the stored field, giving a rounded value clamped
            // to 20 to 120; an LED outside the three cases returns 0.
            float returnVal = 0.0f;
            switch (led)
            {
                case LED.Green:
                    returnVal = ValueFromAbsolutePosition(btnGreenLevel.Left + btnGreenLevel.Width / 2);
                    break;
                case LED.Yellow:
                    returnVal = ValueFromAbsolutePosition(btnYellowLevel.Left + btnYellowLevel.Width / 2);
                    break;
                case LED.Red:
                    returnVal = ValueFromAbsolutePosition(btnRedLevel.Left + btnRedLevel.Width / 2);
                    break;
            }
            return returnVal;
        }
        /// <summary>
        /// Returns the Left that centres a marker on value, with 20 at pnlLowerLimit.Left and 120
        /// at pnlUpperLimit.Left. Example with limits 8 and 765 and button width 14: value 60 gives
        /// weight 0.4, 0.4 * 757 - 7 = 295.8, truncated to 295, plus 8 = 303.
        /// </summary>
        private int ValueToAbsolutePosition(float value)
        {
            float lLimit = (float)pnlLowerLimit.Left;
            float uLimit = (float)pnlUpperLimit.Left;
            float buttonWidth = (float)btnGreenLevel.Width;
            float low = 20, high = 120;
            float weight = (value - low) / (high - low);
            if (weight > 1)
                weight = 1;
            if (weight < 0)
                weight = 0;
            return (int)lLimit + (int)((float)(weight * (uLimit - lLimit) - buttonWidth / 2));
        }
        /// <summary>
        /// Inverse mapping for a centre x. Continuing the example, centre 303 + 7 = 310 gives (310
        /// - 8) / 757 ≈ 0.399, so 20 + 39.9 = 59.9, rounded to 60.
        /// </summary>
        private float ValueFromAbsolutePosition(int position)
        {
            float lLimit = (float)pnlLowerLimit.Left;
            float uLimit = (float)pnlUpperLimit.Left;
            float absPosition = (float)position - lLimit;
            float normal = absPosition / (uLimit - lLimit);
            float low = 20, high = 120;
            if (normal > 1)
                normal = 1;
            if (normal < 0)
                normal = 0;
            return (float)Math.Round(low + normal * (high - low));
        }
        private void btnGreenLevel_MouseMove(object sender, MouseEventArgs e)
        {
            // This handler serves all three marker buttons, so only the button that got MouseDown
            // moves, and only horizontally.
            if ((_activeControl != null) && (_activeControl == sender))
            {
                Point p = _activeControl.Location;
                p.Offset(e.Location.X - _previousLocation.X, 0);
                _activeControl.Location = p;
                //ensures that Control cannot be moved off form
                UpdateAllLimits();
            }
        }
        /// <summary>
        /// First clamps each marker between the two limit panels, then keeps the order by pulling
        /// green back to yellow and yellow back to red.
        /// </summary>
        private void UpdateAllLimits()
        {
            if (btnGreenLevel.Left - btnGreenLevel.Width / 2 < pnlLowerLimit.Left)
                btnGreenLevel.Left = pnlLowerLimit.Left - btnGreenLevel.Width / 2;
            if (btnYellowLevel.Left - btnYellowLevel.Width < pnlLowerLimit.Left)
                btnYellowLevel.Left = pnlLowerLimit.Left - btnYellowLevel.Width;
            if (btnRedLevel.Left - btnRedLevel.Width < pnlLowerLimit.Left)
                btnRedLevel.Left = pnlLowerLimit.Left - btnRedLevel.Width;

            if (btnGreenLevel.Left + btnGreenLevel.Width / 2 > pnlUpperLimit.Left)
                btnGreenLevel.Left = pnlUpperLimit.Left - btnGreenLevel.Width / 2;
            if (btnYellowLevel.Left + btnYellowLevel.Width / 2 > pnlUpperLimit.Left)
                btnYellowLevel.Left = pnlUpperLimit.Left - btnYellowLevel.Width / 2;
            if (btnRedLevel.Left + btnRedLevel.Width / 2 > pnlUpperLimit.Left)
                btnRedLevel.Left = pnlUpperLimit.Left - btnRedLevel.Width / 2;

            // Grey bar runs from its left position up to the green marker.
            pnlBelow.Width = btnGreenLevel.Left - pnlBelow.Left;

            if (btnGreenLevel.Left > btnYellowLevel.Left)
            {
                btnGreenLevel.Left = btnYellowLevel.Left;
            }
            // With green hidden, the green bar starts at the marker's left edge instead of its
            // centre.
            if (btnGreenLevel.Visible)
            {
                pnlGreen.Left = btnGreenLevel.Left + btnGreenLevel.Width / 2;
                pnlGreen.Width = btnYellowLevel.Left - pnlGreen.Left;
            }
            else
            {
                pnlGreen.Left = btnGreenLevel.Left;
                pnlGreen.Width = btnYellowLevel.Left - pnlGreen.Left;
            }

            if (btnYellowLevel.Left > btnRedLevel.Left)
                btnYellowLevel.Left = btnRedLevel.Left;
            pnlYellow.Left = btnYellowLevel.Left + btnYellowLevel.Width;
            pnlYellow.Width = btnRedLevel.Left - pnlYellow.Left;
            pnlRed.Left = btnRedLevel.Left + btnRedLevel.Width;
            // Red bar fills to the control's right edge.
            pnlRed.Width = this.Width - pnlRed.Left;

            // Values are read from marker centres after the clamping above, so they match what the
            // user sees.
            _green = ValueFromAbsolutePosition(btnGreenLevel.Left + btnGreenLevel.Width / 2);
            _yellow = ValueFromAbsolutePosition(btnYellowLevel.Left + btnYellowLevel.Width / 2);
            _red = ValueFromAbsolutePosition(btnRedLevel.Left + btnRedLevel.Width / 2);

            lblGreen.Text = string.Format("{0:0}", _green);
            lblYellow.Text = string.Format("{0:0}", _yellow);
            lblRed.Text = string.Format("{0:0}", _red);

            lblGreen.Left = btnGreenLevel.Left;
            lblYellow.Left = btnYellowLevel.Left;
            lblRed.Left = btnRedLevel.Left + btnRedLevel.Width / 2;

            // Raised on every call, including each mouse move during a drag, on load, resize and
            // SetLimits.
            if (OnLimitChange != null)
                OnLimitChange(_green, _yellow, _red);
        }
        private void btnGreenLevel_MouseUp(object sender, MouseEventArgs e)
        {
            _activeControl = null;
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Ends any drag when the cursor leaves the control and re-applies the clamping.
        /// </summary>
        private void LimitSlider_MouseLeave(object sender, EventArgs e)
        {
            _activeControl = null;
            this.Cursor = Cursors.Default;
            UpdateAllLimits();
            this.Invalidate();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.Invalidate();
        }
        private void LimitSlider_Load(object sender, EventArgs e)
        {
            UpdateAllLimits();

        }

        /// <summary>
        /// pnlUpperLimit is anchored to the right, so resizing moves the 120 end; markers are
        /// re-placed from the stored values rather than left at their old pixel positions.
        /// </summary>
        private void LimitSlider_Resize(object sender, EventArgs e)
        {
            btnGreenLevel.Left = ValueToAbsolutePosition(_green);
            btnYellowLevel.Left = ValueToAbsolutePosition(_yellow);
            btnRedLevel.Left = ValueToAbsolutePosition(_red);
            UpdateAllLimits();
            this.Invalidate();
        }
        public delegate void LimitChange(float green, float yellow, float red);
        public event LimitChange OnLimitChange;
    }
}
