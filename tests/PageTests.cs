/*
 * Hosts settings pages in a plain Form and drives them. Dialogs they open modally are answered by
 * WhenOpen callbacks armed before the click. Report changes made on DefineReport are checked by
 * reloading the stored reports. The email page is saved with an invalid and then a valid recipient
 * list, and the default config and alarm settings are restored afterwards.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.Model;
using ElreTec.View;
using Xunit;
using Reports = ElreTec.Model.Reporting.Common;

namespace Tests
{
    /// <summary>
    /// The settings pages, shown in a window as the program shows them, with the dialogs they
    /// open answered by the test.
    /// </summary>
    public class PageTests
    {
        /// <summary>
        /// Runs act on the first visible window of type T once one opens (a modal dialog's own
        /// message loop runs the timer).
        /// </summary>
        internal static void WhenOpen<T>(Action<T> act) where T : Form
        {
            // The timer must be started before the click that opens a modal dialog, because
            // ShowDialog blocks the caller; the dialog's own loop then fires the ticks.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                // Stopping before act means a later tick cannot run act a second time while the
                // form is still open.
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        static Form Host(UserControl page)
        {
            // The host's client area matches the page so the page fits exactly.
            var form = new Form { ClientSize = page.Size };
            form.Controls.Add(page);
            form.Show();
            return form;
        }

        internal static T Find<T>(Control page, string name) where T : Control
        {
            // Searches child controls recursively; Single throws unless exactly one control has
            // the name.
            return (T)page.Controls.Find(name, true).Single();
        }

        internal static void Click(Control page, string buttonTitle)
        {
            // Raises OnClick by name through ViewControlTests.Raise with EventArgs.Empty. The
            // title must match exactly one ConfigButton placed directly on the page.
            ViewControlTests.Raise(page.Controls.OfType<ConfigButton>().Single(b => b.Title == buttonTitle), "OnClick", EventArgs.Empty);
        }

        static void Rename(ReportGeneratorDialog dlg, string title)
        {
            Find<TextBox>(dlg, "txtName").Text = title;
            Find<Button>(dlg, "btnOk").PerformClick();
        }

        /// <summary>
        /// Selects the report in the page's list, shown again so that it lists the reports as
        /// read back last.
        /// </summary>
        static void Select(DefineReport page, string title)
        {
            page.Hide();
            page.Show();
            page.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == title).Selected = true;
        }

        static string[] StoredTitles()
        {
            // Reloads from storage, so the titles reflect what was saved rather than the in-memory
            // list.
            Reports.LoadReports();
            return Reports.Reports.Select(r => r.Title).ToArray();
        }

        [Fact]
        public void ReportsAddedEditedAndRemovedOnThePageAreStoredAndReadBack()
        {
            // GUID suffixes keep the titles unique, so reports stored by earlier runs cannot
            // match.
            string weekly = "Weekly " + Guid.NewGuid(), daily = "Daily " + Guid.NewGuid();
            var page = new DefineReport();
            using (Host(page))
            {
                // Armed before Add, which opens the dialog modally; the callback names the report
                // and presses OK.
                WhenOpen<ReportGeneratorDialog>(d => Rename(d, weekly));
                Click(page, "Add");
                Assert.Contains(weekly, StoredTitles());

                // A cancelled edit leaves the report as it was, though the dialog adds a section
                // to the report it shows as soon as its box is ticked.
                Select(page, weekly);
                WhenOpen<ReportGeneratorDialog>(d =>
                {
                    Find<CheckBox>(d, "chkDeviceAverage").Checked = true;
                    Find<Button>(d, "btnClose").PerformClick();
                });
                Click(page, "Edit");
                Assert.Empty(Reports.Reports.Single(r => r.Title == weekly).Sections);

                Select(page, weekly);
                WhenOpen<ReportGeneratorDialog>(d => Rename(d, daily));
                Click(page, "Edit");
                var titles = StoredTitles();
                Assert.Contains(daily, titles);
                Assert.DoesNotContain(weekly, titles);
                // The test never sets LowerLimit, so 60 is the value the report was given when
                // added, and renaming keeps it.
                Assert.Equal(60f, Reports.Reports.Single(r => r.Title == daily).LowerLimit);

                Select(page, daily);
                // Remove asks for confirmation in an SEdialog; pressing its accept button
                // confirms.
                WhenOpen<SEdialog>(d => ((Button)d.AcceptButton).PerformClick());
                Click(page, "Remove");
                Assert.DoesNotContain(daily, StoredTitles());
            }
        }

        [Fact]
        public void EmailPageStoresTheAccountAndOfflineAlarmOnlyWhenEveryAddressIsValid()
        {
            var files = new Common.Files();
            new FileHelper.RsDirPermissions().SetEveryoneAccess(files.FileDir());
            // Kept so that finally can put the wireless alarm settings back.
            var alarm = Common.EmailAlarmSettingsWireless;
            // Starting from the default config makes the page load with Use default ticked and an
            // empty password, as asserted.
            Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
            var page = new DefineEmailConfiguration();
            try
            {
                using (Host(page))
                {
                    page.LoadSettings();
                    Assert.True(Find<CheckBox>(page, "chkUseDefault").Checked);
                    Assert.Equal("", Find<TextBox>(page, "txtPassword").Text);

                    Find<CheckBox>(page, "chkUseDefault").Checked = false;
                    Find<TextBox>(page, "txtSender").Text = "alarms@site.example";
                    Find<TextBox>(page, "txtPassword").Text = "s3cret";
                    Find<TextBox>(page, "txtHost").Text = "127.0.0.1";
                    Find<NumericUpDown>(page, "numPort").Value = 2525;
                    Find<CheckBox>(page, "chkUseSsl").Checked = false;
                    // The second line is not an address, so Save is refused. The SEdialog is
                    // answered with OK, and the stored config stays on its default (587).
                    Find<TextBox>(page, "txtRecipients").Text = "ops@site.example\r\nnot an address";
                    Find<NumericUpDown>(page, "numOfflinePeriod").Value = 25;
                    WhenOpen<SEdialog>(d => ((Button)d.AcceptButton).PerformClick());
                    Click(page, "Save");
                    Assert.True(Common.GetEmailConfig().UseDefault);

                    // The empty line between the addresses is dropped: the stored list holds
                    // exactly the two addresses.
                    Find<TextBox>(page, "txtRecipients").Text = "ops@site.example\r\n\r\nboss@site.example";
                    Click(page, "Save");
                }
                var mail = Common.GetEmailConfig();
                Assert.Equal((false, "alarms@site.example", "s3cret", "127.0.0.1", 2525, false), (mail.UseDefault, mail.Sender, mail.Password, mail.Host, mail.Port, mail.UseSSL));
                Assert.Equal(new[] { "ops@site.example", "boss@site.example" }, Common.EmailAlarmSettingsWireless.Emails);
                Assert.Equal(25, Common.EmailAlarmSettingsWireless.OfflinePeriod);

                // A new page loading the settings shows the saved host and recipients, which
                // proves they were persisted.
                var again = new DefineEmailConfiguration();
                again.LoadSettings();
                Assert.Equal("127.0.0.1", Find<TextBox>(again, "txtHost").Text);
                Assert.Equal(new[] { "ops@site.example", "boss@site.example" }, Find<TextBox>(again, "txtRecipients").Lines);
            }
            finally
            {
                // Restores the default config and the alarm settings even when an assert fails.
                Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
                Common.EmailAlarmSettingsWireless = alarm;
            }
        }
    }
}
