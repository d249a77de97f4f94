/*
 * Same drawing members as MiddleShiftDrawString: text, font, brush, layout rectangle and string
 * format.
 */
using System.Drawing;

namespace poscashier
{
    public class RightShiftDrawString
    {
        public string s { get; set; }
        public Font font { get; set; }
        public Brush brush { get; set; }
        public RectangleF layoutRectangle { get; set; }
        public StringFormat format { get; set; }
    }
}
