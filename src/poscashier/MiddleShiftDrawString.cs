/*
 * Holds text, font, brush, layout rectangle and string format, the parameters of a
 * Graphics.DrawString overload.
 */
using System.Drawing;

namespace poscashier
{
    public class MiddleShiftDrawString
    {
        public string s { get; set; }
        public Font font { get; set; }
        public Brush brush { get; set; }
        public RectangleF layoutRectangle { get; set; }
        public StringFormat format { get; set; }
    }
}
