/*
 * Renders tag-marked receipt lines in one of three ways: drawn with GDI+ from a print-page
 * handler, or sent as printer command bytes over a TCP socket or through DllClass USB calls. Each
 * input line carries markup such as <T>, <B>, <C>, <BC>, <HB>, <HC>, <BR>, <LINE>, <LOG>, <QRCODE>
 * and <CUT>. The drawn path measures and wraps text itself. The byte paths turn each tag into a
 * size command, an alignment command and then the text. NetworkPrint_Tag and UniPrint_Tag open
 * their channel, write a reset sequence and pass the lines to PrintTicketMsg_Tag, which splits and
 * re-brackets the tags and calls PrintWriteStream. PrintWriteStream takes its bytes from
 * PrintTicketFormat and routes them by printType: 1 goes to the NetworkStream and any other value
 * goes to uniWrite with the given handle.
 */
using poscashier.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace poscashier
{
    /// <summary>
    /// 打印小票类 2017-03-28 新增
    /// 55mm票据,纸宽58mm，打印区域可打印区域55mm，可打宽度48.8mm 48.8/0.125=390 可打印列数390，可打印区域391个像素点宽
    /// 75mm票据，纸宽80mm，可打印区域72mm,可打宽度64.8mm 64.8/0.125=518.4可打印列数518，可打印区域519个像素点宽
    /// </summary>
    public partial class TicketPrint
    {
        /// <summary>
        /// 驱动打印事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DrivePrint_Tag(object sender, PrintPageEventArgs e)
        {
            // Runs before any measuring or drawing, so every MeasureString height and DrawString
            // position below uses the unit it sets.
            SetMonoPrintPageUnit(e.Graphics);
            // x is the left margin and y is the running vertical cursor. Each branch below draws
            // at y and then moves it down by what it drew, so lines stack in list order.
            int x = 5;
            int y = 10;

            // pageWidth is the width used to scale images and to wrap text; every position below
            // is computed against it.
            int pageWidth = GetNewPageWidth();
            try
            {
                // One StringFormat is shared by all branches, so each branch sets Alignment itself
                // instead of relying on the previous line's setting.
                StringFormat sf = new StringFormat();//绘制文字时采用，用于纸张定位，文字排版
                Font myFont = new Font(FontName, 8);
                // The branches are independent ifs, not else-ifs. A line holding several tags runs
                // each matching branch in the order written, and a line with no known tag draws
                // nothing and leaves y unchanged.
                foreach (string arrc in driveTicketMsg)
                {
                    string s = arrc;
                    // A <BR> after a tag ends that row, which the row advance below already does, so
                    // only a line that is just <BR> adds a blank row; otherwise it would print as text.
                    if (s != "<BR>")
                    {
                        s = s.Replace("<BR>", "");
                    }
                    // 打印LOGO图片
                    if (s.IndexOf("<LOG>") >= 0 && !string.IsNullOrEmpty(Setting.PrintTemplateLogo))
                    {
                        sf.Alignment = StringAlignment.Center;
                        // The logo is stored as Base64 in the setting. Convert.FromBase64String
                        // throws FormatException on bad input, and the outer catch then logs it
                        // and stops the loop.
                        byte[] bitmapArray = Convert.FromBase64String(Setting.PrintTemplateLogo);
                        Image image = Image.FromStream(new MemoryStream(bitmapArray));
                        // The height keeps the image's aspect ratio at page width. Example:
                        // pageWidth 390 and a 200x100 image give 390/200*100 = 195, so the
                        // rectangle is 375 wide and 181 tall, and y then moves down 196.
                        int height = (int)(((float)pageWidth / image.Width) * image.Height);
                        e.Graphics.DrawImage(image, new System.Drawing.Rectangle(-1, y, pageWidth - 15, height + 1 - 15));

                        y += (height + 1);
                    }

                    // <T></T> 普通打印小文本
                    if (s.IndexOf("<T>") >= 0)
                    {
                        sf.Alignment = StringAlignment.Near;
                        // Each text branch creates its own font: 8 points here, 16 for <B> and
                        // <BC>, 12 for <HB> and <HC>. The size therefore depends only on the tag,
                        // not on earlier lines.
                        myFont = new Font(FontName, 8);
                        // Only this tag pair is stripped, so any other tag text left in the same
                        // line is drawn as literal characters.
                        String str1 = s.Replace("<T>", "").Replace("</T>", "");
                        // The wrap width leaves a 10-unit margin, and a further 10 when
                        // drivePrintWidth is 80. For the 519-wide 80 mm paper that gives 519 - 10
                        // - 10 = 499.
                        int wrapWidth = pageWidth - 10;
                        if (drivePrintWidth == 80)
                        {
                            wrapWidth = wrapWidth - 10;
                        }
                        // The text is broken into the rows that GetStringRows returns for this
                        // font and wrapWidth. Each row is drawn at the point MsgCenter gives, and
                        // y then moves down by that row's measured height plus one.
                        List<string> lstRow = GetStringRows(e.Graphics, myFont, str1, wrapWidth);
                        foreach (string str2 in lstRow)
                        {
                            e.Graphics.DrawString(str2, myFont, System.Drawing.Brushes.Black, MsgCenter(e, x, y, pageWidth, myFont, str2), sf);
                            y += (int)e.Graphics.MeasureString(str2, myFont).Height + 1;
                        }
                    }
                    // <B></B> 普通打印大文本
                    if (s.IndexOf("<B>") >= 0)
                    {
                        sf.Alignment = StringAlignment.Near;
                        // Same steps as <T> but with a 16-point font, so the larger measured
                        // height moves y further for each row.
                        myFont = new Font(FontName, 16);
                        String str1 = s.Replace("<B>", "").Replace("</B>", "");
                        int wrapWidth = pageWidth - 10;
                        if (drivePrintWidth == 80)
                        {
                            wrapWidth = wrapWidth - 10;
                        }
                        List<string> lstRow = GetStringRows(e.Graphics, myFont, str1, wrapWidth);
                        foreach (string str2 in lstRow)
                        {
                            e.Graphics.DrawString(str2, myFont, System.Drawing.Brushes.Black, MsgCenter(e, x, y, pageWidth, myFont, str2), sf);
                            y += (int)e.Graphics.MeasureString(str2, myFont).Height + 1;
                        }
                    }
                    //<HB></HB> 普通打印副标题
                    if (s.IndexOf("<HB>") >= 0)
                    {
                        sf.Alignment = StringAlignment.Near;
                        // Same steps again with a 12-point font; the rows stay left-aligned
                        // through sf.
                        myFont = new Font(FontName, 12);
                        String str1 = s.Replace("<HB>", "").Replace("</HB>", "");
                        int wrapWidth = pageWidth - 10;
                        if (drivePrintWidth == 80)
                        {
                            wrapWidth = wrapWidth - 10;
                        }
                        List<string> lstRow = GetStringRows(e.Graphics, myFont, str1, wrapWidth);
                        foreach (string str2 in lstRow)
                        {
                            e.Graphics.DrawString(str2, myFont, System.Drawing.Brushes.Black, MsgCenter(e, x, y, pageWidth, myFont, str2), sf);
                            y += (int)e.Graphics.MeasureString(str2, myFont).Height + 1;
                        }
                    }

                    // <C></C> 居中小文本
                    if (s.IndexOf("<C>") >= 0)
                    {
                        // Here sf is set to Center, while the draw point still comes from
                        // MsgCenter with the same arguments that the left-aligned tags use.
                        sf.Alignment = StringAlignment.Center;
                        myFont = new Font(FontName, 8);
                        String str1 = s.Replace("<C>", "").Replace("</C>", "");
                        int wrapWidth = pageWidth - 10;
                        if (drivePrintWidth == 80)
                        {
                            wrapWidth = wrapWidth - 10;
                        }
                        List<string> lstRow = GetStringRows(e.Graphics, myFont, str1, wrapWidth);
                        foreach (string str2 in lstRow)
                        {
                            e.Graphics.DrawString(str2, myFont, System.Drawing.Brushes.Black, MsgCenter(e, x, y, pageWidth, myFont, str2), sf);
                            y += (int)e.Graphics.MeasureString(str2, myFont).Height + 1;
                        }
                    }
                    // <BC></BC> 居中大文本
                    if (s.IndexOf("<BC>") >= 0)
                    {
                        sf.Alignment = StringAlignment.Center;
                        myFont = new Font(FontName, 16);
                        String str1 = s.Replace("<BC>", "").Replace("</BC>", "");
                        int wrapWidth = pageWidth - 10;
                        if (drivePrintWidth == 80)
                        {
                            wrapWidth = wrapWidth - 10;
                        }
                        List<string> lstRow = GetStringRows(e.Graphics, myFont, str1, wrapWidth);
                        foreach (string str2 in lstRow)
                        {
                            e.Graphics.DrawString(str2, myFont, System.Drawing.Brushes.Black, MsgCenter(e, x, y, pageWidth, myFont, str2), sf);
                            y += (int)e.Graphics.MeasureString(str2, myFont).Height + 1;
                        }
                    }
                    //<HC></HC> 居中副标题
                    if (s.IndexOf("<HC>") >= 0)
                    {
                        sf.Alignment = StringAlignment.Center;
                        myFont = new Font(FontName, 12);
                        String str1 = s.Replace("<HC>", "").Replace("</HC>", "");
                        int wrapWidth = pageWidth - 10;
                        if (drivePrintWidth == 80)
                        {
                            wrapWidth = wrapWidth - 10;
                        }
                        List<string> lstRow = GetStringRows(e.Graphics, myFont, str1, wrapWidth);
                        foreach (string str2 in lstRow)
                        {
                            e.Graphics.DrawString(str2, myFont, System.Drawing.Brushes.Black, MsgCenter(e, x, y, pageWidth, myFont, str2), sf);
                            y += (int)e.Graphics.MeasureString(str2, myFont).Height + 1;
                        }
                    }
                    //添加换行 <BR/>
                    if (s.IndexOf("<BR>") >= 0)
                    {
                        // The 8-point font sets how tall the gap is. Drawing an empty string
                        // leaves nothing on paper, so the y step is what makes the blank row.
                        myFont = new Font(FontName, 8);
                        sf.Alignment = StringAlignment.Near;
                        RectangleF buLineRectangle = new RectangleF(x, y, pageWidth - 10, (int)e.Graphics.MeasureString("", myFont).Height + 1);
                        e.Graphics.DrawString("", myFont, System.Drawing.Brushes.Black, buLineRectangle, sf);
                        y += (int)e.Graphics.MeasureString("", myFont).Height + 1;
                    }
                    // 打印分隔线
                    if (s.IndexOf("<LINE>") >= 0)
                    {
                        sf.Alignment = StringAlignment.Near;
                        myFont = new Font(FontName, 8);
                        // Only the pen reaches DrawSplitLine; the font and alignment set just
                        // above have no effect on the separator.
                        Pen pen = new Pen(System.Drawing.Brushes.Black);
                        // y moves to the position after the separator.
                        y = DrawSplitLine(e, x, y, pageWidth, pen);
                    }

                    //打印二维码
                    if (s.IndexOf("<QRCODE>") >= 0 && !string.IsNullOrEmpty(Setting.PrintTemplateQRCode))
                    {
                        sf.Alignment = StringAlignment.Center;
                        // The QR code uses the same decode, scale and advance steps as the logo
                        // but reads its own setting. When that setting is empty the tag is skipped
                        // and y stays where it was.
                        byte[] bitmapArray = Convert.FromBase64String(Setting.PrintTemplateQRCode);
                        Image image = Image.FromStream(new MemoryStream(bitmapArray));
                        int height = (int)(((float)pageWidth / image.Width) * image.Height);
                        e.Graphics.DrawImage(image, new System.Drawing.Rectangle(-1, y, pageWidth - 15, height + 1 - 15));

                        y += (height + 1);
                    }

                    // In the drawn path <CUT> draws nothing and does not move y; the page ends
                    // when the list runs out.
                    if (s.IndexOf("<CUT>") >= 0)
                    {
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure such as an image that cannot be decoded is logged and ends the loop,
                // so the lines after it are not drawn. HasMorePages is never set in this method,
                // so the job stays one page.
                LoggerHelper.Error("标签驱动打印异常-DrivePrint_Tag：" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Sends the tag lines to a printer over a raw TCP connection, using the same tag handling
        /// as the USB path.
        /// </summary>
        private void NetworkPrint_Tag(string ipPort, List<string> ticketMsg, int pageWidth)
        {
            //IP地址和端口一般是在打印机的小票里有输出
            int port = 9100;//端口号
            // ipPort is either "host" or "host,port". Example: "printer,9101" gives port 9101 and
            // "printer" alone keeps 9100. Three or more comma-separated parts also keep 9100 and
            // use only the first part as the host.
            string[] groups = ipPort.Split(',');
            if (groups.Length == 2)
            {
                // This conversion runs before the try, so a non-numeric port throws
                // FormatException to the caller instead of being logged here.
                port = Convert.ToInt32(groups[1]);
            }
            string ip = groups[0];

            //声明tcpClient对象用来连接打印机
            TcpClient tcpClient = new TcpClient();
            try
            {
                // A failed connect falls to the catch and is logged, and finally still closes the
                // client.
                tcpClient.Connect(ip, port);
                NetworkStream stream = tcpClient.GetStream();//声明networkstream网络流 

                // ESC @ resets the printer before any tag is sent, so sizes and alignment left
                // over from an earlier job do not carry into this one.
                byte[] bInit = { 0x1B, 0x40 };
                stream.Write(bInit, 0, bInit.Length);//初始化打印机
                //-- 内容打印
                PrintTicketMsg_Tag(ticketMsg, pageWidth, 1, 0, ref stream);
                //清除数据，关闭连接
                stream.Close();
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("标签网络打印异常-NetworkPrint_Tag：" + ex.Message, ex);
            }
            finally
            {
                // Runs whether or not the writes succeeded. The stream.Close call above runs only
                // on the success path.
                tcpClient.Close();
            }
        }

        /// <summary>
        /// 打印厨房（吧台标签）
        /// </summary>
        /// <param name="ticketMsg"></param>
        /// <param name="pageWidth"></param>
        private void UniPrint_Tag(List<string> ticketMsg, int pageWidth, int vid, int pid)
        {
            // The stream stays null because printType 2 makes PrintWriteStream write through the
            // handle, so the stream argument is passed along but never written to.
            NetworkStream stream = null;
            // The open runs outside the try, so an exception thrown by the open itself is not
            // logged here. Whatever value it returns is used for every write and for uniClose.
            int print = DllClass.uniOpenUsbByVidPid(vid, pid);
            try
            {
                //初始化
                byte[] bInit = { 0x1B, 0x40 };
                // Sends the same reset sequence as the network path, but through the USB handle.
                DllClass.uniWrite(print, bInit, bInit.Length);

                //内容打印
                PrintTicketMsg_Tag(ticketMsg, pageWidth, 2, print, ref stream);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("标签指令打印异常-UniPrint_Tag：" + ex.Message, ex);
            }
            finally
            {
                // The handle is closed after the content is written, or after a failed write.
                DllClass.uniClose(print);
            }
        }

        /// <summary>
        /// printType selects the channel and the other channel's argument is passed along
        /// unchanged. stream is taken by ref only so it can be handed on to PrintWriteStream.
        /// </summary>
        private void PrintTicketMsg_Tag(List<string> ticketMsg, int pageWidth, int printType, int print, ref NetworkStream stream)
        {
            foreach (string s1 in ticketMsg)
            {
                // Several tags can share one list entry. Splitting on "><" separates them but
                // removes the brackets. Example: "<T>abc</T><BR>" becomes "<T>abc</T" and "BR>",
                // which the next checks restore to "<T>abc</T>" and "<BR>".
                string[] st = s1.Split(new string[] { "><" }, StringSplitOptions.None);
                foreach (string s0 in st)
                {
                    string s = s0;
                    // Each segment must be non-empty, because Substring(0, 1) throws
                    // ArgumentOutOfRangeException on an empty string such as an empty list entry.
                    // There is no catch here, so the calling method's catch logs it.
                    if (s.Substring(0, 1) != "<")
                    {
                        s = "<" + s;
                    }
                    if (s.Substring(s.Length - 1, 1) != ">")
                    {
                        s = s + ">";
                    }

                    // Each tag sends its settings first and its content last, so the printer
                    // applies the size and alignment before the text arrives.
                    if (s.IndexOf("<LOG>") >= 0 && !string.IsNullOrEmpty(Setting.PrintTemplateLogo))
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.center, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        PrintWriteStream(printType, TicketFormatEnum.img, pageWidth, Setting.PrintTemplateLogo, print, ref stream);
                    }

                    // <T></T> 普通打印小文本
                    if (s.IndexOf("<T>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.small, pageWidth, "", print, ref stream);
                        // Every text tag resends both size and alignment, so a tag's settings do
                        // not carry over into the next text tag.
                        PrintWriteStream(printType, TicketFormatEnum.left, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        String str1 = s.Replace("<T>", "").Replace("</T>", "");
                        // The text is sent without a newline, so a segment normally needs a
                        // following <BR> to end its printed line.
                        PrintWriteStream(printType, TicketFormatEnum.txt, pageWidth, str1, print, ref stream);
                    }
                    // <B></B> 普通打印大文本
                    if (s.IndexOf("<B>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.big, pageWidth, "", print, ref stream);
                        PrintWriteStream(printType, TicketFormatEnum.left, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        String str1 = s.Replace("<B>", "").Replace("</B>", "");
                        PrintWriteStream(printType, TicketFormatEnum.txt, pageWidth, str1, print, ref stream);
                    }

                    // <C></C> 居中小文本
                    if (s.IndexOf("<C>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.small, pageWidth, "", print, ref stream);
                        PrintWriteStream(printType, TicketFormatEnum.center, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        String str1 = s.Replace("<C>", "").Replace("</C>", "");
                        PrintWriteStream(printType, TicketFormatEnum.txt, pageWidth, str1, print, ref stream);
                    }
                    // <BC></BC> 居中大文本
                    if (s.IndexOf("<BC>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.big, pageWidth, "", print, ref stream);
                        PrintWriteStream(printType, TicketFormatEnum.center, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        String str1 = s.Replace("<BC>", "").Replace("</BC>", "");
                        PrintWriteStream(printType, TicketFormatEnum.txt, pageWidth, str1, print, ref stream);
                    }

                    //<HB></HB> 普通打印副标题
                    if (s.IndexOf("<HB>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.medium, pageWidth, "", print, ref stream);
                        // Subtitles use the medium size command with left alignment; <HC> below
                        // differs only in centering.
                        PrintWriteStream(printType, TicketFormatEnum.left, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        String str1 = s.Replace("<HB>", "").Replace("</HB>", "");
                        PrintWriteStream(printType, TicketFormatEnum.txt, pageWidth, str1, print, ref stream);
                    }

                    //<HC></HC> 居中副标题
                    if (s.IndexOf("<HC>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.medium, pageWidth, "", print, ref stream);
                        PrintWriteStream(printType, TicketFormatEnum.center, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        String str1 = s.Replace("<HC>", "").Replace("</HC>", "");
                        PrintWriteStream(printType, TicketFormatEnum.txt, pageWidth, str1, print, ref stream);
                    }

                    //<BR> 添加换行
                    if (s.IndexOf("<BR>") >= 0)
                    {
                        //-- 文本内容
                        PrintWriteStream(printType, TicketFormatEnum.br, pageWidth, "", print, ref stream);
                    }

                    // <LINE> 打印分隔线
                    if (s.IndexOf("<LINE>") >= 0)
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.small, pageWidth, "", print, ref stream);
                        // Small size and left alignment are restored first, so the dashes from the
                        // line format start at the left margin in normal-size type.
                        PrintWriteStream(printType, TicketFormatEnum.left, pageWidth, "", print, ref stream);
                        //-- 画水平连接线
                        PrintWriteStream(printType, TicketFormatEnum.line, pageWidth, "", print, ref stream);
                    }

                    //<QRCODE> 打印二维码
                    if (s.IndexOf("<QRCODE>") >= 0 && !string.IsNullOrEmpty(Setting.PrintTemplateQRCode))
                    {
                        //-- 初始化
                        PrintWriteStream(printType, TicketFormatEnum.center, pageWidth, "", print, ref stream);
                        //-- 文本内容
                        PrintWriteStream(printType, TicketFormatEnum.img, pageWidth, Setting.PrintTemplateQRCode, print, ref stream);
                    }

                    //<CUT> 切纸
                    if (s.IndexOf("<CUT>") >= 0)
                    {
                        // Two newlines feed the last printed rows forward before the cut command
                        // is sent.
                        PrintWriteStream(printType, TicketFormatEnum.br, pageWidth, "", print, ref stream);
                        PrintWriteStream(printType, TicketFormatEnum.br, pageWidth, "", print, ref stream);

                        //-- 切纸
                        PrintWriteStream(printType, TicketFormatEnum.cut, pageWidth, "", print, ref stream);
                    }
                }
            }
        }

        /// <summary>
        /// Maps one format value to the bytes that represent it. Alignment, text, newline, line and
        /// cut go through Encoding.Default, so text bytes depend on the machine's default code
        /// page. The size cases are literal three-byte arrays, and any enum value without a case
        /// returns null.
        /// </summary>
        public static byte[] PrintTicketFormat(TicketFormatEnum format, int pageWidth, string content)
        {
            byte[] bytes = null;
            switch (format)
            {
                case TicketFormatEnum.left:
                    // The three alignment cases differ only in their final byte: 0, 1 or 2.
                    bytes = Encoding.Default.GetBytes("\u001Ba\u0000");
                    break;
                case TicketFormatEnum.center:
                    bytes = Encoding.Default.GetBytes("\u001Ba\u0001");
                    break;
                case TicketFormatEnum.right:
                    bytes = Encoding.Default.GetBytes("\u001Ba\u0002");
                    break;
                case TicketFormatEnum.txt:
                    bytes = Encoding.Default.GetBytes(content);
                    break;
                case TicketFormatEnum.big://大字体(2倍大) 
                    bytes = new byte[] { 29, 33, 17 };
                    break;
                case TicketFormatEnum.small://小字体 
                    bytes = new byte[] { 29, 33, 0 };
                    break;
                case TicketFormatEnum.medium://变大 
                    bytes = new byte[] { 29, 33, 8 };
                    break;
                case TicketFormatEnum.br://换行
                    bytes = Encoding.Default.GetBytes("\n");
                    break;
                case TicketFormatEnum.line://横线
                    // pageWidth and '-' are passed to PadRightChar, and a newline is appended, so
                    // the rule ends its own printed line.
                    bytes = Encoding.Default.GetBytes("-".PadRightChar(pageWidth, '-') + "\n");
                    break;
                case TicketFormatEnum.cut://切割走纸
                    bytes = Encoding.Default.GetBytes("\u001DV\u0000");
                    break;
                case TicketFormatEnum.img:
                    // The image path decodes the Base64 content, converts it to grey, applies a
                    // threshold, and hands the result to ToEscPosBitImage. The bytes written are
                    // whatever ToEscPosBitImage returns, not the original image data.
                    bytes = Convert.FromBase64String(content);
                    MemoryStream ms = new MemoryStream(bytes);
                    Bitmap image = new Bitmap(ms);
                    // Each step creates a new TicketPrint instance just to reach the instance
                    // methods ToGrey, Thresholding and ToEscPosBitImage.
                    image = new TicketPrint().ToGrey(image);
                    // The stream stays open while the Bitmap read from it is converted.
                    ms.Close();
                    image = new TicketPrint().Thresholding(image);
                    bytes = new TicketPrint().ToEscPosBitImage(image);
                    break;
            }
            // Null when format matches no case, so callers must pass one of the formats listed in
            // the switch.
            return bytes;
        }
        /// <summary>
        /// 写流
        /// </summary>
        /// <param name="printType">1-网络打印,2-指令打印</param>
        /// <param name="format"></param>
        /// <param name="pageWidth"></param>
        /// <param name="content"></param>
        /// <param name="print"></param>
        /// <param name="stream"></param>
        public static void PrintWriteStream(int printType, TicketFormatEnum format, int pageWidth, string content, int print, ref NetworkStream stream)
        {
            // The first write sends the format's own bytes; for txt and img that is the whole
            // payload.
            byte[] bytes = PrintTicketFormat(format, pageWidth, content);
            // printType 1 needs a non-null stream. Any other value ignores the stream and writes
            // through the print handle.
            if (printType == 1)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                DllClass.uniWrite(print, bytes, bytes.Length);
            }

            // For setting formats such as left or big, non-empty content is also written as text
            // after the command. Every call in this file passes "" with those formats, so here
            // only the command bytes are sent.
            if (format != TicketFormatEnum.txt && format != TicketFormatEnum.img)
            {
                if (!string.IsNullOrEmpty(content))
                {
                    bytes = TicketPrint.PrintTicketFormat(TicketFormatEnum.txt, pageWidth, content);
                    if (printType == 1)
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        DllClass.uniWrite(print, bytes, bytes.Length);
                    }
                }
            }
        }

        /// <summary>
        /// 对齐方式 
        /// </summary>
        /// <param name="align"></param>
        /// <returns></returns>
        public static TicketFormatEnum PrintTicketAlign(string align)
        {
            // Maps a template alignment word to a format value. The match is exact and
            // case-sensitive, so "Center", null or any unknown word falls to default and gives
            // left.
            TicketFormatEnum Align = TicketFormatEnum.left;
            switch (align)
            {
                case "right":
                    Align = TicketFormatEnum.right;
                    break;
                case "center":
                    Align = TicketFormatEnum.center;
                    break;
                case "left":
                    Align = TicketFormatEnum.left;
                    break;
                default:
                    Align = TicketFormatEnum.left;
                    break;
            }
            return Align;
        }


        //----------------------------------------------------------------------------------//
        private static byte[] Bigdata = { 0x1D, 0x21, 0x11 };//大字体(2倍大) 
        private static byte[] Secondarydata = { 0x1D, 0x21, 0x01 };//二倍高
        private static byte[] Smalldata = { 0x1D, 0x21, 0x00 };//小字体 
    }
}
