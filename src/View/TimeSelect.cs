using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Popup for the part of each day to load: a from and a to time of day (whole day, 00:00 to
    /// 23:59:59, at first). Each change raises OnTimeChanged(StartTime, EndTime).
    /// </summary>
    public class TimeSelect : Interfaces.PopupMenu
    {
        public delegate void TimeSelectionChanged(TimeSpan start, TimeSpan end);
        public event TimeSelectionChanged OnTimeChanged;

        private readonly DateTimePicker _start = new DateTimePicker();
        private readonly DateTimePicker _end = new DateTimePicker();

        public TimeSelect() : base(true)
        {
            ClientSize = new Size(260, 130);
            SetupDropdown();
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            AddPicker("From", _start, 50, new TimeSpan(0, 0, 0));
            AddPicker("To", _end, 90, new TimeSpan(23, 59, 59));
        }

        public TimeSpan StartTime
        {
            get { return _start.Value.TimeOfDay; }
        }

        public TimeSpan EndTime
        {
            get { return _end.Value.TimeOfDay; }
        }

        private void AddPicker(string text, DateTimePicker picker, int top, TimeSpan time)
        {
            picker.Format = DateTimePickerFormat.Custom;
            picker.CustomFormat = "HH:mm";
            picker.ShowUpDown = true;
            picker.Value = DateTime.Today.Add(time);
            picker.Bounds = new Rectangle(90, top, 100, 28);
            picker.ValueChanged += (s, e) => OnTimeChanged?.Invoke(StartTime, EndTime);
            Controls.Add(new Label { Text = text, Bounds = new Rectangle(20, top, 60, 28), TextAlign = ContentAlignment.MiddleLeft });
            Controls.Add(picker);
        }
    }
}
