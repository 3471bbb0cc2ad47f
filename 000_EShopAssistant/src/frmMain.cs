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
			EShopAssistantMaster.UCProductList ucProductList = new EShopAssistantMaster.UCProductList();
			ucProductList.UpshelfProduct += new EShopAssistantMaster.UpshelfProductDelegate(this.ucProductList_UpshelfProduct);
			this.tabMain.TabPages.Add(new EShopAssistantCommon.ChildTabPage(ucProductList, "商品管理"));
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

		/// <summary>
		/// 上传本地商品到当前登录的店铺
		/// </summary>
		private void ucProductList_UpshelfProduct(object sender, EShopAssistantMaster.UpshelfProductEventArgs e)
		{
			if (!EShopAssistantCommon.Global.IfSelectStore)
			{
				EShopAssistantAction.Util.ShowWarnMessage("请选择要上架的店铺");
				return;
			}
			try
			{
				EShopAssistantAction.Object.O_LocalProductInfo productInfo = new EShopAssistantAction.Object.O_LocalProductInfo();
				productInfo.ProductID = e.ProductID;
				new EShopAssistantAction.ObjectManage().QueryObject(productInfo);
				TaobaoDataAction.Object.O_SellProductInfo sellProductInfo = new TaobaoDataAction.Object.O_SellProductInfo();
				sellProductInfo.Title = productInfo.ProductName;
				sellProductInfo.Price = productInfo.SellPrice.ToString();
				sellProductInfo.Quantity = productInfo.StockQuantity.ToString();
				sellProductInfo.Remark = productInfo.Remark;
				sellProductInfo.ImageFileName = productInfo.ProductImage;
				TaobaoDataAction.TaobaoOnlineProduct onlineProduct = new TaobaoDataAction.TaobaoOnlineProduct();
				onlineProduct.NowHttpRequest = EShopAssistantCommon.Global.NowUserLogin.NowHttpRequest;
				string errorInfo;
				onlineProduct.NewProduct(sellProductInfo, out errorInfo);
				if (errorInfo == "")
				{
					EShopAssistantAction.Util.ShowOKMessage("上传成功!");
				}
				else
				{
					EShopAssistantAction.Util.ShowWarnMessage(errorInfo);
				}
			}
			catch (Exception ex)
			{
				EShopAssistantAction.Util.WriteLog(ex.ToString());
				EShopAssistantAction.Util.ShowWarnMessage(ex.Message);
			}
		}
	}
}
