/*
 * Plain data classes exchanged with a measurement web service. They cover login requests and token
 * responses, sites and sound meters, measurement queries, and the series and reading rows that
 * come back. None of them carries behavior. RestSharp and Newtonsoft.Json are imported, and the
 * classes have no JSON attributes, so a default Newtonsoft mapping would use the property names as
 * field names, and renaming one would change the wire format.
 */
using System;
using System.Collections.Generic;
using ElreTec.DebugTools;
using RestSharp;
using System.Collections;
using Newtonsoft.Json;

namespace ElreTec.Model.NoiseWebService
{
    public class AuthFailedResponse
    {
        public IEnumerable<string> Errors { get; set; }
    }

    public class AuthSuccessResponse
    {
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }

    public class User
    {
        public string name { get; set; }
    }

    public class UserLoginRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Token, RefreshToken and SiteId are static, so one login state is shared by the whole
    /// process, and a later login overwrites the earlier one.
    /// </summary>
    public class Login
    {
        public static string Token { get; set; }
        public static string RefreshToken { get; set; }

        public static string SiteId { get; set; }
    }

    /// <summary>
    /// StartOfDay and EndOfDay are TimeSpan offsets from midnight rather than full timestamps;
    /// Measurements lists which measurement kinds are wanted.
    /// </summary>
    public class MeasurementRequest
    {
        public List<string> Devices { get; set; }
        public List<DateTime> Dates { get; set; }
        public TimeSpan StartOfDay { get; set; }
        public TimeSpan EndOfDay { get; set; }
        public List<Common.Measurement> Measurements { get; set; }

    }

    public class UserSites
    {
        public Int64 ID { get; set; }
        public string SiteName { get; set; }
        public string SiteDescription { get; set; }
    }

    /// <summary>
    /// Without an access modifier, Device and the two classes below are internal, so only this
    /// assembly can use them.
    /// </summary>
    class Device
    {
        public Int64 ID { get; set; }
        public string SoundMeterName { get; set; }
        /// <summary>
        /// Latitude and Longitude are nullable and can be null when no position is stored.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
    
    class DeviceWithLocation
    {
        public Int64 SoundMeterID { get; set; }
        public string SoundMeterName { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public Int64 MeasurementLocationID { get; set; }
        public string MeasurementLocationName { get; set; }
        public Int64 SiteID { get; set; }
        public string SiteName { get; set; }
    }

    class DeviceDates
    {
        public int id { get; set; }
        public DateTime date { get; set; }
    }

    /// <summary>
    /// Requests one device, one date and one measurement type; Start and End are strings, so the
    /// caller decides their format.
    /// </summary>
    public class GetDeviceMeasurementsRequest
    {
        public string DeviceId { get; set; }
        public DateTime Date { get; set; }
        public Common.Measurement Type { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
    }

    /// <summary>
    /// One device's series for a single measurement type, as date and value pairs.
    /// </summary>
    public class AlnoTorDataResponse
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public Common.Measurement Type { get; set; }

        public List<MeasurementCollection> Measurements { get; set; }
    }

    public class MeasurementCollection
    {
        public DateTime Date { get; set; }
        public double Measurement { get; set; }
    }

    /// <summary>
    /// Same shape as GetDeviceMeasurementsRequest, but with a list of dates instead of one.
    /// </summary>
    public class GetDeviceMeasurementsRequestBig
    {
        public string DeviceId { get; set; }
        public List<DateTime> Dates { get; set; }
        public Common.Measurement Type { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
    }


    /// <summary>
    /// Holds a device's readings in two row shapes: compact rows with Int16 levels, and long rows
    /// with double levels and integer counters.
    /// </summary>
    public class DeviceMeasurementBin
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public List<SoundMeterMessurementDataSingleSmall> Measurements { get; set; }
        public List<SoundMeterMessurementDataLong> MeasurementsLong { get; set; }
    }

    public class SoundMeterMessurementDataSingleSmall
    {
        public int ID { get; set; }
        public DateTime DateTime { get; set; }
        public Int16 Ms { get; set; }
        public Int16 LAF { get; set; }
        public Int16 LAeq1s { get; set; }
        public Int16 LAS { get; set; }
        public Int16 LCpeak { get; set; }
    }

    public class SoundMeterMessurementDataLong
    {
        public Int64 ID { get; set; }
        public Int64 SoundMeterID { get; set; }
        public DateTime DateTime { get; set; }
        public Double LAeq1sMax { get; set; }
        public Double LASmax { get; set; }
        public Double LCpeak { get; set; }
        public Double LAeq1min { get; set; }
        public Double LAeq15min { get; set; }
        public Double LAeq60min { get; set; }
        public int LCpeak105dBCount { get; set; }
        public int LCpeak110dBCount { get; set; }
        public int LCpeak115dBCount { get; set; }
        public int LCpeak120dBCount { get; set; }
        public int EmailAlarmCounter { get; set; }
    }
}
