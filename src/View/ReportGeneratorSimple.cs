using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Model.Reporting;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    /// <summary>
    /// The library's quick report: title, noise limits and the sections of a PeriodicReport made
    /// from the loaded measurements. OK writes the choices into the report handed in, which the
    /// caller then turns into a PDF.
    /// </summary>
    public class ReportGeneratorSimple : SEdialog
    {
        private static readonly SectionType[] _types =
        {
            SectionType.DeviceSummary, SectionType.LineChart, SectionType.HourColumns,
            SectionType.DayColumns, SectionType.DailyLineChart, SectionType.Lden
        };
        private static readonly string[] _typeNames =
        {
            "Device summary", "Line chart", "Hourly averages", "Daily averages", "Daily charts with limits", "Lden"
        };

        private readonly TextBox _title = new TextBox();
        private readonly CheckBox[] _sections = new CheckBox[_types.Length];
        private PeriodicReport _report = new PeriodicReport();
        private Measurement _measurement = Measurement.leq1min;
        private float _lower, _upper;

        public ReportGeneratorSimple()
        {
            Title = "Create report";
            Message = "";
            ClientSize = new Size(440, 350);
            var lblTitle = new Label { Text = "Title" };
            lblTitle.SetBounds(20, 55, 80, 24);
            _title.SetBounds(100, 52, 320, 24);
            var controls = new List<Control> { lblTitle, _title };
            for (int i = 0; i < _types.Length; i++)
            {
                _sections[i] = new CheckBox { Text = _typeNames[i] };
                _sections[i].SetBounds(20, 95 + i * 32, 260, 26);
                controls.Add(_sections[i]);
            }
            controls.Add(Button("Noise limits...", 95, (s, e) => EditNoiseLimits()));
            controls.Add(Button("Limits...", 95 + 4 * 32, (s, e) => EditDailyLimits(SectionType.DailyLineChart)));
            controls.Add(Button("Limits...", 95 + 5 * 32, (s, e) => EditDailyLimits(SectionType.Lden)));
            foreach (Control c in controls)
            {
                Controls.Add(c);
                c.BringToFront();
            }
            ((Control)AcceptButton).Click += (s, e) => Apply();
        }

        private static Button Button(string text, int top, System.EventHandler click)
        {
            var b = new Button { Text = text };
            b.SetBounds(290, top, 130, 26);
            b.Click += click;
            return b;
        }

        public PeriodicReport ReportGenerator
        {
            get { return _report; }
            set
            {
                _report = value;
                _title.Text = _report.Title;
                _lower = _report.LowerLimit;
                _upper = _report.UpperLimit;
                for (int i = 0; i < _types.Length; i++)
                {
                    var section = _report.Sections.Find(x => x.Type == _types[i]);
                    _sections[i].Checked = section != null;
                    if (section != null && (_types[i] == SectionType.DeviceSummary || _types[i] == SectionType.LineChart))
                        _measurement = section.Measurements[0];
                }
            }
        }

        private void EditNoiseLimits()
        {
            var dlg = new NoiseLimitsDialog();
            dlg.SetBackgroundImage(null);
            dlg.ShowGreenButon(false);
            dlg.SetLimits(0, _lower, _upper);
            dlg.SetMeasurement(_measurement);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _lower = dlg.GetValue(LED.Yellow);
                _upper = dlg.GetValue(LED.Red);
                _measurement = dlg.GetMeasurement();
            }
        }

        private void EditDailyLimits(SectionType type)
        {
            var section = Section(type);
            var dlg = new DailyLimitsDialogDetails { DailyLimits = section.LimitsDetailed };
            dlg.ShowPenalty(type == SectionType.Lden);
            if (dlg.ShowDialog() == DialogResult.OK)
                section.LimitsDetailed = dlg.DailyLimits;
            _sections[System.Array.IndexOf(_types, type)].Checked = true;
        }

        /// <summary>
        /// The report's section of that type, added with the defaults of the periodic report
        /// dialog when it has none: whole-hour values for the hourly chart, and minute values
        /// (or hours past a day) for the others.
        /// </summary>
        private ReportSection Section(SectionType type)
        {
            var section = _report.Sections.Find(x => x.Type == type);
            if (section != null)
                return section;
            bool overADay = (_report.EndTime - _report.StartTime).TotalHours > 24;
            Measurement m = type == SectionType.HourColumns || (type == SectionType.DayColumns && overADay)
                ? Measurement.leq60min : Measurement.leq1min;
            section = new ReportSection { Type = type, Measurements = new List<Measurement> { m } };
            if (type == SectionType.DeviceSummary)
                section.Measurements.Add(Measurement.LCpeak);
            if (type == SectionType.DailyLineChart || type == SectionType.Lden)
                section.LimitsDetailed = new DailyLimitsDetailed();
            _report.Sections.Add(section);
            return section;
        }

        /// <summary>
        /// Writes title, limits and the ticked sections into the report; the measurement chosen
        /// with the limits goes into the summary and the line chart.
        /// </summary>
        private void Apply()
        {
            _report.Title = _title.Text;
            _report.LowerLimit = _lower;
            _report.UpperLimit = _upper;
            for (int i = 0; i < _types.Length; i++)
            {
                if (!_sections[i].Checked)
                {
                    _report.Sections.RemoveAll(x => x.Type == _types[i]);
                    continue;
                }
                var section = Section(_types[i]);
                if (_types[i] == SectionType.DeviceSummary || _types[i] == SectionType.LineChart)
                    section.Measurements[0] = _measurement;
            }
        }
    }
}
