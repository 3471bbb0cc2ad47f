using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace EShopAssistant
{
	/// <summary>
	/// The main window: a tab control holding the program's screens.
	/// </summary>
	public class frmMain : Form
	{
		public const string SoftName = "网店助手";
		public Crownwood.Magic.Controls.TabControl tabMain;
		public MainMenu mnuMain;

		public frmMain()
		{
			this.Text = SoftName;
			this.Width = 1000;
			this.Height = 700;
			this.tabMain = new Crownwood.Magic.Controls.TabControl();
			this.tabMain.Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;
			this.tabMain.Dock = DockStyle.Fill;
			this.Controls.Add(this.tabMain);
			this.mnuMain = new MainMenu();
			MenuItem mnuData = this.mnuMain.MenuItems.Add("数据");
			mnuData.MenuItems.Add("批量更新库存商品", new EventHandler(this.mnuBatchUpdate_Click));
			this.Menu = this.mnuMain;
		}

		/// <summary>
		/// 批量更新库存商品(M_StockProductList)
		/// </summary>
		private void mnuBatchUpdate_Click(object sender, EventArgs e)
		{
			DataTable dt = new EShopAssistantAction.StockProductList().GetStockProductList(new EShopAssistantAction.Object.O_StockProductCondition());
			ArrayList productList = new ArrayList();
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				productList.Add(dt.Rows[i]["ProductID"].ToString());
			}
			EShopAssistantData.frmBatchUpdate frm = new EShopAssistantData.frmBatchUpdate();
			frm.ProductList = productList;
			frm.ShowDialog(this);
		}
	}
}
