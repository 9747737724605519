/*
 * Wraps a REST cloud API for noise measurement data. It logs in with email and password, keeps a
 * bearer token and a refresh token, and sends JSON requests for sites, devices, dates and
 * measurements. Login or LoginAsync has to succeed first, because every other request sends _token
 * through a JwtAuthenticator. ExecuteRequest, ExecuteRequestAsync and DownloadDataRequest each
 * retry a request once after RefreshToken has swapped in new tokens. Measurement loading asks the
 * server for one day at a time, unpacks a gzip-compressed BinaryFormatter payload limited by
 * MeasurementBinder, and splits its rows into one MeasurementCollection per requested measurement
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;
using System.Net;
using ElreTec.Model.NoiseWebService;
using MeasurementCollection = ElreTec.Model.Library.MeasurementCollection;
using static ElreTec.Model.Library;
using System.IO.Compression;
using RestSharp.Authenticators;
using ElreTec.DebugTools;
using SharedModel;
using ElreTec.Model;

namespace ElreTec.Controller.CloudWebService
{
    /// <summary>
    /// One instance carries one login session: the token fields written by Login, LoginAsync and
    /// RefreshToken are read by every request builder below.
    /// </summary>
    public class NoiseWebService
    {
        /// <summary>
        /// Set true only by a successful Login or LoginAsync, and reset by LogOut or by a failed
        /// login; a failed token refresh leaves it unchanged.
        /// </summary>
        private bool _isLoggedIn;

        public bool IsLoggedIn()
        {
            return _isLoggedIn;
        }

        /// <summary>
        /// Clears both tokens and the flag but keeps _username and _password, so requests made
        /// afterwards carry an empty bearer token until the next login.
        /// </summary>
        public void LogOut()
        {
            _isLoggedIn = false;
            _token = "";
            _refreshToken = "";
        }

        /// <summary>
        /// On HTTP 200 it stores the returned token pair and the credentials and returns true; any
        /// other status throws, so callers never get false back.
        /// </summary>
        public async Task<bool> LoginAsync(string user, string pass)
        {
            UserLoginRequest request = new UserLoginRequest();
            request.Password = pass;
            request.Email = user;
            var client = new RestClient(_apiurl);
            var restRequest = new RestRequest("api/v1/identity/login", Method.POST);
            restRequest.RequestFormat = RestSharp.DataFormat.Json;
            restRequest.AddJsonBody(request);

            IRestResponse response = await client.ExecuteAsync(restRequest);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                AuthSuccessResponse json = deserializer.Deserialize<AuthSuccessResponse>(response);
                _token = json.Token;
                _refreshToken = json.RefreshToken;
                _username = user;
                _password = pass;
                _isLoggedIn = true;
                return _isLoggedIn;
            }
            else
            {
                // A failed login body is read as AuthFailedResponse and only its first error text
                // goes into the exception message, e.g. errors ["bad password", "locked"] give
                // "Failed to login: bad password".
                AuthFailedResponse failedjson = deserializer.Deserialize<AuthFailedResponse>(response);
                _isLoggedIn = false;
                if (failedjson.Errors != null && failedjson.Errors.Count() >= 1)
                {
                    throw new Exception("Failed to login: " + failedjson.Errors.First<string>());
                }
                else
                {
                    throw new Exception("Failed to login");
                }
            }
        }

        /// <summary>
        /// Blocking twin of LoginAsync with the same request, the same state changes and the same
        /// exceptions.
        /// </summary>
        public bool Login(string user, string pass)
        {
            UserLoginRequest request = new UserLoginRequest();
            request.Password = pass;
            request.Email = user;
            var client = new RestClient(_apiurl);
            var restRequest = new RestRequest("api/v1/identity/login", Method.POST);
            restRequest.RequestFormat = RestSharp.DataFormat.Json;
            restRequest.AddJsonBody(request);

            IRestResponse response = client.Execute(restRequest);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                AuthSuccessResponse json = deserializer.Deserialize<AuthSuccessResponse>(response);
                _token = json.Token;
                _refreshToken = json.RefreshToken;
                _username = user;
                _password = pass;
                _isLoggedIn = true;
                return _isLoggedIn;
            }
            else
            {
                AuthFailedResponse failedjson = deserializer.Deserialize<AuthFailedResponse>(response);
                _isLoggedIn = false;
                if (failedjson.Errors != null && failedjson.Errors.Count() >= 1)
                {
                    throw new Exception("Failed to login: " + failedjson.Errors.First<string>());
                }
                else
                {
                    throw new Exception("Failed to login");
                }
            }
        }

        /// <summary>
        /// Read from application settings once, when the instance is created; every request builds
        /// a new RestClient on this base address.
        /// </summary>
        private string _apiurl = Properties.Settings.Default.CloudApiUrl;
        
        /// <summary>
        /// Both tokens stay empty until a login succeeds and are replaced together by RefreshToken.
        /// </summary>
        private string _token = "";
        private string _refreshToken = "";
        private string _username = "";
        /// <summary>
        /// Credentials of the last successful login, set at the same moment as the tokens.
        /// </summary>
        private string _password = "";
        

        /// <summary>
        /// Only HTTP 401 counts as an expired token; timeouts, server errors and other failures
        /// return false and reach the caller as they are.
        /// </summary>
        private bool HasExpired(IRestResponse response)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                DebugLog.Log(response.ErrorMessage);
                DebugLog.Log(response.StatusCode.ToString());
                DebugLog.Log(response.ResponseStatus.ToString());
                DebugLog.Log(response.ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Synchronous request helper used by the GetDevices, GetSites, Create and Delete calls.
        /// The timeout is in milliseconds, so the default 60000 is 60 seconds, and a null body
        /// sends no JSON payload.
        /// </summary>
        private IRestResponse ExecuteRequest(string resource, Method method, object body, int timeout = 60000)
        {
            var client = new RestClient(_apiurl);
            client.Authenticator = new JwtAuthenticator(_token);
            var restRequest = new RestRequest(resource, method);
            
            restRequest.RequestFormat = RestSharp.DataFormat.Json;
            restRequest.Timeout = timeout;
            if (body != null)
                restRequest.AddJsonBody(body);
           
            IRestResponse response = client.Execute(restRequest);

            // Retries exactly once. The result of RefreshToken is ignored, so if the refresh fails
            // the retry goes out with the old token and its 401 response is returned.
            if (HasExpired(response))
            {
                DebugLog.Log("Trying again..");
                RefreshToken();


                // A new client and request are built because the authenticator was created with
                // the old token value.
                client = new RestClient(_apiurl);
                client.Authenticator = new JwtAuthenticator(_token);
                restRequest = new RestRequest(resource, method);

                restRequest.RequestFormat = RestSharp.DataFormat.Json;
                restRequest.Timeout = timeout;
                if (body != null)
                    restRequest.AddJsonBody(body);

                response = client.Execute(restRequest);
            }

            return response;
        }

        /// <summary>
        /// DownloadData returns only bytes, so the status code is not available here; a null or
        /// empty result is taken as the signal to refresh and download once more. An empty answer
        /// that is genuine also triggers this second attempt.
        /// </summary>
        private byte[] DownloadDataRequest(string resource, Method method, object body, int timeout = 60000)
        {
            var client = new RestClient(_apiurl);
            client.Authenticator = new JwtAuthenticator(_token);
            var restRequest = new RestRequest(resource, method);
            restRequest.RequestFormat = RestSharp.DataFormat.Json;
            restRequest.Timeout = timeout;
            if (body != null)
                restRequest.AddJsonBody(body);
            var data = client.DownloadData(restRequest);
            if (data == null || data.Length == 0)
            {
                DebugLog.Log("Trying again..");
                RefreshToken();

                client = new RestClient(_apiurl);
                client.Authenticator = new JwtAuthenticator(_token);
                restRequest = new RestRequest(resource, method);
                restRequest.RequestFormat = RestSharp.DataFormat.Json;
                restRequest.Timeout = timeout;

                if (body != null)
                    restRequest.AddJsonBody(body);
                data = client.DownloadData(restRequest);
            }
            return data;
        }
        
        /// <summary>
        /// Async counterpart of ExecuteRequest with no timeout argument, so the RestSharp default
        /// applies. The body is added even when it is null.
        /// </summary>
        private async Task<IRestResponse> ExecuteRequestAsync(string resource, Method method, object body)
        {
            var client = new RestClient(_apiurl);
            client.Authenticator = new JwtAuthenticator(_token);
            var restRequest = new RestRequest(resource, method);
            restRequest.RequestFormat = RestSharp.DataFormat.Json;
            restRequest.AddJsonBody(body);

            IRestResponse response = await client.ExecuteAsync(restRequest);
            if (HasExpired(response))
            {
                DebugLog.Log("Trying again..");
                // RefreshToken is synchronous, so the async caller waits on the calling thread
                // while the token is renewed.
                RefreshToken();
                
                client = new RestClient(_apiurl);
                client.Authenticator = new JwtAuthenticator(_token);
                restRequest = new RestRequest(resource, method);
                restRequest.RequestFormat = RestSharp.DataFormat.Json;
                restRequest.AddJsonBody(body);

                response = await client.ExecuteAsync(restRequest);
            }
            return response;
        }

        /// <summary>
        /// Reads the "api/user" list and returns the name of its first entry; an empty list makes
        /// First throw InvalidOperationException.
        /// </summary>
        public async Task<string> GetName()
        {
            IRestResponse jsonResponse = await ExecuteRequestAsync("api/user", Method.GET, null);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
            List<User> users = deserializer.Deserialize<List<User>>(jsonResponse);
            return users.First().name;
        }
       
        /// <summary>
        /// Exchanges the current token pair for a new one. It returns true and replaces both fields
        /// on HTTP 200; otherwise it logs any server errors and returns false with the old tokens
        /// left in place.
        /// </summary>
        private bool RefreshToken()
        {
            DebugLog.Log("Refreshing token");
            var client = new RestClient(_apiurl);
            client.Authenticator = new JwtAuthenticator(_token);

            // The refresh body reuses the AuthSuccessResponse shape to send the expired token
            // together with the refresh token.
            AuthSuccessResponse responseobj = new AuthSuccessResponse();
            responseobj.Token = _token;
            responseobj.RefreshToken = _refreshToken;

            RestRequest request = new RestRequest("/api/v1/identity/refresh", Method.POST);
            request.RequestFormat = RestSharp.DataFormat.Json;
            request.AddJsonBody(responseobj);
            IRestResponse response = client.Execute(request);

            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var json = deserializer.Deserialize<AuthSuccessResponse>(response);
                _token = json.Token;
                _refreshToken = json.RefreshToken;
                DebugLog.Log("Refreshed");
                return true;
            }
            else
            {
                // The failure body may not parse as AuthFailedResponse, so both the object and its
                // Errors list are checked before logging.
                var failedjson = deserializer.Deserialize<AuthFailedResponse>(response);
                if (failedjson != null && failedjson.Errors != null)
                {
                    foreach (string error in failedjson.Errors)
                    {
                        DebugLog.Log(error);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Restricts which types BinaryFormatter may create while reading measurement data; any
        /// type it refuses stops deserialization with a SerializationException.
        /// </summary>
        private sealed class MeasurementBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The type is resolved from its assembly-qualified name without throwing, so an
                // unknown type gives null and is rejected the same way as a type that is not
                // allowed.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new System.Runtime.Serialization.SerializationException("Unexpected type in measurement data: " + typeName);
                return type;
            }

            /// <summary>
            /// Arrays are checked by element type, and the only generic allowed is List&lt;&gt;
            /// with allowed arguments. For example, List&lt;DateTime&gt;[] passes,
            /// Dictionary&lt;string,int&gt; fails, and Nullable&lt;int&gt; fails because it is
            /// generic but not List&lt;&gt;. Other types must be primitives, enums, string,
            /// DateTime, TimeSpan, decimal, or come from the assembly that defines
            /// DeviceMeasurementsShared.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                    return type.GetGenericTypeDefinition() == typeof(List<>) && type.GetGenericArguments().All(IsAllowed);
                return type.Assembly == typeof(DeviceMeasurementsShared).Assembly
                    || type.IsPrimitive || type.IsEnum
                    || type == typeof(string) || type == typeof(DateTime)
                    || type == typeof(TimeSpan) || type == typeof(decimal);
            }
        }

        /// <summary>
        /// Fetches one batch of rows for a device's measurement point and returns a
        /// DeviceMeasurements with one collection for each requested type. The server is addressed
        /// by MeasPointId, not UniqueId.
        /// </summary>
        private DeviceMeasurements GetMeasurementBin(KnownLibraryDevice device, List<DateTime> dates, TimeSpan start, TimeSpan end, List<Common.Measurement> types)
        {
            DeviceMeasurements dbi = new DeviceMeasurements
            {
                Id = device.MeasPointId,
                Name = device.Name,
                MeasPointName = device.MeasPointName,
                Measurements = new List<MeasurementCollection>()
            };
            GetDeviceMeasurementsRequestBig request = new GetDeviceMeasurementsRequestBig();
            request.DeviceId = device.MeasPointId;
            request.Dates = dates;
            // TimeSpan.ToString gives the constant "c" format, e.g. 7.5 hours becomes "07:30:00";
            // spans of a day or more gain a day prefix such as "1.00:00:00".
            request.Start = start.ToString();
            request.End = end.ToString();

            var data = DownloadDataRequest("api/v1/AlnoTorData/GetMesurementSlowRange", Method.POST, request);
            // The error goes to ProgressIndicator and an empty result is returned, so a day with
            // no data adds no groups instead of throwing.
            if (data == null || data.Length == 0)
            {
                ProgressIndicator.HandleError("Empty response from server");
                return dbi;
            }
            // The payload is gzip-compressed and is read through the decompressing stream straight
            // into BinaryFormatter, with MeasurementBinder checking every type it meets.
            var ms = new System.IO.MemoryStream(data);
            var zipStream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress);
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.Binder = new MeasurementBinder();
            var obj = formatter.Deserialize(zipStream);

            // The cast throws InvalidCastException if the root object is of another type.
            DeviceMeasurementsShared jsonDataM = (DeviceMeasurementsShared)obj;
            // Timestamps are taken from the same rows in the same order, so index i in timeStamps
            // and in MeasurementsLong always refers to one row.
            List<DateTime> timeStamps = jsonDataM.MeasurementsLong.Select(x => x.DateTime).ToList();

            // Each requested type gets its own collection over all rows, with x as the OLE
            // Automation date (days as a double, time of day as the fraction). Level values are
            // divided by 10, so a stored 653 becomes 65.3; types not in the list are skipped.
            if (types.Contains(Common.Measurement.laeq1s))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.laeq1s;
                for (int i = 0; i < jsonDataM.MeasurementsLong.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LAeq1sMax / 10.0f);
                }
                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.leq1min))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.leq1min;
                for (int i = 0; i < jsonDataM.MeasurementsLong.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LAeq1min / 10.0f);
                }
                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.slowdBA))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.slowdBA;

                for (int i = 0; i < jsonDataM.MeasurementsLong.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LASmax / 10.0f);
                }
                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.LCpeak))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.LCpeak;
                for (int i = 0; i < jsonDataM.MeasurementsLong.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LCpeak / 10.0f);
                }
                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.leq15min))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.leq15min;

                for (int i = 0; i < jsonDataM.MeasurementsLong.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LAeq15min / 10.0f);
                }

                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.leq60min))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.leq60min;

                for (int i = 0; i < jsonDataM.MeasurementsLong.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LAeq60min / 10.0f);
                }
                dbi.AddMeasurementCollection(group);
            }

            // Peak counts are added unscaled, one count per row.
            if (types.Contains(Common.Measurement.peaksAbove105))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.peaksAbove105;

                for (int i = 0; i < timeStamps.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LCpeak105dBCount);
                }

                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.peaksAbove110))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.peaksAbove110;

                for (int i = 0; i < timeStamps.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LCpeak110dBCount);
                }

                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.peaksAbove115))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.peaksAbove115;

                for (int i = 0; i < timeStamps.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LCpeak115dBCount);
                }

                dbi.AddMeasurementCollection(group);
            }

            if (types.Contains(Common.Measurement.peaksAbove120))
            {
                MeasurementCollection group = new MeasurementCollection(100000);
                group.Type = Common.Measurement.peaksAbove120;

                for (int i = 0; i < timeStamps.Count; i++)
                {
                    group.Add(timeStamps[i].ToOADate(), jsonDataM.MeasurementsLong[i].LCpeak120dBCount);
                }

                dbi.AddMeasurementCollection(group);
            }

            return dbi;
        }
        /// <summary>
        /// Loads each date with its own server call and appends each day's collections, in date
        /// order, into one DeviceMeasurements whose Id is the device UniqueId. The result goes to
        /// Model.Library under requestId instead of being returned.
        /// </summary>
        public void LoadMeasurements(int requestId, KnownLibraryDevice device, List<DateTime> dates, TimeSpan measStart, TimeSpan measEnd, List<Common.Measurement> types)
        {
            DeviceMeasurements dbi = new DeviceMeasurements();

            dbi.Id = device.UniqueId;
            dbi.Name = device.Name;
            dbi.MeasPointName = device.MeasPointName;

            foreach (var date in dates)
            {
                // The progress text is shown before each day's download, so it names the day
                // currently in progress.
                ProgressIndicator.DescribeAction("Loading " + date.ToShortDateString());
                var newdbi = GetMeasurementBin(device, new List<DateTime> { date }, measStart, measEnd, types);
                foreach (var group in newdbi.Measurements)
                {
                    dbi.AddMeasurementCollection(group);
                }
                DebugLog.Log("Adding date " + date.ToString());

            }
            // Runs once after all dates, so nothing reaches the library if a day's download throws
            // partway through.
            Model.Library.AddDeviceMeasurements(requestId, dbi);
        }

        /// <summary>
        /// Steps a day at a time from start while the date stays before end, so end itself is
        /// excluded. Because the loop runs its body first, start always appears even when start is
        /// not before end: day 1 to day 3 gives day 1 and day 2, and day 3 to day 1 gives only day
        /// 3.
        /// </summary>
        private List<DateTime> CreateDateList(DateTime start, DateTime end)
        {
            List<DateTime> list = new List<DateTime>();
            DateTime date = start;
            do
            {
                list.Add(date);
                date = date.AddDays(1);
            } while (date < end);

            return list;
        }

        /// <summary>
        /// Builds the day list once and then, for each device in order, makes one server call per
        /// day, collecting one DeviceMeasurements per device in the returned list.
        /// </summary>
        public List<DeviceMeasurements> LoadMeasurements(List<KnownLibraryDevice> devices, DateTime start, DateTime end, TimeSpan startOfDay, TimeSpan endOfDay, List<Common.Measurement> types, string token, bool silent)
        {
            List<DeviceMeasurements> dbilist = new List<DeviceMeasurements>();
            List<DateTime> dates = CreateDateList(start, end);

            foreach (var device in devices)
            {
                DeviceMeasurements dbi = new DeviceMeasurements();
                dbi.Id = device.UniqueId;
                dbi.Name = device.Name;
                dbi.MeasPointName = device.MeasPointName;

                foreach (var date in dates)
                {
                    var newdbi = GetMeasurementBin(device, new List<DateTime> { date }, startOfDay, endOfDay, types);

                    // With silent true no progress text is shown; here the text appears after the
                    // day has been downloaded.
                    if (!silent)
                    {
                        ProgressIndicator.DescribeAction("Loading " + date.ToShortDateString());
                    }

                    foreach (var group in newdbi.Measurements)
                    {
                        dbi.AddMeasurementCollection(group);
                    }
                }

                dbilist.Add(dbi);
            }

            return dbilist;
        }

        /// <summary>
        /// Returns the days the server lists for a device, with the time of day stripped from each.
        /// </summary>
        public async Task<List<DateTime>> GetAvailableDates(string uid)
        {
            DebugLog.Log("Getting dates");
            IRestResponse response = await ExecuteRequestAsync("api/v1/AlnoTorData/GetDeviceDates/" + uid, Method.GET, null);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            List<DeviceDates> responseobj = deserializer.Deserialize<List<DeviceDates>>(response);
            IEnumerable<DateTime> dates = responseobj.Select(x => x.date.Date);

            var list = dates.ToList<DateTime>();
            // Drops any day more than two days after today's local date: if today is day D, D+2
            // stays and D+3 is removed.
            list.RemoveAll(x => x.Date > DateTime.Now.Date.AddDays(2));
            return list;
        }

        /// <summary>
        /// Reads the site's devices with their locations and maps each to a KnownLibraryDevice
        /// marked as Mqtt and not on USB.
        /// </summary>
        public List<KnownLibraryDevice> GetDevices(string siteId)
        {
            DebugLog.Log("Getting Library devices");
            List<KnownLibraryDevice> devices = new List<KnownLibraryDevice>();

            try
            {

                IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/GetSiteDevicesAndLocation/" + siteId, Method.GET, null);
                var responseArray = JsonConvert.DeserializeObject<List<DeviceWithLocation>>(response.Content);
                foreach (DeviceWithLocation meas in responseArray)
                {
                    // Rows with SoundMeterID 0 are skipped.
                    if (meas.SoundMeterID != 0)
                    {
                        KnownLibraryDevice d = new KnownLibraryDevice
                        {
                            Name = meas.SoundMeterName,
                            UniqueId = meas.SoundMeterID.ToString(),
                            MeasPointId = meas.MeasurementLocationID.ToString(),
                            MeasPointName = meas.MeasurementLocationName,
                            WirelessDeviceType = Model.WirelessDevices.WirelessType.Mqtt,
                            ConnectedOnUsb = false
                        };
                        devices.Add(d);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a body that cannot be parsed, is logged and the devices
                // added before it are still returned, so callers get a possibly empty list instead
                // of an exception.
                DebugLog.Log(e.Message);
            }

            // Sorted by Name using SemiNumericComparer.
            devices = devices.OrderBy(x => x.Name, new SemiNumericComparer()).ToList();
            return devices;
        }

        /// <summary>
        /// Same request, filtering, error handling and sorting as GetDevices, but it builds
        /// KnownDevice objects.
        /// </summary>
        public List<KnownDevice> GetKnownDevices(string siteId)
        {
            List<KnownDevice> devices = new List<KnownDevice>();

            try
            {
                DebugLog.Log("Get devices");
                IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/GetSiteDevicesAndLocation/" + siteId, Method.GET, null);
                var responseArray = JsonConvert.DeserializeObject<List<DeviceWithLocation>>(response.Content);
                foreach (DeviceWithLocation meas in responseArray)
                {
                    if (meas.SoundMeterID != 0)
                    {
                        KnownDevice d = new KnownDevice();
                        d.Name = meas.SoundMeterName;
                        d.UniqueId = meas.SoundMeterID.ToString();
                        d.MeasPointId = meas.MeasurementLocationID.ToString();
                        d.MeasPointName = meas.MeasurementLocationName;
                        d.WirelessDeviceType = Model.WirelessDevices.WirelessType.Mqtt;
                        d.ConnectedOnUsb = false;
                        devices.Add(d);
                    }
                }
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
            }

            devices = devices.OrderBy(x => x.Name, new SemiNumericComparer()).ToList();
            return devices;
        }

        /// <summary>
        /// Returns the sites list parsed from the response body; the status code is not checked
        /// here.
        /// </summary>
        public async Task<List<UserSites>> GetSitesAsync()
        {
            DebugLog.Log("Getting sites");
            IRestResponse response = await ExecuteRequestAsync("api/v1/AlnoTorData/GetSites", Method.GET, null);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            return deserializer.Deserialize<List<UserSites>>(response);
        }

        /// <summary>
        /// Blocking twin of GetSitesAsync.
        /// </summary>
        public List<UserSites> GetSites()
        {
            DebugLog.Log("Getting sites");
            IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/GetSites", Method.GET, null);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            return deserializer.Deserialize<List<UserSites>>(response);
        }

        /// <summary>
        /// siteName goes into the URL path as given; the id the server returns is passed back, or
        /// -1 for any status other than 200.
        /// </summary>
        public int CreateNewSite(string siteName)
        {

            IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/CreateSite/" + siteName, Method.GET, null);
            var statusCode = response.StatusCode;
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();

            if (statusCode != HttpStatusCode.OK)
            {
                return -1;
            }

            return deserializer.Deserialize<int>(response);
        }


        /// <summary>
        /// siteId, deviceId and deviceName become path segments as given.
        /// </summary>
        public bool CreateDevice(string siteId, string deviceId, string deviceName)
        {

            IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/CreateDevice/" + siteId + "/" + deviceId + "/" + deviceName, Method.GET, null);

            bool isCreated = false;
            // The raw body is decoded as UTF-8 text. If Common.IsJsonString accepts it, it is read
            // as a JSON boolean; otherwise only the exact text "true" means created and anything
            // else means false.
            string s = System.Text.Encoding.UTF8.GetString(response.RawBytes);
            var common = new Model.Common();
            if (common.IsJsonString(s))
            {
                var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
                isCreated = deserializer.Deserialize<bool>(response);
            }
            else if(s == "true")
                isCreated = true;
            else
                isCreated = false;

            return isCreated;
        }

        /// <summary>
        /// Returns the server's body read as a boolean; the status code is not checked here.
        /// </summary>
        public bool DeleteDevice(string siteId, string deviceId)
        {

            IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/DeleteDevice/" + siteId + "/" + deviceId, Method.GET, null);

            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
            return deserializer.Deserialize<bool>(response);
        }

        /// <summary>
        /// The location is chosen by its name, placed in the URL path as given, and the body is
        /// read as a boolean the same way as in DeleteDevice.
        /// </summary>
        public bool DeleteMeasLocationName(string siteId, string MeasLocationName)
        {

            IRestResponse response = ExecuteRequest("api/v1/AlnoTorData/DeleteLocationByName/" + siteId + "/" + MeasLocationName, Method.GET, null);
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
            return deserializer.Deserialize<bool>(response);
        }
    }
}
