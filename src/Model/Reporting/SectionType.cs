using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Resources;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.simpleparser;
using ElreTec.Common;
using ElreTec.Controller.Notification;
using ElreTec.Model.Common;
using ElreTec.Model.Licensing;
using ElreTec.Model.Measurement;
using ElreTec.Model.Reporting;
using ElreTec.Controller.Offline;


namespace ElreTec.Model.Reporting
{
    /// <summary>
    /// Members have no explicit values, so inserting or reordering shifts their numbers;
    /// DeviceSummary is the default, zero.
    /// </summary>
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
