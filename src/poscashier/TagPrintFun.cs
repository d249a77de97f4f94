/*
 * Builds label-printer command text for goods tags and sends it over USB on a background thread.
 * One constructor takes a USB vendor and product id for printing a fixed test page; the other
 * takes a label size and a JSON job that Print deserializes into goods and layout fields. For each
 * goods item the sorted fields are laid out top to bottom by a running y value, then the commands
 * are encoded and written to the open printer handle, which is closed at the end. Label sizes
 * whose first digit is 3 use a separate, narrower layout.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Threading;

namespace poscashier
{
    public class TagPrintFun
    {
        /// <summary>
        /// JSON text of the print job, set only by the size/detail constructor and read by
        /// PrintTag.
        /// </summary>
        private string TicketJson;

        /// <summary>
        /// 标签纸尺寸
        /// </summary>
        private int size = 4030;
        /// <summary>
        /// USB vendor id used only by the test page; PrintTag opens the printer with Setting.TagVID
        /// and Setting.TagPID instead.
        /// </summary>
        private int vid = 0;

        private int pid = 0;
        /// <summary>
        /// Constructor for PrintTest; it leaves TicketJson unset and size at its default.
        /// </summary>
        public TagPrintFun(int vid, int pid)
        {
            this.vid = vid;
            this.pid = pid;
        }

        /// <summary>
        /// 打印测试页
        /// </summary>
        public void PrintTest()
        {
            // Runs the job on a background thread so the caller does not wait on USB I/O, and the
            // thread does not keep the process alive.
            Thread td = new Thread(TestPrintTag);
            td.IsBackground = true;
            td.Start();
        }

        private void TestPrintTag()
        {
            // Opens the printer by the ids given to the constructor, writes one fixed label and
            // closes the handle.
            int printerId = DllClass.uniOpenUsbByVidPid(vid, pid);
            StringBuilder buffer = new StringBuilder();
            buffer.AppendLine("CLS");
            buffer.AppendLine("DENSITY 5");
            // Print direction comes from the shared setting, as in PrintTag.
            buffer.AppendLine(string.Format("DIRECTION {0}", Setting.TagLandscape));
            buffer.AppendLine("REFERENCE 0, 0");
            buffer.AppendLine("BARCODE 70,0,\"128\",50,2,0,2,2,\"111111\"");
            buffer.AppendLine("TEXT 84,54,\"TSS24.BF2\",0,1,1,\"打印测试页\"");
            buffer.AppendLine("PRINT 1");
            // The command text is encoded with the system default encoding, so the Chinese text
            // reaches the printer in that code page.
            byte[] bufferBytes = Encoding.Default.GetBytes(buffer.ToString());
            DllClass.uniWrite(printerId, bufferBytes, bufferBytes.Length);
            DllClass.uniClose(printerId);
        }

        /// <summary>
        /// Constructor for Print; size picks the layout by its first digit.
        /// </summary>
        public TagPrintFun(int size, string detail)
        {
            this.size = size;
            this.TicketJson = detail;
        }

        public void Print()
        {
            Thread td = new Thread(PrintTag);
            td.IsBackground = true;
            td.Start();
        }

        private void PrintTag()
        {
            // Delays the job by 100 ms after the thread starts.
            Thread.Sleep(100);
            // When the JSON deserializes to null, nothing is printed.
            TagPrintModel model = JsonConvert.DeserializeObject<TagPrintModel>(TicketJson);
            if (model != null)
            {
                int printerId = -1;
                try
                {
                    printerId = DllClass.uniOpenUsbByVidPid(Setting.TagVID, Setting.TagPID);
                    // Sorted once by FieldSort; the same field order is reused for every goods
                    // item.
                    model.detailsList = model.detailsList.OrderBy(x => x.FieldSort).ToList();
                    // Each goods item becomes its own label with its own command buffer and write.
                    foreach (TagGoods item in model.GoodsList)
                    {
                        StringBuilder buffer = new StringBuilder();
                        buffer.AppendLine("HOME");
                        buffer.AppendLine("CLS");
                        buffer.AppendLine("DENSITY 5");
                        buffer.AppendLine(string.Format("DIRECTION {0}", Setting.TagLandscape));
                        buffer.AppendLine("REFERENCE 0, 0");
                        // h is the running y of the next line; pairX is the x of the next paired
                        // field in the default layout; i counts text fields in the size-3 layout.
                        int pairX = 0,
                            h = 0, i = 0;
                        foreach (TagPrintDetail field in model.detailsList)
                        {
                            string VAL = string.Empty;
                            if (field.IsRepalce == 1)
                            {
                                // Reads the goods property named by FieldCode; a wrong name or a
                                // null value gives an empty value.
                                VAL = Convert.ToString(item.GetType().GetProperty(field.FieldCode)?.GetValue(item, null));
                            }
                            else
                            {
                                VAL = field.FieldValue;
                            }
                            if (field.IsShowName == 1)
                            {
                                // A name with '.' after its first character is joined directly,
                                // e.g. "No." + "12" gives "No.12"; otherwise a full-width colon is
                                // inserted, e.g. "Name：Apple".
                                if (field.FieldName.IndexOf('.') > 0) VAL = field.FieldName + VAL; else VAL = field.FieldName + "：" + VAL;
                            }
                            // Layout is chosen by the first digit of size: 3020 gives "3" and
                            // takes this branch, 4030 gives "4" and takes the other.
                            if ("3".Equals(size.ToString().Substring(0, 1)))
                            {
                                if (field.IsBarcode == 1)
                                {
                                    // Each barcode takes a 30-unit gap, then 54 units for the
                                    // bars, then a text line repeating the value below them.
                                    h += 30;
                                    if (VAL.Length > 9)
                                    {
                                        buffer.AppendLine("BARCODE 60," + h + ",\"128\",50,2,0,1,1,\"" + VAL + "\"");
                                        h += 54;
                                        // Long values use narrower bars and font "1"; x roughly
                                        // centres the text, e.g. length 13 gives (24 - 13) / 2 =
                                        // 5, times 14 = 70.
                                        int x = (24 - VAL.Length) / 2 * 14;
                                        buffer.AppendLine("TEXT " + x + "," + h + ",\"1\",0,1,1,\"" + VAL + "\"");
                                    }
                                    else
                                    {
                                        buffer.AppendLine("BARCODE 60," + h + ",\"128\",50,2,0,2,2,\"" + VAL + "\"");
                                        h += 54;
                                        // Short values use wider bars and font "2", e.g. length 6
                                        // gives (18 - 6) / 2 = 6, times 14 = x 84.
                                        int x = (18 - VAL.Length) / 2 * 14;
                                        buffer.AppendLine("TEXT " + x + "," + h + ",\"2\",0,1,1,\"" + VAL + "\"");
                                    }
                                }
                                else
                                {
                                    // The first text line gets a 16-unit top margin, later ones
                                    // are 30 apart; barcodes do not advance i.
                                    if (i > 0)
                                    {
                                        h += 30;
                                    }
                                    else
                                    {
                                        h += 16;
                                    }
                                    i++;
                                    if (field.AlignType == 0)
                                    {
                                        buffer.AppendLine("TEXT 0," + h + ",\"TSS24.BF2\",0,1,1,\"" + VAL + "\"");
                                    }
                                    else if (field.AlignType == 1)
                                    {
                                        // Centring uses integer division on 24-unit characters
                                        // across 12 places, e.g. length 7 gives (12 - 7) / 2 = 2,
                                        // times 24 = x 48; AlignType values other than 0 and 1
                                        // print nothing.
                                        int x = (12 - VAL.Length) / 2 * 24;
                                        buffer.AppendLine("TEXT " + x + "," + h + ",\"TSS24.BF2\",0,1,1,\"" + VAL + "\"");
                                    }
                                }
                            }
                            else
                            {
                                if (field.IsBarcode == 1)
                                {
                                    h += 30;
                                    // Values over 14 characters start at x 0 with narrower bars;
                                    // shorter ones start at x 30.
                                    if (VAL.Length > 14)
                                    {
                                        buffer.AppendLine("BARCODE 0," + h + ",\"128\",50,2,0,2,1,\"" + VAL + "\"");
                                    }
                                    else
                                    {
                                        buffer.AppendLine("BARCODE 30," + h + ",\"128\",50,2,0,2,2,\"" + VAL + "\"");
                                    }
                                    h += 54;
                                    // The value under the bars is centred on 21 places, e.g.
                                    // length 13 gives (21 - 13) / 2 = 4, times 14 = x 56.
                                    int x = (21 - VAL.Length) / 2 * 14;
                                    buffer.AppendLine("TEXT " + x + "," + h + ",\"2\",0,1,1,\"" + VAL + "\"");
                                }
                                else
                                {
                                    if (field.IsRow == 1)
                                    {
                                        h += 30;
                                        // Resets the pair so the next non-row field starts a fresh
                                        // line.
                                        pairX = 0;
                                        if (field.AlignType == 0)
                                        {
                                            buffer.AppendLine("TEXT 0," + h + ",\"TSS24.BF2\",0,1,1,\"" + VAL + "\"");
                                        }
                                        else if (field.AlignType == 1)
                                        {
                                            int x = (12 - VAL.Length) / 2 * 24;
                                            buffer.AppendLine("TEXT " + x + "," + h + ",\"TSS24.BF2\",0,1,1,\"" + VAL + "\"");
                                        }
                                    }
                                    else
                                    {
                                        // Non-row fields pair up on one line: the first of a pair
                                        // starts a new line at x 0, the second prints at x 150 on
                                        // that same line; a row field ends the pair.
                                        if (pairX == 0)
                                        {
                                            h += 30;
                                        }
                                        buffer.AppendLine("TEXT " + pairX + "," + h + ",\"TSS24.BF2\",0,1,1,\"" + VAL + "\"");
                                        pairX = pairX == 0 ? 150 : 0;
                                    }
                                }
                            }

                        }
                        // The number of copies of this goods label comes from its PrintNum.
                        buffer.AppendLine("PRINT 1," + item.PrintNum);
                        byte[] bufferBytes = Encoding.Default.GetBytes(buffer.ToString());
                        DllClass.uniWrite(printerId, bufferBytes, bufferBytes.Length);
                    }
                    // Skipped when an exception is thrown; the catch then closes the handle.
                    DllClass.uniClose(printerId);
                }
                catch (Exception ex)
                {
                    LoggerHelper.Error(ex.Message, ex);
                    // printerId stays -1 when the open call itself threw, so no close is attempted
                    // then.
                    if (printerId != -1) DllClass.uniClose(printerId);
                }
            }
        }

    }
}
