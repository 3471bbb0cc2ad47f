using System;
using System.Drawing.Printing;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 打印每一页时发生
	/// </summary>
	public delegate void PrintPageDelegate(object obj, PrintPageEventArgs e);

	/// <summary>
	/// 打印机页面设置接口
	/// </summary>
    public interface IPrinterPageSetting
    {
        /// <summary>
        /// 关联的打印文档
        /// </summary>
        PrintDocument PrintDocument { get; set; }

        /// <summary>
        /// 打印每一页时发生
        /// </summary>
        PrintPageDelegate PrintPage { get; set; }

        /// <summary>
        /// 显示页面设置
        /// </summary>
        PageSettings ShowPageSetupDialog();

        /// <summary>
        /// 显示打印设置
        /// </summary>
        PrinterSettings ShowPrintSetupDialog();

        /// <summary>
        /// 显示打印预览对话框
        /// </summary>
        void ShowPrintPreviewDialog();
    }
}
