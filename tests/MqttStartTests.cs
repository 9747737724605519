using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElreTec;
using ElreTec.Model;
using ElreTec.View;
using LiveCharts.Defaults;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The MQTT jobs from the program's start: the main window connects to the cloud devices of its
    /// site on the broker of its broker setting, and meters played on that broker reach its pages
    /// and its database.
    /// </summary>
    public class MqttStartTests : IClassFixture<Mosquitto>
    {
        const string Site = "start";
        readonly Mosquitto _broker;

        public MqttStartTests(Mosquitto broker)
        {
            _broker = broker;
        }

        /// <summary>
        /// Starts the main window with its broker setting and site id pointed at the test broker and
        /// the meter known, connects it through "Cloud devices...", runs the test, and removes
        /// what it added.
        /// </summary>
        void Connected(int meter, Action<MainWindow> test)
        {
            using (var main = new MainWindow())
            {
                try
                {
                    main.Window.Page("LiveMeasurement");
                    main.Window.UseBroker(_broker.Port, Site, meter.ToString());
                    main.Window.AnswerOk();
                    main.Window.CloudDevices();
                    Assert.Equal("LiveMultiple", main.Window.Page("LiveMultiple"));
                    test(main);
                }
                finally
                {
                    main.Window.Forget(meter.ToString());
                }
            }
        }

        [Fact]
        public void CloudDevicesBringsTheWirelessMenuAndDisconnectCloudTheBasicMenu()
        {
            Connected(9201, main =>
            {
                Assert.True(main.Window.SideMenuShows("Disconnect cloud..."));

                main.Window.DisconnectCloud();

                Assert.Equal("LiveMeasurement", main.Window.Page("LiveMeasurement"));
                Assert.False(main.Window.SideMenuShows("Disconnect cloud..."));
                Assert.Equal("", main.Window.Errors());
            });
        }

        [Fact]
        public void HighResRecordsOfEachVersionSetTheMetersColumnInTheOverview()
        {
            Connected(9202, main =>
            {
                main.Window.UntilColumn("9202");
                var last = DateTime.MinValue;
                foreach (string subject in new[] { "highres", "highres_v2", "highres_v3", "highres_v4" })
                {
                    // The meter stamps its record with the time now, to the second; the column
                    // takes one value a device each 500 ms.
                    main.Window.Pump(1100);
                    _broker.Play(Site, 9202, subject);
                    var (time, value) = main.Window.Column("9202", last).ToValueTuple();
                    Assert.True(time > last, subject);
                    Assert.Equal(66.9f, value);
                    last = time;
                }
            });
        }

        [Fact]
        public void LevelsOfEachVersionReachThePickedMetersChartAndTheDatabase()
        {
            Connected(9203, main =>
            {
                main.Window.PickDevice("9203");
                Assert.Equal("LiveSingle", main.Window.Page("LiveSingle"));
                var subjects = new[] { "ns", "ns_v2", "ns_v3", "ns_v4" };
                foreach (string subject in subjects)
                {
                    main.Window.Pump(1100);
                    _broker.Play(Site, 9203, subject);
                }

                var points = main.Window.ChartPoints("MQTT meter", subjects.Length);
                Assert.Equal(subjects.Length, points.Select(p => p.Item1).Distinct().Count());
                Assert.All(points, p => Assert.Equal(60.2, p.Item2, 3));
                Assert.Equal(points.Select(p => p.Item1), main.Window.StoredLevels("9203"));
            });
        }
    }

    /// <summary>The MQTT jobs' acts and answers in the window's domain.</summary>
    public sealed partial class WindowDriver
    {
        /// <summary>
        /// The broker setting (broker.bin) and the site id (SiteId.txt) as the program keeps them,
        /// and a meter known under this id.
        /// </summary>
        public void UseBroker(int port, string site, string meterId)
        {
            Common.MeasurementDatabase.DropAllTables(int.Parse(meterId));
            Common.Broker = new Common.BrokerDetails { Url = "localhost", Port = port };
            Common.SiteId = site;
            Common.AddKnownDevice(new KnownDevice { Name = "MQTT meter", UniqueId = meterId });
            Wait(() => false, 200);
        }

        /// <summary>Disconnects, and removes the meter, its rows and the broker setting.</summary>
        public void Forget(string meterId)
        {
            UntilDown(All(_form).OfType<Sidemenu>().Single().CloudProvider.Disconnect);
            Common.RemoveKnownDevice(meterId);
            Common.MeasurementDatabase.RemoveDevice("MQTT meter", int.Parse(meterId));
            Common.MeasurementDatabase.DropAllTables(int.Parse(meterId));
            File.Delete(new Common.Files().GetBrokerFile());
            File.Delete(Common.CommonProgramDir + "SiteId.txt");
        }

        /// <summary>Answers the next message box the program shows with OK, as the user does.</summary>
        public void AnswerOk()
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<SEdialog>().FirstOrDefault(f => f.Visible);
                if (dialog != null)
                {
                    timer.Stop();
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// The Basic menu's "Cloud devices..." (hidden by its designer): its click handler, until the
        /// link is up (10 s at most). The client subscribes before it tells so; a record the broker
        /// gets before that reaches nobody, as with any MQTT client.
        /// </summary>
        public void CloudDevices()
        {
            var menu = All(_form).OfType<SidemenuBasic>().Single();
            typeof(SidemenuBasic).GetMethod("btnCloud_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { null, EventArgs.Empty });
            Wait(() => WirelessDevices.MqttConnected, 10000);
        }

        /// <summary>The wireless menu's "Disconnect cloud..." answered with OK, until the link is down.</summary>
        public void DisconnectCloud()
        {
            AnswerOk();
            UntilDown(() => Click("Disconnect cloud..."));
        }

        /// <summary>
        /// Disconnects, pumping until the client's thread has told the last of the link's listeners
        /// that it is down (10 s at most): the pages take it through Invoke, so a window closed
        /// before leaves that thread waiting and the unload of its domain with it.
        /// </summary>
        void UntilDown(Action disconnect)
        {
            bool down = !WirelessDevices.MqttConnected;
            WirelessDevices.dWirelessConnectionChange last = (connected, types) => down |= !connected;
            WirelessDevices.ReceiverConnectionChange += last;
            disconnect();
            Wait(() => down, 10000);
            WirelessDevices.ReceiverConnectionChange -= last;
        }

        public void Pump(int ms)
        {
            Wait(() => false, ms);
        }

        /// <summary>The meter picked in the wireless menu's device list.</summary>
        public void PickDevice(string uniqueId)
        {
            typeof(Form1).Assembly.GetType("ElreTec.Model.Gui").GetMethod("RequestDeviceMenu").Invoke(null, new object[] { Common.DeviceFromUniqueId(uniqueId) });
        }

        StackedColumn ColumnOf(string uniqueId)
        {
            var page = _form.Controls.OfType<NoFlickerTableLayout>().Single().GetControlFromPosition(1, 1);
            return All(page).OfType<StackedColumn>().SingleOrDefault(c => !(c is AlarmColumn) && c.Device.UniqueId == uniqueId);
        }

        /// <summary>
        /// Until the overview shows the meter's column (10 s at most): it adds a new meter's column
        /// at its device list's next tick (2 s), and a record before that reaches no column.
        /// </summary>
        public void UntilColumn(string uniqueId)
        {
            Wait(() => ColumnOf(uniqueId) != null, 10000);
        }

        /// <summary>The time and value of the meter's overview column, once its time is past after (10 s at most).</summary>
        public Tuple<DateTime, float> Column(string uniqueId, DateTime after)
        {
            Wait(() => ColumnOf(uniqueId)?.LastMeasurementTime > after, 10000);
            var column = ColumnOf(uniqueId);
            return Tuple.Create(column.LastMeasurementTime, column.CurrentValue);
        }

        /// <summary>The points of the live chart's series, once it has count of them (10 s at most).</summary>
        public Tuple<DateTime, double>[] ChartPoints(string series, int count)
        {
            Func<string, object, object> field = (name, owner) => owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            var chart = (LiveCharts.WinForms.CartesianChart)field("chart", field("realTimeData1", field("_liveSingle", _form)));
            Func<IEnumerable<DateTimePoint>> points = () => chart.Series.Where(s => (string)s.Tag == "_series" + series)
                .SelectMany(s => s.Values.Cast<DateTimePoint>());
            Wait(() => points().Count() >= count, 10000);
            return points().Select(p => Tuple.Create(p.DateTime, p.Value)).ToArray();
        }

        /// <summary>The times of the meter's LAeq,1min rows of today in the program's database.</summary>
        public DateTime[] StoredLevels(string meterId)
        {
            var device = new Library.KnownLibraryDevice { UniqueId = meterId, Name = "MQTT meter", MeasPointName = "" };
            var stored = Common.MeasurementDatabase.LoadMeasurements(new List<Library.KnownLibraryDevice> { device }, DateTime.Today,
                DateTime.Today.AddDays(1), TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { Common.Measurement.leq1min });
            var rows = stored.Single().MeasurementsFromType(Common.Measurement.leq1min);
            return rows.Xvalues.Take(rows.Count).Select(DateTime.FromOADate).OrderBy(t => t).ToArray();
        }
    }
}
