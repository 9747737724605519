using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CloudStandIn;
using ElreTec.Controller;
using ElreTec.Controller.CloudWebService;
using ElreTec.Model;
using Xunit;
using static ElreTec.Model.Library;

namespace Tests
{
    /// <summary>
    /// The cloud jobs through NoiseWebService and RemoteServer against the stand-in in stubs/cloud.
    /// </summary>
    public class CloudTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cloudtests-" + Guid.NewGuid().ToString("N"));
        private CloudServer _server;

        public void Dispose()
        {
            _server?.Stop();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Starts a stand-in on a free port with a copy of the example input and points both
        /// settings at it.
        /// </summary>
        private void StartServer(int tokenSeconds = 3600)
        {
            Directory.CreateDirectory(_dir);
            string data = Path.Combine(_dir, "cloud.json");
            File.Copy(Path.Combine(ExampleDir, "example.json"), data);
            _server = new CloudServer(data, Path.Combine(ExampleDir, "updates"), tokenSeconds);
            string url = "http://127.0.0.1:" + FreePort() + "/";
            _server.Start(url);
            PointAt(url);
        }

        private static string ExampleDir => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud");

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void PointAt(string url)
        {
            var settings = (ApplicationSettingsBase)typeof(NoiseWebService).Assembly.GetType("ElreTec.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["CloudApiUrl"] = url;
            settings["UpdateServerUrl"] = url;
        }

        private static NoiseWebService SignedIn()
        {
            var service = new NoiseWebService();
            Assert.True(service.Login("demo@example.com", "demo123"));
            return service;
        }

        [Fact]
        public async Task SignInListsSitesDevicesAndDates()
        {
            StartServer();
            var service = new NoiseWebService();

            Assert.True(await service.LoginAsync("demo@example.com", "demo123"));
            Assert.True(service.IsLoggedIn());
            Assert.Equal(new[] { "Ringvejen", "Workshop" }, (await service.GetSitesAsync()).Select(x => x.SiteName));
            var devices = service.GetDevices("112343");
            Assert.Equal(new[] { "Stage left", "Stage right" }, devices.Select(x => x.Name));
            Assert.Equal(new[] { "501", "502" }, devices.Select(x => x.MeasPointId));
            Assert.Equal(devices.Select(x => x.UniqueId), service.GetKnownDevices("112343").Select(x => x.UniqueId));
            Assert.Equal(new[] { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2) }, await service.GetAvailableDates("501"));
        }

        [Fact]
        public void LoadsTheSlowMeasurementsOfTheChosenDatesAndHours()
        {
            StartServer();
            var service = SignedIn();
            var device = service.GetDevices("112343").First(x => x.MeasPointId == "501");
            DeviceMeasurements loaded = null;
            DeviceMeasurementsChanged handler = (id, d) => { if (id == 4711) loaded = d; };
            ElreTec.Model.Library.OnDeviceMeasurementsAdded += handler;
            try
            {
                service.LoadMeasurements(4711, device, new List<DateTime> { new DateTime(2024, 5, 1), new DateTime(2024, 5, 2) },
                    TimeSpan.FromHours(9), TimeSpan.FromHours(20), new List<Common.Measurement> { Common.Measurement.laeq1s, Common.Measurement.peaksAbove105 });
            }
            finally
            {
                ElreTec.Model.Library.OnDeviceMeasurementsAdded -= handler;
            }

            // 08:00 and 22:15 fall outside the hours; levels come in tenths of a dB.
            var laeq = loaded.MeasurementsFromType(Common.Measurement.laeq1s);
            Assert.Equal(new[] { new DateTime(2024, 5, 1, 12, 30, 0), new DateTime(2024, 5, 2, 9, 0, 0), new DateTime(2024, 5, 2, 13, 0, 0) },
                laeq.Xvalues.Take(laeq.Count).Select(DateTime.FromOADate));
            Assert.Equal(new[] { 72.6, 68.9, 74.5 }, laeq.Yvalues.Take(laeq.Count).Select(x => Math.Round(x, 3)));
            var peaks = loaded.MeasurementsFromType(Common.Measurement.peaksAbove105);
            Assert.Equal(new double[] { 3, 0, 6 }, peaks.Yvalues.Take(peaks.Count));
        }

        [Fact]
        public void CreatesADeviceAndDeletesItsLocation()
        {
            StartServer();
            var service = SignedIn();

            Assert.True(service.CreateDevice("112343", "1003", "Back door"));
            Assert.Contains("Back door", service.GetDevices("112343").Select(x => x.MeasPointName));
            Assert.True(service.DeleteMeasLocationName("112343", "Back door"));
            Assert.DoesNotContain("Back door", service.GetDevices("112343").Select(x => x.MeasPointName));
        }

        [Fact]
        public void ListsAndDownloadsPresetsAndReadsTheLatestVersion()
        {
            StartServer();
            var server = new RemoteServer();

            var preset = server.ListFolder("/Presets").Result.Single(x => x.IsFolder);
            Assert.Equal(File.ReadAllBytes(Path.Combine(ExampleDir, "updates", "Presets", preset.Name, "config.bin")), server.Download(preset.Path, "config.bin"));
            Assert.Equal("3.0.0\n", server.LatestVersion("software").Result);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            StartServer();
            var service = new NoiseWebService();

            var e = Assert.Throws<Exception>(() => service.Login("demo@example.com", "wrong"));
            Assert.Equal("Failed to login: Wrong e-mail or password", e.Message);
            Assert.False(service.IsLoggedIn());
        }

        [Fact]
        public void AnExpiredTokenIsRefreshedOnce()
        {
            StartServer(tokenSeconds: 1);
            var service = SignedIn();
            var device = service.GetDevices("112343")[0];

            Thread.Sleep(1500);
            Assert.Equal(2, service.GetDevices("112343").Count);
            Thread.Sleep(1500);
            var data = service.LoadMeasurements(new List<KnownLibraryDevice> { device }, new DateTime(2024, 5, 1), new DateTime(2024, 5, 1),
                TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { Common.Measurement.leq1min }, "", true);
            Assert.Equal(3, data[0].MeasurementsFromType(Common.Measurement.leq1min).Count);
        }

        [Fact]
        public void AServerThatStopsAnsweringGivesNothing()
        {
            StartServer();
            var service = SignedIn();
            var server = new RemoteServer();
            _server.Stop();
            _server = null;

            Assert.Empty(service.GetDevices("112343"));
            Assert.ThrowsAny<Exception>(() => new NoiseWebService().Login("demo@example.com", "demo123"));
            Assert.Equal("Error getting version...", server.LatestVersion("software").Result);
            Assert.Empty(server.ListFolder("/Presets").Result);
            Assert.Empty(server.Download("Presets/Restaurant/", "config.bin"));
        }
    }
}
