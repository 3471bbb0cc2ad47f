/*
 * Checks each panel of the batch update window on stock rows B1–B3 in a reset database. Only B1
 * and B2 are handed to the window. Every check reads the two listed rows and compares them with
 * the unlisted B3, which shows that the value really changed. Select picks a panel by its list
 * text, and the test sets that panel's private controls. Save invokes the save handler, and Drive
 * closes the message boxes and returns their texts, passing other new windows to an optional
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EShopAssistantAction;
using EShopAssistantData;
using TaobaoDataAction.Object;
using Xunit;

namespace EShopAssistant.Tests
{
	// frmBatchUpdate and its panels, driven as a user would, on stock products in a fresh ProductStock.mdb.
	public class BatchUpdateTests : IClassFixture<SiteFixture>, IDisposable
	{
		/// <summary>
		/// B3 is left out on purpose as the unchanged row.
		/// </summary>
		static readonly string[] Listed = { "B1", "B2" };
		/// <summary>
		/// xUnit makes a new instance per test, so each test gets a fresh window; it is shown in
		/// the constructor and closed in Dispose.
		/// </summary>
		readonly frmBatchUpdate m_Form = new frmBatchUpdate();
		readonly SiteFixture m_Site;

		public BatchUpdateTests(SiteFixture site)
		{
			m_Site = site;
			TestDatabase.ResetProgramDatabases();
			foreach (string id in new[] { "B1", "B2", "B3" })
			{
				O_SellProductInfo p = new O_SellProductInfo();
				p.ProductID = id; p.Title = "旧款T恤"; p.Remark = "纯棉";
				new StockProductList().SaveProduct(p);
			}
			m_Form.ProductList = new ArrayList(Listed);
			m_Form.Show();
		}

		public void Dispose()
		{
			m_Form.Close();
			// Some tests set the static login; it is cleared so later tests start signed out.
			EShopAssistantCommon.Global.NowUserLogin = null;
		}

		/// <summary>
		/// Settings are "control=value" pairs split on ';'; expected is "column=stored text".
		/// Example: nudPrice=12.50 should leave SellPrice "12.50" on B1 and B2. The stored text can
		/// differ from what was typed, as with the upload time.
		/// </summary>
		[Theory]
		[InlineData("商品名称", "chkPrefix=true;txtPrefix=新款;chkSuffix=true;txtSuffix=包邮;txtOldWord1=旧款;txtNewWord1=", "Title=新款T恤包邮")]
		[InlineData("价格", "nudPrice=12.50", "SellPrice=12.50")]
		[InlineData("运费", "nudPostFreight=5;nudExpressFreight=10;nudEMSFreight=20", "PostFreight=5;ExpressFreight=10;EMSFreight=20")]
		[InlineData("数量", "nudQuantity=7", "Quantity=7")]
		[InlineData("宝贝描述", "chkSuffix=true;txtSuffix=<p>;txtOldWord1=纯棉;txtNewWord1=全棉", "Remark=全棉<p>")]
		[InlineData("运费支付", "rbFreightPay1=true", "FreightPay=2")]
		[InlineData("新旧程度", "rbProductType2=true", "ProductType=6")]
		[InlineData("图片", "txtImageFileName=/tmp/shirt.jpg", "ImageFileName=/tmp/shirt.jpg")]
		[InlineData("上架时间", "rbUpShelfType1=true;dtpUpShelfDate=2030-05-06 07:08", "UpShelfType=1;UpShelfDate=2030-05-06 07:08:01")]
		[InlineData("其它", "rbValidPeriod14=true;chkAutoUpShelf=false;chkRecommend=true;chkDiscountType=true;chkWarranty=true;chkInvoice=true",
			"ValidPeriod=14;AutoUpShelf=0;Recommend=1;DiscountType=true;Warranty=1;Invoice=1")]
		[InlineData("交易类型", "rbType2=true", "TradeType=a")]
		public void PanelWritesItsColumnsToTheListedProducts(string item, string settings, string expected)
		{
			UCBatchHandle panel = Select(item);
			foreach (string setting in settings.Split(';'))
			{
				// The split limit of 2 keeps any '=' inside a value, and "txtNewWord1=" sets an
				// empty text.
				string[] kv = setting.Split(new[] { '=' }, 2);
				Control c = (Control)Field(panel, kv[0]);
				// The value is parsed by control type; any other control just gets its Text set.
				if (c is NumericUpDown) ((NumericUpDown)c).Value = decimal.Parse(kv[1]);
				else if (c is DateTimePicker) ((DateTimePicker)c).Value = DateTime.Parse(kv[1]);
				else if (c is CheckBox) ((CheckBox)c).Checked = bool.Parse(kv[1]);
				else if (c is RadioButton) ((RadioButton)c).Checked = bool.Parse(kv[1]);
				else c.Text = kv[1];
			}
			Assert.Equal(new[] { "保存成功!" }, Save());
			// B3 is read after the save; as an unlisted row it still holds the seeded values.
			DataTable before = new StockProductList().GetStockProduct("B3");
			foreach (string column in expected.Split(';'))
			{
				string[] kv = column.Split(new[] { '=' }, 2);
				Assert.Equal(new[] { kv[1], kv[1] }, Read(kv[0]));
				// Comparing with B3 shows each expected value differs from the seed, so the save
				// wrote it.
				Assert.NotEqual(kv[1], before.Rows[0][kv[0]].ToString());
			}
		}

		[Fact]
		public void AreaIsPickedInFrmZoneAndWritten()
		{
			UCBatchHandle panel = Select("卖家所在地");
			// Saving before any pick writes an empty province to both rows.
			Assert.Equal(new[] { "保存成功!" }, Save());
			Assert.Equal(new[] { "", "" }, Read("Province"));

			EShopAssistantCommon.frmZone zone = null;
			Drive(() => Call(panel, "btnSelectArea_Click"), f =>
			{
				zone = (EShopAssistantCommon.frmZone)f;
				((ComboBox)Field(zone, "cmbProvince")).SelectedIndex = 1;
				// Choosing a province in the list fills the city as well; City is asserted
				// non-empty below.
				Call(zone, "btnOK_Click");
				return true;
			});
			Assert.NotEqual("", zone.City);
			Assert.Equal(new[] { "保存成功!" }, Save());
			Assert.Equal(new[] { zone.Province, zone.Province }, Read("Province"));
			Assert.Equal(new[] { zone.City, zone.City }, Read("City"));
		}

		[Fact]
		public void CategoryAndAttributesArePickedAndWritten()
		{
			// The category attributes come from the site, so a login is needed.
			EShopAssistantCommon.Global.NowUserLogin = m_Site.Login();
			UCBatchHandle panel = Select("类目属性");
			Drive(() => Call(panel, "btnSelectCategory_Click"), f =>
			{
				if (f is EShopAssistantCommon.frmTaobaoCategory)
				{
					TreeView tree = (TreeView)Field(f, "tvCategory");
					foreach (TreeNode node in tree.Nodes[0].Nodes) if (node.Text == "T恤") tree.SelectedNode = node;
					Call(f, "btnOK_Click");
				}
				else if (f is EShopAssistantCommon.frmTaobaoCategoryProperty)
				{
					// the pickers are made at the end of its Load, after the download window has closed
					EShopAssistantCommon.UCPropertyPanel pickers = (EShopAssistantCommon.UCPropertyPanel)Field(f, "ucPropertyPanel");
					// Returning false leaves the window unhandled, so the next tick tries again.
					if (Field(pickers, "m_UCPropertyList") == null) return false;
					// Values are propertyId:valueId pairs, each ended by ';'.
					pickers.SetPropertyValue("20000:3001;20509:28315;");
					Call(f, "btnOK_Click");
				}
				return true;
			});
			Assert.Equal(new[] { "保存成功!" }, Save());
			Assert.Equal(new[] { "50005701", "50005701" }, Read("WebsiteCategory"));
			Assert.Equal(new[] { "服装>T恤", "服装>T恤" }, Read("WebsiteCategoryText"));
			Assert.Equal(new[] { "20000:3001;20509:28315;;", "20000:3001;20509:28315;;" }, Read("ProductAttribute"));
			Assert.Equal(new[] { "自有品牌;M;;", "自有品牌;M;;" }, Read("ProductAttributeText"));
		}

		[Fact]
		public void ShopCategoryFromTheShopPageIsWrittenButNotATopOne()
		{
			// Reset restores the seller's shop categories read below.
			m_Site.Reset();
			EShopAssistantCommon.Global.NowUserLogin = new TaobaoDataAction.UserLogin(SiteFixture.SellerName, SiteFixture.SellerPassword);
			ComboBox combo = (ComboBox)Field(Select("店铺类目"), "cmbCategory");
			// the list is fetched in the background but put into the combo on the window's thread
			int filledOn = 0;
			// The item count is watched while messages are pumped for up to 20 s.
			combo.SelectedIndexChanged += delegate { filledOn = System.Threading.Thread.CurrentThread.ManagedThreadId; };
			for (DateTime end = DateTime.Now.AddSeconds(20); combo.Items.Count == 0 && DateTime.Now < end; ) Application.DoEvents();
			Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, filledOn);

			combo.SelectedItem = "服装";
			// A top category is refused with a message, the save still reports success, and
			// ShopCategoryID stays empty.
			Assert.Equal(new[] { "不能选择店铺大类目,请选择该类目下面的小分类!", "保存成功!" }, Save());
			Assert.Equal(new[] { "", "" }, Read("ShopCategoryID"));

			combo.SelectedItem = "T恤";
			Assert.Equal(new[] { "保存成功!" }, Save());
			// The expected id is taken from the site's own category list.
			string id = m_Site.Site.FindSeller(SiteFixture.SellerName).Cats.Find(c => c.Name == "T恤").Id.ToString();
			Assert.Equal(new[] { id, id }, Read("ShopCategoryID"));
		}

		[Fact]
		public void AFailedSaveIsLoggedAndReported()
		{
			Select("价格");
			// A null list makes the save throw; the exception should be written to the log and
			// reported as a failure.
			m_Form.ProductList = null;
			string log = Global.SystemLogPath + "\\" + Global.LogFileName;
			// The log is deleted first so its contents come only from this save.
			if (File.Exists(log)) File.Delete(log);
			Assert.Equal(new[] { "保存失败!" }, Save());
			Assert.Contains("NullReferenceException", File.ReadAllText(log));
		}

		UCBatchHandle Select(string item)
		{
			ListBox list = (ListBox)Field(m_Form, "lbItemList");
			for (int i = 0; i < list.Items.Count; i++)
			{
				if (list.Items[i].ToString() == item) list.SelectedIndex = i;
			}
			Assert.Equal(item, list.SelectedItem.ToString());
			// The panel for the selected item is expected as the first control in ContextPanel.
			return (UCBatchHandle)((Panel)Field(m_Form, "ContextPanel")).Controls[0];
		}

		List<string> Save()
		{
			// With no handler, any window that is not a message box is ignored.
			return Drive(() => Call(m_Form, "btnSave_Click"), null);
		}

		static string[] Read(string column)
		{
			List<string> values = new List<string>();
			// Values come back in the order of Listed, B1 then B2.
			foreach (string id in Listed) values.Add(new StockProductList().GetStockProduct(id).Rows[0][column].ToString());
			return values.ToArray();
		}

		// Runs the click; each window it opens goes to the handler until it takes it, message boxes are closed and their text returned.
		static List<string> Drive(Action click, Func<Form, bool> handler)
		{
			List<string> messages = new List<string>();
			List<Form> seen = new List<Form>();
			// Windows already open, such as this test's form, are marked seen so they are never
			// handled.
			foreach (Form f in Application.OpenForms) seen.Add(f);
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// only the newest window, so one that is still loading under a modal child waits for it
				Form f = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
				// Only the newest window is looked at each tick; seen and hidden windows are
				// skipped.
				if (f == null || !f.Visible || seen.Contains(f)) return;
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null) { seen.Add(f); messages.Add((string)text.GetValue(f)); f.Close(); }
				else if (handler != null && handler(f)) seen.Add(f);
			};
			timer.Start();
			try { click(); }
			finally { timer.Dispose(); }
			return messages;
		}

		static object Field(object o, string name)
		{
			// Finds only fields declared on the object's own type. A missing name gives a null
			// FieldInfo and then a NullReferenceException.
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static void Call(object o, string method)
		{
			// Invokes a private event handler with a null sender and EventArgs.Empty.
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
		}
	}
}
