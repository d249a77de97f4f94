/*
 * Prints the shift turnover ticket by sending it to whichever printers the settings select.
 * Printer one and printer two are each checked in turn, and each prints only when the
 * comma-separated function list for that printer contains the entry "6". Its type then picks one
 * of three routes: a local driver printer, a cloud service reached by an HTTP POST of a JSON body,
 * or a network printer at a configured IP. Only when neither dedicated printer is switched on does
 * the code fall back to the till's default printer and optional secondary printer. Driver printing
 * sets the shared `width` field before each `Print` call.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace poscashier
{
    public partial class TicketPrint
    {
        private void PrintGMShiftTurnOverTicket()
        {
            Thread.Sleep(100);
            // This flag starts true and is cleared as soon as either dedicated printer is switched
            // on, even if that printer's function list lacks "6". In that case the till printers
            // print nothing as well.
            bool useTillPrinters = true;
            if (Setting.IsOpenOnePrint == 1)
            {
                useTillPrinters = false;
                bool isPrintSales = true;
                // The match is exact and nothing is trimmed. "1,6,8" prints, but "1, 6" yields "
                // 6" and "16" is a different entry, so neither of those prints.
                string[] oneFuncList = Setting.OneFunc.Split(',');
                if (!oneFuncList.Any(x => x == "6"))
                {
                    isPrintSales = false;
                }
                if (isPrintSales)
                {
                    // If `OneType` matches none of the three cases, printer one prints nothing and
                    // no log entry is written.
                    switch (Setting.OneType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            GMShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.OnePrint);
                            break;

                        case (int)PrinterOneAndTwoType.CloudPrint:
                            {
                                // Every value is turned into a string, so the service receives
                                // something like "num":"2". The copy count is passed to the
                                // service instead of being looped over here.
                                Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                                dictionary2.Add("brand", Setting.OneBrandModel);
                                dictionary2.Add("code", Setting.OnePrintCode);
                                dictionary2.Add("num", Setting.OnePrintNum.ToString());
                                dictionary2.Add("linenum", Setting.OneFeed.ToString());
                                dictionary2.Add("cut", Setting.OneCut.ToString());
                                dictionary2.Add("type", ((int)TicketTypeEnum.GMShiftTurnOver).ToString());
                                dictionary2.Add("ticketMsg", TicketJson);
                                dictionary2.Add("size", Setting.OneSize.ToString());
                                string postDataStr = JsonConvert.SerializeObject(dictionary2);
                                // The timeout argument is 600000 milliseconds,
                                // so a slow service can block this thread for up to ten minutes.
                                // A failed request is logged, and printer two is still attempted.
                                try
                                {
                                    // The response body is read in full as UTF-8 and written to
                                    // the log whether or not the service reports success. Only an
                                    // exception counts as a failure.
                                    HttpWebResponse httpWebResponse = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("ApiUrl") + "/api/GeneralInterface/CloudPrint", postDataStr, 600000, null, Encoding.UTF8, null);
                                    Stream stream = httpWebResponse.GetResponseStream();
                                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                                    string strResult = sr.ReadToEnd();
                                    httpWebResponse.Close();
                                    LoggerHelper.Info("云打印：" + strResult);
                                }
                                catch (Exception ex)
                                {
                                    LoggerHelper.Error("云打印：" + ex.Message, ex);
                                }
                                break;
                            }
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            {
                                int num;
                                // The loop counts down from the copy setting, so a setting of zero
                                // or less sends no copies.
                                for (num = Setting.OnePrintNum; num > 0; num--)
                                {
                                    // Each copy is sent as a separate call with printer one's IP,
                                    // paper size, cut and feed settings.
                                    NetworkPrintGMShiftTurnOver(Setting.OnePrintIp, Setting.OneSize, Setting.OneCut, Setting.OneFeed);
                                    if (Setting.OneInterval > 0)
                                    {
                                        // The interval setting is in seconds, so an
                                        // interval of 3 sleeps 3000 milliseconds after each copy,
                                        // including the last one.
                                        Thread.Sleep(Setting.OneInterval * 1000);
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            // This block runs after printer one's and does not depend on its result, so both
            // dedicated printers can print the same ticket.
            if (Setting.IsOpenTwoPrint == 1)
            {
                useTillPrinters = false;
                bool isPrintSales = true;
                string[] twoFuncList = Setting.TwoFunc.Split(',');
                if (!twoFuncList.Any(x => x == "6"))
                {
                    isPrintSales = false;
                }
                if (isPrintSales)
                {
                    // The routing is the same as for printer one, but it reads the Two* settings.
                    switch (Setting.TwoType)
                    {
                        case (int)PrinterOneAndTwoType.DrivePrint:
                            GMShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.TwoPrint);
                            break;

                        case (int)PrinterOneAndTwoType.CloudPrint:
                            {
                                Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
                                dictionary2.Add("brand", Setting.TwoBrandModel);
                                dictionary2.Add("code", Setting.TwoPrintCode);
                                dictionary2.Add("num", Setting.TwoPrintNum.ToString());
                                dictionary2.Add("linenum", Setting.TwoFeed.ToString());
                                dictionary2.Add("cut", Setting.TwoCut.ToString());
                                dictionary2.Add("type", ((int)TicketTypeEnum.GMShiftTurnOver).ToString());
                                dictionary2.Add("ticketMsg", TicketJson);
                                dictionary2.Add("size", Setting.TwoSize.ToString());
                                string postDataStr = JsonConvert.SerializeObject(dictionary2);
                                // A failed request is logged.
                                try
                                {
                                    // Unlike printer one, an exception here does not stop later
                                    // printers. Printer two is the last dedicated printer, and the
                                    // till printers are already ruled out.
                                    HttpWebResponse httpWebResponse = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("ApiUrl") + "/api/GeneralInterface/CloudPrint", postDataStr, 600000, null, Encoding.UTF8, null);
                                    Stream stream = httpWebResponse.GetResponseStream();
                                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                                    string strResult = sr.ReadToEnd();
                                    httpWebResponse.Close();
                                    LoggerHelper.Info("云打印：" + strResult);
                                }
                                catch (Exception ex)
                                {
                                    LoggerHelper.Error("云打印：" + ex.Message, ex);
                                }
                                break;
                            }
                        case (int)PrinterOneAndTwoType.NetWorkPrint:
                            {
                                int num;
                                // For example, `TwoPrintNum` set to 3 with `TwoInterval` set to 2
                                // prints three copies and waits 2 seconds after each one, 6
                                // seconds in all.
                                for (num = Setting.TwoPrintNum; num > 0; num--)
                                {
                                    NetworkPrintGMShiftTurnOver(Setting.TwoPrintIp, Setting.TwoSize, Setting.TwoCut, Setting.TwoFeed);
                                    if (Setting.TwoInterval > 0)
                                    {
                                        Thread.Sleep(Setting.TwoInterval * 1000);
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            // This runs only when neither dedicated printer is switched on. It is also the only
            // route that checks whether `TicketJson` is empty; the cloud and network routes send
            // it as it is.
            if (useTillPrinters)
            {
                // The checks run in order, and the first one that fails is logged. After that
                // nothing is printed.
                if (string.IsNullOrEmpty(Setting.PrintName))
                {
                    LoggerHelper.Info("请先设置默认打印机！");
                }
                else if (Setting.IsPrint == (int)IsAutoPrintType.IsNotAutoPrint)
                {
                    LoggerHelper.Info("未开启自动打印！");
                }
                else if (string.IsNullOrEmpty(TicketJson))
                {
                    LoggerHelper.Info("小票打印数据为空！");
                }
                else
                {
                    // The default printer prints first. The secondary printer follows only when it
                    // has a name, and both use `Setting.TicketCount` for the number of copies.
                    GMShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.DrivePrint);
                    if (!string.IsNullOrEmpty(Setting.OtherPrintName))
                    {
                        GMShiftTurnOverDrivePrint((int)PrinterOneAndTwoType.OtherPrint);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the shift handover ticket on one printer chosen by type (a PrinterOneAndTwoType
        /// value): DrivePrint the default, OtherPrint the secondary, OnePrint printer one, TwoPrint
        /// printer two; any other value prints nothing.
        /// </summary>
        private void GMShiftTurnOverDrivePrint(int type)
        {
            // A new document is created for each call and `Copies` is fixed at 1. Extra copies
            // come from calling `Print` repeatedly, which raises the attached `PrintPage` handler
            // once per call.
            PrintDocument document = new PrintDocument();
            document.PrinterSettings.Copies = 1;
            document.PrintPage += PrintDocument_NewPrintGMShiftTurnOverPage;
            switch (type)
            {
                case (int)PrinterOneAndTwoType.DrivePrint:
                    document.PrinterSettings.PrinterName = Setting.PrintName;
                    // Till printers take their width straight from `Setting.PrintSize`. Dedicated
                    // printers instead map their size setting to 58 or 80.
                    width = Setting.PrintSize;
                    // Any exception during a copy ends this call at once. The remaining copies are
                    // skipped and nothing is logged.
                    try
                    {
                        for (int i = 0; i < Setting.TicketCount; i++)
                        {
                            document.Print();
                        }
                        return;
                    }
                    catch
                    {
                        return;
                    }
                case (int)PrinterOneAndTwoType.OtherPrint:
                    document.PrinterSettings.PrinterName = Setting.OtherPrintName;
                    // The secondary printer uses the same width and copy count as the default
                    // printer; only the printer name differs.
                    width = Setting.PrintSize;
                    try
                    {
                        for (int j = 0; j < Setting.TicketCount; j++)
                        {
                            document.Print();
                        }
                        return;
                    }
                    catch
                    {
                        return;
                    }
                case (int)PrinterOneAndTwoType.OnePrint:
                    document.PrinterSettings.PrinterName = Setting.OnePrintName;
                    // Dedicated printers default to 58 mm paper; only a size setting of 46
                    // switches to 80 mm.
                    width = 58;
                    // As a worked case, an `OneSize` of 80 does not equal 46, so the width stays
                    // 58.
                    if (Setting.OneSize == 46)
                    {
                        width = 80;
                    }
                    try
                    {
                        // Copies come from `OnePrintNum`, not `TicketCount`. The wait follows
                        // every copy, including the last one, before this call returns.
                        for (int k = 0; k < Setting.OnePrintNum; k++)
                        {
                            document.Print();
                            if (Setting.OneInterval > 0)
                            {
                                Thread.Sleep(Setting.OneInterval * 1000);
                            }
                        }
                        return;
                    }
                    catch
                    {
                        return;
                    }
                case (int)PrinterOneAndTwoType.TwoPrint:
                    document.PrinterSettings.PrinterName = Setting.TwoPrintName;
                    width = 58;
                    // Printer two follows the same size rule, reading `TwoSize`.
                    if (Setting.TwoSize == 46)
                    {
                        width = 80;
                    }
                    try
                    {
                        // Copies and waits come from printer two's own settings. The loop and the
                        // silent catch behave as they do for printer one.
                        for (int m = 0; m < Setting.TwoPrintNum; m++)
                        {
                            document.Print();
                            if (Setting.TwoInterval > 0)
                            {
                                Thread.Sleep(Setting.TwoInterval * 1000);
                            }
                        }
                        return;
                    }
                    catch
                    {
                        return;
                    }
            }
        }
    }
}
