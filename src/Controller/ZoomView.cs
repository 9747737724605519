/*
 * Holds a rectangle as left, top, width and height doubles, all zero after construction. The
 * properties only get and set their fields, with no checks or links between them.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace ElreTec.Controller
{
    public class ZoomView
    {
        double _left;
        double _top;
        double _width;
        double _height;

        public ZoomView()
        {
            Left = 0;
            Top = 0;
            Width = 0;
            Height = 0;
        }


        public double Left { get { return _left; } set { _left = value; } }
        public double Top { get { return _top; } set { _top = value; } }
        public double Width { get { return _width; } set { _width = value; } }
        public double Height { get { return _height; } set { _height = value; } }
    }
}
