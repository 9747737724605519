/*
 * Lists the kinds of section a report can hold: a device summary, line charts, day and hour
 * columns, and Lden.
 */
using System.Drawing.Design;
using System.Drawing.Imaging;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.simpleparser;
using static ElreTec.Model.Common;
using ElreTec.Model.Reporting;


namespace ElreTec.Model.Reporting
{
    public enum SectionType
    {
        DeviceSummary,
        LineChart,
        DayColumns,
        HourColumns,
        Lden,
        DailyLineChart
    }
}
