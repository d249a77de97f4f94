/*
 * Bundles print page event arguments with a left offset, height, width and pen for one split line.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace poscashier
{
    public class ShiftDrawSplitLine
    {
        public PrintPageEventArgs e { get; set; }
        public int left { get; set; }
        public int height { get; set; }
        public int width { get; set; }
        public Pen splitPen { get; set; }
    }
}
