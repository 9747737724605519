/*
 * Lists Common.Reports in a ListView, with each row tagged with its PeriodicReport, and changes
 * the list through dialogs and Common's add, update and remove calls. After every action, and
 * whenever the page becomes visible, RefreshList rebuilds the rows from Common.Reports, so the
 * list shows what is stored. Sending runs on a worker task and reports through ProgressIndicator.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using System.Windows.Forms;
using ElreTec.Controller.Reporting;
using ElreTec.Model;
using ElreTec.Model.Reporting;
using Common = ElreTec.Model.Reporting.Common;

namespace ElreTec.View
{
    /// <summary>
    /// The periodic reports page: the list of reports the report monitor sends, with add and edit
    /// (in ReportGeneratorDialog), remove, and send now.
    /// </summary>
    public class DefineReport : UserControl
    {
        /// <summary>
        /// Only one row can be selected, so Selected reads just the first selected item.
        /// HideSelection false keeps the row marked while a button has focus.
        /// </summary>
        private readonly ListView _list = new ListView { View = System.Windows.Forms.View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        public DefineReport()
        {
            Size = new Size(1069, 512);
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            var title = new Label { Text = "Periodic reports", AutoSize = true, Location = new Point(30, 40), Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0) };
            var line = new Panel { BackColor = Color.FromArgb(58, 69, 76), Bounds = new Rectangle(30, 75, 1010, 1) };
            _list.Bounds = new Rectangle(30, 90, 1010, 340);
            _list.Columns.Add("Title", 280);
            _list.Columns.Add("Sent", 200);
            _list.Columns.Add("Measurements", 160);
            _list.Columns.Add("Devices", 90);
            _list.Columns.Add("Recipients", 270);
            _list.DoubleClick += (s, e) => EditReport();
            Controls.AddRange(new Control[]
            {
                title, line, _list,
                Button("Add", 30, (s, e) => AddReport()),
                Button("Edit", 232, (s, e) => EditReport()),
                Button("Remove", 434, (s, e) => RemoveReport()),
                Button("Send now", 848, (s, e) => SendReport())
            });
            // Rebuilding on each show picks up any change to Common.Reports made while the page
            // was hidden.
            VisibleChanged += (s, e) =>
            {
                if (Visible)
                    RefreshList();
            };
            RefreshList();
        }

        /// <summary>
        /// All buttons share the row at y 450 and the same 192-pixel image. Lefts of 30, 232 and
        /// 434 leave 10 pixels between neighbouring buttons.
        /// </summary>
        private static ConfigButton Button(string title, int left, EventHandler click)
        {
            var b = new ConfigButton { Title = title, Location = new Point(left, 450), ButtonImage = Properties.Resources._192x40_configuration_pasiv };
            b.Click += click;
            return b;
        }

        private void RefreshList()
        {
            _list.Items.Clear();
            foreach (PeriodicReport r in Common.Reports)
            {
                // A daily report shows only its time. A weekly one also shows the weekday of
                // GenerateTime, e.g. "Weekly, Monday at 16:01".
                string sent = r.GenerateInterval == PeriodicReport.Interval.Day
                    ? "Daily at " + r.GenerateTime.ToString("HH:mm")
                    : "Weekly, " + r.GenerateTime.DayOfWeek + " at " + r.GenerateTime.ToString("HH:mm");
                // MeasurementsFrom and MeasurementsTo are TimeSpans, so the colon must be escaped
                // in the format; 8 hours shows as 08:00.
                _list.Items.Add(new ListViewItem(new[]
                {
                    r.Title, sent, r.MeasurementsFrom.ToString(@"hh\:mm") + " - " + r.MeasurementsTo.ToString(@"hh\:mm"),
                    r.Devices.Count.ToString(), string.Join(", ", r.Emails)
                }) { Tag = r });
            }
        }

        private PeriodicReport Selected
        {
            // This is null when no row is selected, and every caller returns early in that case.
            get { return _list.SelectedItems.Count > 0 ? (PeriodicReport)_list.SelectedItems[0].Tag : null; }
        }

        private void AddReport()
        {
            // The dialog's own default window: 08:00 to 16:00, generated at 16:01.
            var dlg = new ReportGeneratorDialog
            {
                ReportGenerator = new PeriodicReport
                {
                    Title = "New report",
                    MeasurementsFrom = TimeSpan.FromHours(8),
                    MeasurementsTo = TimeSpan.FromHours(16),
                    GenerateTime = DateTime.Today.AddHours(16).AddMinutes(1)
                }
            };
            // The report is added only on OK, but the list is rebuilt either way.
            if (dlg.ShowDialog() == DialogResult.OK)
                Common.AddReport(dlg.ReportGenerator);
            RefreshList();
        }

        /// <summary>
        /// The dialog edits a copy, since it changes the report it is given even when cancelled.
        /// </summary>
        private void EditReport()
        {
            if (Selected == null)
                return;
            PeriodicReport copy;
            // A BinaryFormatter round trip gives a deep copy. This needs PeriodicReport to be
            // serializable.
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, Selected);
                stream.Position = 0;
                copy = (PeriodicReport)formatter.Deserialize(stream);
            }
            var dlg = new ReportGeneratorDialog { ReportGenerator = copy };
            // On OK the edited copy is passed to UpdateReport. On cancel it is dropped and the
            // stored report is left as it was.
            if (dlg.ShowDialog() == DialogResult.OK)
                Common.UpdateReport(copy);
            RefreshList();
        }

        private void RemoveReport()
        {
            PeriodicReport report = Selected;
            if (report == null)
                return;
            var confirm = new SEdialog { Title = "Remove report", Message = "Remove the report \"" + report.Title + "\"?" };
            // The report is removed by its Id, and only after the confirmation is accepted.
            if (confirm.ShowDialog() == DialogResult.OK)
                Common.RemoveReport(report.Id);
            RefreshList();
        }

        /// <summary>
        /// Creates and mails the report for its last period now, as the report monitor does at the
        /// report's time.
        /// </summary>
        private void SendReport()
        {
            PeriodicReport report = Selected;
            if (report == null)
                return;
            // The send runs on a pool thread so the page stays responsive. Progress and any error
            // are reported from that thread, and the list is not refreshed afterwards.
            Task.Run(() =>
            {
                ProgressIndicator.DescribeAction("Sending report " + report.Title + "...");
                ProgressIndicator.HandleProgress(10);
                try
                {
                    new ReportMonitor().SendReport(report);
                    ProgressIndicator.HandleProgress(100);
                }
                catch (Exception ex)
                {
                    ProgressIndicator.HandleError("Error sending report: " + ex.Message);
                }
            });
        }
    }
}
