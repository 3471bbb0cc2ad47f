/*
 * Wraps a landscape PrintDocument and offers page setup, print and preview dialogs over it.
 * Assigning PrintPage subscribes that delegate to the document's PrintPage event in place of the
 * previous one, so whatever the dialogs print calls it once per page. The print dialog prints as
 * soon as OK is pressed and clears PrintView. The preview sets PrintView before it opens, and the
 * drawing code uses that flag to decide whether to draw the background. Dialog errors are shown in
 * a message box instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 打印机页面设置类
	/// </summary>
    public class PrinterPageSetting : IPrinterPageSetting
    {
        private PrintPageDelegate m_PrintPage;//打印每一页时发生

        private PrintDocument m_PrintDocument; //打印文档

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrinterPageSetting()
            : this(null)
        {
        }

        /// <summary>
        /// True by default. ExpressPrint draws the slip image only while this is true, and sets it
        /// to false after the last page. The preview sets it, printing clears it.
        /// </summary>
        public bool PrintView = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="printDocument"></param>
        public PrinterPageSetting(PrintDocument printDocument)
        {
            //创建打印文档
            if (printDocument != null)
            {
                m_PrintDocument = printDocument;
            }
            else
            {
                m_PrintDocument = new PrintDocument();
            }

            // Both the document's page settings and the printer's default page settings are set to
            // landscape; Draw reads DefaultPageSettings.Landscape.
            m_PrintDocument.DefaultPageSettings.Landscape = true;
            m_PrintDocument.PrinterSettings.DefaultPageSettings.Landscape = true;
        }

        /// <summary>
        /// 关联的打印文档，如果没有设置的话，在打印预览、页面设置、打印设置时由程序内部创建
        /// </summary>
        public PrintDocument PrintDocument
        {
            get { return m_PrintDocument; }
            set { m_PrintDocument = value; }
        }

        /// <summary>
        /// 打印每一页时发生
        /// </summary>
        public PrintPageDelegate PrintPage
        {
            get { return m_PrintPage; }
            set
            {
                //先解注册
                if (m_PrintPage != null)
                {
                    // The old handler is removed first so that reassigning never leaves two
                    // handlers drawing each page. Wrappers built around the same delegate compare
                    // equal, which lets -= find it.
                    m_PrintDocument.PrintPage -= new System.Drawing.Printing.PrintPageEventHandler(m_PrintPage);
                }

                m_PrintPage = value;
                // If the document is null, the new delegate is already stored but not subscribed,
                // and the exception reaches the caller.
                if (m_PrintDocument == null)
                {
                    throw new Exception("关联的打印文档不能为空！");
                }

                m_PrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(m_PrintPage);
            }
        }

        /// <summary>
        /// 显示页面设置
        /// </summary>
        /// <returns>返回页面设置</returns>
        public PageSettings ShowPageSetupDialog()
        {
            return this.ShowPageSetupDialog(m_PrintDocument);
        }

        /// <summary>
        /// 显示打印设置
        /// </summary>
        /// <returns>返回打印机设置</returns>
        public PrinterSettings ShowPrintSetupDialog()
        {
            return this.ShowPrintSetupDialog(m_PrintDocument);
        }

        /// <summary>
        /// 显示打印预览对话框
        /// </summary>
        public void ShowPrintPreviewDialog()
        {
            this.ShowPrintPreviewDialog(m_PrintDocument);
        }

        /// <summary>
        /// 显示页面设置
        /// </summary>
        /// <param name="printDocument">打印文档</param>
        /// <returns>返回页面设置</returns>
        protected virtual PageSettings ShowPageSetupDialog(PrintDocument printDocument)
        {
            // Returned as a fresh PageSettings when the dialog is cancelled or fails.
            PageSettings ps = new PageSettings();

            if (printDocument == null)
            {
                throw new Exception("关联的打印文档不能为空！");
            }

            try
            {
                PageSetupDialog psd = new PageSetupDialog();

                psd.Document = m_PrintDocument;
                psd.PageSettings = m_PrintDocument.DefaultPageSettings;
                DialogResult dr = psd.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    ps = psd.PageSettings;
                    // On OK the chosen settings become the document's defaults, which is where
                    // Draw reads paper size, margins and orientation.
                    m_PrintDocument.DefaultPageSettings = psd.PageSettings;
                }
            }
            catch (InvalidPrinterException)
            {
                MessageBox.Show("未安装打印机，请进入系统控制面版添加打印机！", "打印", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "打印", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return ps;
        }

        /// <summary>
        /// 显示打印设置
        /// </summary>
        /// <param name="printDocument">要打印的文档</param>
        /// <returns>返回打印机设置</returns>
        protected virtual PrinterSettings ShowPrintSetupDialog(PrintDocument printDocument)
        {
            // Returned as a fresh PrinterSettings when the dialog is cancelled or fails.
            PrinterSettings ps = new PrinterSettings();
            if (m_PrintDocument == null)
            {
                throw new Exception("关联的打印文档不能为空！");
            }

            try
            {
                //打印设置
                PrintDialog pd = new PrintDialog();
                // OK in this dialog prints immediately, without the slip image.
                pd.AllowSomePages = true;
                pd.Document = m_PrintDocument;
                DialogResult result = pd.ShowDialog();
                if (result == DialogResult.OK)
                {
                    ps = pd.PrinterSettings;
                    PrintView = false;
                    // StandardPrintController prints without the progress dialog that the default
                    // controller shows. Print then raises PrintPage until a handler reports that
                    // no pages are left.
                    m_PrintDocument.PrintController = new StandardPrintController();
                    m_PrintDocument.Print();
                }
            }
            catch (InvalidPrinterException)
            {
                MessageBox.Show("未安装打印机，请进入系统控制面版添加打印机！", "打印", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "打印", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return ps;
        }

        /// <summary>
        /// 显示打印预览对话框
        /// </summary>
        /// <param name="printDocument"></param>
        protected virtual void ShowPrintPreviewDialog(PrintDocument printDocument)
        {
            if (printDocument == null)
            {
                throw new Exception("关联的打印文档不能为空！");
            }

            try
            {
                PrintPreviewDialog ppd = new PrintPreviewDialog();
                ppd.Document = m_PrintDocument;
                m_PrintDocument.PrintController = new StandardPrintController();
                // Set before ShowDialog so that the pages rendered for the preview include the
                // background image.
                PrintView=true;
                DialogResult dr=ppd.ShowDialog();
                // Closing with OK clears the flag; Draw also clears it after the last page.
                if(dr==DialogResult.OK)
                {
                    PrintView=false;
                }
                ppd.Dispose();
            }
            catch (InvalidPrinterException)
            {
                MessageBox.Show("未安装打印机，请进入系统控制面版添加打印机！", "打印", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "打印", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

    }
}
