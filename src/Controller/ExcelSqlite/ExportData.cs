/*
 * Exports the stored measurements of the currently selected device to a CSV file at the given
 * path.
 */
using System;
using ElreTec.Controller.Database;
using SQLite;
using static ElreTec.Model.Library;
using static ElreTec.Model.Common;


namespace ElreTec.Controller.ExcelSqlite

{
    class ExportData
    {
        //This Class is Responsible for SqliteToCsv conversion

        public void Export(String path)
        {
            MeasurementDatabase measurementDatabase = new MeasurementDatabase();
            // The device comes from the shared SelectedRange when Export runs, so the caller's
            // current selection decides which table is written.
            KnownLibraryDevice device = SelectedRange.device;
            measurementDatabase.ExportTableToCSV(device.UniqueId, path);
        }
    }

}
