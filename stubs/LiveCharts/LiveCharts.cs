// Stand-in for the LiveCharts chart library (with its Geared add-on), which no registry here
// serves: own code written from the program's calls. These are the chart's data and settings;
// LiveCharts.WinForms.CartesianChart (CartesianChart.cs) draws them with GDI+.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using LiveCharts.Configurations;
using LiveCharts.Events;
using LiveCharts.Wpf;

namespace LiveCharts
{
    /// <summary>
    /// The values of one series: plain numbers (X is the index) or points that the chart's mapper
    /// turns into X and Y.
    /// </summary>
    public interface IChartValues : IList
    {
    }

    public enum ZoomingOptions
    {
        None,
        X
    }

    public enum LegendLocation
    {
        None,
        Right
    }

    /// <summary>
    /// The series of a chart; the mapper given at construction maps point objects to X and Y.
    /// </summary>
    public class SeriesCollection : Collection<Series>
    {
        public SeriesCollection()
        {
        }

        public SeriesCollection(IPointMapper configuration)
        {
            Configuration = configuration;
        }

        internal IPointMapper Configuration { get; }
    }

    /// <summary>
    /// A point of a series as handed to DataHover.
    /// </summary>
    public class ChartPoint
    {
        internal ChartPoint(double x, double y, Series seriesView)
        {
            X = x;
            Y = y;
            SeriesView = seriesView;
        }

        public double X { get; }
        public double Y { get; }
        public Series SeriesView { get; }
    }
}

namespace LiveCharts.Events
{
    public delegate void DataHoverHandler(object sender, ChartPoint chartPoint);

    public delegate void RangeChangedHandler(RangeChangedEventArgs eventArgs);

    public class RangeChangedEventArgs
    {
        /// <summary>
        /// The width of the new visible range (MaxValue - MinValue).
        /// </summary>
        public double Range { get; internal set; }
    }
}

namespace LiveCharts.Configurations
{
    public interface IPointMapper
    {
        /// <summary>
        /// X and Y of a value of the mapped type; false for a value of any other type.
        /// </summary>
        bool TryMap(object value, out double x, out double y);
    }

    public class CartesianMapper<T> : IPointMapper
    {
        private Func<T, double> _x;
        private Func<T, double> _y;

        public CartesianMapper<T> X(Func<T, double> x)
        {
            _x = x;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> y)
        {
            _y = y;
            return this;
        }

        public bool TryMap(object value, out double x, out double y)
        {
            x = y = 0;
            if (!(value is T t) || _x == null || _y == null)
            {
                return false;
            }
            x = _x(t);
            y = _y(t);
            return true;
        }
    }

    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }
}

namespace LiveCharts.Defaults
{
    public class DateTimePoint
    {
        public DateTimePoint()
        {
        }

        public DateTimePoint(DateTime dateTime, double value)
        {
            DateTime = dateTime;
            Value = value;
        }

        public DateTime DateTime { get; set; }
        public double Value { get; set; }
    }
}

namespace LiveCharts.Geared
{
    public enum Quality
    {
        Low,
        Highest
    }

    /// <summary>
    /// A value list; the chart draws at most a few points per pixel column whatever the quality.
    /// </summary>
    public class GearedValues<T> : List<T>, IChartValues
    {
        public Quality Quality { get; set; } = Quality.Highest;
    }

    public class GLineSeries : LineSeries
    {
    }

    public class GColumnSeries : ColumnSeries
    {
    }
}

namespace LiveCharts.Wpf
{
    public abstract class Series
    {
        public object Tag { get; set; }
        public string Title { get; set; }
        public IChartValues Values { get; set; }
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
        public double StrokeThickness { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public bool IsSeriesVisible => Visibility == Visibility.Visible;
    }

    public class LineSeries : Series
    {
        /// <summary>
        /// The marker drawn at each point; points are drawn without markers.
        /// </summary>
        public object PointGeometry { get; set; }
        public double LineSmoothness { get; set; }
    }

    public class ColumnSeries : Series
    {
    }

    /// <summary>
    /// The distance between the axis' grid lines and labels; NaN lets the chart choose.
    /// </summary>
    public class Separator
    {
        public double Step { get; set; } = double.NaN;
    }

    /// <summary>
    /// A band of the axis from Value to Value + SectionWidth.
    /// </summary>
    public class AxisSection
    {
        public double Value { get; set; }
        public double SectionWidth { get; set; }
        public Brush Stroke { get; set; }
        public Brush Fill { get; set; }
        public object Tag { get; set; }
    }

    public class SectionsCollection : Collection<AxisSection>
    {
    }

    /// <summary>
    /// MinValue and MaxValue are NaN until set, and the chart then takes them from the data.
    /// Labels, when set, name the positions 0, 1, 2 ...; otherwise LabelFormatter formats values.
    /// </summary>
    public class Axis
    {
        public string Title { get; set; }
        public double MinValue { get; set; } = double.NaN;
        public double MaxValue { get; set; } = double.NaN;
        public Separator Separator { get; set; } = new Separator();
        public SectionsCollection Sections { get; set; } = new SectionsCollection();
        public Func<double, string> LabelFormatter { get; set; }
        public IList<string> Labels { get; set; }

        /// <summary>
        /// Raised when the user zooms the axis.
        /// </summary>
        public event RangeChangedHandler RangeChanged;

        /// <summary>
        /// The chart redraws by itself; nothing is left to lay out.
        /// </summary>
        public void UpdateLayout()
        {
        }

        internal void OnRangeChanged(double range)
        {
            RangeChanged?.Invoke(new RangeChangedEventArgs { Range = range });
        }
    }

    /// <summary>
    /// A UI element placed on the chart at data position X, Y.
    /// </summary>
    public class VisualElement
    {
        public double X { get; set; }
        public double Y { get; set; }
        public System.Windows.HorizontalAlignment HorizontalAlignment { get; set; }
        public System.Windows.VerticalAlignment VerticalAlignment { get; set; }
        public UIElement UIElement { get; set; }
    }
}
