/*
 * Abstract base for chart renderers: the constructor allocates a bitmap of the requested size at
 * 600 dpi and stores its size, and each subclass draws into that bitmap in Generate.
 */
using System;
using System.Drawing;
using System.Threading;
using static ElreTec.Model.Library;
using System.Drawing.Imaging;

namespace ElreTec.Controller.Reporting
{
    public abstract class ChartBase
    {
        protected Bitmap _image;
        protected int _width;
        protected int _height;
        protected DeviceMeasurements _measurements;
        protected const int piechartRequestId = 3;
        protected AutoResetEvent _waitData = new AutoResetEvent(false);
        /// <summary>
        /// Both times stay MinValue until a subclass sets them; they bound the time range used for
        /// x scaling.
        /// </summary>
        protected DateTime _startTime = DateTime.MinValue;
        protected DateTime _endTime = DateTime.MinValue;

        public ChartBase(int width, int height)
        {
            _image = new Bitmap(width, height);
            _image.SetResolution(600, 600);
            _width = width;
            _height = height;
        }

        public abstract System.Drawing.Image Generate(string name, MeasurementCollection m, int expectedCount);
    }
}
