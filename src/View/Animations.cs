using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Horizontal slides of a control inside its parent (the side menus, the device name in
    /// Peaks): out of sight to one side and hidden (then back at the place it left), or shown
    /// beyond one side and moved in until its left edge is at the given x. The steps run on a UI
    /// timer; a new slide of a control replaces the one it still has running.
    /// </summary>
    public static class Animations
    {
        public delegate void AnimationComplete();

        private const int Steps = 10;
        private static readonly Dictionary<Control, Timer> _running = new Dictionary<Control, Timer>();

        public static void SlideToLeftAndHide(Control c)
        {
            Slide(c, -c.Width, true, null);
        }

        public static void SlideToRightAndHide(Control c)
        {
            Slide(c, c.Parent != null ? c.Parent.ClientSize.Width : c.Right + c.Width, true, null);
        }

        public static void SlideFromLeft(Control c, int left, AnimationComplete done = null)
        {
            c.Left = -c.Width;
            c.Show();
            Slide(c, left, false, done);
        }

        public static void SlideFromRight(Control c, int left, AnimationComplete done = null)
        {
            c.Left = c.Parent != null ? c.Parent.ClientSize.Width : c.Left + c.Width;
            c.Show();
            c.BringToFront();
            Slide(c, left, false, done);
        }

        private static void Slide(Control c, int targetLeft, bool hideAtEnd, AnimationComplete done)
        {
            Timer old;
            if (_running.TryGetValue(c, out old))
            {
                old.Dispose();
                _running.Remove(c);
            }
            int start = c.Left;
            int step = Math.Max(1, Math.Abs(targetLeft - c.Left) / Steps);
            var timer = new Timer { Interval = 15 };
            timer.Tick += (s, e) =>
            {
                int distance = targetLeft - c.Left;
                c.Left += Math.Sign(distance) * Math.Min(step, Math.Abs(distance));
                if (c.Left != targetLeft)
                    return;
                timer.Dispose();
                _running.Remove(c);
                if (hideAtEnd)
                {
                    // Hidden back at its place, so that Visible = true shows it there.
                    c.Hide();
                    c.Left = start;
                }
                done?.Invoke();
            };
            _running[c] = timer;
            timer.Start();
        }
    }
}
