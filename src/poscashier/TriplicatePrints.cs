/*
 * Prints an order as an A4 table, deserialized from a JSON string given to the constructor. Print
 * starts a background thread running PrintOrder. PrintOrder checks the printer settings, builds a
 * DataTable whose item columns follow the template's center keys and which always ends with
 * quantity and amount, estimates the page count and prints the document the configured number of
 * times. PrintDocumentPrintPage is raised for each page and shares its layout state through
 * instance fields: the column widths, the next row index, the current page and the total page
 * count. Page one carries the title lines and top fields, and the last page carries the totals
 * row, bottom fields and footer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using Newtonsoft.Json;
using System.Linq;
using System.Threading;
using System.Data;
namespace poscashier
{
    public class TriplicatePrint
    {
        /// <summary>
        /// Vertical gap added below the title before subtitles and top fields, and subtracted once
        /// more when computing how many rows fit on page one.
        /// </summary>
        private const int HeadHeight = 14;
        private const string FontName = "黑体";
        private readonly SolidBrush _drawBrush_Black = new SolidBrush(Color.Black);
        /// <summary>
        /// Static, so every instance shares one table font. Its height sets the row height through
        /// _yUnit.
        /// </summary>
        private static readonly Font TableFont = new Font(FontName, 8, FontStyle.Regular);
        /// <summary>
        /// Height of one table row, twice the table font height. Page capacities are counted in
        /// this unit, and every row step moves by it (or by two of it for a wrapped row).
        /// </summary>
        private readonly int _yUnit = TableFont.Height * 2;
        /// <summary>
        /// Stays 0 unless set from outside. The page handler draws column headings on a later page
        /// only when that page's row count is above this value, so with 0 any later page that has
        /// rows gets headings.
        /// </summary>
        public int TotalNum = 0;
        /// <summary>
        /// Character count above which a cell needs a second line. In wrap mode such a cell is cut
        /// after this many characters, so a 50-character name prints as 35 characters on the row
        /// line and 15 on the line below.
        /// </summary>
        private int WordMaxNum = 35;
        /// <summary>
        /// Number of rows with at least one cell longer than WordMaxNum. It is counted once in
        /// PrintOrder and added to the row count when estimating pages.
        /// </summary>
        private int twoRowNum = 0;
        /// <summary>
        /// Set again on every page from the measured column widths. It switches the fixed column
        /// widths, the 9-row and 12-row page limits and two-line cells.
        /// </summary>
        private bool wrapMode = false;
        /// <summary>
        /// Space kept free at the bottom of the page when computing how many rows fit.
        /// </summary>
        private int TableFootHeight = 50;
        /// <summary>
        /// Header values joined with '|'. The page handler splits it back into title lines on page
        /// one, and it also becomes the print job's document name.
        /// </summary>
        private string _headText = string.Empty;
        /// <summary>
        /// Deserialized order. The page handler reads it for top fields, totals, bottom fields and
        /// footer.
        /// </summary>
        private TriplicateMsg ticketMsg;

        private DataRow _dataRow;
        private DataTable _dataTable;
        /// <summary>
        /// Number of rows that fit on page one after room is taken for the title and top fields.
        /// </summary>
        private int _firstPrintRecordNumber;
        private int _pBottom;
        private int _pHeight;
        private int _pLeft;
        private int _pTop;
        private int _pWidth;
        /// <summary>
        /// Number of rows to draw on the page being printed, chosen at the start of each page.
        /// </summary>
        private int _pageRecordNumber;
        private PrintDocument _printDocument;
        /// <summary>
        /// One-based number of the page being printed. It returns to 1 after the last page so the
        /// next copy starts over.
        /// </summary>
        private int _printingPageNumber = 1;
        /// <summary>
        /// Index of the next DataTable row to draw. It carries over from page to page and is reset
        /// to 0 after the last page.
        /// </summary>
        private int _printRecordComplete;
        /// <summary>
        /// Number of rows per page after page one. In wrap mode the handler overwrites it with 12.
        /// </summary>
        private int _printRecordNumber;
        private int _totalPage;
        /// <summary>
        /// Column widths in DataTable column order. They persist between pages and are grown or
        /// replaced by the page handler.
        /// </summary>
        private int[] _xUnit;

        private string TicketJson;

        
        /// <summary>
        /// 托单打印
        /// </summary>
        /// <param name="order"></param>
        public TriplicatePrint(string order)
        {
            // Only stores the JSON. Nothing is parsed until PrintOrder runs on the print thread.
            TicketJson = order;
        }

        /// <summary>
        /// 打印机开启线程打印
        /// </summary>
        public void Print()
        {
            // PrintOrder runs on a background thread so the caller does not wait for page layout
            // and spooling. Being a background thread, it does not keep the process alive on exit.
            Thread thread = new Thread(new ThreadStart(PrintOrder));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 打印三联单
        /// </summary>
        private void PrintOrder()
        {
            Thread.Sleep(100);
            // Each of these three checks only writes a log entry. A missing printer name, disabled
            // automatic printing or a copy count below 1 gives no output and no exception.
            if (string.IsNullOrEmpty(Setting.TriplicatePrintName))
            {
                LoggerHelper.Info("请先设置默认打印机！");
            }
            else if (Setting.Triplicate == 0)
            {
                LoggerHelper.Info("未开启三联单自动打印！");
            }
            else if (Setting.TriplicateTicketCount < 1)
            {
                LoggerHelper.Info("打印份数小于1！");
            }
            else
            {
                //反序列化
                ticketMsg = JsonConvert.DeserializeObject<TriplicateMsg>(TicketJson);
                // Cells are later read by column position. The position order is the order of the
                // Columns.Add calls below, not the order of keys in the template.
                _dataTable = new DataTable();
                // When the template lists center fields, only the item columns whose keys appear
                // are added, always in the fixed order code, name, specs, unit, price. With no
                // template or an empty center list, all five item columns are used.
                if (ticketMsg.template != null && ticketMsg.template.center != null && ticketMsg.template.center.Any())
                {
                    if (ticketMsg.template.center.Any(it => it.key == "GoodCode"))//商品编码
                    {
                        _dataTable.Columns.Add("商品编号", Type.GetType("System.String"));
                    }
                    if (ticketMsg.template.center.Any(it => it.key == "Name"))//商品名称
                    {
                        _dataTable.Columns.Add("名称", Type.GetType("System.String"));
                    }
                    if (ticketMsg.template.center.Any(it => it.key == "Specs"))//规格
                    {
                        _dataTable.Columns.Add("规格", Type.GetType("System.String"));
                    }
                    if (ticketMsg.template.center.Any(it => it.key == "Unit"))//单位
                    {
                        _dataTable.Columns.Add("单位", Type.GetType("System.String"));
                    }
                    if (ticketMsg.template.center.Any(it => it.key == "Price"))//单价
                    {
                        _dataTable.Columns.Add("单价", Type.GetType("System.String"));
                    }
                }
                else
                {
                    _dataTable.Columns.Add("商品编号", Type.GetType("System.String"));
                    _dataTable.Columns.Add("名称", Type.GetType("System.String"));
                    _dataTable.Columns.Add("规格", Type.GetType("System.String"));
                    _dataTable.Columns.Add("单位", Type.GetType("System.String"));
                    _dataTable.Columns.Add("单价", Type.GetType("System.String"));
                }
                
                // Quantity and amount are always the last two columns. The page handler relies on
                // this when it widens the last two columns and places the totals under them.
                _dataTable.Columns.Add("数量", Type.GetType("System.String"));
                _dataTable.Columns.Add("金额", Type.GetType("System.String"));

                // Each detail item becomes one row. Cells are filled with the same key checks used
                // to create the columns, so no value is written to a column that was not added.
                // The price column takes DiscountMoney.
                foreach (var item in ticketMsg.detaillist)
                {
                    var dr = _dataTable.NewRow();
                    if (ticketMsg.template != null && ticketMsg.template.center != null && ticketMsg.template.center.Any())
                    {
                        if (ticketMsg.template.center.Any(it => it.key == "GoodCode"))//商品编码
                        {
                            dr["商品编号"] = item.GoodsCode;
                        }
                        if (ticketMsg.template.center.Any(it => it.key == "Name"))//商品名称
                        {
                            dr["名称"] = item.GoodsName;
                        }
                        if (ticketMsg.template.center.Any(it => it.key == "Specs"))//规格
                        {
                            dr["规格"] = item.SpecsValue;
                        }
                        if (ticketMsg.template.center.Any(it => it.key == "Unit"))//单位
                        {
                            dr["单位"] = item.Unit;
                        }
                        if (ticketMsg.template.center.Any(it => it.key == "Price"))//单价
                        {
                            dr["单价"] = item.DiscountMoney;
                        }
                    }
                    else
                    {
                        dr["商品编号"] = item.GoodsCode;
                        dr["名称"] = item.GoodsName;
                        dr["规格"] = item.SpecsValue;
                        dr["单位"] = item.Unit;
                        dr["单价"] = item.DiscountMoney;
                    }
                    dr["数量"] = item.Number;
                    dr["金额"] = item.TotalMoney;
                    _dataTable.Rows.Add(dr);
                }
                
                // Header values are joined in template order with a '|' after each one. For values
                // A and B, _headText becomes "A|B|" here and "A|B" after the trim below.
                if (ticketMsg.template != null && ticketMsg.template.header!=null)
                {
                    foreach (var item in ticketMsg.template.header)
                    {
                        _headText = _headText + item.value + "|";
                    }
                }


                _headText = _headText.TrimEnd('|');

                bool LandscapeBool = false;
                if (Setting.Landscape == 1)
                {
                    LandscapeBool = true;
                }


                // The printer is chosen by name. The first paper size the driver reports as A4 is
                // used, and if none does, the printer's default paper stays in effect.
                _printDocument = new PrintDocument();
                _printDocument.PrinterSettings.PrinterName = Setting.TriplicatePrintName;
                foreach (PaperSize paperSize in _printDocument.PrinterSettings.PaperSizes)
                {
                    if (paperSize.Kind == PaperKind.A4)
                    {
                        _printDocument.DefaultPageSettings.PaperSize = paperSize;
                        break;
                    }
                }

                _printDocument.DefaultPageSettings.Landscape = LandscapeBool;

                // Only a third of the default top and bottom margins is kept. Page sizes and
                // margins from DefaultPageSettings are in hundredths of an inch.
                _pTop = _printDocument.DefaultPageSettings.Margins.Top / 3;
                _pBottom = _printDocument.DefaultPageSettings.Margins.Bottom / 3;
                _pWidth = _printDocument.DefaultPageSettings.Bounds.Width;
                _pHeight = _printDocument.DefaultPageSettings.Bounds.Height;
                // Widths start at zero for every column and are filled in by the page handler once
                // a Graphics is available for measuring.
                _xUnit = new int[_dataTable.Columns.Count];
                // Worked example with a 1169-high page, margins of 100 (so _pTop and _pBottom are
                // 33) and a _yUnit of 24: (1169-33-33-24-50)/24 gives 42 rows for later pages.
                // Page one gets (1169-33-33-14-24-50)/24 - 4 = 42 - 4 = 38.
                _printRecordNumber = (_pHeight - _pTop - _pBottom - _yUnit- TableFootHeight) / _yUnit;
                _firstPrintRecordNumber = (_pHeight - _pTop - _pBottom - HeadHeight - _yUnit- TableFootHeight) / _yUnit - 4;

                // A row is counted once however many of its cells are long, because the inner loop
                // breaks at the first long cell.
                foreach (DataRow dr in _dataTable.Rows)
                {

                    for (int i = 0; i < _dataTable.Columns.Count; i++)
                    {
                        if (dr[i].ToString().Length > WordMaxNum)
                        {
                            twoRowNum++;
                            break;
                        }
                    }
                }

                // One extra row is counted on top of the data rows and the long-cell rows. With
                // the figures above, 50 rows give 51, which is over 42. Then 51 - 38 = 13, 13/42 +
                // 1 = 1.31, rounded up to 2 pages.
                if (_dataTable.Rows.Count + twoRowNum + 1 > _printRecordNumber)
                {
                    // After the first page, whole pages are counted, plus one for the first page.
                    // When the division leaves a remainder, the decimal quotient plus one is rounded
                    // up, which adds one page for the first page and one for the partly filled page.
                    if ((_dataTable.Rows.Count + twoRowNum + 1 - _firstPrintRecordNumber) % _printRecordNumber == 0)
                    {
                        _totalPage = (_dataTable.Rows.Count + twoRowNum + 1 - _firstPrintRecordNumber) / _printRecordNumber + 1;
                    }
                    else
                    {
                        var pageCount =
                            Convert.ToDecimal(_dataTable.Rows.Count + twoRowNum + 1 - _firstPrintRecordNumber) / _printRecordNumber + 1;
                        _totalPage = Convert.ToInt32(Math.Ceiling(pageCount));
                    }
                }
                else
                {
                    // Here the rows fit within a later page's capacity, and page one decides. With
                    // the figures above, 30 rows give 31, under 38, so one page. 40 rows give 41,
                    // not over 42 but not under 38, so two pages.
                    if (_dataTable.Rows.Count + 1 + twoRowNum < _firstPrintRecordNumber)
                    {
                        _totalPage = 1;
                    }
                    else
                    {
                        _totalPage = 2;
                    }
                }
                // The handler is attached once. Every Print call below raises it once per page
                // until it clears HasMorePages.
                _printDocument.PrintPage += PrintDocumentPrintPage;
                _printDocument.DocumentName = _headText;
                //打印多少份
                for (int i = 0; i < Setting.TriplicateTicketCount; i++)
                {
                    // Each copy prints the whole document again. This works because the handler
                    // resets the page and row counters after its last page.
                    _printDocument.Print();
                }
            }
        }


        /// <summary>
        /// 打印页面事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="event"></param>
        private void PrintDocumentPrintPage(object sender, PrintPageEventArgs @event)
        {
            TicketPrint.SetMonoPrintPageUnit(@event.Graphics);

            // Sum of the column widths, used to centre the table and to place right-hand fields.
            int tableWidth = 0;

            string cellText;
            // With a Point origin and centre alignment, each title line is centred on the x given,
            // here half the page width.
            var sf = new StringFormat { Alignment = StringAlignment.Center };
            var pen = new Pen(Brushes.Black, 1);
            #region 宽度计算

            // Each column width becomes the widest measured cell plus 10, with 40 more for the
            // second-to-last column and 80 more for the last. A 55-wide amount gives 65, then 145.
            // A width is raised only when a measurement beats it, and _xUnit is kept from the
            // previous page.
            foreach (DataRow dr in _dataTable.Rows)
            {
                for (int j = 0; j < _dataTable.Columns.Count; j++)
                {
                    int len =Convert.ToInt32(@event.Graphics.MeasureString(dr[j].ToString().Trim(), TableFont).Width) + 10;
                    if (len > _xUnit[j])
                    {
                        //最后两列
                        if (j == _dataTable.Columns.Count - 2)
                        {
                            _xUnit[j] = len + 40;
                        }
                        else if (j == _dataTable.Columns.Count - 1)
                        {
                            _xUnit[j] = len + 80;
                        }
                        else
                        {
                            _xUnit[j] = len;
                        }
                    }
                }
            }
            //横向总宽是否大于纸张宽度
            int xUnitTotal = 0;
            wrapMode = false;
            foreach (var item in _xUnit)
            {
                xUnitTotal += item;
                // wrapMode turns on as soon as the running width reaches the page width less
                // 40 points. It is reset on each page, so every page decides again.
                if (xUnitTotal >= _pWidth - 40)
                {
                    wrapMode = true;
                    break;
                }
            }
            // xUnitTotal holds the full sum only when the loop did not break for wrap mode. Under
            // half the page width, the measured widths are dropped for fixed ones by position
            // (200, 200, 48, 34, 60, 60, 90), and the last two columns are then forced to 60 and
            // 90. With four columns the result is 200, 200, 60, 90.
            if (xUnitTotal < _pWidth / 2) 
            {
                _xUnit = new int[_dataTable.Columns.Count];
                var len1 = _dataTable.Columns.Count;
                if (len1 > 6)
                {
                    _xUnit[6] = 90;
                }
                if (len1 > 5)
                {
                    _xUnit[5] = 60;
                }
                if (len1 > 4)
                {
                    _xUnit[4] = 60;
                }
                if (len1 > 3)
                {
                    _xUnit[3] = 34;
                }
                if (len1 > 2)
                {
                    _xUnit[2] = 48;
                }
                if (len1 > 1)
                {
                    _xUnit[1] = 200;
                }
                if (len1 > 0)
                {
                    _xUnit[0] = 200;
                }
                _xUnit[_dataTable.Columns.Count - 1] = 90;
                _xUnit[_dataTable.Columns.Count - 2] = 60;
            }
            // Wrap mode also replaces the widths with fixed ones: 400, 400, 48, 34, 80, 80, 100,
            // then 80 and 100 for the last two columns. Two-line cells fit inside these fixed
            // widths.
            if (wrapMode) //换行计算
            { 
              _xUnit = new int[_dataTable.Columns.Count];
                var len1 = _dataTable.Columns.Count;
                if (len1 > 6)
                {
                    _xUnit[6] = 100;
                }
                if (len1 > 5)
                {
                    _xUnit[5] = 80;
                }
                if (len1 > 4)
                {
                    _xUnit[4] = 80;
                }
                if (len1 > 3)
                {
                    _xUnit[3] = 34;
                }
                if (len1 > 2)
                {
                    _xUnit[2] = 48;
                }
                if (len1 > 1)
                {
                    _xUnit[1] = 400;
                }
                if (len1 > 0)
                {
                    _xUnit[0] = 400;
                }
                _xUnit[_dataTable.Columns.Count - 1] = 100;
                _xUnit[_dataTable.Columns.Count - 2] = 80;
            }
            // On page one each column is widened, if needed, so that its heading plus 10 fits.
            if (_printingPageNumber == 1)
            {
                for (int j = 0; j <= _dataTable.Columns.Count - 1; j++)
                {
                    cellText = _dataTable.Columns[j].ColumnName.Trim();
                    int len =Convert.ToInt32(@event.Graphics.MeasureString(cellText, TableFont).Width) + 10;
                    if (len > _xUnit[j])
                    {
                        _xUnit[j] = len;
                    }
                }
            }
            // tableWidth is used below to centre the table and to place right-aligned top and
            // bottom fields.
            for (int jj = 0; jj < _xUnit.Length; jj++)
            {
                tableWidth += _xUnit[jj];
            }
            #endregion

            #region 打印订单及表头
            // Centres the table on the page: a page 827 wide and a table 627 wide give a left edge
            // of 100.
            _pLeft = (@event.PageBounds.Width - tableWidth) / 2;
            int p = _pLeft;
            int r = _pTop;
            // p is the running x across columns, r the y of the latest horizontal line, t the y of
            // the table's top line, and s the y for text, set lower by (_yUnit - font height)/2 to
            // centre text in its row. With a font height of 12 and _yUnit of 24, that offset is 6.
            int s = _pTop + (_yUnit - TableFont.Height) / 2;
            int t = _pTop;
            if (_printingPageNumber == 1)
            {
                // il collects the vertical space used on page one by titles and top fields.
                // Everything below them is placed relative to it.
                int il = 20;
                //小票抬头
                if (!string.IsNullOrEmpty(_headText))
                {
                    // Empty pieces are dropped when splitting. The first piece is drawn at 14
                    // points as the title, and later pieces at 12 points as subtitles below it.
                    var headTitle = _headText.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);//头字符串设置
                    if (headTitle.Length == 1)
                    {
                        @event.Graphics.DrawString(headTitle[0],
                            new Font(FontName, 14, FontStyle.Regular), _drawBrush_Black,new Point(@event.PageBounds.Width / 2, _pTop), sf);
                    }
                    else
                    {
                        @event.Graphics.DrawString(headTitle[0],
                            new Font(FontName, 14, FontStyle.Regular), _drawBrush_Black,
                            new Point(@event.PageBounds.Width / 2, _pTop), sf);

                        for (int i = 1; i < headTitle.Length; i++)
                        {
                            @event.Graphics.DrawString(headTitle[i],
                                new Font(FontName, 12, FontStyle.Regular), _drawBrush_Black,
                                new Point(@event.PageBounds.Width/ 2, _pTop+HeadHeight + il), sf);
                            // Each subtitle line adds the height of a 10-point font to il, which
                            // pushes down the next subtitle and everything drawn later on the first
                            // page.
                            il += new Font(FontName, 10, FontStyle.Regular).Height;
                        }
                    }

                    // After the title block, il also takes HeadHeight, so the top fields start
                    // below the last subtitle.
                    il += HeadHeight;
                }
                // height is an extra gap between the top fields and the table. It is 20, plus
                // HeadHeight when top fields exist.
                int height = 20;
                int widthTop = _pLeft + 10;
                // Top fields are drawn as "name:value" on up to two lines of three spots each.
                // Field 0 sits at the table's left edge plus 10, field 1 is centred on the page,
                // and field 2 is right-aligned to the table edge. Any fields after the sixth are
                // not drawn.
                if (ticketMsg.template != null && ticketMsg.template.top != null)
                {
                    int topLen = ticketMsg.template.top.Count;
                    if (topLen > 0)
                    {
                        @event.Graphics.DrawString(ticketMsg.template.top[0].name + ":" + ticketMsg.template.top[0].value, TableFont,
                            _drawBrush_Black,
                            new Point(widthTop, _pTop + HeadHeight + il));//没有换行
                    }
                    if (topLen > 1)
                    {
                        widthTop += Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[0].name + ":" +
                            ticketMsg.template.top[0].value, TableFont).Width)+20;
                        @event.Graphics.DrawString(ticketMsg.template.top[1].name + ":" + ticketMsg.template.top[1].value, TableFont,
                        _drawBrush_Black,
                        new Point(@event.PageBounds.Width / 2-Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[1].name + ":" +
                            ticketMsg.template.top[1].value, TableFont).Width)/2, _pTop + HeadHeight + il));//没有换行
                    }
                    // With exactly six top fields, field 2 is moved 110 further left, lining it up
                    // with field 5 on the second line. With three to five fields it sits flush
                    // with the table's right edge.
                    if ((topLen > 2) && (topLen == 6))
                    {
                        //右对齐
                        widthTop +=
                            Convert.ToInt32(
                                @event.Graphics.MeasureString(ticketMsg.template.top[1].name + ":" +
                                    ticketMsg.template.top[1].value, TableFont).Width) + 20;
                        @event.Graphics.DrawString(ticketMsg.template.top[2].name + ":" + ticketMsg.template.top[2].value, TableFont,
                            _drawBrush_Black,
                            new Point(_pLeft + tableWidth - Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[2].name + ":" +
                            ticketMsg.template.top[2].value, TableFont).Width) - 110, _pTop + HeadHeight + il));
                    }
                    else if (topLen > 2)
                    {
                        widthTop +=
                            Convert.ToInt32(
                                @event.Graphics.MeasureString(ticketMsg.template.top[1].name + ":" +
                                    ticketMsg.template.top[1].value, TableFont).Width) + 20;
                        @event.Graphics.DrawString(ticketMsg.template.top[2].name + ":" + ticketMsg.template.top[2].value, TableFont,
                            _drawBrush_Black,
                            new Point(_pLeft + tableWidth - Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[2].name + ":" +
                            ticketMsg.template.top[2].value, TableFont).Width) , _pTop + HeadHeight + il));
                    }

                    // Fields 3 to 5 go one line lower, by a 10-point font height plus 20. They
                    // reuse the left spot and take their middle and right positions from the
                    // widths of fields 1 and 2.
                    if (topLen > 3)//换行显示
                    {
                        il += new Font(FontName, 10, FontStyle.Regular).Height + 20;
                        widthTop = _pLeft + 10;
                        @event.Graphics.DrawString(ticketMsg.template.top[3].name + ":" + ticketMsg.template.top[3].value, TableFont,
                        _drawBrush_Black,
                        new Point(widthTop, _pTop + HeadHeight + il));//没有换行
                    }
                    if (topLen > 4)
                    {
                        widthTop += Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[0].name + ":" +
                            ticketMsg.template.top[0].value, TableFont).Width) + 20;
                        @event.Graphics.DrawString(ticketMsg.template.top[4].name + ":" + ticketMsg.template.top[4].value, TableFont,
                       _drawBrush_Black,
                       new Point(@event.PageBounds.Width / 2 -Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[1].name + ":" +
                            ticketMsg.template.top[1].value, TableFont).Width) / 2, _pTop + HeadHeight + il));//没有换行
                    }
                    if (topLen > 5)
                    {
                        widthTop +=
                            Convert.ToInt32(
                                @event.Graphics.MeasureString(ticketMsg.template.top[1].name + ":" +
                                    ticketMsg.template.top[1].value, TableFont).Width) + 20;
                        @event.Graphics.DrawString(ticketMsg.template.top[5].name + ":" + ticketMsg.template.top[5].value, TableFont,
                        _drawBrush_Black,
                        new Point(_pLeft + tableWidth - Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.template.top[2].name + ":" +
                            ticketMsg.template.top[2].value, TableFont).Width) - 110, _pTop + HeadHeight + il));
                    }

                    height += HeadHeight;
                }
                //控制打印指定行数，不满行打印所有
                if (_dataTable.Rows.Count < _firstPrintRecordNumber)
                {
                    // Page one draws all rows when fewer than _firstPrintRecordNumber remain, and
                    // otherwise exactly that many.
                    _pageRecordNumber = _dataTable.Rows.Count;
                }
                else
                {
                    _pageRecordNumber = _firstPrintRecordNumber;
                }
                il += 10;

                // The table's top line and the first row line start below the titles, top fields
                // and gaps collected in il and height.
                t = r = _pTop + HeadHeight + il + height;//画横线的高度
                s = _pTop + HeadHeight + il + height + (_yUnit - TableFont.Height) / 2;
            }
            else
            {
                // In wrap mode, later pages are limited to 12 rows, and this value stays in
                // _printRecordNumber for the rest of the run.
                if (wrapMode) //只打印十二行
                {
                    _printRecordNumber = 12;
                }
                //控制打印指定行数，不满行打印所有
                if (_dataTable.Rows.Count - _printRecordComplete < _printRecordNumber)
                {
                    // The last page takes only what is left. With 50 rows, 38 already drawn and a
                    // capacity of 42, it draws 12.
                    _pageRecordNumber = _dataTable.Rows.Count - _printRecordComplete;
                }
                else
                {
                    _pageRecordNumber = _printRecordNumber;
                }
            }

            #endregion

            //每页换行重新打印表头
            if ((_printingPageNumber == 1 || _pageRecordNumber > TotalNum))//每页换行重新打印表头
            {

                // Each heading is centred in its column at p + width/2 - text width/2. A 40-wide
                // heading in a 200-wide column starts at p + 80. After the loop, p is the table's
                // right edge, used as the end of the horizontal lines.
                for (int j = 0; j <= _dataTable.Columns.Count - 1; j++)//打印横向，每个需要打印的尺寸既定
                {
                    cellText = _dataTable.Columns[j].ColumnName.Trim();
                    @event.Graphics.DrawString(cellText, TableFont, _drawBrush_Black,
                        p + (_xUnit[j] / 2 - Convert.ToInt32(@event.Graphics.MeasureString(cellText, TableFont).Width) / 2),
                        s);
                    p += _xUnit[j];
                }

            }

            #region 画线

            //打印完头部或者每页打印完成后，画横线
            if (_printingPageNumber == 1)
            {
                // Page one gets two extra lines just above the table's top line, so the top edge
                // is drawn thicker.
                @event.Graphics.DrawLine(pen, _pLeft, t - 4, p, t - 4);
                @event.Graphics.DrawLine(pen, _pLeft, t - 5, p, t - 5);
            }
            @event.Graphics.DrawLine(pen, _pLeft, t, p, t);
            //每行的横线

            if (!(_printRecordComplete >= _dataTable.Rows.Count))
            {
                // Moves down past the heading row and closes it with a line, but only while rows
                // remain to be printed.
                s += _yUnit;
                r += _yUnit;
                @event.Graphics.DrawLine(pen, _pLeft, r, p, r);

            }
            int printed = 0;
            // In wrap mode, page one is capped at 9 rows. The condition always holds, because
            // _pageRecordNumber was set no higher than the row count. The loop below still stops
            // early if fewer rows exist.
            if (_printingPageNumber == 1 && wrapMode)
            {
                if (_dataTable.Rows.Count >= _pageRecordNumber)
                {
                    _pageRecordNumber = 9;
                }
            }
            // In wrap mode the page total is counted again from the rows left after this page, at
            // 12 rows to each later page.
            if (wrapMode)
            {
                // Adding 11 before dividing by 12 rounds up. For 40 rows with 9 on page one: 1 +
                // (40 - 0 - 9 + 11)/12 = 1 + 42/12 = 4, that is page one plus pages of 12, 12 and
                // 7 rows.
                _totalPage = _printingPageNumber + (_dataTable.Rows.Count - _printRecordComplete - _pageRecordNumber + 11) / 12;
            }

            // Draws rows until the page's quota is met or the table runs out, whichever comes
            // first.
            while (printed < _pageRecordNumber)
            {
                if (_printRecordComplete == _dataTable.Rows.Count)
                {
                    break;
                }
                p = _pLeft;
                _dataRow = _dataTable.Rows[_printRecordComplete];
                // Starts true and is cleared by any short cell whose row has columns 0 and 1 both
                // short.
                bool twoRows = true;
                for (int j = 0; j <= _dataTable.Columns.Count - 1; j++)
                {
                    if (wrapMode) //进入换行模式
                    {
                        // The split is made only once. A tail still longer than WordMaxNum is
                        // drawn whole on the second line. Both parts are left-aligned at the
                        // column start.
                        if (_dataRow[j].ToString().Length > WordMaxNum) //换行
                        {
                            string[] itemStr = new string[2];
                            itemStr[0] = _dataRow[j].ToString().Substring(0, WordMaxNum);
                            itemStr[1] = _dataRow[j].ToString().Substring(WordMaxNum);

                            @event.Graphics.DrawString(itemStr[0], TableFont, _drawBrush_Black, p, s); //第一行
                            @event.Graphics.DrawString(itemStr[1], TableFont, _drawBrush_Black, p, s + _yUnit); //第二行
                            p += _xUnit[j];
                        }
                        else
                        {
                            // When neither of the first two columns needs wrapping, twoRows is
                            // cleared, so the row advances by a single row height instead of two.
                            if ((_dataRow[0].ToString().Length < WordMaxNum) && (_dataRow[1].ToString().Length < WordMaxNum))
                            {
                                // In wrap mode, columns 0 and 1 are left-aligned at the column
                                // start and the others are centred. This applies to both the
                                // one-line and the two-line layouts.
                                twoRows = false;
                                if (j != 0 && j != 1)
                                {
                                    @event.Graphics.DrawString(_dataRow[j].ToString().Trim(), TableFont, _drawBrush_Black,
                                       p + (_xUnit[j] / 2 - Convert.ToInt32(@event.Graphics.MeasureString(_dataRow[j].ToString().Trim(), TableFont).Width) / 2), s);
                                }
                                else
                                {
                                    @event.Graphics.DrawString(_dataRow[j].ToString().Trim(), TableFont, _drawBrush_Black, p, s);
                                }
                            }
                            else
                            {

                                if (j != 0 && j != 1)
                                {
                                    @event.Graphics.DrawString(_dataRow[j].ToString().Trim(), TableFont, _drawBrush_Black,
                                       p + (_xUnit[j] / 2 - Convert.ToInt32(@event.Graphics.MeasureString(_dataRow[j].ToString().Trim(), TableFont).Width) / 2), s);
                                }
                                else
                                {
                                    @event.Graphics.DrawString(_dataRow[j].ToString().Trim(), TableFont, _drawBrush_Black, p, s);
                                }

                                @event.Graphics.DrawString("", TableFont, _drawBrush_Black, p, s + _yUnit);
                            }

                            p += _xUnit[j];
                        }

                    }
                    else
                    {
                        // Outside wrap mode, every cell is centred in its column with the same
                        // formula as the headings.
                        @event.Graphics.DrawString(_dataRow[j].ToString().Trim(), TableFont, _drawBrush_Black,
                      p + (_xUnit[j] / 2 - Convert.ToInt32(@event.Graphics.MeasureString(_dataRow[j].ToString().Trim(), TableFont).Width) / 2), s);
                        p += _xUnit[j];
                    }
                }

                // twoRows stays true only when a wrapped cell exists, and then the row uses two
                // row heights.
                if (wrapMode && twoRows)
                {
                    s += _yUnit * 2;
                    r += _yUnit * 2;
                }
                else
                {
                    s += _yUnit;
                    r += _yUnit;
                }
                // A horizontal line under each row, at the row's new lower edge.
                @event.Graphics.DrawLine(pen, _pLeft, r, p, r);
                printed++;
                // Advancing the shared row index here lets the next page, and the totals check,
                // know how many rows are done.
                _printRecordComplete++;
                if (_printRecordComplete > _dataTable.Rows.Count)
                {
                    @event.HasMorePages = false;
                    _printRecordComplete = 0;
                }
            }
            if (!(_printRecordComplete > _dataTable.Rows.Count))
            {
                // Vertical lines run from the table's top line t down to the last row line r: one
                // at the left edge and one after each column. The last of these lines falls on the
                // right edge.
                @event.Graphics.DrawLine(pen, _pLeft, t, _pLeft, r);//左竖线
                p = _pLeft;
                //打印竖线
                for (int j = 0; j < _dataTable.Columns.Count; j++)
                {
                    p += _xUnit[j];
                    @event.Graphics.DrawLine(pen, p, t, p, r);
                }
            }
            #endregion


            #region 打印结束输出合计行
            // Only the page whose number equals _totalPage gets the totals row, bottom fields and
            // footer. The handler's own page count therefore decides where the totals appear.
            if (_printingPageNumber == _totalPage) //最后一页
            {
                // On a last page after page one, with every row drawn, a line is drawn across the
                // table at _pTop.
                if ((_printRecordComplete == _dataTable.Rows.Count) && (_printingPageNumber != 1))
                {
                    @event.Graphics.DrawLine(pen, _pLeft, _pTop, p, _pTop);//一张时，不画第一条line
                }

                // The totals row holds the amount in words at the left, and the quantity and
                // amount sums under the last two columns. The sums are drawn at s - _yUnit,
                // because s has already moved past the row by then.
                @event.Graphics.DrawString("合计（大写）：" + ticketMsg.combined.CombinedStr, TableFont, _drawBrush_Black, _pLeft + 10, s);
                s += _yUnit;
                r += _yUnit;
                @event.Graphics.DrawLine(pen, _pLeft, r, p, r);
                // widthValue is the total width of all but the last two columns, that is, the x
                // offset of the quantity column from _pLeft. With widths 200, 200, 48, 34, 60, 60,
                // 90 it is 542.
                int widthValue = 0;
                for (int i = 0; i < _xUnit.Length - 2; i++)
                {
                    widthValue += _xUnit[i];
                }

                // Dividers before and after the quantity column run from t to r, so on page one
                // they also cut through the heading row.
                @event.Graphics.DrawLine(pen, _pLeft + widthValue, t, _pLeft + widthValue, r);
                @event.Graphics.DrawString(ticketMsg.combined.Number.RemoveZero(), TableFont, _drawBrush_Black,
                    _pLeft + widthValue + (_xUnit[_xUnit.Length - 2] / 2 - Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.combined.Number.RemoveZero(), TableFont).Width) / 2), s - _yUnit);
                @event.Graphics.DrawLine(pen, _pLeft + widthValue + _xUnit[_xUnit.Length - 2], t, _pLeft + widthValue + _xUnit[_xUnit.Length - 2], r);
                @event.Graphics.DrawString(ticketMsg.combined.SumMoney.RemoveZero(), TableFont, _drawBrush_Black,
                    _pLeft + widthValue + _xUnit[_xUnit.Length - 2] + (_xUnit[_xUnit.Length - 1] / 2 -
                    Convert.ToInt32(@event.Graphics.MeasureString(ticketMsg.combined.SumMoney.RemoveZero(), TableFont).Width) / 2),
                     s - _yUnit);

                @event.Graphics.DrawLine(pen, _pLeft, t, _pLeft, r);//左竖线
                @event.Graphics.DrawLine(pen, p, t, p, r);//右竖线

                // Bottom fields start 20 below the totals row, and each later line is 20 lower.
                r += 20;
                if (ticketMsg.template != null && ticketMsg.template.bottom != null)
                {
                    if (ticketMsg.template.bottom.Count > 0)
                    {
                        // Bottom fields other than Address and Remark share one line: the first at
                        // the left, the second centred on the page, the third right-aligned to the
                        // table edge. Fields after the third are not drawn.
                        List<TicketField> lists = new List<TicketField>();
                        foreach (var item in ticketMsg.template.bottom)
                        {
                            if (item.key != "Address" && item.key != "Remark")
                            {
                                lists.Add(item);
                            }
                        }
                        if (lists.Count > 0)
                        {
                            @event.Graphics.DrawString(lists[0].name + ":" + lists[0].value, TableFont, _drawBrush_Black,
                          new Point(_pLeft + 10, r));
                        }
                        if (lists.Count > 1)
                        {

                            int _pMiddleLeft = @event.PageBounds.Width / 2 -Convert.ToInt32(@event.Graphics.MeasureString(lists[1].name + ":" +
                            lists[1].value, TableFont).Width)/2;
                            @event.Graphics.DrawString(lists[1].name + ":" + lists[1].value, TableFont, _drawBrush_Black,
                          new Point(_pMiddleLeft, r));
                        }
                        if (lists.Count > 2)
                        {
                            int _pRight = _pLeft + tableWidth - Convert.ToInt32(@event.Graphics.MeasureString(lists[2].name + ":" +
                            lists[2].value, TableFont).Width);
                            // A third field with the key "GKQM" is moved 80 further left than the
                            // plain right-aligned spot.
                            if (lists[2].key == "GKQM")
                            {
                                _pRight -= 80;
                            }
                            @event.Graphics.DrawString(lists[2].name + ":" + lists[2].value, TableFont, _drawBrush_Black,
                            new Point(_pRight, r));
                        }
                        r += 20;

                        
                        // Address and Remark each get a line of their own, in the order they
                        // appear in the template, with the label written in the code rather than
                        // taken from the field's name.
                        foreach (var item in ticketMsg.template.bottom)
                        {
                            switch (item.key)
                            {
                                case "Address":
                            @event.Graphics.DrawString("地址：" +item.value, TableFont, _drawBrush_Black,
                           new Point(_pLeft+10, r));
                                    r += 20;
                                    break;
                                case "Remark":
                            @event.Graphics.DrawString("备注：" + item.value, TableFont, _drawBrush_Black,
                           new Point(_pLeft+10, r));
                                    r += 20;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                if (ticketMsg.template != null && ticketMsg.template.footer != null)
                {
                    // The footer text is drawn only when enable is exactly 1.
                    if (ticketMsg.template.footer.enable==1)
                    {
                        @event.Graphics.DrawString(ticketMsg.template.footer.value, TableFont, _drawBrush_Black,
                   new Point(_pLeft+10, r));
                    }
                }
                
            }
            #endregion


            // After the last page, both counters return to their start so the next Print call, one
            // per copy, begins again at page one and row zero. Otherwise HasMorePages asks for
            // another page.
            _printingPageNumber++;

            if (_printingPageNumber > _totalPage)
            {
                @event.HasMorePages = false;
                _printingPageNumber = 1;
                _printRecordComplete = 0;
            }
            else
            {
                @event.HasMorePages = true;

            }
        }

    }
}
