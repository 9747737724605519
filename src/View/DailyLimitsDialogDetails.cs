/*
 * Builds a grid of time pickers and number boxes, one start time and one limit for each of three
 * day types and three periods, and maps it onto DailyLimitsDetailed by reflection. Property names
 * are formed from the _days and _periods arrays, so the grid indices d and p pick the matching
 * property, such as WD_DayStart or Sun_NightLimit. Reading DailyLimits copies the controls into a
 * fresh object, and setting it copies a given object, or a default one when null, into the
 * controls. The constructor ends by setting DailyLimits, so every control starts from the values
 * of a new DailyLimitsDetailed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Model.Reporting;

namespace ElreTec.View
{
    /// <summary>
    /// Editor for DailyLimitsDetailed: for weekdays, Saturday and Sunday the start of day, evening
    /// and night and the limit of each, plus the evening and night penalties. DailyLimits hands
    /// back a new object, so the one given is left as it was when the dialog is cancelled.
    /// </summary>
    public class DailyLimitsDialogDetails : SEdialog
    {
        /// <summary>
        /// Prefixes of the property names, indexed by the first grid index d. Their order must
        /// match _dayNames, which gives the row captions.
        /// </summary>
        private static readonly string[] _days = { "WD", "Sat", "Sun" };
        private static readonly string[] _dayNames = { "Monday-Friday", "Saturday", "Sunday" };
        /// <summary>
        /// Used both in the column captions and in the reflected property names. If an entry is
        /// renamed, GetProperty in Property finds nothing for it.
        /// </summary>
        private static readonly string[] _periods = { "Day", "Evening", "Night" };

        /// <summary>
        /// Indexed [day, period]. Each sits in table row d + 1, starts in columns 1 to 3 and limits
        /// in columns 4 to 6.
        /// </summary>
        private readonly DateTimePicker[,] _starts = new DateTimePicker[3, 3];
        private readonly NumericUpDown[,] _limits = new NumericUpDown[3, 3];
        /// <summary>
        /// Penalties range from 0 to 30 dB and limits from 0 to 140 dB, since Minimum keeps the
        /// NumericUpDown default of 0.
        /// </summary>
        private readonly NumericUpDown _eveningPenalty = Number(30);
        private readonly NumericUpDown _nightPenalty = Number(30);
        private readonly Label _lblEveningPenalty = new Label { Text = "Evening penalty (dB)", AutoSize = true, Anchor = AnchorStyles.Left };
        private readonly Label _lblNightPenalty = new Label { Text = "Night penalty (dB)", AutoSize = true, Anchor = AnchorStyles.Left };

        public DailyLimitsDialogDetails()
        {
            Title = "Day, evening and night limits";
            Message = "The time each period starts, and its limit in dB.";
            ClientSize = new Size(680, 290);
            // Seven columns: the row caption in column 0, three start columns and three limit
            // columns. Rows 1 to 3 are the day types and row 4 holds the penalties.
            var table = new NoFlickerTableLayout { Location = new Point(20, 90), AutoSize = true, ColumnCount = 7, RowCount = 5 };
            for (int p = 0; p < 3; p++)
            {
                table.Controls.Add(Caption(_periods[p] + " from"), 1 + p, 0);
                table.Controls.Add(Caption(_periods[p] + " limit"), 4 + p, 0);
            }
            for (int d = 0; d < 3; d++)
            {
                table.Controls.Add(Caption(_dayNames[d]), 0, d + 1);
                for (int p = 0; p < 3; p++)
                {
                    _starts[d, p] = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true, Width = 80 };
                    _limits[d, p] = Number(140);
                    table.Controls.Add(_starts[d, p], 1 + p, d + 1);
                    table.Controls.Add(_limits[d, p], 4 + p, d + 1);
                }
            }
            // On the penalty row, the night label starts at column 4 and spans two columns. This
            // puts its box in column 6, under the night limit.
            table.Controls.Add(_lblEveningPenalty, 0, 4);
            table.Controls.Add(_eveningPenalty, 1, 4);
            table.Controls.Add(_lblNightPenalty, 4, 4);
            table.Controls.Add(_nightPenalty, 6, 4);
            table.SetColumnSpan(_lblNightPenalty, 2);
            Controls.Add(table);
            table.BringToFront();
            // Setting the property here fills every control from a default DailyLimitsDetailed.
            DailyLimits = new DailyLimitsDetailed();
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }

        private static NumericUpDown Number(int max)
        {
            return new NumericUpDown { Maximum = max, Width = 70 };
        }

        /// <summary>
        /// Only visibility changes. The penalty values still go into DailyLimits whether shown or
        /// not.
        /// </summary>
        public void ShowPenalty(bool show)
        {
            _eveningPenalty.Visible = _nightPenalty.Visible = show;
            _lblEveningPenalty.Visible = _lblNightPenalty.Visible = show;
        }

        public DailyLimitsDetailed DailyLimits
        {
            get
            {
                var limits = new DailyLimitsDetailed
                {
                    EveningPenalty = (float)_eveningPenalty.Value,
                    NightPenalty = (float)_nightPenalty.Value
                };
                // Only the time of day counts. Each start is moved onto this one fixed date, so a
                // picker showing 22:30 yields 22:30 on that date whatever date the picker holds.
                var origin = new DateTime(2000, 1, 1);
                for (int d = 0; d < 3; d++)
                {
                    for (int p = 0; p < 3; p++)
                    {
                        Property(d, p, "Start").SetValue(limits, origin.Add(_starts[d, p].Value.TimeOfDay));
                        Property(d, p, "Limit").SetValue(limits, (float)_limits[d, p].Value);
                    }
                }
                return limits;
            }
            set
            {
                // A null value resets every control to the defaults of a new DailyLimitsDetailed.
                var limits = value ?? new DailyLimitsDetailed();
                _eveningPenalty.Value = (decimal)limits.EveningPenalty;
                _nightPenalty.Value = (decimal)limits.NightPenalty;
                for (int d = 0; d < 3; d++)
                {
                    for (int p = 0; p < 3; p++)
                    {
                        // The picker shows only the time; it keeps today's date so the value
                        // stays within its range.
                        _starts[d, p].Value = DateTime.Today.Add(((DateTime)Property(d, p, "Start").GetValue(limits)).TimeOfDay);
                        // GetValue returns a boxed float, so it is unboxed as float before the
                        // decimal conversion. A limit outside 0 to 140, or a penalty outside 0 to
                        // 30, makes the NumericUpDown assignment throw
                        // ArgumentOutOfRangeException.
                        _limits[d, p].Value = (decimal)(float)Property(d, p, "Limit").GetValue(limits);
                    }
                }
            }
        }

        /// <summary>
        /// The DailyLimitsDetailed property of a day and period, e.g. Sat_EveningStart.
        /// </summary>
        private static System.Reflection.PropertyInfo Property(int day, int period, string kind)
        {
            return typeof(DailyLimitsDetailed).GetProperty(_days[day] + "_" + _periods[period] + kind);
        }
    }
}
