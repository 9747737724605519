using System;
using ElreTec.Controller.Database;
using SQLite;
using SQLite.Attributes;
using ElreTec.Model.Database;
using ElreTec.Model.Library;
using ElreTec.Model.Common;
using static ElreTec.Common.Enums;


namespace ElreTec.Controller.ExcelSqlite

{
    /// <summary>
    /// Rows are chosen by the device's UniqueId, so the export covers only the device held in
    /// SelectedRange at call time.
    /// </summary>
    class ExportData
    {
        //This Class is Responsible for SqliteToCsv conversion

        public void Export(String path)
        {
            MeasurementDatabase measurementDatabase = new MeasurementDatabase();
            KnownLibraryDevice device = SelectedRange.device;
            measurementDatabase.ExportTableToCSV(device.UniqueId, path);
        }
    }

}
