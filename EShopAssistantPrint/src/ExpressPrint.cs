/*
 * Prints shipping slips from a template. The constructor loads a template file and reads seven
 * custom texts from settings. It also hooks PrintPageHandle onto the page setting's document, so
 * each PrintPage event runs Draw for one row of PrintItemList. Draw writes every template item's
 * text at that item's position. The text comes from the current data row when the item's Field is
 * a column there, and otherwise from the custom row. CurrentIndex moves on one row per page and
 * goes back to 0 after the last page. Setting PrintView to true replaces the data with one row of
 * sample texts from the template.
 */
using System;
using System.Drawing;
using System.Data;
using System.Drawing.Printing;
using EShopAssistantPrint.Object;
using EShopAssistantAction;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 快递单打印类
	/// </summary>
	public class ExpressPrint
    {
        /// <summary>
        /// 打印机页面设置
        /// </summary>
        private PrinterPageSetting m_PrinterPageSetting;

        /// <summary>
        /// 快递单模板
        /// </summary>
        private O_ExpressTemplate m_ExpressTemplate;

        /// <summary>
        /// 项目列表
        /// </summary>
        private DataTable m_CustomItemList;

        /// <summary>
        /// 预览
        /// </summary>
        private bool m_PrintView = true;

        /// <summary>
        /// 打印偏移及缩放比例
        /// </summary>
        public float PrintTop = 0;
        /// <summary>
        /// Both offsets are added to each item's position before the scale factor is applied.
        /// </summary>
        public float PrintLeft = 0;

        /// <summary>
        /// Positions are multiplied by this only when the page setting's PrintView is false; in
        /// preview the factor is 1.
        /// </summary>
        public float PrintScale;

        /// <summary>
        /// 打印项目列表
        /// </summary>
        public DataTable PrintItemList;

        /// <summary>
        /// 当前打印纸张上位置
        /// </summary>
        private float CurrentTop = 0F;

        /// <summary>
        /// 当前打印项目索引，从0开始
        /// </summary>
        public int CurrentIndex = 0;

        /// <summary>
        /// 模板项目位置是否已换算
        /// </summary>
        private bool m_Scaled = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_PrinterPageSetting">打印机页面设置</param>
        /// <param name="printItemList">快递单项目列表</param>
        /// <param name="templateFileName">快递单模板文件名</param>
        public ExpressPrint(PrinterPageSetting _PrinterPageSetting, DataTable printItemList, string templateFileName)
        {
            // The page setting must hold a PrintDocument, because the PrintPage setter below
            // subscribes to that document's event and throws when it is null.
            m_PrinterPageSetting = _PrinterPageSetting;
            
            //初始化每页打印项目处理
            m_PrinterPageSetting.PrintPage = new PrintPageDelegate(PrintPageHandle);

            //获取打印数据源
            PrintItemList = printItemList;

            //加载模板
            m_ExpressTemplate = new ExpressTemplate().GetExpressTemplate(templateFileName);

            //初始行自定义项目
            m_CustomItemList = new DataTable();
            // Custom1 to Custom7 are the Field values that Draw resolves from this table when the
            // data table has no column of that name.
            m_CustomItemList.Columns.Add("Custom1");
            m_CustomItemList.Columns.Add("Custom2");
            m_CustomItemList.Columns.Add("Custom3");
            m_CustomItemList.Columns.Add("Custom4");
            m_CustomItemList.Columns.Add("Custom5");
            m_CustomItemList.Columns.Add("Custom6");
            m_CustomItemList.Columns.Add("Custom7");

            // Exactly one row is kept, and Draw always reads Rows[0]. Each value comes from
            // setting section Express, keys CustomItem1 to CustomItem7.
            DataRow row = m_CustomItemList.NewRow();
            SystemSet _SystemSet=new SystemSet();

            row["Custom1"] = _SystemSet.ReadData("Express", "CustomItem1", "");
            row["Custom2"] = _SystemSet.ReadData("Express", "CustomItem2", "");
            row["Custom3"] = _SystemSet.ReadData("Express", "CustomItem3", "");
            row["Custom4"] = _SystemSet.ReadData("Express", "CustomItem4", "");
            row["Custom5"] = _SystemSet.ReadData("Express", "CustomItem5", "");
            row["Custom6"] = _SystemSet.ReadData("Express", "CustomItem6", "");
            row["Custom7"] = _SystemSet.ReadData("Express", "CustomItem7", "");

            m_CustomItemList.Rows.Add(row);
        }

        /// <summary>
        /// 每次打印页面时处理
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void PrintPageHandle(object obj, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // Draw returns true while rows remain, so the document keeps raising PrintPage once
            // per data row; false ends the job.
            if (Draw(g))
            {
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// 预览
        /// </summary>
        public bool PrintView
        {
            get { return m_PrintView; }
            set
            {
                // Only true rebuilds the data; false leaves PrintItemList as it is.
                m_PrintView = value;
                if(value)
                {
                    // The sample table has one column per distinct Field and a single row, so a
                    // preview shows exactly one page.
                    PrintItemList = new DataTable();
                    for(int i=0;i<m_ExpressTemplate.ItemList.Count;i++)
                    {
                        O_Item item = (O_Item)m_ExpressTemplate.ItemList[i];
                        if(!PrintItemList.Columns.Contains(item.Field))
                        {
                            PrintItemList.Columns.Add(item.Field);
                        }
                    }


                    DataRow row = PrintItemList.NewRow();
                    // When two items share a Field, the later item's ShowText overwrites the
                    // earlier one in the shared column.
                    for (int i = 0; i < m_ExpressTemplate.ItemList.Count; i++)
                    {
                        O_Item item = (O_Item)m_ExpressTemplate.ItemList[i];
                        row[item.Field] = item.ShowText;
                    }
                    PrintItemList.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// 报表输出样式
        /// </summary>
        /// <param name="g">绘图图面</param>
        /// <returns>true-还有下一页，false-打印结束</returns>
        private bool Draw(Graphics g)
        {
            float printScale = 1F;
            float paperWidth, paperHeight;
            // Margins and PaperSize are in hundredths of an inch. Example: 850 by 1100 paper with
            // margins of 100 gives x=y=100, paperWidth 650 and paperHeight 900. In landscape this
            // becomes 900 by 650, and x and y are swapped as well.
            float x = m_PrinterPageSetting.PrintDocument.DefaultPageSettings.Margins.Left;
			float y = m_PrinterPageSetting.PrintDocument.DefaultPageSettings.Margins.Top;
            paperWidth = m_PrinterPageSetting.PrintDocument.DefaultPageSettings.PaperSize.Width - x - m_PrinterPageSetting.PrintDocument.DefaultPageSettings.Margins.Right;
            paperHeight = m_PrinterPageSetting.PrintDocument.DefaultPageSettings.PaperSize.Height - y - m_PrinterPageSetting.PrintDocument.DefaultPageSettings.Margins.Bottom;
            float paperFullHeight = m_PrinterPageSetting.PrintDocument.DefaultPageSettings.PaperSize.Height;
            if (m_PrinterPageSetting.PrintDocument.DefaultPageSettings.Landscape)
            {
                Swap(ref paperWidth, ref paperHeight);
                Swap(ref x, ref y);
            }

            if (PrintItemList != null)
            {
                // The background is stretched over this printable rectangle, and it is drawn only
                // in preview.
                RectangleF mainGridPage = new RectangleF(x, y, paperWidth, paperHeight);

                //如果是打印预览状态，因为在预览模式下，控件自动产生了页边距，因此页边距是通过控件自己设置的，而不能自己去设置
                if (m_PrinterPageSetting.PrintView)
                {
                    g.DrawImage(m_ExpressTemplate.BackgroudImage, mainGridPage);
                }
                else
                {
                    // For real printing, positions start from 0 instead of the margins and are
                    // scaled. Example: X 115, PrintLeft 10 and PrintScale 0.9 give (0+115+10)*0.9
                    // = 112.5. In preview with a left margin of 100, the same item lands at
                    // 100+115+10 = 225.
                    x = 0;
					y = 0;
                    printScale = PrintScale;
                }

                StringFormat format = new StringFormat(StringFormatFlags.NoClip);
                for (int i = 0; i < m_ExpressTemplate.ItemList.Count; i++)
                {
                    O_Item item = (O_Item)(m_ExpressTemplate.ItemList[i]);
                    // One brush is made per item in that item's color and disposed at the end of
                    // the loop.
                    SolidBrush brush = new SolidBrush(item.ShowColor);
                    // On the first page of the first run, X and Y are multiplied by 1.15 and 1.35, so
                    // X=100 becomes 115 and Y=100 becomes 135. The result is stored back into the
                    // template item, so later pages and later runs reuse it.
                    if (CurrentIndex == 0 && !m_Scaled)
                    {
                        item.X = Convert.ToInt32(item.X * 1.15);
                        item.Y = Convert.ToInt32(item.Y * 1.35);

                        // Lookup order is the data table's columns first, then the custom row; a
                        // Field found in neither draws nothing.
                        if (PrintItemList.Columns.Contains(item.Field))
                        {
                            g.DrawString(
                                PrintItemList.Rows[CurrentIndex][item.Field].ToString(),
                                item.NowFont,
                                brush,
                                new RectangleF((x + item.X + PrintLeft) * printScale, (y + item.Y + PrintTop) * printScale, item.Width, item.Height), format);
                        }
                        else if (m_CustomItemList.Columns.Contains(item.Field))
                        {
                            g.DrawString(
                                m_CustomItemList.Rows[0][item.Field].ToString(),
                                item.NowFont,
                                brush,
                                new RectangleF((x + item.X + PrintLeft) * printScale, (y + item.Y + PrintTop) * printScale, item.Width, item.Height), format);
                        }
                    }
                    else
                    {
                        // Same lookup as above, using positions that were already scaled.
                        if (PrintItemList.Columns.Contains(item.Field))
                        {
                            g.DrawString(
                                PrintItemList.Rows[CurrentIndex][item.Field].ToString(),
                                item.NowFont,
                                  brush,
                                  new RectangleF((x + item.X + PrintLeft) * printScale, (y + item.Y + PrintTop) * printScale, item.Width, item.Height), format);
                        }
                        else if (m_CustomItemList.Columns.Contains(item.Field))
                        {
                            g.DrawString(
                                m_CustomItemList.Rows[0][item.Field].ToString(),
                                item.NowFont,
                                brush,
                                new RectangleF((x + item.X + PrintLeft) * printScale, (y + item.Y + PrintTop) * printScale, item.Width, item.Height), format);
                        }
                    }
                    brush.Dispose();
                }
                format.Dispose();

                // This flag is never cleared, so the factors apply once for this object's lifetime
                // even though CurrentIndex returns to 0 after each run.
                m_Scaled = true;
                CurrentTop += paperFullHeight;

                CurrentIndex++;
            }

            // Example with 3 rows: after rows 0, 1 and 2 CurrentIndex is 1, 2 and 3, so the
            // results are true, true and false.
            if(CurrentIndex < PrintItemList.Rows.Count)
            {
                return true;
            }
            else
            {
                // Resetting lets the next preview or print start again from the first row.
                // Clearing the page setting's PrintView makes later runs skip the background until
                // a preview sets it again.
                CurrentIndex = 0;
                m_PrinterPageSetting.PrintView = false;
                return false;
            }
        }

        private void Swap(ref float i, ref float j)
        {
            float t = i;
            i = j;
            j = t;
        }
    }
}
