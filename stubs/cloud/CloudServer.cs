// Stand-in for the two web servers the program calls and this machine cannot reach: the
// noise-cloud REST service (Controller/CloudWebService/NoiseWebService.cs, paths under /api/) and
// the update server (Controller/RemoteServer.cs, every other path, served from a folder).
// Users, sites, devices and measurements come from a JSON input file; devices created and
// locations deleted by the program are written back to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SharedModel;

namespace CloudStandIn
{
    /// <summary>
    /// The input file: users with their sites, the sites, one row a device and its measurement
    /// location, and each location's minute rows keyed by the location's id.
    /// </summary>
    public class CloudData
    {
        public List<CloudUser> Users { get; set; } = new List<CloudUser>();
        public List<CloudSite> Sites { get; set; } = new List<CloudSite>();
        public List<CloudDevice> Devices { get; set; } = new List<CloudDevice>();
        public Dictionary<long, List<SoundMeterMessurementDataLong>> Measurements { get; set; } = new Dictionary<long, List<SoundMeterMessurementDataLong>>();
    }

    public class CloudUser
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public List<long> Sites { get; set; } = new List<long>();
    }

    public class CloudSite
    {
        public long ID { get; set; }
        public string SiteName { get; set; }
        public string SiteDescription { get; set; }
    }

    public class CloudDevice
    {
        public long SoundMeterID { get; set; }
        public string SoundMeterName { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public long MeasurementLocationID { get; set; }
        public string MeasurementLocationName { get; set; }
        public long SiteID { get; set; }
        public string SiteName { get; set; }
    }

    public class CloudServer
    {
        private class Session
        {
            public string Email;
            public string RefreshToken;
            public DateTime Expires;
        }

        private readonly string _dataFile;
        private readonly string _folder;
        private readonly TimeSpan _tokenLifetime;
        private readonly CloudData _data;
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly object _lock = new object();
        private HttpListener _listener;

        public CloudServer(string dataFile, string folder, int tokenSeconds)
        {
            _dataFile = dataFile;
            _folder = Path.GetFullPath(folder).TrimEnd('/');
            _tokenLifetime = TimeSpan.FromSeconds(tokenSeconds);
            _data = JsonConvert.DeserializeObject<CloudData>(File.ReadAllText(dataFile));
        }

        /// <summary>
        /// Listens on the prefix (e.g. "http://127.0.0.1:5080/") until Stop.
        /// </summary>
        public void Start(string prefix)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    try
                    {
                        var context = _listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Handle(context));
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: CloudServer.exe DATA.json UPDATE-FOLDER [PORT=5080] [TOKEN-SECONDS=3600]");
                return;
            }
            string port = args.Length > 2 ? args[2] : "5080";
            var server = new CloudServer(args[0], args[1], args.Length > 3 ? int.Parse(args[3]) : 3600);
            server.Start("http://127.0.0.1:" + port + "/");
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                // The program joins base and folder with no care for doubled slashes.
                string path = string.Join("/", context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Console.WriteLine(context.Request.HttpMethod + " /" + path);
                lock (_lock)
                {
                    if (path.StartsWith("api/", StringComparison.OrdinalIgnoreCase))
                        HandleApi(context, path, body);
                    else
                        HandleFile(response, path);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                response.StatusCode = 500;
            }
            response.Close();
        }

        private void HandleApi(HttpListenerContext context, string path, string body)
        {
            var response = context.Response;
            string[] parts = path.Split('/').Select(Uri.UnescapeDataString).ToArray();
            string route = string.Join("/", parts.Take(4)).ToLowerInvariant();

            if (route == "api/v1/identity/login")
            {
                var request = JObject.Parse(body);
                var user = _data.Users.Find(x => string.Equals(x.Email, (string)request["Email"], StringComparison.OrdinalIgnoreCase) && x.Password == (string)request["Password"]);
                if (user == null)
                    WriteJson(response, 400, new { Errors = new[] { "Wrong e-mail or password" } });
                else
                    WriteJson(response, 200, NewSession(user.Email));
                return;
            }
            if (route == "api/v1/identity/refresh")
            {
                var request = JObject.Parse(body);
                string token = (string)request["Token"];
                if (token != null && _sessions.TryGetValue(token, out Session old) && old.RefreshToken == (string)request["RefreshToken"])
                {
                    _sessions.Remove(token);
                    WriteJson(response, 200, NewSession(old.Email));
                }
                else
                {
                    WriteJson(response, 400, new { Errors = new[] { "Invalid refresh token" } });
                }
                return;
            }

            CloudUser caller = Authorize(context.Request);
            if (caller == null)
            {
                response.StatusCode = 401;
                return;
            }
            var sites = _data.Sites.Where(x => caller.Sites.Contains(x.ID)).ToList();
            var devices = _data.Devices.Where(x => caller.Sites.Contains(x.SiteID)).ToList();

            switch (route)
            {
                case "api/v1/alnotordata/getsites":
                    WriteJson(response, 200, sites);
                    return;
                case "api/v1/alnotordata/getsitedevicesandlocation":
                    WriteJson(response, 200, devices.Where(x => x.SiteID.ToString() == parts[4]));
                    return;
                case "api/v1/alnotordata/getdevicedates":
                    // The program asks with a measurement location id or a device id.
                    var locations = devices.Where(x => x.MeasurementLocationID.ToString() == parts[4] || x.SoundMeterID.ToString() == parts[4]).Select(x => x.MeasurementLocationID);
                    var dates = locations.SelectMany(Rows).Select(x => x.DateTime.Date).Distinct().OrderBy(x => x);
                    WriteJson(response, 200, dates.Select((x, i) => new { id = i + 1, date = x }));
                    return;
                case "api/v1/alnotordata/getmesurementslowrange":
                    WriteMeasurements(response, JObject.Parse(body), devices);
                    return;
                case "api/v1/alnotordata/createdevice":
                    WriteJson(response, 200, CreateDevice(sites.Find(x => x.ID.ToString() == parts[4]), long.Parse(parts[5]), parts[6]));
                    return;
                case "api/v1/alnotordata/deletelocationbyname":
                    bool deleted = _data.Devices.RemoveAll(x => caller.Sites.Contains(x.SiteID) && x.SiteID.ToString() == parts[4] && x.MeasurementLocationName == parts[5]) > 0;
                    Save();
                    WriteJson(response, 200, deleted);
                    return;
            }
            response.StatusCode = 404;
        }

        private AuthTokens NewSession(string email)
        {
            var tokens = new AuthTokens { Token = Guid.NewGuid().ToString("N"), RefreshToken = Guid.NewGuid().ToString("N") };
            _sessions[tokens.Token] = new Session { Email = email, RefreshToken = tokens.RefreshToken, Expires = DateTime.UtcNow + _tokenLifetime };
            return tokens;
        }

        private class AuthTokens
        {
            public string Token { get; set; }
            public string RefreshToken { get; set; }
        }

        private CloudUser Authorize(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"] ?? "";
            string token = header.StartsWith("Bearer ") ? header.Substring(7) : "";
            if (!_sessions.TryGetValue(token, out Session session) || session.Expires < DateTime.UtcNow)
                return null;
            return _data.Users.Find(x => x.Email == session.Email);
        }

        private List<SoundMeterMessurementDataLong> Rows(long locationId)
        {
            return _data.Measurements.TryGetValue(locationId, out var rows) ? rows : new List<SoundMeterMessurementDataLong>();
        }

        /// <summary>
        /// The rows of one location on the asked dates between Start and End (times of day), as the
        /// gzip of a BinaryFormatter DeviceMeasurementsShared.
        /// </summary>
        private void WriteMeasurements(HttpListenerResponse response, JObject request, List<CloudDevice> devices)
        {
            long location = long.Parse((string)request["DeviceId"]);
            if (!devices.Exists(x => x.MeasurementLocationID == location))
            {
                response.StatusCode = 404;
                return;
            }
            var dates = request["Dates"].Select(x => (DateTime)x).Select(x => x.Kind == DateTimeKind.Utc ? x.ToLocalTime().Date : x.Date).ToList();
            TimeSpan start = TimeSpan.Parse((string)request["Start"]);
            TimeSpan end = TimeSpan.Parse((string)request["End"]);
            var shared = new DeviceMeasurementsShared
            {
                MeasurementsLong = Rows(location)
                    .Where(x => dates.Contains(x.DateTime.Date) && x.DateTime.TimeOfDay >= start && x.DateTime.TimeOfDay <= end)
                    .OrderBy(x => x.DateTime).ToList()
            };
            var buffer = new MemoryStream();
            using (var zip = new GZipStream(buffer, CompressionMode.Compress))
            {
                new BinaryFormatter().Serialize(zip, shared);
            }
            byte[] data = buffer.ToArray();
            response.ContentType = "application/octet-stream";
            response.OutputStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Registers the meter in the site with a new measurement location of the given name; a
        /// meter already in the site moves to the new location.
        /// </summary>
        private bool CreateDevice(CloudSite site, long deviceId, string name)
        {
            if (site == null)
                return false;
            _data.Devices.RemoveAll(x => x.SiteID == site.ID && x.SoundMeterID == deviceId);
            long locationId = Math.Max(_data.Devices.Select(x => x.MeasurementLocationID).DefaultIfEmpty(0).Max(),
                _data.Measurements.Keys.DefaultIfEmpty(0).Max()) + 1;
            _data.Devices.Add(new CloudDevice
            {
                SoundMeterID = deviceId,
                SoundMeterName = name,
                MeasurementLocationID = locationId,
                MeasurementLocationName = name,
                SiteID = site.ID,
                SiteName = site.SiteName
            });
            Save();
            return true;
        }

        private void Save()
        {
            File.WriteAllText(_dataFile, JsonConvert.SerializeObject(_data, Formatting.Indented));
        }

        private static void WriteJson(HttpListenerResponse response, int status, object value)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            response.StatusCode = status;
            response.ContentType = "application/json";
            response.OutputStream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// The update server: files under the folder (latest.txt, presets' config.bin, firmware),
        /// and a folder's listing as {folder}/list.json, made from the folder when it has no such file.
        /// </summary>
        private void HandleFile(HttpListenerResponse response, string path)
        {
            string full = Path.GetFullPath(Path.Combine(_folder, path));
            string folder = Path.GetDirectoryName(full);
            if (full.StartsWith(_folder) && !File.Exists(full) && Path.GetFileName(full) == "list.json" && Directory.Exists(folder))
            {
                // Path is the entry's folder with a trailing '/', as Download joins folder and file.
                string relative = (folder.Substring(_folder.Length) + "/").TrimStart('/');
                var entries = Directory.GetFileSystemEntries(folder).OrderBy(x => x).Select(x => new
                {
                    IsFolder = Directory.Exists(x),
                    Name = Path.GetFileName(x),
                    Path = relative + (Directory.Exists(x) ? Path.GetFileName(x) + "/" : "")
                });
                WriteJson(response, 200, entries);
                return;
            }
            if (!full.StartsWith(_folder) || !File.Exists(full))
            {
                response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(full);
            response.ContentType = "application/octet-stream";
            response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
