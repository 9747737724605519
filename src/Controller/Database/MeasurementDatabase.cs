/*
 * Stores sound-level data in a SQLite file, with a Devices table of ids and names and one
 * Device_<id>_Slow table per device keyed by an OLE Automation date. Rows arrive three ways. The
 * wired level meter's realtime samples raise running maxima in _slow under _usbLock, and each
 * minute LEQ record writes _slow as one row and restarts those maxima. Wireless measurements are
 * written as rows while not logged in to the web service. AddSlowMeasurements imports whole
 * collections with one transaction per device. LoadMeasurements reads rows back through ReadSlow
 * per device, date and type; GetAvailableDates and ExportTableToCSV also read rows, while device
 * add, remove and list open their own connection to the current data folder.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;


namespace ElreTec.Controller.Database
{
    /// <summary>
    /// Of all the entry points, only the two level meter handlers take _usbLock, and only
    /// AddSlowMeasurements is serialized on the instance.
    /// </summary>
    public class MeasurementDatabase
    {

        private const string _dbName = "measurements.db";

        /// <summary>
        /// Realtime samples since the last fold into _slow; LevelMeter_OnRealTimeDataBasic folds
        /// and restarts it at eight.
        /// </summary>
        private int count;
        /// <summary>
        /// Highest LCpeak among the samples counted so far, so a peak in any of the eight is kept,
        /// not just the one in the eighth.
        /// </summary>
        private float _LCpeakMax;
        /// <summary>
        /// Transaction from StartTransaction. InsertInSlowDb always attaches it and AddSlow
        /// attaches it on request. It stays null until StartTransaction first runs.
        /// </summary>
        private SQLiteTransaction _tr;


        /// <summary>
        /// Backs the list the first LoadMeasurements overload returns. The same instance is cleared
        /// and refilled on every call, so a caller holding an earlier result sees it change.
        /// </summary>
        private List<DeviceMeasurements> _measurements = new List<DeviceMeasurements>();


        /// <summary>
        /// Shared connection for table creation, reads, imports and live inserts. Its path uses
        /// DataDir as it is when the object is built; Common_OnDataDirChanged replaces it.
        /// </summary>
        private SQLite.Models.SQLiteDatabase _db = new SQLite.Models.SQLiteDatabase(Common.DataDir + "\\" + _dbName, true, true);
        /// <summary>
        /// Held by both level meter handlers, so an LEQ record's write and reset never interleave
        /// with a realtime fold into the same _slow fields.
        /// </summary>
        private object _usbLock = new object();

        /// <summary>
        /// Running record for the wired level meter. Realtime folds raise its maxima and set its
        /// time; LEQ records fill in the rest and write it as one row.
        /// </summary>
        private Model.Common.MeasurementFromWirelessV2 _slow = new Model.Common.MeasurementFromWirelessV2();

        public MeasurementDatabase()
        {

            // The connection has to be open before CreateDeviceTable, which runs its command on
            // it.
            _db.OpenConnection(false);
            // AddDevice, GetDevices and DeviceExists need the Devices table from the first start on.
            CreateDeviceTable();

            WirelessDevices.OnMeasurementReceived += WirelessDevices_OnMeasurementReceived;
            WirelessDevices.OnCachedMeasurementReceived += WirelessDevices_OnCacheMeasurementReceived;
            WirelessDevices.OnDeviceConnectionChange += WirelessDevices_OnDeviceConnectionChange;

            // Both data events work on the shared _slow record; the connection event only makes
            // the table.
            LevelMeter.OnRealTimeDataBasic += LevelMeter_OnRealTimeDataBasic;
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            LevelMeter.OnLEQDataBasic += LevelMeter_OnLEQDataBasic;
            Common.OnDataDirChanged += Common_OnDataDirChanged;
        }

        /// <summary>
        /// A newly chosen data folder holds the database from then on, as AddDevice, RemoveDevice
        /// and GetDevices already open it there; the library's device list is read from it again.
        /// </summary>
        private void Common_OnDataDirChanged()
        {
            // The new connection is opened and given its Devices table before the old one is
            // closed, so the old file stays open until _db already refers to the new path.
            var old = _db;
            _db = new SQLite.Models.SQLiteDatabase(Common.DataDir + "\\" + _dbName, true, true);
            _db.OpenConnection(false);
            CreateDeviceTable();
            old.CloseConnection();
            Model.Library.DeviceAdded();
        }

        /// <summary>
        /// Brings each library device's slow table up to the full column set by adding any of eight
        /// columns that are absent. A table that does not exist at all is created complete by
        /// GetColumns instead.
        /// </summary>
        public void UpdateDatabase()
        {
            List<KnownLibraryDevice> devices = Model.Library.LibraryDevices;
            foreach (KnownLibraryDevice dev in devices)
            {
                DebugLog.Log(dev.UniqueId);

                // Any exception ends the checks for that device only, and the loop goes on with
                // the next device. Examples are int.Parse on a non-numeric UniqueId, or an ALTER
                // for a column that is already present.
                try
                {
                    string tableName = GetSlowTableName(int.Parse(dev.UniqueId));
                    // Each check reads the column list anew, so a column added by an earlier check
                    // is seen by the later ones.
                    if (!ColumnExists(tableName, "LCFmax", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCFmax", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LCSmax", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCSmax", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LCeq1sMax", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCeq1sMax", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LCeq1min", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCeq1min", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LAeq10min", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LAeq10min", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LCeq10min", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCeq10min", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LCeq15min", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCeq15min", "FLOAT");
                    }
                    if (!ColumnExists(tableName, "LCeq60min", int.Parse(dev.UniqueId)))
                    {
                        DebugLog.Log("Column does NOT exist");
                        AddColumn(tableName, "LCeq60min", "FLOAT");
                    }


                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);

                }

            }



        }

        // Returns a list of column names for a given SQLite table
        private List<string> GetColumns(string tableName, int uniqueId)
        {
            List<string> columns = new List<string>();

            var connection = _db.Connection;

            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = $"PRAGMA table_info({tableName});";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(reader.GetString(1)); // second column (index 1) contains the column name
                    }
                }

                // No columns means no table, so the full table is created here. The returned list
                // stays the empty one read before, so ColumnExists still reports the column as
                // absent.
                if (columns.Count == 0)
                {
                    CreateSlowTable(uniqueId);
                }
            }
            return columns;

        }

        // Checks if a given column exists in a table
        private bool ColumnExists(string tableName, string columnName, int uniqueId)
        {

            var columns = GetColumns(tableName, uniqueId);
            return columns.Contains(columnName);
        }

        // Adds a column to a given table
        private void AddColumn(string tableName, string columnName, string datatype)
        {

            var connection = _db.Connection;
            using (var cmd = connection.CreateCommand())
            {

                // Name and type go straight into the SQL text. SQLite appends the new column at
                // the end of the table, after every column CreateSlowTable declares.
                cmd.CommandText = $"ALTER TABLE {tableName} ADD COLUMN {columnName} {datatype};";
                cmd.ExecuteNonQuery();

            }
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            // Tables are named by the integer id, so a CompactId that does not parse makes no
            // table. This runs on connect and disconnect alike, since isConnected is not read.
            if (int.TryParse(Common.CompactId(LevelMeter.Id), out int intId))
            {
                CreateTables(intId);
            }
        }

        /// <summary>
        /// Called with minute LEQ values. It writes the whole _slow record as one row and then
        /// restarts the maxima, so each row holds the maxima since the previous LEQ record.
        /// </summary>
        private void LevelMeter_OnLEQDataBasic(float laeq1min, float laeq10min, float laeq15min, float laeq60min, float lceq1min, float lceq10min, float lceq15min, float lceq60min, byte[] peakCounters)
        {
            lock (_usbLock)
            {
                _slow.LAeq1min = laeq1min;
                _slow.LAeq10min = laeq10min;
                _slow.LAeq15min = laeq15min;
                _slow.LAeq60min = laeq60min;
                _slow.LCeq1min = lceq1min;
                _slow.LCeq10min = lceq10min;
                _slow.LCeq15min = lceq15min;
                _slow.LCeq60min = lceq60min;

                // peakCounters needs at least four bytes; a shorter array throws inside the lock.
                _slow.LCpeakAbove105 = peakCounters[0];
                _slow.LCpeakAbove110 = peakCounters[1];
                _slow.LCpeakAbove115 = peakCounters[2];
                _slow.LCpeakAbove120 = peakCounters[3];

                if (int.TryParse(Common.CompactId(LevelMeter.Id), out int intId))
                {

                    // Rounds the time of the last folded sample to the nearest minute, with 30 s
                    // going down. For example, 12:00:45 gains 15 s to become 12:01:00, and
                    // 12:00:30 loses 30 s to become 12:00:00. Milliseconds are kept. Two records
                    // that round to the same minute share a Date, and the later one replaces the
                    // earlier row.
                    if (_slow.MeasurementTime.Second > 30)
                    {
                        _slow.MeasurementTime = _slow.MeasurementTime.AddSeconds(60 - _slow.MeasurementTime.Second);
                    }
                    else
                    {
                        _slow.MeasurementTime = _slow.MeasurementTime.AddSeconds(-_slow.MeasurementTime.Second);
                    }

                    DebugLog.Log("Adding Slow: " + _slow.MeasurementTime.ToString());
                    // The meter's id is read only after it connected, so its table is made here.
                    CreateTables(intId);
                    AddSlow(intId, _slow, false);

                }


                // The maxima are reset even when the id does not parse. The LEQ and peak counter
                // fields keep their values until the next record overwrites them, and
                // MeasurementTime keeps its value until the next fold.
                _slow.LAFmax = 0;
                _slow.LASmax = 0;
                _slow.LAeq1sMax = 0;
                _slow.LCpeak = 0;
                _slow.LCFmax = 0;
                _slow.LCSmax = 0;
                _slow.LCeq1sMax = 0;
            }


        }

        /// <summary>
        /// Raises the running maxima with one sample and moves the record's time to that sample.
        /// Right after a reset the maxima are 0, so the first sample sets each one unless its value
        /// is negative.
        /// </summary>
        private void AddToSlow(DateTime dt, float dBAfast, float laeq1s, float dBAslow, float LCpeak, float lceq1s)
        {
            _slow.LAFmax = Math.Max(_slow.LAFmax, dBAfast);
            _slow.LASmax = Math.Max(_slow.LASmax, dBAslow);
            _slow.LAeq1sMax = Math.Max(_slow.LAeq1sMax, laeq1s);
            _slow.LCpeak = Math.Max(_slow.LCpeak, LCpeak);
            _slow.LCeq1sMax = Math.Max(_slow.LCeq1sMax, lceq1s);
            _slow.MeasurementTime = dt;
        }


        /// <summary>
        /// Every eighth call folds one sample into _slow. LCpeak is the highest of the eight, while
        /// the other values come from the eighth call alone. For example, peaks of 90, 97 and 92
        /// among the eight give 97.
        /// </summary>
        private void LevelMeter_OnRealTimeDataBasic(DateTime dt, float dBAfast, float laeq1s, float dBAslow, float LCpeak, float dbCfast, float dbCslow, float lceq1s)
        {
            lock (_usbLock)
            {
                count++;

                if (LCpeak > _LCpeakMax)
                {
                    _LCpeakMax = LCpeak;
                }
                if (count >= 8)
                {
                    // If the id does not parse, nothing is folded, but the counter and peak still
                    // restart below.
                    if (int.TryParse(Common.CompactId(LevelMeter.Id), out int intId))
                    {
                        AddToSlow(dt, dBAfast, laeq1s, dBAslow, _LCpeakMax, lceq1s);
                        // The C-weighted fast and slow maxima are raised here, not in AddToSlow.
                        _slow.LCFmax = Math.Max(_slow.LCFmax, dbCfast);
                        _slow.LCSmax = Math.Max(_slow.LCSmax, dbCslow);
                    }


                    _LCpeakMax = 0;
                    count = 0;
                }
            }
        }

        /// <summary>
        /// Creates the device's table only on connect and only while not logged in to the web
        /// service, the same condition under which the wireless handlers write rows.
        /// </summary>
        private void WirelessDevices_OnDeviceConnectionChange(int id, bool isConnected)
        {
            if (isConnected)
            {
                if (!Common.NoiseWebService.IsLoggedIn())
                {
                    CreateTables(id);
                }
            }
        }


        /// <summary>
        /// Closes the shared connection when the object is collected. AddDevice, RemoveDevice and
        /// GetDevices close their own connections.
        /// </summary>
        ~MeasurementDatabase()
        {
            _db.CloseConnection();
        }

        /// <summary>
        /// Live wireless measurements are stored only while not logged in to the web service, and
        /// each row goes in outside any transaction.
        /// </summary>
        private void WirelessDevices_OnMeasurementReceived(int id, MeasurementFromWirelessV2 meas, int rssi)
        {


            if (!Common.NoiseWebService.IsLoggedIn())
                AddSlow(id, meas);
        }

        /// <summary>
        /// Cached measurements pass isTransaction as true, so they are written inside whatever
        /// transaction _tr holds at that moment.
        /// </summary>
        private void WirelessDevices_OnCacheMeasurementReceived(int id, MeasurementFromWirelessV2 meas, int rssi)
        {
            if (!Common.NoiseWebService.IsLoggedIn())
                AddSlow(id, meas, true);
        }

        /// <summary>
        /// Used only by DropAllTables; nothing in this class creates a Fast table.
        /// </summary>
        private string GetFastTableName(int id)
        {
            return "Device_" + id + "_Fast";
        }

        /// <summary>
        /// Every reader and writer of rows builds the table name this way. For example, id 42 gives
        /// Device_42_Slow.
        /// </summary>
        private string GetSlowTableName(int id)
        {
            return "Device_" + id + "_Slow";
        }

        /// <summary>
        /// Matches the name through a parameter, and a null name is searched as the empty string.
        /// On a match, id receives the first row's Id; otherwise id keeps the value it came with.
        /// </summary>
        public bool DeviceExists(string name, ref int id)
        {
            bool exists = false;

            var connection = _db.Connection;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT Id,Name FROM {0} WHERE Name = @Name", "Devices");
                cmd.Parameters.AddWithValue("@Name", name ?? string.Empty);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        id = reader.GetInt32(0);
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }

        public bool DeviceExists(int id)
        {
            bool exists = false;

            var connection = _db.Connection;
            using (var cmd = connection.CreateCommand())
            {
                // Id is compared with a quoted value. Because the column is INTEGER, SQLite
                // converts the text to a number, so '42' matches 42.
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT Id,Name FROM {0} WHERE Id = '{1}'", "Devices", id);
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// INSERT OR REPLACE on the Id primary key gives an existing id the new name instead of
        /// adding a second row. It runs on its own connection to the current data folder. On error
        /// the message is logged and the library is not notified.
        /// </summary>
        public void AddDevice(string name, int id)
        {
            try
            {
                string sql = string.Format("INSERT or REPLACE INTO {0} (Id,Name)VALUES({1},@Name)", "Devices", id);

                var _dbAdd = new SQLite.Models.SQLiteDatabase(Common.DataDir + "\\" + _dbName, true, true);
                _dbAdd.OpenConnection(false);

                using (SQLiteCommand command = new SQLiteCommand(sql, _dbAdd.Connection))
                {
                    command.Parameters.AddWithValue("@Name", name ?? string.Empty);
                    command.ExecuteNonQuery();
                }

                _dbAdd.CloseConnection();

                Model.Library.DeviceAdded();
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        public void RemoveDevice(string name, int id)
        {
            try
            {
                // The Devices row is deleted only when both id and name match, but the device's
                // tables below are dropped either way.
                string sql = $"DELETE FROM {"Devices"} WHERE Id = {id} AND Name = @Name;";
                var _dbRemove = new SQLite.Models.SQLiteDatabase(Common.DataDir + "\\" + _dbName, true, true);
                _dbRemove.OpenConnection(false);

                using (SQLiteCommand command = new SQLiteCommand(sql, _dbRemove.Connection))
                {
                    command.Parameters.AddWithValue("@Name", name ?? string.Empty);
                    command.ExecuteNonQuery();
                }

                _dbRemove.CloseConnection();

                // The drops run on the shared _db connection, after the separate connection used
                // for the delete is closed.
                DropAllTables(id);

                Model.Library.DeviceRemoved();
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Reads every Devices row on a fresh connection to the current data folder. The local _db
        /// hides the field, so the shared connection is untouched.
        /// </summary>
        public List<KnownLibraryDevice> GetDevices()
        {
            var devices = new List<KnownLibraryDevice>();
            var _db = new SQLite.Models.SQLiteDatabase(Common.DataDir + "\\" + _dbName, true, true);
            _db.OpenConnection(false);

            using (var cmd = _db.Connection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT Id,Name FROM {0}", "Devices");
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    KnownLibraryDevice device = new KnownLibraryDevice();

                    while (reader.Read())
                    {
                        device = new KnownLibraryDevice() { UniqueId = reader.GetInt32(0).ToString(), Name = reader.GetString(1) };

                        // MeasPointName is taken from Common's device with the same UniqueId when
                        // there is one; otherwise it stays unset.
                        var knownDev = Common.DeviceFromUniqueId(device.UniqueId);

                        if (knownDev != null)
                        {
                            device.MeasPointName = knownDev.MeasPointName;
                        }


                        devices.Add(device);
                    }
                }
            }
            _db.CloseConnection();
            return devices;
        }

        /// <summary>
        /// Lists start, start plus one day, and so on while the date is before end. The do-while
        /// always yields start, even when end is not after it. For example, 1 Mar 00:00 to 3 Mar
        /// 00:00 gives 1 and 2 Mar, while an end of 3 Mar 10:00 also adds 3 Mar. ReadSlow uses only
        /// the date part.
        /// </summary>
        private List<DateTime> CreateDateList(DateTime start, DateTime end)
        {
            var dates = new List<DateTime>();
            var dt = start;
            do
            {
                dates.Add(dt);
                dt = dt.AddDays(1);
            } while (dt < end);
            return dates;
        }
        /// <summary>
        /// For each device, every date is read with the same daily window from startOfDay to
        /// endOfDay. Each resulting collection is sorted ascending, and the devices are collected
        /// in _measurements, which is returned.
        /// </summary>
        public List<DeviceMeasurements> LoadMeasurements(List<KnownLibraryDevice> devices, DateTime start, DateTime end, TimeSpan startOfDay, TimeSpan endOfDay, List<Measurement> types)
        {
            var dates = CreateDateList(start, end);
            _measurements.Clear();
            // This filter decides which types reach ReadSlow and must only hold types that
            // ReadSlow's dict maps.
            List<Measurement> dbmeasurements = types.Where(x => (x == Measurement.leq1min || x == Measurement.leq10min || x == Measurement.leq15min || x == Measurement.leq60min || x == Measurement.lceq1min || x == Measurement.lceq10min || x == Measurement.lceq15min || x == Measurement.lceq60min || x == Measurement.LCpeak || x == Measurement.peaksAbove105 ||
                                                                    x == Measurement.peaksAbove110 || x == Measurement.peaksAbove115 || x == Measurement.peaksAbove120 || x == Measurement.fastdBA  || x == Measurement.slowdBA ||
                                                                    x == Measurement.fastdBC || x == Measurement.slowdBC)).ToList();
            foreach (var dev in devices)
            {
                var dm = new DeviceMeasurements { Id = dev.UniqueId, Name = dev.Name, MeasPointName = dev.MeasPointName };

                foreach (var date in dates)
                {
                    List<Measurement> measCopy = dbmeasurements.ToList();
                    ReadSlow(int.Parse(dev.UniqueId), date, startOfDay, endOfDay, measCopy, dm);
                }

                foreach (var mc in dm.Measurements)
                {
                    mc.SortAscending();
                }

                _measurements.Add(dm);
            }
            return _measurements;
        }

        /// <summary>
        /// Does the same read as the list overload for one device and the given dates. The result
        /// goes to the library under requestId instead of being returned, and _measurements is not
        /// touched.
        /// </summary>
        public void LoadMeasurements(int requestId, KnownLibraryDevice device, List<DateTime> dates, TimeSpan measStart, TimeSpan measEnd, List<Measurement> types)
        {
            // Same filter as the list overload.
            List<Measurement> dbmeasurements = types.Where(x => (x == Measurement.leq1min || x == Measurement.leq10min || x == Measurement.leq15min || x == Measurement.leq60min || x == Measurement.lceq1min || x == Measurement.lceq10min || x == Measurement.lceq15min || x == Measurement.lceq60min || x == Measurement.LCpeak || x == Measurement.peaksAbove105 ||
                                                                    x == Measurement.peaksAbove110 || x == Measurement.peaksAbove115 || x == Measurement.peaksAbove120 || x == Measurement.fastdBA || x == Measurement.slowdBA ||
                                                                    x == Measurement.fastdBC || x == Measurement.slowdBC)).ToList();
            var dm = new DeviceMeasurements { Id = device.UniqueId, Name = device.Name, MeasPointName = device.MeasPointName };

            foreach (var date in dates)
            {
                List<Measurement> measCopy = dbmeasurements.ToList();
                ReadSlow(int.Parse(device.UniqueId), date, measStart, measEnd, measCopy, dm);
            }



            foreach (var mc in dm.Measurements)
            {
                mc.SortAscending();
            }

            Model.Library.AddDeviceMeasurements(requestId, dm);
        }

        /// <summary>
        /// Runs one query per requested type over the window from date plus start to date plus end,
        /// both ends included. Each type adds one collection to deviceMeasurements.
        /// </summary>
        private void ReadSlow(int id, DateTime date, TimeSpan start, TimeSpan end, List<Measurement> types, DeviceMeasurements deviceMeasurements)
        {
            var connection = _db.Connection;

            // For example, 5 Mar with start 08:00 and end 18:00 gives the OADate of 5 Mar plus
            // 0.3333 and plus 0.75. If end is before start, BETWEEN matches nothing.
            double startDateTime = (date.Date + start).ToOADate();
            double endDateTime = (date.Date + end).ToOADate();

            var dict = new Dictionary<Measurement, string>()
            {
                {Measurement.leq1min,"LAeq1min" },
                {Measurement.leq10min,"LAeq10min" },
                {Measurement.leq15min,"LAeq15min" },
                {Measurement.leq60min,"LAeq60min" },
                {Measurement.LCpeak,"LCpeakMax" },
                {Measurement.peaksAbove105,"LCpeakAbove105dBCount" },
                {Measurement.peaksAbove110,"LCpeakAbove110dBCount" },
                {Measurement.peaksAbove115,"LCpeakAbove115dBCount" },
                {Measurement.peaksAbove120,"LCpeakAbove120dBCount" },
                {Measurement.fastdBA,"LAFmax" },
                {Measurement.slowdBA,"LASmax" },
                {Measurement.fastdBC,"LCFmax" },
                {Measurement.slowdBC,"LCSmax" },
                { Measurement.lceq1min, "LCeq1min"},
                { Measurement.lceq10min, "LCeq10min"},
                { Measurement.lceq15min, "LCeq15min"},
                { Measurement.lceq60min, "LCeq60min"}
            };

            foreach (Measurement type in types)
            {
                using (var cmd = connection.CreateCommand())
                {
                    // InvariantCulture keeps '.' as the decimal point in the OADates written into
                    // the SQL. A missing table makes ExecuteReader throw; the outer catch logs it
                    // and that type is skipped.
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT Date,{0} FROM {1} WHERE Date BETWEEN {2} AND {3}", dict[type], GetSlowTableName(id), startDateTime, endDateTime);
                    {
                        try
                        {
                            SQLiteDataReader reader = cmd.ExecuteReader();

                            var mc = new MeasurementCollection(100000);
                            mc.Type = type;

                            switch (type)
                            {
                                case Measurement.peaksAbove105:
                                case Measurement.peaksAbove110:
                                case Measurement.peaksAbove115:
                                case Measurement.peaksAbove120:
                                    // Peak counts are read as ints. A NULL cell throws to the
                                    // outer catch, and no collection for that type is added.
                                    while (reader.Read())
                                    {
                                        mc.Add(reader.GetDouble(0), reader.GetInt32(1));
                                    }
                                    break;
                                default:
                                    try
                                    {

                                        while (reader.Read())
                                        {
                                            // A NULL cell throws here. The inner catch ends the
                                            // read for this type, but the values read so far are
                                            // still added.
                                            float val = reader.GetFloat(1);

                                            // Values of 130 and above are left out for every float
                                            // column.
                                            if (val < 130f)
                                                mc.Add(reader.GetDouble(0), val);
                                        }
                                    }
                                    catch (Exception e) { DebugLog.Log(e.Message); }


                                    break;
                            }

                            mc.Truncate();

                            deviceMeasurements.AddMeasurementCollection(mc);
                        }
                        catch (Exception ex)
                        {
                            DebugLog.Log(ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the slow table is made per device.
        /// </summary>
        public void CreateTables(int id)
        {
            CreateSlowTable(id);
        }
        /// <summary>
        /// Both drops use IF EXISTS, so a device without one of the tables raises no error.
        /// </summary>
        public void DropAllTables(int id)
        {
            DropTable(GetFastTableName(id));
            DropTable(GetSlowTableName(id));

        }

        private void DropTable(string name)
        {
            var connection = _db.Connection;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = string.Format("DROP TABLE IF EXISTS {0};", name);
                cmd.ExecuteNonQuery();
            }
        }

        public void CreateDeviceTable()
        {
            var connection = _db.Connection;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = string.Format("CREATE TABLE IF NOT EXISTS {0} (Id INTEGER PRIMARY KEY, Name TEXT);", "Devices");
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Date as DOUBLE PRIMARY KEY allows one row per OADate, which the INSERT OR REPLACE
        /// writers rely on to overwrite. IF NOT EXISTS leaves an older table's columns as they are;
        /// UpdateDatabase adds the missing ones. SQLite column names ignore case, so LCeq1smax in
        /// the inserts fills LCeq1sMax.
        /// </summary>
        private void CreateSlowTable(int id)
        {
            var connection = _db.Connection;
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = string.Format(@"CREATE TABLE IF NOT EXISTS
                    {0} (
                    Date   DOUBLE PRIMARY KEY,
                    LAFmax FLOAT,
                    LAeq1smax FLOAT,
                    LASmax FLOAT,
                    LCpeakMax FLOAT,
                    LAeq1min FLOAT,
                    LAeq15min FLOAT,
                    LAeq60min FLOAT,
                    LCpeakAbove105dBCount INTEGER, 
                    LCpeakAbove110dBCount INTEGER,
                    LCpeakAbove115dBCount INTEGER,
                    LCpeakAbove120dBCount INTEGER,
                    LCFmax FLOAT, 
                    LCSmax FLOAT,
                    LAeq10min FLOAT,
                    LCeq1sMax FLOAT,
                    LCeq1min FLOAT,
                    LCeq10min FLOAT,
                    LCeq15min FLOAT,
                    LCeq60min FLOAT); ", GetSlowTableName(id));
                cmd.ExecuteNonQuery();
            }
        }

       

        /// <summary>
        /// A non-numeric uid gives an empty list. Dates in a year after the current one are
        /// removed.
        /// </summary>
        public List<DateTime> GetAvailableDates(string uid)
        {
            var dates = new List<DateTime>();

            int id = 0;

            if (int.TryParse(uid, out id))
            {
                dates = GetAvailableDates(id);

                dates.RemoveAll(x => x.Year > DateTime.Now.Year);
            }



            return dates;
        }

        /// <summary>
        /// Each row's OADate becomes its calendar day, and duplicates are removed. For example, 5
        /// Mar 08:00 and 5 Mar 17:59 give one entry. A missing table is logged and gives an empty
        /// list.
        /// </summary>
        public List<DateTime> GetAvailableDates(int id)
        {
            var dates = new List<DateTime>();

            using (var cmd = _db.Connection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT Date FROM {0}", GetSlowTableName(id));
                try
                {
                    SQLiteDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        dates.Add(DateTime.FromOADate(reader.GetDouble(0)).Date);
                    }
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }

            }
            return dates.Distinct().ToList();
        }

        public void StartTransaction()
        {
            // Replaces any earlier _tr. Only one transaction at a time is tracked on the shared
            // connection. It takes the write lock at once (BEGIN IMMEDIATE): a deferred one that
            // another thread's read on the shared connection had begun could no longer write
            // once another connection had written (SQLITE_BUSY), and its rows were lost.
            _tr = _db.Connection.BeginTransaction(IsolationLevel.Serializable);
        }

        /// <summary>
        /// Has to follow StartTransaction, since a null _tr throws here. _tr is not cleared, so it
        /// refers to the committed transaction until the next StartTransaction.
        /// </summary>
        public void CommitTransaction()
        {
            _tr.Commit();
        }

        /// <summary>
        /// Writes the device's rows in the selected range to a semicolon-separated file: a header
        /// of the kept column names, then one line per row.
        /// </summary>
        public void ExportTableToCSV(string uid, string path)
        {
            using (var cmd = _db.Connection.CreateCommand())
            {
                // Unlike ReadSlow's daily window, this is one continuous span from the start date
                // plus timeStart to the end date plus timeEnd.
                double startDateTime = (Common.SelectedRange.start.Date + Common.SelectedRange.timeStart).ToOADate();
                double endDateTime = (Common.SelectedRange.end.Date + Common.SelectedRange.timeEnd).ToOADate();

                int id = 0;

                // A non-numeric uid writes no file at all. A range with no rows creates an empty
                // file, since the header needs HasRows.
                if (int.TryParse(uid, out id))
                {
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE Date BETWEEN {1} AND {2}", GetSlowTableName(id), startDateTime, endDateTime);
                    SQLiteDataReader reader = cmd.ExecuteReader();

                    var line = "";

                    using (var sw = new System.IO.StreamWriter(path))
                    {

                        if (reader.HasRows)
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                // In a table built by CreateSlowTable, indexes 0 to 19 follow its
                                // declared order. The kept columns are then Date, LAFmax,
                                // LAeq1smax, LASmax, LCpeakMax, LAeq1min, LAeq15min, LCFmax,
                                // LCSmax and LCeq1min. Columns added later by ALTER TABLE sit at
                                // the end, so an older table's positions differ. With 20 columns,
                                // index 19 is skipped, so the last kept column is also followed by
                                // a separator.
                                if (i != 7 && i != 8 && i != 9 && i != 10 && i != 11 && i != 14 && i != 15 && i != 17 && i != 18 && i != 19) //removed unwanted columns as not to break the already implemented import
                                {
                                    line += reader.GetName(i);
                                    if (i < reader.FieldCount - 1)
                                        line += ";";
                                }
                            }
                            sw.WriteLine(line);
                        }


                        while (reader.Read())
                        {
                            line = "";

                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                if (i != 7 && i != 8 && i != 9 && i != 10 && i != 11 && i != 14 && i != 15 && i != 17 && i != 18 && i != 19)
                                {
                                    if (i == 0)
                                    {
                                        double timestamp = reader.GetDouble(i);
                                        DateTime date = DateTime.FromOADate(timestamp);
                                        // The date uses the current culture's default format.
                                        line += date.ToString();
                                    }
                                    else if (reader.GetFieldType(i) == typeof(double))
                                    {
                                        // FLOAT columns come back as double. Values are written
                                        // with one decimal in the current culture, e.g. 85.26 as
                                        // 85.3, and NULL is written as 0.
                                        if (!reader.IsDBNull(i))
                                        {
                                            double val = reader.GetFieldValue<double>(i);
                                            line += val.ToString("F1");
                                        }
                                        else
                                        {
                                            line += "0";
                                        }
                                    }
                                    else
                                    {
                                        // Other types, such as the INTEGER peak counts, are
                                        // written with ToString, and NULL is written as 0.
                                        if (!reader.IsDBNull(i))
                                        {
                                            line += reader.GetValue(i).ToString();
                                        }
                                        else
                                        {
                                            line += "0";
                                        }
                                    }

                                    if (i < reader.FieldCount - 1)
                                        line += ";";
                                }
                            }
                            sw.WriteLine(line);
                            sw.Flush();
                        }
                        sw.Close();
                    }
                }

            }


        }

        /// <summary>
        /// Imports collections per device. The table is created if needed, and each device is
        /// written in its own transaction. One call at a time: the transaction is the shared
        /// connection's only one (_tr), which importers on their own threads would otherwise share.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void AddSlowMeasurements(List<DeviceMeasurements> measurements)
        {
            int id = 0;
            foreach (var device in measurements)
            {
                // Ids go through CompactId and must parse as ints; other devices are skipped
                // without a transaction.
                if (int.TryParse(Common.CompactId(device.Id), out id))
                {
                    CreateTables(id);

                    // The transaction is started and committed on Common.MeasurementDatabase,
                    // while InsertInSlowDb attaches this instance's _tr. The two match only when
                    // this object is that instance.
                    Common.MeasurementDatabase.StartTransaction();

                    // Columns are tied to parameters by name, so the two lists need not follow the
                    // table's column order. The laeq1s collection fills LAeq1smax, a column
                    // LoadMeasurements' filter never reads back.
                    string sql = string.Format("INSERT or REPLACE INTO {0} (Date,LAFmax,LAeq1smax,LASmax,LCpeakMax,LAeq1min,LAeq15min,LAeq60min,LCpeakAbove105dBCount,LCpeakAbove110dBCount,LCpeakAbove115dBCount,LCpeakAbove120dBCount,LCFmax,LCSmax,LAeq10min,LCeq1sMax,LCeq1min,LCeq10min,LCeq15min,LCeq60min)" +
                                                    "VALUES(@Date,@LAFmax,@LAeq1smax,@LASmax,@LCpeakMax,@LAeq1min,@LAeq15min,@LAeq60min,@LCpeakAbove105dBCount,@LCpeakAbove110dBCount,@LCpeakAbove115dBCount,@LCpeakAbove120dBCount,@LCFmax,@LCSmax,@LAeq10min,@LCeq1smax,@LCeq1min,@LCeq10min,@LCeq15min,@LCeq60min)", GetSlowTableName(id));
                    using (SQLiteCommand command = new SQLiteCommand(sql, _db.Connection))
                    {
                        var laf = device.MeasurementsFromType(Measurement.fastdBA);
                        var laeq1 = device.MeasurementsFromType(Measurement.laeq1s);
                        var las = device.MeasurementsFromType(Measurement.slowdBA);
                        var pk = device.MeasurementsFromType(Measurement.LCpeak);
                        var laeq1M = device.MeasurementsFromType(Measurement.leq1min);
                        var laeq10m = device.MeasurementsFromType(Measurement.leq10min);
                        var laeq15m = device.MeasurementsFromType(Measurement.leq15min);
                        var laeq60m = device.MeasurementsFromType(Measurement.leq60min);


                        var lceq1s = device.MeasurementsFromType(Measurement.lceq1s);
                        var lceq1M = device.MeasurementsFromType(Measurement.lceq1min);
                        var lceq10m = device.MeasurementsFromType(Measurement.lceq10min);
                        var lceq15m = device.MeasurementsFromType(Measurement.lceq15min);
                        var lceq60m = device.MeasurementsFromType(Measurement.lceq60min);

                        var peaksAbove105 = device.MeasurementsFromType(Measurement.peaksAbove105);
                        var peaksAbove110 = device.MeasurementsFromType(Measurement.peaksAbove110);
                        var peaksAbove115 = device.MeasurementsFromType(Measurement.peaksAbove115);
                        var peaksAbove120 = device.MeasurementsFromType(Measurement.peaksAbove120);

                        var lcf = device.MeasurementsFromType(Measurement.fastdBC);
                        var lcs = device.MeasurementsFromType(Measurement.slowdBC);


                        // The 1-minute A-weighted collection sets the row count c and gives each
                        // row its Date. The other collections are cut to c and paired by index,
                        // not by time. For example, if laeq1M holds 60 values, row 10 takes index
                        // 10 of every collection.
                        laeq1M.Truncate();
                        int c = laeq1M.Count;

                        laf.TruncateTo(c);
                        laeq1.TruncateTo(c);
                        las.TruncateTo(c);
                        pk.TruncateTo(c);
                        laeq15m.TruncateTo(c);
                        laeq60m.TruncateTo(c);
                        laeq10m.TruncateTo(c);
                        laeq1M.TruncateTo(c);

                        lceq15m.TruncateTo(c);
                        lceq60m.TruncateTo(c);
                        lceq10m.TruncateTo(c);
                        lceq1M.TruncateTo(c);
                        lceq1s.TruncateTo(c);

                        peaksAbove105.TruncateTo(c);
                        peaksAbove110.TruncateTo(c);
                        peaksAbove115.TruncateTo(c);
                        peaksAbove120.TruncateTo(c);

                        lcf.TruncateTo(c);
                        lcs.TruncateTo(c);

                        for (int i = 0; i < laeq1M.Xvalues.Length; i++)
                        {
                            // A failing row is skipped without a log, and the remaining rows still
                            // go in. An example is a collection with fewer values than laeq1M. The
                            // commit below runs regardless.
                            try
                            {
                                InsertInSlowDb(command, laeq1M.Xvalues[i], laf.Yvalues[i], laeq1.Yvalues[i], las.Yvalues[i], pk.Yvalues[i], laeq1M.Yvalues[i], laeq10m.Yvalues[i], laeq15m.Yvalues[i], laeq60m.Yvalues[i], (int)peaksAbove105.Yvalues[i],
                                                                                                                                    (int)peaksAbove110.Yvalues[i], (int)peaksAbove115.Yvalues[i], (int)peaksAbove120.Yvalues[i], lcf.Yvalues[i], lcs.Yvalues[i], lceq1s.Yvalues[i], lceq1M.Yvalues[i], lceq10m.Yvalues[i],
                                                                                                                                    lceq15m.Yvalues[i], lceq60m.Yvalues[i]);

                            }
                            catch { }
                        }
                    }
                    Common.MeasurementDatabase.CommitTransaction();
                }
            }
        }

        /// <summary>
        /// Binds one row onto the command shared across the import loop, adding its parameters with
        /// AddWithValue on every call, and runs it inside _tr.
        /// </summary>
        private void InsertInSlowDb(SQLiteCommand cmd, double oadate, double lafMax, double laeq1sMax, double LASmax, double LCpeakMax, double LAeq1min, double LAeq10min, double LAeq15min, double LAeq60min, int LCpeakAbove105, int LCpeakAbove110,
                                                    int LCpeakAbove115, int LCpeakAbove120, double LCFmax, double LCSmax, double LCeq1s, double LCeq1s1min, double LCeq10min, double LCeq15min, double LCeq60min)


        {
            cmd.Transaction = _tr;
            cmd.Parameters.AddWithValue("@Date", oadate);
            cmd.Parameters.AddWithValue("@LAFmax", lafMax);
            cmd.Parameters.AddWithValue("@LAeq1smax", laeq1sMax);
            cmd.Parameters.AddWithValue("@LASmax", LASmax);
            cmd.Parameters.AddWithValue("@LCpeakMax", LCpeakMax);
            cmd.Parameters.AddWithValue("@LAeq1min", LAeq1min);
            cmd.Parameters.AddWithValue("@LAeq10min", LAeq10min);
            cmd.Parameters.AddWithValue("@LAeq15min", LAeq15min);
            cmd.Parameters.AddWithValue("@LAeq60min", LAeq60min);
            cmd.Parameters.AddWithValue("@LCpeakAbove105dBCount", LCpeakAbove105);
            cmd.Parameters.AddWithValue("@LCpeakAbove110dBCount", LCpeakAbove110);
            cmd.Parameters.AddWithValue("@LCpeakAbove115dBCount", LCpeakAbove115);
            cmd.Parameters.AddWithValue("@LCpeakAbove120dBCount", LCpeakAbove120);
            cmd.Parameters.AddWithValue("@LCFmax", LCFmax);
            cmd.Parameters.AddWithValue("@LCSmax", LCSmax);

            cmd.Parameters.AddWithValue("@LCeq1smax", LCeq1s);
            // LCeq1s1min carries the 1-minute C-weighted value, since AddSlowMeasurements passes
            // lceq1M in that position.
            cmd.Parameters.AddWithValue("@LCeq1min", LCeq1s1min);
            cmd.Parameters.AddWithValue("@LCeq10min", LCeq10min);
            cmd.Parameters.AddWithValue("@LCeq15min", LCeq15min);
            cmd.Parameters.AddWithValue("@LCeq60min", LCeq60min);

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes one measurement as a row keyed by its time as an OADate; a row already at that
        /// Date is replaced whole. Errors such as a missing table are logged, and the measurement
        /// is dropped.
        /// </summary>
        private void AddSlow(int id, MeasurementFromWirelessV2 meas, bool isTransaction = false)
        {
            string sql = string.Format("INSERT or REPLACE INTO {0} (Date,LAFmax,LAeq1smax,LASmax,LCpeakMax,LAeq1min,LAeq10min,LAeq15min,LAeq60min,LCpeakAbove105dBCount,LCpeakAbove110dBCount,LCpeakAbove115dBCount,LCpeakAbove120dBCount,LCFmax,LCSmax,LCeq1smax,LCeq1min,LCeq10min,LCeq15min,LCeq60min)" +
                                                          "VALUES(@Date,@LAFmax,@LAeq1smax,@LASmax,@LCpeakMax,@LAeq1min,@LAeq10min,@LAeq15min,@LAeq60min,@LCpeakAbove105dBCount,@LCpeakAbove110dBCount,@LCpeakAbove115dBCount,@LCpeakAbove120dBCount,@LCFmax,@LCSmax,@LCeq1smax,@LCeq1min,@LCeq10min,@LCeq15min,@LCeq60min)", GetSlowTableName(id));
            using (SQLiteCommand command = new SQLiteCommand(sql, _db.Connection))
            {
                try
                {
                    command.Parameters.AddWithValue("@Date", meas.MeasurementTime.ToOADate());
                    command.Parameters.AddWithValue("@LAFmax", meas.LAFmax);
                    command.Parameters.AddWithValue("@LAeq1smax", meas.LAeq1sMax);
                    command.Parameters.AddWithValue("@LASmax", meas.LASmax);
                    // LCpeak goes to the LCpeakMax column. For the wired meter it holds the
                    // highest peak folded since the last LEQ record.
                    command.Parameters.AddWithValue("@LCpeakMax", meas.LCpeak);
                    command.Parameters.AddWithValue("@LAeq1min", meas.LAeq1min);
                    command.Parameters.AddWithValue("@LAeq10min", meas.LAeq10min);
                    command.Parameters.AddWithValue("@LAeq15min", meas.LAeq15min);
                    command.Parameters.AddWithValue("@LAeq60min", meas.LAeq60min);
                    command.Parameters.AddWithValue("@LCpeakAbove105dBCount", meas.LCpeakAbove105);
                    command.Parameters.AddWithValue("@LCpeakAbove110dBCount", meas.LCpeakAbove110);
                    command.Parameters.AddWithValue("@LCpeakAbove115dBCount", meas.LCpeakAbove115);
                    command.Parameters.AddWithValue("@LCpeakAbove120dBCount", meas.LCpeakAbove120);
                    command.Parameters.AddWithValue("@LCFmax", meas.LCFmax);
                    command.Parameters.AddWithValue("@LCSmax", meas.LCSmax);
                    command.Parameters.AddWithValue("@LCeq1smax", meas.LCeq1sMax);
                    command.Parameters.AddWithValue("@LCeq1min", meas.LCeq1min);
                    command.Parameters.AddWithValue("@LCeq10min", meas.LCeq10min);
                    command.Parameters.AddWithValue("@LCeq15min", meas.LCeq15min);
                    command.Parameters.AddWithValue("@LCeq60min", meas.LCeq60min);

                    if (isTransaction)
                    {
                        command.Transaction = _tr;
                    }
                    command.ExecuteNonQuery();

                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            }


        }
    }
}
