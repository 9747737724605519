using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// TableLayoutPanel that paints through a back buffer, so pages that relayout or repaint
    /// often do not flicker.
    /// </summary>
    public class NoFlickerTableLayout : TableLayoutPanel
    {
        public NoFlickerTableLayout()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }

    /// <summary>
    /// Double-buffered Panel.
    /// </summary>
    public class NoFlickerPanel : Panel
    {
        public NoFlickerPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }

    /// <summary>
    /// Double-buffered FlowLayoutPanel.
    /// </summary>
    public class NoFlickerFlowLayout : FlowLayoutPanel
    {
        public NoFlickerFlowLayout()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
