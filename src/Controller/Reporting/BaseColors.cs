using System.Collections.Generic;
using System.Drawing;

namespace ElreTec.Controller.Reporting
{
    /// <summary>
    /// Gives each series or device name its own colour: names get the colours of the palette in
    /// the order they are first asked for, and keep them until ClearHistory.
    /// </summary>
    public static class BaseColors
    {
        private static readonly Color[] _palette =
        {
            Color.FromArgb(031, 119, 180),
            Color.FromArgb(255, 127, 014),
            Color.FromArgb(044, 160, 044),
            Color.FromArgb(214, 039, 040),
            Color.FromArgb(148, 103, 189),
            Color.FromArgb(140, 086, 075),
            Color.FromArgb(227, 119, 194),
            Color.FromArgb(127, 127, 127),
            Color.FromArgb(188, 189, 034),
            Color.FromArgb(023, 190, 207)
        };

        private static readonly List<string> _history = new List<string>();

        public static Color GetColor(this string name)
        {
            lock (_history)
            {
                int index = _history.IndexOf(name);
                if (index < 0)
                {
                    _history.Add(name);
                    index = _history.Count - 1;
                }
                return _palette[index % _palette.Length];
            }
        }

        /// <summary>
        /// Forgets the names, so the next chart hands out the colours from the start again.
        /// </summary>
        public static void ClearHistory()
        {
            lock (_history)
            {
                _history.Clear();
            }
        }
    }
}
