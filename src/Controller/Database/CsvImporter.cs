/*
 * Imports stored measurements of library devices into the shared measurement database on a
 * background thread. The id-based overload finds the legacy library entries for the given unique
 * ids and passes them to the list overload. That overload registers each device, asks a
 * MeasurementsLoader for the device's available dates, and loads and stores one full day for each
 * date. Progress goes through the supplied callback, and Cancel and IsBusy read flags that the
 * worker thread shares with the caller.
 */
using ElreTec.DebugTools;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ElreTec.Controller.Database
{
    public class CsvImporter
    {
        /// <summary>
        /// Receives a device's unique id and a percentage; the id "ALL" with 100 marks the end of a
        /// run.
        /// </summary>
        public delegate void ProgressReporter(string uniqueId, float progress);

        /// <summary>
        /// The worker checks this before each device and each date; every new import resets it.
        /// </summary>
        private bool _cancel = false;

        private bool _busy = false;

        public void Cancel()
        {
            _cancel = true;
        }

        public bool IsBusy()
        {
            return _busy;
        }

        public void ImportDevices(List<string> uniqueids, ProgressReporter progressReporter)
        {
            List<KnownLibraryDevice> devices = new List<KnownLibraryDevice>();

            foreach(string id in uniqueids)
            {
                // Every legacy entry with a matching id is added, so an id listed twice adds its
                // entries twice; ids with no entry are skipped.
                if (LibraryDevicesLegacy.Exists(x=>x.UniqueId == id))
                {
                    devices.AddRange(LibraryDevicesLegacy.Where(x => x.UniqueId == id));   
                }
            }

            ImportDevices(devices, progressReporter);
        }

        public void ImportDevices(List<KnownLibraryDevice> devices, ProgressReporter progressReporter)
        {
            _cancel = false;
            _busy = true;
            // The method returns as soon as the thread starts, so completion shows only through
            // IsBusy and the final progress call.
            Thread t = new Thread(() =>
            {
                MeasurementsLoader loader = new MeasurementsLoader();

                foreach (KnownLibraryDevice d in devices)
                {
                    if (_cancel)
                    {
                        break;
                    }

                    List<DateTime> dates;

                    try
                    {
                        // The database id is the integer parse of the compact unique id; a
                        // non-numeric result throws here and the device is skipped.
                        ElreTec.Model.Common.MeasurementDatabase.AddDevice(d.Name, int.Parse(ElreTec.Model.Common.CompactId(d.UniqueId)));

                        dates = loader.GetAvailableDates(d);
                    }
                    catch (Exception ex)
                    {
                        // A device that cannot be added or listed is logged and skipped.
                        DebugLog.Log(ex.Message);
                        continue;
                    }

                    int n1 = dates.Count;
                    int n2 = 0;

                    foreach (DateTime dt in dates)
                    {
                        if (_cancel)
                        {
                            break;
                        }

                        n2++;

                        // Integer division gives whole percents: with 3 dates the calls report 33,
                        // 66 and 100. A device with no dates reports nothing.
                        progressReporter?.Invoke(d.UniqueId, (n2 * 100) / n1);

                        try
                        {
                            List<Measurement> l = new List<Measurement>() { Measurement.fastdBA, Measurement.laeq1s, Measurement.slowdBA, Measurement.LCpeak, Measurement.leq1min, Measurement.leq15min, Measurement.leq60min, Measurement.peaksAbove105, Measurement.peaksAbove110, Measurement.peaksAbove115, Measurement.peaksAbove120};

                            // Loads one whole day, 00:00:00 to 23:59:59, for the listed
                            // measurement types only.
                            List<DeviceMeasurements> dm = loader.Load(new List<KnownLibraryDevice>() { d }, dt, dt, new TimeSpan(0, 0, 0), new TimeSpan(23, 59, 59), l, true);

                            ElreTec.Model.Common.MeasurementDatabase.AddSlowMeasurements(dm);
                           
                        }
                        catch (Exception ex)
                        {
                            DebugLog.Log(ex.Message);
                        }

                    }
                }

                // Also reached after a cancel, so the final ALL report is sent either way.
                _busy = false;
                progressReporter?.Invoke("ALL", 100);
            });

            t.Start();



        }

       
      
    }
}
