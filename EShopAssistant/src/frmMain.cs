/*
 * Builds the main window and routes the store login to the screens that need it. The store bar's
 * login button logs in the chosen row. On success it stores the login in
 * EShopAssistantCommon.Global and writes it, by reflection, into every nested control that has a
 * NowUserLogin field. The product list's upshelf event checks Global.IfSelectStore first. It then
 * reuses that login's HTTP request to upload one local product under a category the user picks.
 * The Data menu imports a CSV file into stock products, or opens a batch update over the IDs of
 * the listed stock products.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace EShopAssistant
{
	/// <summary>
	/// The main window: choose a store and log in, the rotating ad link, and a tab control
	/// holding the program's screens.
	/// </summary>
	public class frmMain : Form
	{
		public Crownwood.Magic.Controls.TabControl tabMain;
		private Panel pnlStore;
		private ComboBox cmbStore;
		private Button btnLogin;
		private Label lblLoginState;
		private EShopAssistantCommon2.AdvItemLinkLabel lnkAdv;
		public MainMenu mnuMain;

		public frmMain()
		{
			this.Text = EShopAssistantAction.Global.SoftName;
			this.Width = 1000;
			this.Height = 700;
			this.tabMain = new Crownwood.Magic.Controls.TabControl();
			this.tabMain.Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;
			this.tabMain.Dock = DockStyle.Fill;
			this.Controls.Add(this.tabMain);
			// This runs after tabMain is added. The panel, added later, sits at the back of the
			// z-order and docks first, so the Fill tab control takes only the space below the
			// 32-pixel bar.
			this.InitStorePanel();
			EShopAssistantMaster.UCProductList ucProductList = new EShopAssistantMaster.UCProductList();
			// The product list raises this event for a product to upload;
			// ucProductList_UpshelfProduct handles it against the current login.
			ucProductList.UpshelfProduct += new EShopAssistantMaster.UpshelfProductDelegate(this.ucProductList_UpshelfProduct);
			this.tabMain.TabPages.Add(new EShopAssistantCommon.ChildTabPage(ucProductList, "商品管理"));
			this.tabMain.TabPages.Add(new EShopAssistantCommon.ChildTabPage(new EShopAssistantBatchDataImport.frmBatchDataImport(), "批量上传商品"));
			this.mnuMain = new MainMenu();
			MenuItem mnuData = this.mnuMain.MenuItems.Add("数据");
			mnuData.MenuItems.Add("导入CSV文件到库存商品", new EventHandler(this.mnuImportCsv_Click));
			mnuData.MenuItems.Add("批量更新库存商品", new EventHandler(this.mnuBatchUpdate_Click));
			this.Menu = this.mnuMain;
		}

		/// <summary>
		/// The store bar: the stores of SystemData\StoreList.csv, the login button, the ad link.
		/// </summary>
		private void InitStorePanel()
		{
			this.pnlStore = new Panel();
			this.pnlStore.Dock = DockStyle.Top;
			this.pnlStore.Height = 32;
			Label lblStore = new Label();
			lblStore.Text = "店铺:";
			lblStore.SetBounds(8, 9, 40, 20);
			this.cmbStore = new ComboBox();
			this.cmbStore.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbStore.SetBounds(48, 5, 180, 20);
			// btnLogin_Click casts the selected item to DataRowView and reads its Name, UserName
			// and Password columns, so every row here must carry those columns.
			this.cmbStore.DataSource = new EShopAssistantAction.StoreList().GetStoreList();
			this.cmbStore.DisplayMember = "Name";
			this.btnLogin = new Button();
			this.btnLogin.Text = "登  录";
			this.btnLogin.SetBounds(236, 4, 75, 23);
			this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
			this.lblLoginState = new Label();
			this.lblLoginState.Text = "未登录";
			this.lblLoginState.SetBounds(320, 9, 200, 20);
			this.lnkAdv = new EShopAssistantCommon2.AdvItemLinkLabel();
			this.lnkAdv.SetBounds(530, 9, 450, 20);
			this.lnkAdv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pnlStore.Controls.AddRange(new Control[] { lblStore, this.cmbStore, this.btnLogin, this.lblLoginState, this.lnkAdv });
			this.Controls.Add(this.pnlStore);
		}

		/// <summary>
		/// Logs in the chosen store; on success the login goes to the global state and to the
		/// screens on the tabs.
		/// </summary>
		private void btnLogin_Click(object sender, EventArgs e)
		{
			DataRowView store = (DataRowView)this.cmbStore.SelectedItem;
			// With an empty store list nothing is selected, so SelectedItem is null and the user
			// is only warned.
			if (store == null)
			{
				EShopAssistantAction.Util.ShowWarnMessage("请选择店铺");
				return;
			}
			TaobaoDataAction.UserLogin login = new TaobaoDataAction.UserLogin(store["UserName"].ToString(), store["Password"].ToString());
			// On failure the method returns before touching Global or the tabs, so any earlier
			// login stays in force.
			try
			{
				login.Login();
			}
			catch (Exception ex)
			{
				EShopAssistantAction.Util.WriteLog(ex.ToString());
				EShopAssistantAction.Util.ShowWarnMessage("店铺登录失败,请检查用户名和密码!");
				return;
			}
			login.SaveLoginState();
			EShopAssistantCommon.Global.NowUserLogin = login;
			EShopAssistantCommon.Global.IfSelectStore = true;
			// Screens built before the login only get it through this push. Global.NowUserLogin is
			// set just above, so both paths see the same object.
			this.SetNowUserLogin(this.tabMain, login);
			this.lblLoginState.Text = "已登录:" + store["Name"].ToString();
		}

		/// <summary>
		/// Hands the login to every screen (and screen inside a screen) with a NowUserLogin field.
		/// </summary>
		private void SetNowUserLogin(Control parent, TaobaoDataAction.UserLogin login)
		{
			foreach (Control control in parent.Controls)
			{
				// GetField with no binding flags finds only public fields. The type test is exact,
				// so a field declared with another type is skipped.
				System.Reflection.FieldInfo field = control.GetType().GetField("NowUserLogin");
				if (field != null && field.FieldType == typeof(TaobaoDataAction.UserLogin))
				{
					field.SetValue(control, login);
				}
				// The recursion runs for every control, matched or not, so a screen holding the
				// field deep inside a tab page or another screen is still reached.
				this.SetNowUserLogin(control, login);
			}
		}

		/// <summary>
		/// 导入上传数据文件(CSV)到库存商品(M_StockProductList)
		/// </summary>
		private void mnuImportCsv_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "CSV文件(*.csv)|*.csv|所有文件(*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			EShopAssistantAction.ImportCsvFile importCsvFile = new EShopAssistantAction.ImportCsvFile();
			importCsvFile.FileName = dlg.FileName;
			try
			{
				// Every exception from the import is reported as a wrong data file; the full text
				// goes only to the log.
				importCsvFile.ImportData();
			}
			catch (Exception ex)
			{
				EShopAssistantAction.Util.WriteLog(ex.ToString());
				EShopAssistantAction.Util.ShowWarnMessage("导入失败,请选择正确的数据文件!");
				return;
			}
			EShopAssistantAction.Util.ShowOKMessage("导入成功!");
		}

		/// <summary>
		/// 批量更新库存商品(M_StockProductList)
		/// </summary>
		private void mnuBatchUpdate_Click(object sender, EventArgs e)
		{
			// The condition object is passed with no fields set. ProductList receives the
			// ProductID of each returned row as a string, in table order; an empty table gives an
			// empty list.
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
			// IfSelectStore turns true only after a successful login, so below it NowUserLogin is
			// not null.
			if (!EShopAssistantCommon.Global.IfSelectStore)
			{
				EShopAssistantAction.Util.ShowWarnMessage("请选择要上架的店铺");
				return;
			}
			try
			{
				TaobaoDataAction.TaobaoOnlineProduct onlineProduct = new TaobaoDataAction.TaobaoOnlineProduct();
				EShopAssistantCommon.frmTaobaoCategory frmCategory = new EShopAssistantCommon.frmTaobaoCategory();
				// Cancelling the category dialog ends the upload silently, with no message.
				if (frmCategory.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				EShopAssistantAction.Object.O_LocalProductInfo productInfo = new EShopAssistantAction.Object.O_LocalProductInfo();
				productInfo.ProductID = e.ProductID;
				// QueryObject fills productInfo from the record whose ProductID was set just
				// above.
				new EShopAssistantAction.ObjectManage().QueryObject(productInfo);
				TaobaoDataAction.Object.O_SellProductInfo sellProductInfo = new TaobaoDataAction.Object.O_SellProductInfo();
				sellProductInfo.Title = productInfo.ProductName;
				sellProductInfo.WebsiteCategory = frmCategory.TaobaoCategoryID;
				sellProductInfo.Price = productInfo.SellPrice.ToString();
				sellProductInfo.Quantity = productInfo.StockQuantity.ToString();
				sellProductInfo.Remark = productInfo.Remark;
				sellProductInfo.ImageFileName = productInfo.ProductImage;
				// The upload shares the logged-in store's HTTP request, so it runs in that store's
				// session.
				onlineProduct.NowHttpRequest = EShopAssistantCommon.Global.NowUserLogin.NowHttpRequest;
				string errorInfo;
				onlineProduct.NewProduct(sellProductInfo, out errorInfo);
				// An empty errorInfo means success; any other text is shown to the user unchanged.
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
				// Any failure in the steps above lands here: the full exception is logged and only
				// its message is shown.
				EShopAssistantAction.Util.WriteLog(ex.ToString());
				EShopAssistantAction.Util.ShowWarnMessage(ex.Message);
			}
		}
	}
}
