using ElreTec.Interfaces;

namespace ElreTec.View
{
    /// <summary>
    /// Drop-down body for chart statistics that LiveSingle creates but does not show: its
    /// "Chart statistics" menu holds Peaks.
    /// </summary>
    public class ChartStatistics : DropDown
    {
    }
}
