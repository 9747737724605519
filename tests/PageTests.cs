using System;
using System.Collections.Concurrent;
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
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        static Form Host(UserControl page)
        {
            var form = new Form { ClientSize = page.Size };
            form.Controls.Add(page);
            form.Show();
            return form;
        }

        internal static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        internal static void Click(Control page, string buttonTitle)
        {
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
            Reports.LoadReports();
            return Reports.Reports.Select(r => r.Title).ToArray();
        }

        [Fact]
        public void ReportsAddedEditedAndRemovedOnThePageAreStoredAndReadBack()
        {
            string weekly = "Weekly " + Guid.NewGuid(), daily = "Daily " + Guid.NewGuid();
            var page = new DefineReport();
            using (Host(page))
            {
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
                Assert.Equal(60f, Reports.Reports.Single(r => r.Title == daily).LowerLimit);

                Select(page, daily);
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
            var alarm = Common.EmailAlarmSettingsWireless;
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
                    Find<TextBox>(page, "txtRecipients").Text = "ops@site.example\r\nnot an address";
                    Find<NumericUpDown>(page, "numOfflinePeriod").Value = 25;
                    WhenOpen<SEdialog>(d => ((Button)d.AcceptButton).PerformClick());
                    Click(page, "Save");
                    Assert.True(Common.GetEmailConfig().UseDefault);

                    Find<TextBox>(page, "txtRecipients").Text = "ops@site.example\r\n\r\nboss@site.example";
                    Click(page, "Save");
                }
                var mail = Common.GetEmailConfig();
                Assert.Equal((false, "alarms@site.example", "s3cret", "127.0.0.1", 2525, false), (mail.UseDefault, mail.Sender, mail.Password, mail.Host, mail.Port, mail.UseSSL));
                Assert.Equal(new[] { "ops@site.example", "boss@site.example" }, Common.EmailAlarmSettingsWireless.Emails);
                Assert.Equal(25, Common.EmailAlarmSettingsWireless.OfflinePeriod);

                var again = new DefineEmailConfiguration();
                again.LoadSettings();
                Assert.Equal("127.0.0.1", Find<TextBox>(again, "txtHost").Text);
                Assert.Equal(new[] { "ops@site.example", "boss@site.example" }, Find<TextBox>(again, "txtRecipients").Lines);
            }
            finally
            {
                Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
                Common.EmailAlarmSettingsWireless = alarm;
            }
        }

        /// <summary>
        /// Holds what the page's awaited receiver commands hand back to the window's thread. Mono
        /// posts them to the thread that first made a window, which need not be this test's.
        /// </summary>
        sealed class ThisThread : SynchronizationContext
        {
            private readonly ConcurrentQueue<Tuple<SendOrPostCallback, object>> _posted = new ConcurrentQueue<Tuple<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                _posted.Enqueue(Tuple.Create(d, state));
            }

            /// <summary>
            /// Runs what was handed back until the button is enabled again.
            /// </summary>
            public void RunUntilEnabled(Control button)
            {
                DateTime end = DateTime.Now.AddSeconds(15);
                while (!button.Enabled && DateTime.Now < end)
                {
                    while (_posted.TryDequeue(out var p))
                        p.Item1(p.Item2);
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.True(button.Enabled);
            }
        }

        [Fact]
        public void WirelessPageMovesTheReceiverToTheNetEnteredAndSearchesOnTheAdvertiseChannel()
        {
            var receiver = new KnownDevice { UniqueId = "A10KXB7Q", Name = "Receiver", Variant = LevelMeter.MountingVariant.WirelessReceiver, WirelessChannel = 120, WirelessNet = 5, WirelessId = 99, WirelessDeviceType = WirelessDevices.WirelessType.f868MHz };
            using (var standIn = new ReceiverStandIn())
            {
                var socket = new WirelessSocket();
                Common.KnownDevices.Add(receiver);
                WirelessDevices.Receiver = socket.AmberProtocol.GetAmberDevices().Single();
                socket.OpenDevice("A10KXB7Q").Wait();
                var page = new DefineWireless { WirelessSocket = socket };
                var previous = SynchronizationContext.Current;
                var thread = new ThisThread();
                try
                {
                    using (Host(page))
                    {
                        SynchronizationContext.SetSynchronizationContext(thread);
                        Assert.Equal(120, Find<NumericUpDown>(page, "numChannel").Value);
                        Find<NumericUpDown>(page, "numChannel").Value = 121;
                        Find<NumericUpDown>(page, "numNet").Value = 6;
                        Find<NumericUpDown>(page, "numAddress").Value = 98;
                        Click(page, "Configure");
                        thread.RunUntilEnabled(Find<ConfigButton>(page, "btnConfigure"));
                        standIn.WaitFor("reset, channel 121 net 6 address 98");
                        var stored = Common.KnownDevices.Single(d => d.UniqueId == "A10KXB7Q");
                        Assert.Equal((121, 6, 98), (stored.WirelessChannel, stored.WirelessNet, stored.WirelessId));

                        Click(page, "Search for devices");
                        thread.RunUntilEnabled(Find<ConfigButton>(page, "btnSearch"));
                        standIn.WaitFor("reset, channel 112 net 17 address 99");
                    }
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                    socket.StopGettingMeasurements();
                    socket.AmberProtocol.Close();
                    WirelessDevices.Receiver = null;
                    Common.RemoveKnownDevice("A10KXB7Q");
                }
            }
        }
    }
}
