/*
 * Declares a reader that checks a log file and lists its measurements, parsed with a given
 * culture, and a chart view with a title, named series and zoom.
 */
using ElreTec.Controller;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;

namespace ElreTec.Interfaces
{
    interface ILogFile
    {
        bool IsValidLog(String path);

        List<LoggedMeasurement> AvailableMeasurements(String path, CultureInfo culture);
    }

    interface IMeasurementsView
    {
        String Title
        {
            get;
            set;
        }

        bool SeriesExists(String name);
        void AddSeries(String legend, Color lineColor, bool bCreateFirstPoint);
        void ZoomAll();
    }

}
