/*
 * Tests the product-management screens by creating them directly and driving their private
 * handlers through reflection. Each test starts from databases reset in the constructor and seeds
 * rows through ObjectManage. Call then invokes a handler as its control would, Field reads private
 * controls, and Drive answers the dialogs and message boxes a handler opens modally. Drive polls
 * Application.OpenForms from a timer and handles only visible forms that were not open before the
 * action. The upload test also logs in through the main window against the shared SiteFixture, and
 * restores the global login and validation state in its finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using EShopAssistantAction;
using EShopAssistantAction.Object;
using EShopAssistantMaster;
using SourceGrid3;
using Xunit;

namespace EShopAssistant.Tests
{
	// The local product list, the product editor and the attribute captions, on a new ProductStock.mdb.
	public class MasterTests : IClassFixture<SiteFixture>
	{
		/// <summary>
		/// Shared by every test in the class; only the upload test resets it and reads it.
		/// </summary>
		private readonly SiteFixture m_Site;

		public MasterTests(SiteFixture site)
		{
			m_Site = site;
			// xUnit builds a new instance for each test, so this reset runs before every test and
			// keeps one test's products out of another's row counts.
			TestDatabase.ResetProgramDatabases();
		}

		[Fact]
		public void ProductListSearchesSelectsAllDeletesTheCheckedAndOpensTheEditor()
		{
			// the shipped categories: 服装 00001 (女装 00002, 男装 00003), 数码 00004 (手机 00005)
			AddProduct("P1", "红色T恤", "00002");
			AddProduct("P2", "白色T恤", "00002");
			AddProduct("P3", "T恤印花机", "00003");
			AddProduct("P4", "相机", "00003");
			UCProductList list = new UCProductList();
			using (Form host = new Form())
			{
				host.Controls.Add(list);
				host.Show();
				// Row 0 of this grid is the header, so RowsCount is the number of products plus
				// one.
				Grid grid = (Grid)Field(list, "m_ContextGrid");
				((TextBox)Field(list, "txtKeyWord")).Text = "T恤";
				Call(list, "btnSearch_Click");
				// The keyword matches P1, P2 and P3 but not P4, so the grid has the header plus
				// three rows: 4.
				Assert.Equal(4, grid.RowsCount);

				Drive(delegate { Call(list, "llSelectCategory_LinkClicked"); }, delegate(Form f) { PickCategory(f, "00002"); });
				Assert.Equal("女装", ((TextBox)Field(list, "txtCategoryName")).Text);
				Call(list, "btnSearch_Click");
				// The category limits the same keyword search to P1 and P2, so the count is the
				// header plus two: 3.
				Assert.Equal(3, grid.RowsCount);

				string shown = null;
				// Clicking the name cell of row 2 opens the editor modally for that product. The
				// handler reads the name and the caption in attribute row 3 and then closes the
				// form so the call returns.
				Drive(delegate { Call(list, "productNameClickEvent_Click", new CellContext(grid, new Position(2, 2), grid[2, 2])); },
					delegate(Form f) { shown = ((TextBox)Field(f, "txtProductName")).Text + ((Grid)Field(f, "m_AttributeGrid"))[3, 1].Value; f.Close(); });
				// The caption is the stock one because the constructor reset the databases (see
				// the captions test).
				Assert.Equal(grid[2, 2].Value + "颜色", shown);

				// Ticking the header cell and raising its click handler should tick every data
				// row.
				grid[0, 1].Value = true;
				Call(list, "checkBoxClickEvent_Click", new CellContext(grid, new Position(0, 1), grid[0, 1]));
				Assert.True((bool)grid[1, 1].Value && (bool)grid[2, 1].Value);
				// With no handler, any confirmation box is answered OK, so both checked products
				// are deleted.
				Drive(delegate { Call(list, "btnDelete_Click"); }, null);
				// Only the header row is left; P3 and P4 stay in the database because the grid
				// never showed them.
				Assert.Equal(1, grid.RowsCount);
				Assert.False(Exists("P1") || Exists("P2"));
				Assert.True(Exists("P3") && Exists("P4"));
			}
		}

		[Fact]
		public void ProductEditorRefusesAnEmptyNameAndAddsEditsAndDeletesAProduct()
		{
			frmProductInfo editor = new frmProductInfo();
			editor.Show();
			// Saving with an empty name gives exactly this one message, and m_ProductID stays
			// null, so no row is created.
			Assert.Equal(new[] { "商品名称不能为空" }, Drive(delegate { Call(editor, "btnSave_Click"); }, null));
			Assert.Null(Field(editor, "m_ProductID"));

			Text(editor, "txtProductName").Text = "羊毛衫";
			Text(editor, "txtStockQuantity").Text = "12";
			Text(editor, "txtLimitStockQuantity").Text = "3";
			Text(editor, "txtSellPrice").Text = "9.9";
			Text(editor, "txtBigAttribute5").Text = "详细介绍文字";
			// Picks the top-level category 00001 rather than a child.
			Drive(delegate { Call(editor, "llSelectCategory_LinkClicked"); }, delegate(Form f) { PickCategory(f, "00001"); });
			Grid grid = (Grid)Field(editor, "m_AttributeGrid");
			// Column 2 holds the attribute values and column 1 their captions; row 20 lies on a
			// later tab of the grid.
			grid[3, 2].Value = "灰色";
			grid[20, 2].Value = "一年";
			// A successful save assigns m_ProductID, which the reopened editor then loads by.
			Assert.Equal(new[] { "保存成功!" }, Drive(delegate { Call(editor, "btnSave_Click"); }, null));
			string id = (string)Field(editor, "m_ProductID");
			editor.Close();

			frmProductInfo reopened = new frmProductInfo(id);
			reopened.Show();
			Assert.Equal("羊毛衫", Text(reopened, "txtProductName").Text);
			Assert.Equal("服装", Text(reopened, "txtCategoryName").Text);
			Assert.Equal("3", Text(reopened, "txtLimitStockQuantity").Text);
			Assert.Equal("详细介绍文字", Text(reopened, "txtBigAttribute5").Text);
			// The product type was never chosen, yet the saved product reads back as type 001.
			Assert.Equal("001", ((ComboBox)Field(reopened, "cmbProductType")).SelectedValue);
			grid = (Grid)Field(reopened, "m_AttributeGrid");
			Assert.Equal("灰色", grid[3, 2].Value);
			Assert.Equal("一年", grid[20, 2].Value);

			Text(reopened, "txtProductName").Text = "羊毛衫XL";
			Drive(delegate { Call(reopened, "btnSave_Click"); }, null);
			O_LocalProductInfo saved = Read(id);
			Assert.Equal("羊毛衫XL", saved.ProductName);
			Assert.Equal(12, saved.StockQuantity);
			Assert.Equal(3, saved.LimitStockQuantity);
			Assert.Equal("00001", saved.CategoryCode);
			Assert.Equal(9.9, saved.SellPrice);   // kept when saved again

			// Deleting through the editor also disposes it, as the last assertion checks.
			Drive(delegate { Call(reopened, "btnDelete_Click"); }, null);
			Assert.False(Exists(id));
			Assert.True(reopened.IsDisposed);
		}

		[Fact]
		public void CaptionsSetInTheAttributeListShowForTheirTypeInTheEditor()
		{
			UCProductList list = new UCProductList();
			// The attribute list opens without blocking, so it is looked up in
			// Application.OpenForms instead of through Drive.
			Call(list, "btnAttributeList_Click");
			frmAttributeList captions = null;
			foreach (Form f in Application.OpenForms) if (f is frmAttributeList) captions = (frmAttributeList)f;
			Grid grid = (Grid)Field(captions, "m_AttributeGrid");
			// The header plus 25 caption rows; the caption in row 25 becomes the title of tabPage7
			// in the editor.
			Assert.Equal(26, grid.RowsCount);
			Assert.Equal("品牌", grid[1, 2].Value);
			grid[3, 2].Value = "衣服颜色";
			grid[25, 2].Value = "洗涤说明";
			Assert.Equal(new[] { "保存成功!" }, Drive(delegate { Call(captions, "btnSave_Click"); }, null));
			captions.Close();

			frmProductInfo editor = new frmProductInfo();
			editor.Show();
			grid = (Grid)Field(editor, "m_AttributeGrid");
			Assert.Equal("衣服颜色", grid[3, 1].Value);
			Assert.Equal("洗涤说明", ((TabPage)Field(editor, "tabPage7")).Text);
			((ComboBox)Field(editor, "cmbProductType")).SelectedValue = "002";
			Assert.Equal("颜色", grid[3, 1].Value);
			Assert.Equal("详细介绍", ((TabPage)Field(editor, "tabPage7")).Text);
			editor.Close();
		}

		[Fact]
		public void UploadLinkIsHandledByTheMainWindowWhichPublishesToTheLoggedInStore()
		{
			// Clears the sellers' items left by earlier tests so that the Find below meets only
			// this upload.
			m_Site.Reset();
			O_LocalProductInfo product = new O_LocalProductInfo();
			product.ProductID = "P9"; product.ProductName = "羊毛围巾"; product.SellPrice = 35; product.StockQuantity = 4; product.ProductImage = "";
			new ObjectManage().InsertObject(product);
			// Kept so that the finally block can restore the value changed below.
			string validCode = TaobaoDataAction.Global.ValidCode;
			EShopAssistant.frmMain main = new EShopAssistant.frmMain();
			try
			{
				main.Show();
				Call(main, "btnLogin_Click");
				Assert.True(EShopAssistantCommon.Global.IfSelectStore);
				UCProductList list = Find<UCProductList>(main);
				Call(list, "btnSearch_Click");
				Grid grid = (Grid)Field(list, "m_ContextGrid");
				// Row 1 is the only product, and column 8 holds its upload link.
				CellContext link = new CellContext(grid, new Position(1, 8), grid[1, 8]);

				// With no validation code the upload stops at a permission message and opens no
				// category dialog.
				TaobaoDataAction.Global.ValidCode = null;
				Assert.Equal(new[] { "你没有使用当前dll的权限" }, Drive(delegate { Call(list, "upshelfProductClickEvent_Click", link); }, null));
				TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
				// The category dialog's handler picks the first child of the first root node and
				// presses OK.
				List<string> messages = Drive(delegate { Call(list, "upshelfProductClickEvent_Click", link); }, delegate(Form f)
				{
					TreeView tree = (TreeView)Field(f, "tvCategory");
					tree.SelectedNode = tree.Nodes[0].Nodes[0];
					Call(f, "btnOK_Click");
				});
				Assert.Equal(new[] { "上传成功!" }, messages);
				TaobaoSite.Item item = m_Site.Site.FindSeller(SiteFixture.SellerName).Items.Find(delegate(TaobaoSite.Item i) { return i.Title == "羊毛围巾"; });
				Assert.Equal(35m, item.Price);
				Assert.Equal(4, item.Quantity);
				// The published item carries the category of the node picked above.
				Assert.Equal("1102", item["_fma.publi._0.ca"]);
			}
			finally
			{
				TaobaoDataAction.Global.ValidCode = validCode;
				EShopAssistantCommon.Global.NowUserLogin = null;
				EShopAssistantCommon.Global.IfSelectStore = false;
				main.Close();
			}
		}

		/// <summary>
		/// Depth-first search that returns the first control of type T in Controls order, or null.
		/// </summary>
		static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) return (T)c;
				T found = Find<T>(c);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>
		/// Only the id, name, category and type 001 are set; every other column keeps its default.
		/// </summary>
		static void AddProduct(string id, string name, string category)
		{
			O_LocalProductInfo product = new O_LocalProductInfo();
			product.ProductID = id; product.ProductName = name; product.CategoryCode = category; product.ProductType = "001";
			new ObjectManage().InsertObject(product);
		}

		/// <summary>
		/// QueryObject fills the passed object and returns whether a row was found, so this returns
		/// null for a missing id.
		/// </summary>
		static O_LocalProductInfo Read(string id)
		{
			O_LocalProductInfo product = new O_LocalProductInfo();
			product.ProductID = id;
			return new ObjectManage().QueryObject(product) ? product : null;
		}

		static bool Exists(string id)
		{
			return Read(id) != null;
		}

		// In frmSelectCategory: selects the node of the code and presses OK.
		static void PickCategory(Form f, string code)
		{
			TreeView tree = (TreeView)Field(f, "tvCategory");
			tree.SelectedNode = Find(tree.Nodes, code);
			((Button)Field(f, "btnOK")).PerformClick();
		}

		/// <summary>
		/// Depth-first search by the Tag of each node, which holds the category code; returns null
		/// if no node matches.
		/// </summary>
		static TreeNode Find(TreeNodeCollection nodes, string code)
		{
			foreach (TreeNode node in nodes)
			{
				if ((string)node.Tag == code) return node;
				TreeNode found = Find(node.Nodes, code);
				if (found != null) return found;
			}
			return null;
		}

		// Runs the action; each window it opens goes to the handler, message boxes are answered OK and their texts returned.
		internal static List<string> Drive(Action action, Action<Form> handler)
		{
			List<string> messages = new List<string>();
			List<Form> seen = new List<Form>();
			// Forms open before the action are marked as seen, so neither the host form nor the
			// screen itself is handled.
			foreach (Form f in Application.OpenForms) seen.Add(f);
			// A Windows Forms timer ticks on the UI thread. It can still fire while the action is
			// blocked inside a modal loop, which is how the dialogs get answered.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// Iterates over a copy because the handler and DialogResult may close forms and
				// change the collection.
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (!f.Visible || seen.Contains(f)) continue;
					seen.Add(f);
					// Message boxes are recognised by their private msgbox_text field. Setting
					// DialogResult ends their modal loop.
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null) { messages.Add((string)text.GetValue(f)); f.DialogResult = DialogResult.OK; }
					else if (handler != null) handler(f);
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return messages;
		}

		static TextBox Text(object o, string name)
		{
			return (TextBox)Field(o, name);
		}

		internal static object Field(object o, string name)
		{
			// A misspelt name makes GetField return null, and the call then fails with
			// NullReferenceException.
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// Calls a private event handler of the screen, as its control would.
		internal static void Call(object o, string method, object sender = null)
		{
			// The EventArgs is always null, so this works only for handlers that do not read it.
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { sender, null });
		}
	}
}
