/*
 * Turns a JSON label template into printer command text and sends one label job per goods item
 * over a USB connection on a background thread. A public starter (TestLightPrintTag or Print)
 * spawns a thread that deserializes TicketJson into a TagPrintModel and sorts its detail fields.
 * For each TagGoods the thread writes SIZE/CLS/DENSITY/DIRECTION/REFERENCE header lines, then TEXT
 * and BARCODE lines placed by a running vertical cursor. TestLightPrint uses the vid, pid and land
 * given to the five-argument constructor, while PrintTag reads the device and direction from
 * Setting. Errors inside the print loop are logged and the USB handle is closed.
 */
using System;
using System.Linq;
using DSkin;
using DSkin.DirectUI;
using DSkin.Win32;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using System.Speech.Synthesis;

namespace poscashier
{
    /// <summary>
    /// Holds one template and its label size; the thread methods only read these fields, so an
    /// instance can be printed more than once.
    /// </summary>
    public class LightTagPrint
    {
        /// <summary>
        /// 模版Json
        /// </summary>
        private string TicketJson;
        /// <summary>
        /// Digits of the size are split into width and height: the first two digits are the width
        /// in mm and the rest the height, so 4030 becomes "SIZE 40 mm,30 mm". A leading 3 selects
        /// the narrow layout below. Both constructors overwrite this default.
        /// </summary>
        private int size = 4030;
        /// <summary>
        /// vid, pid and land are read only by TestLightPrint; they stay 0 when the two-argument
        /// constructor is used.
        /// </summary>
        private int vid = 0;
        private int pid = 0;
        private int land = 0;

        /// <summary>
        /// Supplies the USB vendor and product ids, the DIRECTION value and the size used by
        /// TestLightPrintTag; detail is kept as raw JSON and parsed only when the print thread
        /// runs.
        /// </summary>
        public LightTagPrint(int vid, int pid, int land, int size, string detail)
        {
            this.vid = vid;
            this.pid = pid;
            this.land = land;
            this.size = size;
            TicketJson = detail;
        }

