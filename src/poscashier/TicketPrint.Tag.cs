/*
 * Draws a paged shift turnover report and sends order tickets and labels to up to two configured
 * printers. The PrintPage handler draws a row-ordered layout and keeps its place between pages in
 * the shared fields pageStartRow and currentPrintNum. Print_Tag starts a background thread running
 * PrintOrder_Tag, which handles printer one and then printer two. For each printer it checks the
 * printer's function codes against the ticket type, fetches the ticket content from the server
 * through GetPrintTicketMsg, and then prints it locally through a driver, over the network or USB,
 * or only logs the cloud print reply. For local printing it sets driveTicketMsg and
 * drivePrintWidth before Print, for DrivePrint_Tag to read.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Printing;
using System.Drawing;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Management;
using System.Management.Instrumentation;
using Microsoft.VisualBasic;
using Newtonsoft.Json.Serialization;
using System.IO;
using log4net;

namespace poscashier
{
    public partial class TicketPrint
    {
        /// <summary>
        /// Handles one PrintPage event of the shift turnover report; the PrintDocument raises it
        /// again for each page for which it returns with HasMorePages set to true.
        /// </summary>
        private void PrintDocument_NewPrintGMShiftTurnOverPage(object sender, PrintPageEventArgs e)
        {
            // Runs at the start of every page, because each PrintPage call hands over its own
            // Graphics object.
            SetMonoPrintPageUnit(e.Graphics);
            // The sorted list is recomputed on every PrintPage call; the loop resumes from
            // pageStartRow, so rowindex values must run 0..Count-1 without gaps or FirstOrDefault
            // below returns null.
            List<NewPrintGMShiftTurnOverPageDto> model = PrintDocument_InitPrintGMShiftTurnOverPage(e).OrderBy(s => s.rowindex).ToList();
            //重绘
            if (!IsShiftInit)
            {
                // On the first page pageStartRow is 0; on later pages it is the row that ended the
                // previous page. While IsShiftInit is true nothing is drawn and HasMorePages stays
                // false, so the job ends after this page.
                for (int i = pageStartRow; i < model.Count; i++)
                {
                    // Looks a row up by its rowindex, not by its position; with the list sorted
                    // and indices running 0..Count-1, this is the same row as model[i].
                    var obj = model.FirstOrDefault(s => s.rowindex == i);
                    // A row laid out on another page ends the current page: pageStartRow and
                    // currentPrintNum are saved and HasMorePages asks for another page. Once
                    // currentPrintNum reaches totalPrintNum, no further page breaks occur and
                    // remaining rows print on the last page.
                    if (obj.printNum != this.currentPrintNum && this.currentPrintNum < this.totalPrintNum)
                    {
                        pageStartRow = i;
                        e.HasMorePages = true;
                        currentPrintNum = obj.printNum;
                        // Returns before obj is drawn, so this row becomes the first one on the
                        // next page. Example: rows 0–9 have printNum 1 and row 10 has printNum 2;
                        // at i = 10, pageStartRow becomes 10, currentPrintNum becomes 2, and the
                        // next call starts drawing at row 10.
                        return;
                    }

                    // A line row draws only its split line; any text parts it may carry are
                    // ignored.
                    if (obj.IsLine)//画线
                    {
                        DrawSplitLine(obj.ShiftDrawSplitLine.e, obj.ShiftDrawSplitLine.left, obj.ShiftDrawSplitLine.height,
                            obj.ShiftDrawSplitLine.width, obj.ShiftDrawSplitLine.splitPen);
                    }
                    else
                    {
                        //居中
                        if (obj.CenterShiftDrawString != null)
                        {
                            // Centered text is laid out inside its rectangle, with alignment and
                            // wrapping taken from the row's StringFormat.
                            e.Graphics.DrawString(obj.CenterShiftDrawString.s, obj.CenterShiftDrawString.font,
                                obj.CenterShiftDrawString.brush, obj.CenterShiftDrawString.layoutRectangle, obj.CenterShiftDrawString.format);
                        }

                        //左边
                        if (obj.LeftShiftDrawString != null)
                        {
                            // Left text is drawn at a point (x, y), with no rectangle and no
                            // format, so it is neither wrapped nor clipped.
                            e.Graphics.DrawString(obj.LeftShiftDrawString.s, obj.LeftShiftDrawString.font,
                                obj.LeftShiftDrawString.brush, obj.LeftShiftDrawString.x, obj.LeftShiftDrawString.y);
                        }

                        // A text row may hold any mix of the four parts (center, left, middle,
                        // right); each part that is not null is drawn, in that order, on the same
                        // page.
                        if (obj.MiddleShiftDrawString != null)
                        {
                            e.Graphics.DrawString(obj.MiddleShiftDrawString.s, obj.MiddleShiftDrawString.font,
                                obj.MiddleShiftDrawString.brush, obj.MiddleShiftDrawString.layoutRectangle, obj.MiddleShiftDrawString.format);
                        }

                        if (obj.RightShiftDrawString != null)
                        {
                            e.Graphics.DrawString(obj.RightShiftDrawString.s, obj.RightShiftDrawString.font,
                                obj.RightShiftDrawString.brush, obj.RightShiftDrawString.layoutRectangle, obj.RightShiftDrawString.format);
                        }
                    }

                    // After the last row the paging state is reset to row 0 and page 1, so the
                    // next print job starts from the top; if rendering stops early, that state
                    // carries over to the next job.
                    if (i >= model.Count - 1)//如果是最后一行
                    {
                        pageStartRow = 0;
                        currentPrintNum = 1;
                        e.HasMorePages = false;//不显示更多页
                    }
                }
            }

        }

        /// <summary>
        /// 云打印或网口打印小票或本地打印小票或标签小票的入口
        /// </summary>
        public void Print_Tag()
        {
            // Printing runs off the caller's thread, so the HTTP request, the spooling and the
            // interval sleeps don't block it. As a background thread, it ends when the process's
            // last foreground thread ends, even in the middle of a job.
            Thread printTicketTh = new Thread(new ThreadStart(PrintOrder_Tag));
            printTicketTh.IsBackground = true;
            printTicketTh.Start();
        }

        /// <summary>
        /// 云打印或网口打印小票或本地打印小票或标签小票的入口
        /// </summary>
        private void PrintOrder_Tag()
        {
            System.Threading.Thread.Sleep(100);//休息0.1秒 
            // Printer one is handled in full, including all its copies and interval sleeps, before
            // printer two is checked.
            if (Setting.IsOpenOnePrint == 1)
            {
                // IsPrint starts as true, and only a matched case whose code is missing from the
                // list sets it to false. Order types 3, 4, 7 and 8, and any type with no case,
                // print whatever the function list holds.
                bool IsPrint = true;
                // The function codes are compared as exact strings. With OneFunc "1,5", a purchase
                // ticket (type 2) prints and an inner-area ticket (type 11) does not; " 5" with a
                // leading space would not match "5".
                string[] printFunc = Setting.OneFunc.Split(',');
                // A label request (IsRest == 1) ignores OrderType; code "6" alone decides it.
                if (ticketPrintParam.IsRest == 1)//打印标签
                {
                    if (!printFunc.Any(x => x == "6"))
                    {
                        IsPrint = false;
                    }
                }
                else
                {
                    // Maps order types to codes: 1, 2, 5, 9, 10, 21 and 22 need "1"; 11 needs "3";
                    // 12 needs "4"; 6 needs "5".
                    switch (ticketPrintParam.OrderType)
                    {
                        case 1://购物下单                   
                        case 2://购物买单
                        case 5://加油下单
                        case 9://加油买单
                        case 10://购物包厢结账小票
                        case 21://购物反结账
                        case 22://加油反结账
                            if (!printFunc.Any(x => x == "1"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 11://内部区域或外部区域购物买单小票
                            if (!printFunc.Any(x => x == "3"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 12://内部区域或外部区域加油买单小票
                            if (!printFunc.Any(x => x == "4"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 6://标签小票                         
                            if (!printFunc.Any(x => x == "5"))
                            {
                                IsPrint = false;
                            }
                            break;                       
                        case 3://冲正出门小票(全冲正)
                        case 4://冲正小票(单号冲正)
                        case 7://储值卡充值小票
                        case 8://储值卡挂失小票                      
                        default:
                            break;
                    }
                }

                if (IsPrint)
                {
                    // The request combines the order identity from ticketPrintParam with printer
                    // one's feed, cut, copy count and width. The values are sent as strings, and
                    // the equipment fields stay empty unless the cloud branch fills them.
                    PrintTagInputDto dto = new PrintTagInputDto()
                    {
                        ShopID = ticketPrintParam.ShopID,
                        CompCode = ticketPrintParam.CompCode,
                        LineNum = Setting.OneFeed.ToString(),
                        Cut = Setting.OneCut.ToString(),
                        PrintNum = Setting.OnePrintNum.ToString(),
                        TicketPageWidth = Setting.OneSize.ToString(),
                        OrderType = ticketPrintParam.OrderType,
                        IsCloudPrint = "0",
                        EquipmentID = "",
                        EquipmentBrand = "",
                        EquipmentCode = "",
                        OrderID = ticketPrintParam.OrderID,
                        IsRest = ticketPrintParam.IsRest
                    };
                    // This placeholder is replaced by the branch's server call; if OneType matches
                    // no case, no request is made and nothing prints.
                    ToResultJson toResultJson = new ToResultJson();
                    switch (Setting.OneType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint://本地打印                            
                            toResultJson = GetPrintTicketMsg(dto);
                            // Only status 1 goes on to print; any other status, including the 0
                            // returned after a failed request, skips this printer.
                            if (toResultJson.status == 1)
                            {
                                // Round-tripping data through JSON turns whatever object the
                                // server returned into a List<string>. It is stored in a field
                                // because DrivePrint_Tag reads it during print.Print().
                                this.driveTicketMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Newtonsoft.Json.JsonConvert.SerializeObject(toResultJson.data));
                                PrintDocument print = new PrintDocument();
                                // One copy per Print call, because the number of copies is handled
                                // by the loop below.
                                print.PrinterSettings.Copies = 1;
                                // 注册PrintPage事件，打印每一页时会触发该事件
                                print.PrintPage += new PrintPageEventHandler(DrivePrint_Tag);
                                print.PrinterSettings.PrinterName = Setting.OnePrintName;
                                // Sets the paper width that DrivePrint_Tag uses: OneSize 32 or
                                // less gives 58, and anything larger gives 80. For example,
                                // OneSize 48 gives 80.
                                this.drivePrintWidth = 58;
                                if (Setting.OneSize > 32)
                                {
                                    this.drivePrintWidth = 80;
                                }

                                // Prints OnePrintNum copies; zero or a negative value prints none.
                                // The sleep also follows the last copy, so 3 copies with
                                // OneInterval 2 keep this thread waiting about 6 seconds before
                                // printer two is handled.
                                int printNum = Setting.OnePrintNum;
                                while (printNum > 0)
                                {
                                    print.Print();
                                    printNum--;
                                    if (Setting.OneInterval > 0)//如果打印间隔大于0
                                    {
                                        Thread.Sleep(Setting.OneInterval * 1000);
                                    }


                                }
                            }

                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint://网口打印
                        case 3://USB口打印
                            // Network and USB printers share one content request; the kind of
                            // transport is chosen per copy inside the loop.
                            toResultJson = GetPrintTicketMsg(dto);
                            if (toResultJson.status == 1)
                            {
                                List<string> printTicketMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Newtonsoft.Json.JsonConvert.SerializeObject(toResultJson.data));
                                int printNum = Setting.OnePrintNum;
                                while (printNum > 0)
                                {
                                    // A network printer is reached by its IP; a USB printer is
                                    // reached by the vendor and product IDs set for it. Both
                                    // receive the same lines and the size setting.
                                    if (Setting.OneType == (int)PrinterOneAndTwoType.NetWorkPrint)
                                    {
                                        NetworkPrint_Tag(Setting.OnePrintIp, printTicketMsg, Setting.OneSize);
                                    }
                                    else if (Setting.OneType == 3)
                                    {
                                        UniPrint_Tag(printTicketMsg, Setting.OneSize, Setting.OneTagVID,
                                            Setting.OneTagPID);
                                    }
                                    printNum--;
                                    if (Setting.OneInterval > 0)//如果打印间隔大于0
                                    {
                                        Thread.Sleep(Setting.OneInterval * 1000);
                                    }
                                }

                            }
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint://云打印
                            // For cloud printing, the equipment identifiers go to the server with
                            // IsCloudPrint "1". The reply is only logged, and no local copy loop
                            // runs; the copy count reaches the server through PrintNum in the
                            // request.
                            dto.IsCloudPrint = "1";
                            dto.EquipmentID = Setting.OneEquipmentID;
                            dto.EquipmentBrand = Setting.OneBrandModel;
                            dto.EquipmentCode = Setting.OnePrintCode;
                            toResultJson = GetPrintTicketMsg(dto);//获取打印小票信息
                            LoggerHelper.Info("云打印：" + JsonConvert.SerializeObject(toResultJson));
                            break;
                    }
                }
            }
            // Printer two follows the same rules with its own Two settings and function list. It
            // is checked on its own, so both printers can print the same ticket.
            if (Setting.IsOpenTwoPrint == 1)
            {
                bool IsPrint = true;
                string[] printFunc = Setting.TwoFunc.Split(',');
                if (ticketPrintParam.IsRest == 1)//打印标签
                {
                    if (!printFunc.Any(x => x == "6"))
                    {
                        IsPrint = false;
                    }
                }
                else
                {
                    switch (ticketPrintParam.OrderType)
                    {
                        case 1://购物下单                   
                        case 2://购物买单
                        case 5://加油下单
                        case 9://加油买单
                        case 10://购物包厢结账小票
                        case 21://购物反结账
                        case 22://加油反结账
                            if (!printFunc.Any(x => x == "1"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 11://内部区域或外部区域购物买单小票
                            if (!printFunc.Any(x => x == "3"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 12://内部区域或外部区域加油买单小票
                            if (!printFunc.Any(x => x == "4"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 6://标签小票                         
                            if (!printFunc.Any(x => x == "5"))
                            {
                                IsPrint = false;
                            }
                            break;
                        case 3://冲正出门小票(全冲正)
                        case 4://冲正小票(单号冲正)
                        case 7://储值卡充值小票
                        case 8://储值卡挂失小票                      
                        default:
                            break;
                    }
                }

                if (IsPrint)
                {
                    PrintTagInputDto dto = new PrintTagInputDto()
                    {
                        ShopID = ticketPrintParam.ShopID,
                        CompCode = ticketPrintParam.CompCode,
                        LineNum = Setting.TwoFeed.ToString(),
                        Cut = Setting.TwoCut.ToString(),
                        PrintNum = Setting.TwoPrintNum.ToString(),
                        TicketPageWidth = Setting.TwoSize.ToString(),
                        OrderType = ticketPrintParam.OrderType,
                        IsCloudPrint = "0",
                        EquipmentID = "",
                        EquipmentBrand = "",
                        EquipmentCode = "",
                        OrderID = ticketPrintParam.OrderID,
                        IsRest = ticketPrintParam.IsRest
                    };
                    ToResultJson toResultJson = new ToResultJson();
                    switch (Setting.TwoType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint://本地打印                            
                            toResultJson = GetPrintTicketMsg(dto);
                            if (toResultJson.status == 1)
                            {
                                this.driveTicketMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Newtonsoft.Json.JsonConvert.SerializeObject(toResultJson.data));
                                PrintDocument print = new PrintDocument();
                                print.PrinterSettings.Copies = 1;
                                // 注册PrintPage事件，打印每一页时会触发该事件
                                print.PrintPage += new PrintPageEventHandler(DrivePrint_Tag);
                                print.PrinterSettings.PrinterName = Setting.TwoPrintName;
                                this.drivePrintWidth = 58;
                                if (Setting.TwoSize > 32)
                                {
                                    this.drivePrintWidth = 80;
                                }

                                int printNum = Setting.TwoPrintNum;
                                while (printNum > 0)
                                {
                                    print.Print();
                                    printNum--;
                                    if (Setting.TwoInterval > 0)//如果打印间隔大于0
                                    {
                                        Thread.Sleep(Setting.TwoInterval * 1000);
                                    }


                                }
                            }

                            break;
                        case (int)PrinterOneAndTwoType.NetWorkPrint://网口打印
                        case 3://USB口打印
                            toResultJson = GetPrintTicketMsg(dto);
                            if (toResultJson.status == 1)
                            {
                                List<string> printTicketMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(Newtonsoft.Json.JsonConvert.SerializeObject(toResultJson.data));
                                int printNum = Setting.TwoPrintNum;
                                while (printNum > 0)
                                {
                                    if (Setting.TwoType == (int)PrinterOneAndTwoType.NetWorkPrint)
                                    {
                                        NetworkPrint_Tag(Setting.TwoPrintIp, printTicketMsg, Setting.TwoSize);
                                    }
                                    else if (Setting.TwoType == 3)
                                    {
                                        UniPrint_Tag(printTicketMsg, Setting.TwoSize, Setting.TwoTagVID,
                                            Setting.TwoTagPID);
                                    }
                                    printNum--;
                                    if (Setting.TwoInterval > 0)//如果打印间隔大于0
                                    {
                                        Thread.Sleep(Setting.TwoInterval * 1000);
                                    }
                                }

                            }
                            break;
                        case (int)PrinterOneAndTwoType.CloudPrint://云打印
                            dto.IsCloudPrint = "1";
                            dto.EquipmentID = Setting.TwoEquipmentID;
                            dto.EquipmentBrand = Setting.TwoBrandModel;
                            dto.EquipmentCode = Setting.TwoPrintCode;
                            toResultJson = GetPrintTicketMsg(dto);//获取打印小票信息
                            LoggerHelper.Info("云打印：" + JsonConvert.SerializeObject(toResultJson));
                            break;
                    }
                }
            }

        }
        /// <summary>
        /// 获取小票打印信息
        /// </summary>
        private ToResultJson GetPrintTicketMsg(PrintTagInputDto dto)
        {
            // Each field of the request becomes a string entry. OrderType and IsRest are converted
            // to text, so the server gets a JSON object whose values are all strings.
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ShopID", dto.ShopID);
            dic.Add("CompCode", dto.CompCode);
            dic.Add("PrintNum", dto.PrintNum);
            dic.Add("LineNum", dto.LineNum);
            dic.Add("Cut", dto.Cut);
            dic.Add("OrderType", dto.OrderType.ToString());
            dic.Add("IsCloudPrint", dto.IsCloudPrint);
            dic.Add("EquipmentID", dto.EquipmentID);
            dic.Add("EquipmentBrand", dto.EquipmentBrand);
            dic.Add("EquipmentCode", dto.EquipmentCode);
            dic.Add("OrderID", dto.OrderID);
            dic.Add("IsRest", dto.IsRest.ToString());
            dic.Add("TicketPageWidth", dto.TicketPageWidth);//前端页面宽度

            // A failed request or a body that is not JSON is logged and answered with status 0
            // (the default), so the print thread goes on without printing this ticket.
            ToResultJson res = new ToResultJson();
            try
            {
                // Posts the JSON to the ApiUrl setting with the path added, and blocks this print
                // thread until a response comes back or the call throws.
                HttpWebResponse responses = HttpWebResponseUtility
                      .CreatePostHttpResponseByJson(Configs.AppSettingsValue("ApiUrl") + "/api/GeneralInterface/NewPrintTicket",
                     Newtonsoft.Json.JsonConvert.SerializeObject(dic), 600000, null, System.Text.Encoding.UTF8, null
                     );
                // The body is read in full as UTF-8; closing the reader also closes the response
                // stream it wraps.
                Stream stream2 = responses.GetResponseStream();
                StreamReader sr2 = new StreamReader(stream2, System.Text.Encoding.UTF8);
                string jsonResponData = sr2.ReadToEnd();
                sr2.Close();
                // The raw body is logged before it is parsed, so a reply that fails to deserialize
                // still shows up in the log.
                LoggerHelper.Info("获取打印内容-GetPrintTicketMsg：" + jsonResponData);
                // A body that deserializes to null, such as an empty body or the JSON literal
                // null, keeps the default status-0 result, so callers never receive null.
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<ToResultJson>(jsonResponData) ?? res;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("获取打印内容-GetPrintTicketMsg：" + ex.Message, ex);
            }
            // The callers act only on status 1. For the cloud type the result is only logged, so
            // any failure there shows up only in the log.
            return res;
        }
    }
}
