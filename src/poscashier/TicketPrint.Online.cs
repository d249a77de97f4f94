/*
 * Prints an online-order ticket held in the class's TicketJson field, on a background thread
 * started by PrintOnline. PrintOnlineOrder first serves the two optional extra printers. Depending
 * on its type setting, each one prints by driver, through a cloud print service or over the
 * network. Only when neither extra printer is switched on does it fall back to the default driver
 * printer and an optional other printer. Driver printing goes through OnlineDrivePrint, which sets
 * the shared width field and calls Print once per copy, and PrintDocument_PrintOnlinePage draws
 * each page from the deserialized template and order. The shared line field carries the blank feed
 * rows from PrintOnlineOrder to the page handler, which counts it down.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using poscashier.DTO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace poscashier
{
	public partial class TicketPrint
	{
		/// <summary>
		/// Returns at once because the work runs on a separate thread, so the caller is not held up
		/// by slow printers or the cloud request.
		/// </summary>
		public void PrintOnline()
		{
			Thread thread = new Thread(PrintOnlineOrder);
			// A background thread does not keep the application alive, so a print still in
			// progress when the process exits is cut off.
			thread.IsBackground = true;
			thread.Start();
		}

		private void PrintOnlineOrder()
		{
			Thread.Sleep(100);
			// Stays true only when neither extra printer is switched on, and at the end it decides
			// whether the default printer is used.
			bool noPrinterOpen = true;
			if (Setting.IsOpenOnePrint == 1)
			{
				noPrinterOpen = false;
				bool flag2 = true;
				// OneFunc is a comma-separated list of codes. A reprint ticket, marked in the JSON
				// by the （重打） text, goes to this printer only if the list holds code "6". For
				// example, OneFunc "1,6" prints the reprint and "1,2" skips it, while an ordinary
				// ticket prints either way.
				string[] array = Setting.OneFunc.Split(',');
				if (TicketJson.Contains("（重打）") && !array.Any((string x) => x == "6"))
				{
					flag2 = false;
				}
				if (flag2)
				{
					switch (Setting.OneType)
					{
					case (int)PrinterOneAndTwoType.DrivePrint:
						// Sets the shared line field that the page handler counts down into blank
						// rows after the ticket, so it must be set before OnlineDrivePrint
						// triggers the page drawing.
						line = Setting.OneFeed;
						OnlineDrivePrint((int)PrinterOneAndTwoType.OnePrint);
						break;
					case (int)PrinterOneAndTwoType.CloudPrint:
					{
						// The raw ticket JSON is sent as it is, together with this printer's
						// brand, code, copies, feed lines, cut flag and size, and nothing is drawn
						// locally for this type.
						Dictionary<string, string> dictionary = new Dictionary<string, string>();
						dictionary.Add("brand", Setting.OneBrandModel);
						dictionary.Add("code", Setting.OnePrintCode);
						dictionary.Add("num", Setting.OnePrintNum.ToString());
						dictionary.Add("linenum", Setting.OneFeed.ToString());
						dictionary.Add("cut", Setting.OneCut.ToString());
						dictionary.Add("type", ((int)TicketTypeEnum.OnlineOrder).ToString());
						dictionary.Add("ticketMsg", TicketJson);
						dictionary.Add("size", Setting.OneSize.ToString());
						// The timeout is 600000 ms, which is ten minutes. A slow cloud service
						// blocks only this background thread, but the second printer waits until
						// this call returns.
						// A service that can't be reached or fails is logged, and the second printer still prints.
						try
						{
							System.Net.HttpWebResponse httpWebResponse = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("CloudPrintUrl") + "/api/GeneralInterface/CloudPrint", JsonConvert.SerializeObject(dictionary), 600000, null, System.Text.Encoding.UTF8, null);
							// The response body is read in full and logged as information whatever
							// it says. Only exceptions are logged as errors.
							System.IO.Stream responseStream = httpWebResponse.GetResponseStream();
							string text = new System.IO.StreamReader(responseStream, System.Text.Encoding.UTF8).ReadToEnd();
							httpWebResponse.Close();
							LoggerHelper.Info("云打印：" + text);
						}
						catch (Exception ex)
						{
							LoggerHelper.Error("云打印：" + ex.Message, ex);
						}
						break;
					}
					case (int)PrinterOneAndTwoType.NetWorkPrint:
					{
						TicketMsg ticketMsg = JsonConvert.DeserializeObject<TicketMsg>(TicketJson);
						// Each copy is one NetworkOnlinePrint call with this printer's address,
						// size, cut flag and feed. OneInterval is in seconds, so 3 waits 3000 ms
						// after every copy, the last one included. A copy count of zero or less
						// prints nothing.
						int copiesLeft = Setting.OnePrintNum;
						while (copiesLeft > 0)
						{
							NetworkOnlinePrint(Setting.OnePrintIp, Setting.OneSize, Setting.OneCut, Setting.OneFeed);
							copiesLeft--;
							if (Setting.OneInterval > 0)
							{
								Thread.Sleep(Setting.OneInterval * 1000);
							}
						}
						break;
					}
					}
				}
			}
			// Runs only after printer one has finished, including all its copy intervals, and
			// applies the same reprint rule using TwoFunc.
			if (Setting.IsOpenTwoPrint == 1)
			{
				noPrinterOpen = false;
				bool flag3 = true;
				string[] array2 = Setting.TwoFunc.Split(',');
				if (TicketJson.Contains("（重打）") && !array2.Any((string x) => x == "6"))
				{
					flag3 = false;
				}
				if (flag3)
				{
					switch (Setting.TwoType)
					{
					case (int)PrinterOneAndTwoType.DrivePrint:
						// Overwrites line. Printing is synchronous on this thread, so printer
						// one's pages have already been drawn by this point.
						line = Setting.TwoFeed;
						OnlineDrivePrint((int)PrinterOneAndTwoType.TwoPrint);
						break;
					case (int)PrinterOneAndTwoType.CloudPrint:
					{
						Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
						dictionary2.Add("brand", Setting.TwoBrandModel);
						dictionary2.Add("code", Setting.TwoPrintCode);
						dictionary2.Add("num", Setting.TwoPrintNum.ToString());
						dictionary2.Add("linenum", Setting.TwoFeed.ToString());
						dictionary2.Add("cut", Setting.TwoCut.ToString());
						dictionary2.Add("type", ((int)TicketTypeEnum.OnlineOrder).ToString());
						dictionary2.Add("ticketMsg", TicketJson);
						dictionary2.Add("size", Setting.TwoSize.ToString());
						// A service that can't be reached or fails is logged.
						try
						{
							System.Net.HttpWebResponse httpWebResponse2 = HttpWebResponseUtility.CreatePostHttpResponseByJson(Configs.AppSettingsValue("CloudPrintUrl") + "/api/GeneralInterface/CloudPrint", JsonConvert.SerializeObject(dictionary2), 600000, null, System.Text.Encoding.UTF8, null);
							System.IO.Stream responseStream2 = httpWebResponse2.GetResponseStream();
							string text2 = new System.IO.StreamReader(responseStream2, System.Text.Encoding.UTF8).ReadToEnd();
							httpWebResponse2.Close();
							LoggerHelper.Info("云打印：" + text2);
						}
						catch (Exception ex)
						{
							LoggerHelper.Error("云打印：" + ex.Message, ex);
						}
						break;
					}
					case (int)PrinterOneAndTwoType.NetWorkPrint:
					{
						TicketMsg ticketMsg2 = JsonConvert.DeserializeObject<TicketMsg>(TicketJson);
						// Same copy loop as printer one, with TwoInterval seconds between copies.
						int copiesLeft = Setting.TwoPrintNum;
						while (copiesLeft > 0)
						{
							NetworkOnlinePrint(Setting.TwoPrintIp, Setting.TwoSize, Setting.TwoCut, Setting.TwoFeed);
							copiesLeft--;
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
			// Once either extra printer is switched on, the default and other printers are not
			// used, even when the reprint rule made that extra printer skip the ticket.
			if (!noPrinterOpen)
			{
				return;
			}
			// Each of these three checks logs a reason and stops. They run in order: printer name,
			// auto-print switch, then empty ticket data.
			if (string.IsNullOrEmpty(Setting.PrintName))
			{
				LoggerHelper.Info("请先设置默认打印机！");
				return;
			}
			if (Setting.IsPrint == (int)IsAutoPrintType.IsNotAutoPrint)
			{
				LoggerHelper.Info("未开启自动打印！");
				return;
			}
			if (string.IsNullOrEmpty(TicketJson))
			{
				LoggerHelper.Info("小票打印数据为空！");
				return;
			}
			// The default printer prints first, then the other printer when one is named, both
			// with TicketCount copies. This path does not set line, so its current value decides
			// the feed rows.
			OnlineDrivePrint((int)PrinterOneAndTwoType.DrivePrint);
			if (!string.IsNullOrEmpty(Setting.OtherPrintName))
			{
				OnlineDrivePrint((int)PrinterOneAndTwoType.OtherPrint);
			}
		}

		/// <summary>
		/// Builds one PrintDocument per call and prints it on the printer chosen by type. The
		/// shared width field is set before the first Print, and each Print raises
		/// PrintDocument_PrintOnlinePage.
		/// </summary>
		private void OnlineDrivePrint(int type)
		{
			PrintDocument printDocument = new PrintDocument();
			// Copies stays 1 and the loops below supply the count, so each copy is a separate
			// print job with its own page event.
			printDocument.PrinterSettings.Copies = 1;
			printDocument.PrintPage += PrintDocument_PrintOnlinePage;
			switch (type)
			{
			case (int)PrinterOneAndTwoType.DrivePrint:
			{
				printDocument.PrinterSettings.PrinterName = Setting.PrintName;
				width = Setting.PrintSize;
				// An exception from Print ends the loop, so the remaining copies for this printer
				// are dropped without a log entry and the method returns normally.
				try
				{
					int i = 0;
					while (i < Setting.TicketCount)
					{
						printDocument.Print();
						i++;
					}
				}
				catch
				{
				}
				break;
			}
			case (int)PrinterOneAndTwoType.OtherPrint:
			{
				printDocument.PrinterSettings.PrinterName = Setting.OtherPrintName;
				width = Setting.PrintSize;
				try
				{
					int j = 0;
					while (j < Setting.TicketCount)
					{
						printDocument.Print();
						j++;
					}
				}
				catch
				{
				}
				break;
			}
			case (int)PrinterOneAndTwoType.OnePrint:
			{
				printDocument.PrinterSettings.PrinterName = Setting.OnePrintName;
				// OneSize 46 gives width 80 and any other value gives 58. The default and other
				// printers take Setting.PrintSize instead.
				width = 58.0;
				if (Setting.OneSize == 46)
				{
					width = 80.0;
				}
				try
				{
					// Copies here come from OnePrintNum, not from TicketCount.
					for (int k = 0; k < Setting.OnePrintNum; k++)
					{
						printDocument.Print();
					}
				}
				catch
				{
				}
				break;
			}
			case (int)PrinterOneAndTwoType.TwoPrint:
			{
				printDocument.PrinterSettings.PrinterName = Setting.TwoPrintName;
				// Same size rule as printer one, using TwoSize and TwoPrintNum.
				width = 58.0;
				if (Setting.TwoSize == 46)
				{
					width = 80.0;
				}
				try
				{
					for (int l = 0; l < Setting.TwoPrintNum; l++)
					{
						printDocument.Print();
					}
				}
				catch
				{
				}
				break;
			}
			}
		}

		/// <summary>
		/// Deserializes TicketJson on every page event and draws the whole ticket on one page from
		/// top to bottom. It moves the y cursor num2 down by each drawn row's height plus 1.
		/// </summary>
		private void PrintDocument_PrintOnlinePage(object sender, PrintPageEventArgs e)
		{
			SetMonoPrintPageUnit(e.Graphics);
			try
			{
				TicketCloudTemplateConfigDto cloudCashierOrderPrint = JsonConvert.DeserializeObject<TicketCloudTemplateConfigDto>(TicketJson);
				// A null result, a missing template, or a missing order or details list leaves the
				// page blank.
				if (cloudCashierOrderPrint == null)
				{
					return;
				}
				if (cloudCashierOrderPrint.template == null)
				{
					return;
				}
				if (cloudCashierOrderPrint.order != null && cloudCashierOrderPrint.details != null)
				{
					// num is the left margin and num2 the running y position. Text rectangles are
					// pageWidth - 10 wide, leaving 5 on each side.
					int num = 5;
					int num2 = 10;
					int pageWidth = GetPageWidth();
					StringFormat stringFormat = new StringFormat();
					stringFormat.Alignment = StringAlignment.Center;
					Font font = new Font(FontName, 11f);
					if (cloudCashierOrderPrint.template.logo != null && !string.IsNullOrEmpty(cloudCashierOrderPrint.template.logo.value))
					{
						// The logo is Base64 image data scaled to the page width with its aspect
						// ratio kept: for pageWidth 200 and a 400 x 100 image the height is 200 /
						// 400 * 100 = 50. Invalid data throws and is caught at the end, so nothing
						// after this point is drawn.
						byte[] buffer = Convert.FromBase64String(cloudCashierOrderPrint.template.logo.value);
						Image image = Image.FromStream(new System.IO.MemoryStream(buffer));
						int num3 = (int)((float)pageWidth / image.Width * image.Height);
						e.Graphics.DrawImage(image, new Rectangle(-1, num2, pageWidth, num3 + 1));
						num2 += num3 + 1;
					}
					if (cloudCashierOrderPrint.template.header != null)
					{
						foreach (TicketField item in cloudCashierOrderPrint.template.header)
						{
							if (string.IsNullOrEmpty(item.value))
							{
								continue;
							}
							// ShopName is drawn at 11 pt and the other header fields at 9 pt, all
							// centred. The item tables reuse whatever font this loop or the top
							// loop last set, and with no such fields drawn it stays at 11 pt.
							font = ((item.key == "ShopName") ? new Font(FontName, 11f) : new Font(FontName, 9f));
							// The measured height is truncated to an int and padded by 1, the same
							// step used for every row below.
							RectangleF layoutRectangle = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{item.value}", font).Height + 1);
							e.Graphics.DrawString($"{item.value}", font, Brushes.Black, layoutRectangle, stringFormat);
							num2 += (int)e.Graphics.MeasureString($"{item.value}", font).Height + 1;
						}
					}
					if (cloudCashierOrderPrint.template.top != null)
					{
						foreach (TicketField item2 in cloudCashierOrderPrint.template.top)
						{
							if (string.IsNullOrEmpty(item2.value))
							{
								continue;
							}
							font = new Font(FontName, 9f);
							// Switches the shared stringFormat to left alignment, and it stays
							// that way until the footer sets it back to centre.
							stringFormat.Alignment = StringAlignment.Near;
							RectangleF layoutRectangle2 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{item2.name}:{item2.value}", font).Height + 1);
							e.Graphics.DrawString($"{item2.name}:{item2.value}", font, Brushes.Black, layoutRectangle2, stringFormat);
							num2 += (int)e.Graphics.MeasureString($"{item2.name}:{item2.value}", font).Height + 1;
						}
					}
					Pen pen = new Pen(Brushes.Black);
					// The return value of DrawSplitLine becomes the new y position.
					num2 = DrawSplitLine(e, num, num2, pageWidth, pen);
					float num4 = num;
					decimal discount = default(decimal);
					decimal payable = default(decimal);
					// This repeats the outer details check. An empty list skips both tables, but
					// the totals still print.
					if (cloudCashierOrderPrint.details != null && cloudCashierOrderPrint.details.Any())
					{
						StringFormat stringFormat2 = new StringFormat();
						stringFormat2.Alignment = StringAlignment.Near;
						// Ordinary, discount and quick goods share one table with columns at 0,
						// 0.3 and 0.6 of the page width. The heading row advances by the height of
						// a sample heading string.
						if (cloudCashierOrderPrint.details.Any((OrderDetailPrintOutputDto p) => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
						{
							e.Graphics.DrawString("单价", font, Brushes.Black, num4, num2);
							num4 += pageWidth * 0.3f;
							e.Graphics.DrawString("数量", font, Brushes.Black, num4, num2);
							num4 += pageWidth * 0.3f;
							e.Graphics.DrawString("金额", font, Brushes.Black, num4, num2);
							num2 += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
						}
						List<OrderDetailPrintOutputDto> list = (from p in cloudCashierOrderPrint.details
							where p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods
							select p).ToList();
						if (list != null && list.Count > 0)
						{
							foreach (OrderDetailPrintOutputDto item3 in list)
							{
								// Each item name is wrapped to pageWidth - 10 by GetStringRows,
								// and each row is drawn where MsgCenter places it. A row with
								// price, quantity and total follows underneath.
								List<string> stringRows = GetStringRows(e.Graphics, font, CommonHelper.GetGoodsName(item3), pageWidth - 10);
								foreach (string item4 in stringRows)
								{
									e.Graphics.DrawString(item4, font, Brushes.Black, MsgCenter(e, num, num2, pageWidth, font, item4), stringFormat2);
									num2 += (int)e.Graphics.MeasureString(item4, font).Height + 1;
								}
								num4 = num;
								e.Graphics.DrawString(item3.DiscountPrice.RemoveZero(), font, Brushes.Black, num4, num2);
								num4 += pageWidth * 0.3f;
								string text = item3.Number.RemoveZero();
								// The unit text is appended straight after the quantity text, with
								// no space.
								if (item3.MeasureUnit != null)
								{
									text += item3.MeasureUnit;
								}
								e.Graphics.DrawString(text, font, Brushes.Black, num4, num2);
								num4 += pageWidth * 0.3f;
								e.Graphics.DrawString(item3.TotalMoney.RemoveZero(), font, Brushes.Black, num4, num2);
								num2 += (int)e.Graphics.MeasureString(item3.DiscountPrice.RemoveZero(), font).Height + 1;
							}
						}
						if (cloudCashierOrderPrint.details.Any((OrderDetailPrintOutputDto p) => p.GoodsType == (int)GoodsTypeEnum.Goods || p.GoodsType == (int)GoodsTypeEnum.MarketDiscount || p.GoodsType == (int)GoodsTypeEnum.QuickGoods))
						{
							num2 = DrawSplitLine(e, num, num2, pageWidth, pen);
						}
						// Suit goods get their own table with columns at 0, 0.45 and 0.75 of the
						// width. Each entry has a name row with a fixed suffix, then a row with
						// the used count and remaining count under the second and third columns.
						list = (from p in cloudCashierOrderPrint.details
							where p.GoodsType == (int)GoodsTypeEnum.SuitGoods
							select p).ToList();
						if (list != null && list.Count > 0)
						{
							num4 = num;
							e.Graphics.DrawString("商品名称", font, Brushes.Black, num4, num2);
							num4 += pageWidth * 0.45f;
							e.Graphics.DrawString("次数", font, Brushes.Black, num4, num2);
							num4 += pageWidth * 0.3f;
							e.Graphics.DrawString("剩余", font, Brushes.Black, num4, num2);
							num2 += (int)e.Graphics.MeasureString("商品名称", font).Height + 1;
							foreach (OrderDetailPrintOutputDto item5 in list)
							{
								string text2 = $"{item5.GoodsName.ToString()}({"计次"})";
								List<string> stringRows2 = GetStringRows(e.Graphics, font, text2, pageWidth - 10);
								foreach (string item6 in stringRows2)
								{
									e.Graphics.DrawString(item6, font, Brushes.Black, MsgCenter(e, num, num2, pageWidth, font, item6), stringFormat2);
									num2 += (int)e.Graphics.MeasureString(item6, font).Height + 1;
								}
								num4 = num;
								num4 += pageWidth * 0.45f;
								e.Graphics.DrawString(item5.Number.RemoveZero(), font, Brushes.Black, num4, num2);
								num4 += pageWidth * 0.3f;
								e.Graphics.DrawString(item5.OverCount.RemoveZero(), font, Brushes.Black, num4, num2);
								num2 += (int)e.Graphics.MeasureString(item5.Number.RemoveZero(), font).Height + 1;
							}
							num2 = DrawSplitLine(e, num, num2, pageWidth, pen);
						}
					}
					// The totals print whenever order and details exist, even with no goods rows.
					// The rectangles are measured on the unformatted values but drawn with
					// RemoveZero, which affects only the measured height.
					font = new Font(FontName, 9f);
					stringFormat.Alignment = StringAlignment.Near;
					RectangleF layoutRectangle4 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{"商品总数"}:{cloudCashierOrderPrint.order.TotalNum}", font).Height + 1);
					e.Graphics.DrawString($"{"商品总数"}:{cloudCashierOrderPrint.order.TotalNum.RemoveZero()}", font, Brushes.Black, layoutRectangle4, stringFormat);
					num2 += (int)e.Graphics.MeasureString($"{"商品总数"}:{cloudCashierOrderPrint.order.TotalNum}", font).Height + 1;
					RectangleF layoutRectangle5 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{"消费金额"}:{cloudCashierOrderPrint.order.DiscountMoney}", font).Height + 1);
					e.Graphics.DrawString($"{"消费金额"}:{cloudCashierOrderPrint.order.DiscountMoney.RemoveZero()}", font, Brushes.Black, layoutRectangle5, stringFormat);
					num2 += (int)e.Graphics.MeasureString($"{"消费金额"}:{cloudCashierOrderPrint.order.DiscountMoney}", font).Height + 1;
					// The discount is the sum of four amounts, and payable is DiscountMoney minus
					// that sum. For example, DiscountMoney 100 with 10 activity, 5 coupon, 0.5
					// zero and 0 single amount gives discount 15.5 and payable 84.5. The discount
					// line appears only when the sum is above zero, while payable always prints.
					discount = cloudCashierOrderPrint.order.ActivityAmount + cloudCashierOrderPrint.order.CouponAmount + cloudCashierOrderPrint.order.ZeroAmount + cloudCashierOrderPrint.order.SingleAmount;
					if (discount > 0m)
					{
						RectangleF layoutRectangle6 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{"优惠金额"}:{discount.ToString("f2")}", font).Height + 1);
						e.Graphics.DrawString($"{"优惠金额"}:{discount.RemoveZero()}", font, Brushes.Black, layoutRectangle6, stringFormat);
						num2 += (int)e.Graphics.MeasureString($"{"优惠金额"}:{discount}", font).Height + 1;
					}
					payable = cloudCashierOrderPrint.order.DiscountMoney - discount;
					RectangleF layoutRectangle7 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{"应付金额"}:{payable.ToString("f2")}", font).Height + 1);
					e.Graphics.DrawString($"{"应付金额"}:{payable.RemoveZero()}", font, Brushes.Black, layoutRectangle7, stringFormat);
					num2 += (int)e.Graphics.MeasureString($"{"应付金额"}:{payable.ToString("f2")}", font).Height + 1;
					if (cloudCashierOrderPrint.order.Payments != null)
					{
						// One line per payment: the payment name, a fixed suffix and the amount.
						foreach (OrderPaymentPrintOutputDto payment in cloudCashierOrderPrint.order.Payments)
						{
							RectangleF layoutRectangle8 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{payment.PaymentName}支付:{payment.PayAmount.RemoveZero()}", font).Height + 1);
							e.Graphics.DrawString($"{payment.PaymentName}支付:{payment.PayAmount.RemoveZero()}", font, Brushes.Black, layoutRectangle8, stringFormat);
							num2 += (int)e.Graphics.MeasureString($"{payment.PaymentName}支付:{payment.PayAmount.ToString("f2")}", font).Height + 1;
						}
					}
					// Points print only when above zero.
					if (cloudCashierOrderPrint.order.TotalPoint > 0m)
					{
						RectangleF layoutRectangle9 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString($"{"获得积分"}:{cloudCashierOrderPrint.order.TotalPoint.RemoveZero()}", font).Height + 1);
						e.Graphics.DrawString($"{"获得积分"}:{cloudCashierOrderPrint.order.TotalPoint.RemoveZero()}", font, Brushes.Black, layoutRectangle9, stringFormat);
						num2 += (int)e.Graphics.MeasureString($"{"获得积分"}:{cloudCashierOrderPrint.order.TotalPoint.RemoveZero()}", font).Height + 1;
					}
					num2 = DrawSplitLine(e, num, num2, pageWidth, pen);
					if (cloudCashierOrderPrint.template.bottom != null)
					{
						foreach (TicketField item7 in cloudCashierOrderPrint.template.bottom)
						{
							if (string.IsNullOrEmpty(item7.value))
							{
								continue;
							}
							font = new Font(FontName, 9f);
							stringFormat.Alignment = StringAlignment.Near;
							// Bottom fields print as name:value, wrapped to the text width and
							// left-aligned inside the rectangle MsgCenter returns.
							List<string> stringRows3 = GetStringRows(e.Graphics, font, $"{item7.name}:{item7.value}", pageWidth - 10);
							foreach (string item8 in stringRows3)
							{
								e.Graphics.DrawString(item8, font, Brushes.Black, MsgCenter(e, num, num2, pageWidth, font, item8), stringFormat);
								num2 += (int)e.Graphics.MeasureString(item8, font).Height + 1;
							}
						}
					}
					// The footer sets alignment back to centre and uses the last font set, which
					// is 9 pt by this point.
					if (cloudCashierOrderPrint.template.footer != null && !string.IsNullOrEmpty(cloudCashierOrderPrint.template.footer.value))
					{
						TicketField footer = cloudCashierOrderPrint.template.footer;
						stringFormat.Alignment = StringAlignment.Center;
						List<string> stringRows4 = GetStringRows(e.Graphics, font, footer.value, pageWidth - 10);
						foreach (string item9 in stringRows4)
						{
							e.Graphics.DrawString(item9, font, Brushes.Black, MsgCenter(e, num, num2, pageWidth, font, item9), stringFormat);
							num2 += (int)e.Graphics.MeasureString(item9, font).Height + 1;
						}
					}
					if (cloudCashierOrderPrint.template.qrcode != null && !string.IsNullOrEmpty(cloudCashierOrderPrint.template.qrcode.value))
					{
						byte[] buffer2 = Convert.FromBase64String(cloudCashierOrderPrint.template.qrcode.value);
						Image image2 = Image.FromStream(new System.IO.MemoryStream(buffer2));
						// The QR image is drawn at half the scaled width. For pageWidth 200 and a
						// square image, num5 is 100, so the image goes at x = (5 + 100) / 2 = 52
						// in a 101 x 101 box.
						int num5 = (int)((float)pageWidth / image2.Width * image2.Height * 0.5);
						e.Graphics.DrawImage(image2, new Rectangle((num + num5) / 2, num2, num5 + 1, num5 + 1));
						num2 += num5 + 1;
					}
					if (cloudCashierOrderPrint.template.support != null && !string.IsNullOrEmpty(cloudCashierOrderPrint.template.support.value))
					{
						// A blank gap one text row high, measured on a fixed sample string, comes
						// before the support text, which is centred in its own 9 pt font.
						num2 += (int)e.Graphics.MeasureString("示例提供技术支持", font).Height + 1;
						Font font2 = new Font(FontName, 9f);
						TicketField support = cloudCashierOrderPrint.template.support;
						stringFormat.Alignment = StringAlignment.Center;
						List<string> stringRows5 = GetStringRows(e.Graphics, font2, support.value, pageWidth - 10);
						foreach (string item10 in stringRows5)
						{
							e.Graphics.DrawString(item10, font2, Brushes.Black, MsgCenter(e, num, num2, pageWidth, font2, item10), stringFormat);
							num2 += (int)e.Graphics.MeasureString(item10, font2).Height + 1;
						}
					}
					// Adds one blank row per unit of line and counts the shared field down to
					// zero, so this page uses up the feed set by PrintOnlineOrder.
					if (line > 0)
					{
						while (line > 0)
						{
							font = new Font(FontName, 9f);
							stringFormat.Alignment = StringAlignment.Near;
							RectangleF layoutRectangle10 = new RectangleF(num, num2, pageWidth - 10, (int)e.Graphics.MeasureString("   ", font).Height + 1);
							e.Graphics.DrawString("   ", font, Brushes.Black, layoutRectangle10, stringFormat);
							num2 += (int)e.Graphics.MeasureString("   ", font).Height + 1;
							line--;
						}
					}
					return;
				}
			}
			catch (Exception ex)
			{
				// Any failure while drawing is logged and ends the page with whatever was already
				// drawn.
				LoggerHelper.Error(ex.Message, ex);
			}
		}
	}
}