        /// <summary>
        /// Returns at once; printing happens on a background thread, so callers get no result or
        /// error back and the process can exit before the label is sent.
        /// </summary>
        public void TestLightPrintTag()
        {
            Thread t = new Thread(new ThreadStart(TestLightPrint));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Uses the constructor's vid, pid and land. Every sorted template field is rendered for
        /// each goods item, and all items share one USB handle that is closed after the last write.
        /// </summary>
        private void TestLightPrint()
        {
            Thread.Sleep(100);
            // Deserialization runs before the try, so its exceptions bypass the logging handler
            // below; a null model, as from the JSON literal null, prints nothing.
            TagPrintModel model = JsonConvert.DeserializeObject<TagPrintModel>(TicketJson);
            if (model != null)
            {
                // -1 marks that no handle was obtained, so the catch closes only a handle that was
                // actually opened.
                int iHandle = -1;
                try
                {
                    iHandle = DllClass.uniOpenUsbByVidPid(this.vid, this.pid);
                    // Sorted once before the goods loop so every label uses the same field order;
                    // OrderBy is stable, so fields with equal FieldSort keep their JSON order.
                    model.detailsList = model.detailsList.OrderBy(x => x.FieldSort).ToList();
                    // One complete command block and one uniWrite per goods item.
                    foreach (TagGoods goods in model.GoodsList)
                    {
                        StringBuilder sb = new StringBuilder();
                        // Substring(0, 2) needs at least two characters in the size text; a
                        // single-digit size throws ArgumentOutOfRangeException, which the catch
                        // logs, ending the job.
                        sb.AppendLine(string.Format("SIZE {0} mm,{1} mm", this.size.ToString().Substring(0, 2), this.size.ToString().Substring(2)));
                        sb.AppendLine("CLS");
                        sb.AppendLine("DENSITY 10");
                        sb.AppendLine(string.Format("DIRECTION {0}", this.land));
                        sb.AppendLine("REFERENCE 0, 0");

                        // r is the x position for the next half-width field (0 or 150), t the
                        // running y position, and n the count of non-barcode fields placed so far,
                        // which selects the smaller top gap for the first line.
                        int r = 0;
                        int t = 0;
                        int n = 0;
                        foreach (TagPrintDetail field in model.detailsList)
                        {
                            string text = string.Empty;
                            // IsRepalce == 1 fills the field from the goods item; otherwise the
                            // template's fixed FieldValue is printed.
                            if (field.IsRepalce == 1)
                            {

                                // "Time" is a reserved code that prints the current local time
                                // instead of reading a goods property.
                                if (field.FieldCode == "Time")
                                {
                                    text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else
                                {
                                    // Looks up a public property of TagGoods named exactly
                                    // FieldCode; an unknown name makes ?. yield null and
                                    // Convert.ToString returns an empty string, so the field
                                    // prints blank rather than failing.
                                    text = Convert.ToString(goods.GetType().GetProperty(field.FieldCode)?.GetValue(goods, null));
                                }
                            }
                            else
                            {
                                text = field.FieldValue;
                            }
                            // A FieldName with '.' after its first character is prefixed as is;
                            // otherwise a full-width colon separates name and value, e.g. name
                            // Price and value 9.9 give "Price：9.9".
                            if (field.IsShowName == 1)
                            {
                                if (field.FieldName.IndexOf('.') > 0)
                                {
                                    text = field.FieldName + text;
                                }
                                else
                                {
                                    text = field.FieldName + "：" + text;
                                }
                            }
                            #region 小票打印
                            // The layout choice rests only on the first digit of size: 3020 or
                            // 3040 take this narrow branch, 4030 or 5030 take the branch after
                            // #endregion.
                            if ("3".Equals(this.size.ToString().Substring(0, 1)))
                            {
                                if (field.IsBarcode == 1)
                                {
                                    // A barcode adds 30 to y, starts at x 60 in this branch, and
                                    // its caption is placed 54 further down.
                                    t = t + 30;
                                    // Codes longer than 9 characters use caption font "1" and
                                    // barcode arguments 1,1 instead of 2,2 so they fit the narrow
                                    // label.
                                    if (text.Length > 9)
                                    {
                                        sb.AppendLine("BARCODE 60," + t.ToString() + ",\"128\",50,2,0,1,1,\"" + text + "\"");
                                        t = t + 54;
                                        // Centers the caption by character count with integer
                                        // division: a 13-character code gives (24-13)/2*14 = 5*14
                                        // = 70.
                                        int w = (24 - text.Length) / 2 * 14;
                                        sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"1\",0,1,1,\"" + text + "\"");
                                    }
                                    else
                                    {
                                        sb.AppendLine("BARCODE 60," + t.ToString() + ",\"128\",50,2,0,2,2,\"" + text + "\"");
                                        t = t + 54;
                                        // Same centering on an 18-character width: a 6-character
                                        // code gives (18-6)/2*14 = 84.
                                        int w = (18 - text.Length) / 2 * 14;
                                        sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"2\",0,1,1,\"" + text + "\"");
                                    }
                                }
                                else
                                {
                                    // The first text field starts 16 below the top; later ones
                                    // step 30.
                                    if (n > 0)
                                    {
                                        t = t + 30;
                                    }
                                    else
                                    {
                                        t = t + 16;
                                    }
                                    n++;
                                    // IsRow == 1 means the field takes the whole line and resets
                                    // the column to the left.
                                    if (field.IsRow == 1)
                                    {
                                        r = 0;
                                        // AlignType 0 prints at x 0 and AlignType 1 centers; any
                                        // other value prints nothing, although y has already
                                        // advanced.
                                        if (field.AlignType == 0)
                                        {
                                            sb.AppendLine("TEXT 0," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        }
                                        else if (field.AlignType == 1)
                                        {
                                            // Centers on a 12-character width: 4 characters give
                                            // (12-4)/2*24 = 96; text longer than 12 characters
                                            // yields a negative x.
                                            int w = (12 - text.Length) / 2 * 24;
                                            sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        }
                                    }
                                    else
                                    {
                                        // Half-width fields alternate columns. With r 0 the field
                                        // moves to a new line, and with r 150 the step is undone
                                        // so it shares the previous line. For the first two
                                        // fields, t goes 16 → 46 for the left one, then 76 → 46
                                        // for the right one, so both print at y 46.
                                        if (r == 0)
                                        {
                                            t = t + 30;
                                        }
                                        else
                                        {
                                            t = t - 30;
                                        }
                                        sb.AppendLine("TEXT " + r.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        // Toggles the column so fields pair up; an odd count
                                        // leaves the last one alone on the left, and any following
                                        // full-row field resets r.
                                        r = r == 0 ? 150 : 0;
                                    }
                                }
                            }
                            #endregion
                            else
                            {
                                // On wider labels, codes over 14 characters start at x 0 with
                                // arguments 2,1, shorter ones at x 30 with 2,2. The caption is
                                // centered on 21 characters, e.g. 13 characters give (21-13)/2*14
                                // = 56.
                                if (field.IsBarcode == 1)
                                {
                                    t = t + 30;
                                    if (text.Length > 14)
                                    {
                                        sb.AppendLine("BARCODE 0," + t.ToString() + ",\"128\",50,2,0,2,1,\"" + text + "\"");
                                    }
                                    else
                                    {
                                        sb.AppendLine("BARCODE 30," + t.ToString() + ",\"128\",50,2,0,2,2,\"" + text + "\"");
                                    }
                                    t = t + 54;
                                    int w = (21 - text.Length) / 2 * 14;
                                    sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"2\",0,1,1,\"" + text + "\"");
                                }
                                else
                                {
                                    // The first full-row field starts 5 below the top and later
                                    // ones 30. Half-width fields advance only when starting the
                                    // left column, so the right one shares its line without
                                    // stepping back.
                                    if (field.IsRow == 1)
                                    {
                                        if (n > 0)
                                        {
                                            t = t + 30;
                                        }
                                        else
                                        {
                                            t = t + 5;
                                        }
                                        r = 0;
                                        if (field.AlignType == 0)
                                        {
                                            // FontSize fills both scale arguments of TEXT and must
                                            // parse as an integer; otherwise int.Parse throws and
                                            // the catch ends the job for all remaining goods.
                                            if (!string.IsNullOrEmpty(field.FontSize))
                                            {
                                                sb.AppendLine(string.Format("TEXT 0,{0},\"TSS24.BF2\",0,{1},{1},\"" + text + "\"", t, int.Parse(field.FontSize)));
                                            }
                                            else
                                            {
                                                sb.AppendLine("TEXT 0," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                            }
                                        }
                                        else if (field.AlignType == 1)
                                        {
                                            int w = (12 - text.Length) / 2 * 24;
                                            sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        }
                                    }
                                    else
                                    {
                                        if (r == 0)
                                        {
                                            t = t + 30;
                                        }
                                        sb.AppendLine("TEXT " + r.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        r = r == 0 ? 150 : 0;
                                    }
                                    // n counts every non-barcode field in this branch, including
                                    // both halves of a pair.
                                    n++;
                                }
                            }
                        }
                        // Closes one item's block; the whole text is then encoded with
                        // Encoding.Default before writing.
                        sb.AppendLine("PRINT 1,1");
                        byte[] buffer = Encoding.Default.GetBytes(sb.ToString());
                        // Each item is written as its own buffer, so the printer receives labels
                        // one by one over the same handle.
                        DllClass.uniWrite(iHandle, buffer, buffer.Length);
                    }
                    // Closed here on the normal path; the catch closes it when an exception
                    // interrupts the loop.
                    DllClass.uniClose(iHandle);
                }
                catch (Exception ex)
                {
                    // Only logs; the thread that started printing is never told the job failed.
                    LoggerHelper.Error(ex.Message, ex);
                    if (iHandle != -1) DllClass.uniClose(iHandle);
                }
            }
        }

        /// <summary>
        /// Used with Print: vid, pid and land keep their default 0 because PrintTag reads the
        /// device ids and direction from Setting.
        /// </summary>
        public LightTagPrint(int size, string detail)
        {
            this.size = size;
            TicketJson = detail;
        }

        /// <summary>
        /// 打印对象
        /// </summary>
        public void Print()
        {
            // Same background-thread pattern as TestLightPrintTag; the caller returns before any
            // output.
            Thread t = new Thread(new ThreadStart(PrintTag));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Same layout rules as TestLightPrint, except that the device ids, DIRECTION and PRINT
        /// argument come from Setting. In the wide branch, full-row fields always step 30 and n is
        /// not incremented.
        /// </summary>
        private void PrintTag()
        {
            Thread.Sleep(100);
            #region 打印模版
            TagPrintModel model = JsonConvert.DeserializeObject<TagPrintModel>(TicketJson);
            if (model != null)
            {
                int iHandle = -1;
                try
                {
                    // Settings are read when the thread runs, so changes apply to the next job
                    // started.
                    iHandle = DllClass.uniOpenUsbByVidPid(Setting.LightTagVID, Setting.LightTagPID);
                    model.detailsList = model.detailsList.OrderBy(x => x.FieldSort).ToList();
                    foreach (TagGoods goods in model.GoodsList)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine(string.Format("SIZE {0} mm,{1} mm", this.size.ToString().Substring(0, 2), this.size.ToString().Substring(2)));
                        sb.AppendLine("CLS");
                        sb.AppendLine("DENSITY 10");
                        // Setting.LightTagLandscape is written unchanged into DIRECTION.
                        sb.AppendLine(string.Format("DIRECTION {0}", Setting.LightTagLandscape));
                        sb.AppendLine("REFERENCE 0, 0");

                        int r = 0;
                        int t = 0;
                        int n = 0;
                        foreach (TagPrintDetail field in model.detailsList)
                        {
                            string text = string.Empty;
                            if (field.IsRepalce == 1)
                            {

                                if (field.FieldCode == "Time")
                                {
                                    text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else
                                {
                                    text = Convert.ToString(goods.GetType().GetProperty(field.FieldCode)?.GetValue(goods, null));
                                }
                            }
                            else
                            {
                                text = field.FieldValue;
                            }
                            if (field.IsShowName == 1)
                            {
                                if (field.FieldName.IndexOf('.') > 0)
                                {
                                    text = field.FieldName + text;
                                }
                                else
                                {
                                    text = field.FieldName + "：" + text;
                                }
                            }
                            #region 小票打印
                            if ("3".Equals(this.size.ToString().Substring(0, 1)))
                            {
                                if (field.IsBarcode == 1)
                                {
                                    t = t + 30;
                                    if (text.Length > 9)
                                    {
                                        sb.AppendLine("BARCODE 60," + t.ToString() + ",\"128\",50,2,0,1,1,\"" + text + "\"");
                                        t = t + 54;
                                        int w = (24 - text.Length) / 2 * 14;
                                        sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"1\",0,1,1,\"" + text + "\"");
                                    }
                                    else
                                    {
                                        sb.AppendLine("BARCODE 60," + t.ToString() + ",\"128\",50,2,0,2,2,\"" + text + "\"");
                                        t = t + 54;
                                        int w = (18 - text.Length) / 2 * 14;
                                        sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"2\",0,1,1,\"" + text + "\"");
                                    }
                                }
                                else
                                {
                                    if (n > 0)
                                    {
                                        t = t + 30;
                                    }
                                    else
                                    {
                                        t = t + 16;
                                    }
                                    n++;
                                    if (field.IsRow == 1)
                                    {
                                        r = 0;
                                        if (field.AlignType == 0)
                                        {
                                            sb.AppendLine("TEXT 0," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        }
                                        else if (field.AlignType == 1)
                                        {
                                            int w = (12 - text.Length) / 2 * 24;
                                            sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        }
                                    }
                                    else
                                    {
                                        if (r == 0)
                                        {
                                            t = t + 30;
                                        }
                                        else
                                        {
                                            t = t - 30;
                                        }
                                        sb.AppendLine("TEXT " + r.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        r = r == 0 ? 150 : 0;
                                    }
                                }
                            }
                            #endregion
                            else
                            {
                                if (field.IsBarcode == 1)
                                {
                                    t = t + 30;
                                    if (text.Length > 14)
                                    {
                                        sb.AppendLine("BARCODE 0," + t.ToString() + ",\"128\",50,2,0,2,1,\"" + text + "\"");
                                    }
                                    else
                                    {
                                        sb.AppendLine("BARCODE 30," + t.ToString() + ",\"128\",50,2,0,2,2,\"" + text + "\"");
                                    }
                                    t = t + 54;
                                    int w = (21 - text.Length) / 2 * 14;
                                    sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"2\",0,1,1,\"" + text + "\"");
                                }
                                else
                                {
                                    if (field.IsRow == 1)
                                    {
                                        // Unlike TestLightPrint, this adds 30 even for the first
                                        // field, so the first line sits at y 30 instead of 5.
                                        t = t + 30;
                                        r = 0;
                                        if (field.AlignType == 0)
                                        {
                                            if (!string.IsNullOrEmpty(field.FontSize))
                                            {
                                                sb.AppendLine(string.Format("TEXT 0,{0},\"TSS24.BF2\",0,{1},{1},\"" + text + "\"", t, int.Parse(field.FontSize)));
                                            }
                                            else
                                            {
                                                sb.AppendLine("TEXT 0," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                            }
                                        }
                                        else if (field.AlignType == 1)
                                        {
                                            int w = (12 - text.Length) / 2 * 24;
                                            sb.AppendLine("TEXT " + w.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        }
                                    }
                                    else
                                    {
                                        if (r == 0)
                                        {
                                            // The right half keeps the current y, sharing its line
                                            // with the left half.
                                            t = t + 30;
                                        }
                                        sb.AppendLine("TEXT " + r.ToString() + "," + t.ToString() + ",\"TSS24.BF2\",0,1,1,\"" + text + "\"");
                                        r = r == 0 ? 150 : 0;
                                    }
                                }
                            }
                        }

                        // The second PRINT argument comes from Setting.LightTagPrintNum instead of
                        // the fixed 1 used by TestLightPrint.
                        sb.AppendLine("PRINT 1," + Setting.LightTagPrintNum.ToString());
                        byte[] buffer = Encoding.Default.GetBytes(sb.ToString());
                        DllClass.uniWrite(iHandle, buffer, buffer.Length);
                    }
                    DllClass.uniClose(iHandle);
                }
                catch (Exception ex)
                {
                    LoggerHelper.Error(ex.Message, ex);
                    if (iHandle != -1) DllClass.uniClose(iHandle);
                }
            }
            #endregion
        }
    }
}
