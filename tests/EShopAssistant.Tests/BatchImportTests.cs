/*
 * Drives the batch upload screen through reflection on its private fields. Each test writes
 * tab-separated listing files into its own temp folder, hosts the screen in a plain window or
 * reaches it through frmMain, fills the inputs, and presses the upload button. It then waits for
 * the upload thread to end and checks the site's items, the log panel and the stock database.
 * Dialogs opened during a click are answered by a UI-thread timer in Answer; its ticks run inside
 * the dialogs' own message loops. The constructor resets the site and the databases, and Dispose
 * clears the static globals the tests set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EShopAssistantBatchDataImport;
using Xunit;

namespace EShopAssistant.Tests
{
	// The batch upload screen, under Xvfb; message boxes and frmZone are answered in code.
	public class BatchImportTests : IClassFixture<SiteFixture>, IDisposable
	{
		private readonly SiteFixture m_Site;
		/// <summary>
		/// A folder of its own for each test instance, so runs do not share listing files; it is
		/// created in the constructor and deleted with its contents in Dispose.
		/// </summary>
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "batch_" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Host windows and the main window made by a test; the screens are child controls of
		/// these, so disposing them in Dispose takes the screens with them.
		/// </summary>
		private readonly List<Form> m_Forms = new List<Form>();

		public BatchImportTests(SiteFixture site)
		{
			m_Site = site;
			// xUnit builds a new instance for each test while the fixture is shared, so the site
			// is reset here or items from earlier tests would show up in the title filters below.
			m_Site.Reset();
			TestDatabase.ResetProgramDatabases();
			Directory.CreateDirectory(m_Dir);
		}

		public void Dispose()
		{
			// These are static, so they are cleared here; otherwise the next test, in this class
			// or another, would start licensed, logged in or with a store selected.
			TaobaoDataAction.Global.ValidCode = null;
			EShopAssistantCommon.Global.NowUserLogin = null;
			EShopAssistantCommon.Global.IfSelectStore = false;
			foreach (Form f in m_Forms) f.Dispose();
			Directory.Delete(m_Dir, true);
		}

		/// <summary>
		/// Walks up BaseType because GetField with NonPublic does not return private fields
		/// declared on a base class. A missing name throws MissingFieldException, so a renamed
		/// control fails the test at the lookup.
		/// </summary>
		private static object Get(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		// A listing file as the upload reads it: UTF-16, tab-separated, a header line; title in column 1, price in 8.
		private string Csv(string name, params string[] titlesAndPrices)
		{
			// The header has 26 columns, "title" plus 25 tabs, which is the same width as every
			// data row.
			StringBuilder sb = new StringBuilder("title" + new string('\t', 25) + "\r\n");
			// Arguments come in title, price pairs: ("甲", "12.50", "乙", "0") gives two rows. An
			// odd count throws at i + 1. Cells left null are written as empty by string.Join.
			for (int i = 0; i < titlesAndPrices.Length; i += 2)
			{
				string[] cols = new string[26];
				// Column 24 gets a description made from the title, so a test can find a row's
				// text and put a picture path into column 25 right after it.
				cols[0] = titlesAndPrices[i]; cols[7] = titlesAndPrices[i + 1]; cols[24] = "描述" + titlesAndPrices[i];
				sb.Append(string.Join("\t", cols) + "\r\n");
			}
			string file = Path.Combine(m_Dir, name);
			// Encoding.Unicode writes UTF-16 little-endian with a byte-order mark.
			File.WriteAllText(file, sb.ToString(), Encoding.Unicode);
			return file;
		}

		// Runs act while a timer answers the dialogs it opens: message boxes are noted and confirmed, frmZone takes its first province and city,
		// frmTaobaoCategory takes the named clothing category and frmTaobaoCategoryProperty is confirmed once its pickers exist.
		private static List<string> Answer(Action act, string category = null)
		{
			List<string> texts = new List<string>();
			// Holds forms already answered, because a closing form can still be listed in
			// OpenForms on the next tick and must not be answered twice.
			List<Form> seen = new List<Form>();
			// A WinForms timer ticks on the UI thread. Its ticks run while act is blocked in a
			// modal dialog's message loop, which is what lets the handler reach the dialog.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				List<Form> open = new List<Form>();
				// OpenForms is copied first, because answering a form can close it and change the
				// collection during the loop.
				foreach (Form f in Application.OpenForms) open.Add(f);
				foreach (Form f in open)
				{
					if (seen.Contains(f)) continue;
					// Message boxes are recognised by their window type name, and their text is
					// read from a private field. Setting DialogResult closes the modal box.
					if (f.GetType().Name == "MessageBoxForm") { seen.Add(f); texts.Add((string)Get(f, "msgbox_text")); f.DialogResult = DialogResult.OK; }
					else if (f is EShopAssistantCommon.frmZone && f.Visible) { seen.Add(f); ((Button)Get(f, "btnOK")).PerformClick(); }
					else if (f is EShopAssistantCommon.frmTaobaoCategory && f.Visible)
					{
						seen.Add(f);
						TreeView tree = (TreeView)Get(f, "tvCategory");
						// The named category is looked for only among the children of the first
						// root node. If nothing matches, the tree's current selection is what OK
						// confirms.
						foreach (TreeNode node in tree.Nodes[0].Nodes) if (node.Text == category) tree.SelectedNode = node;
						((Button)Get(f, "btnOK")).PerformClick();
					}
					else if (f is EShopAssistantCommon.frmTaobaoCategoryProperty && f.Visible && Get(Get(f, "ucPropertyPanel"), "m_UCPropertyList") != null)
					{
						// Until the picker list exists, the form is left out of seen, and the next
						// tick tries again.
						seen.Add(f);
						((Button)Get(f, "btnOK")).PerformClick();
					}
				}
			};
			timer.Start();
			try { act(); }
			finally { timer.Dispose(); }
			return texts;
		}

		private static frmBatchDataImport Find(Control parent)
		{
			frmBatchDataImport found = null;
			// Depth-first search that stops at the first match. Once found is set, the right side
			// of ?? is not evaluated. The result is null when no such control exists.
			foreach (Control c in parent.Controls) found = found ?? c as frmBatchDataImport ?? Find(c);
			return found;
		}

		private static void WaitFor(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			// Polls for up to 60 s and pumps messages while it waits, so work the upload thread
			// hands to the window's thread can run.
			while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
			// Extra pumps after the condition holds let updates posted just before the thread
			// ended reach the controls before the asserts read them.
			for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(5); }
			Assert.True(done());
		}

		private T Host<T>(T frm) where T : Form
		{
			// A 900×600 parent stands in for the main window's tab page. It is recorded so that
			// Dispose disposes it.
			Form host = new Form();
			m_Forms.Add(host);
			host.Size = new System.Drawing.Size(900, 600);
			host.Controls.Add(frm);
			frm.Show();
			host.Show();
			Application.DoEvents();
			return frm;
		}

		private frmBatchDataImport OpenScreen(TaobaoDataAction.UserLogin login)
		{
			frmBatchDataImport frm = new frmBatchDataImport();
			// The login is given directly, not through the global that the main window's sign-in
			// sets.
			frm.NowUserLogin = login;
			return Host(frm);
		}

		private static void Fill(frmBatchDataImport frm, string[] files, string category, string quantity, bool area)
		{
			((ListBox)Get(Get(frm, "m_frmSet"), "lstFile")).Items.AddRange(files);
			// Category and quantity are set on the first product panel; the area is picked only
			// when area is true.
			frmProductInfo1 info1 = (frmProductInfo1)Get(frm, "m_frmProductInfo1");
			info1.WebsiteCategory = category;
			info1.Quantity = quantity;
			if (!area) return;
			((TabControl)Get(frm, "m_TabControl")).SelectedIndex = 2;
			// Tab 2 is selected first so the panel with the area button is shown; Answer then
			// confirms frmZone with its first province and city.
			Application.DoEvents();
			Answer(() => ((Button)Get(Get(frm, "m_frmProductInfo2"), "btnSelectArea")).PerformClick());
		}

		private static List<string> Press(frmBatchDataImport frm)
		{
			// Returns the texts of the message boxes shown while the click runs.
			return Answer(() => ((Button)Get(frm, "btnUpshelf")).PerformClick());
		}

		[Fact]
		public void UploadFromTheMainWindowReachesTheSiteCountsAndKeepsRefusedRows()
		{
			// With the licence code set the run goes ahead;
			// WithoutTheLicenceCodeTheRefusalIsLogged covers the null case.
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			frmMain main = new frmMain();
			m_Forms.Add(main);
			main.Show();
			Application.DoEvents();
			// Signing in on the main window sets the global login, and the screen on tab 1 is
			// expected to carry that same object.
			Answer(() => ((Button)Get(main, "btnLogin")).PerformClick());
			main.tabMain.SelectedIndex = 1;
			Application.DoEvents();
			frmBatchDataImport frm = Find(main.tabMain.TabPages[1]);
			Assert.Same(EShopAssistantCommon.Global.NowUserLogin, frm.NowUserLogin);

			object set = Get(frm, "m_frmSet");
			((Button)Get(set, "btnStoreCategory")).PerformClick();
			// The second entry is checked, and its id, taken from its Url, should reach the item
			// wrapped in commas.
			CheckedListBox cats = (CheckedListBox)Get(set, "clbStoreCategory");
			Assert.True(cats.Items.Count > 1);
			cats.SetItemChecked(1, true);
			string catId = EShopAssistantCommon.TaobaoStoreCategory.GetStoreCategoryID(((EShopAssistantCommon.Object.O_CategoryInfo)cats.Items[1]).Url);
			// Three files with four rows: a.csv holds 甲 at 12.50 and 乙 at 0, b.csv holds 丙, c.csv
			// holds 丁. Only a and b run, so 3 rows are processed. 乙 is refused for its price, and
			// 丁 never reaches the site.
			Fill(frm, new string[] { Csv("a.csv", "批量甲", "12.50", "批量乙", "0"), Csv("b.csv", "批量丙", "8"), Csv("c.csv", "批量丁", "9") }, "50010850", "3", true);
			List<string> texts = Press(frm);
			// The message is expected because three files are listed. That c.csv is left out shows
			// up in the item list at 179.
			Assert.Contains(texts, t => t.IndexOf("一次只能上传两份数据文件") != -1);
			WaitFor(() => !((Thread)Get(frm, "m_MainThread")).IsAlive);
			// Tag "0" is the idle state the button comes back to after a run.
			Assert.Equal("0", ((Button)Get(frm, "btnUpshelf")).Tag);

			List<TaobaoSite.Item> items = m_Site.Site.FindSeller(SiteFixture.SellerName).Items.FindAll(i => i.Title.StartsWith("批量"));
			Assert.Equal(new string[] { "批量甲", "批量丙" }, items.ConvertAll(i => i.Title).ToArray());
			TaobaoSite.Item first = items[0];
			// The first item carries the first frmZone province and city, the checked shop
			// category, and the quantity 3 given to Fill.
			Assert.Equal(new string[] { "北京市", "东城区", "," + catId + ",", "3" }, new string[] { first["_fma.publi._0.pr"], first["_fma.publi._0.c"], first["_fma.publi._0.sho"], first["_fma.publi._0.q"] });

			object log = Get(frm, "m_frmLog");
			// 3 rows logged, 2 listed and 1 failed: the refused 乙 is counted as a failure.
			Assert.Equal("记录数:3条;已上架成功:2条;已上传失败:1条", ((Label)Get(log, "llRecordCount")).Text);
			RenveRix.Control.LORVATECGrid grid = (RenveRix.Control.LORVATECGrid)Get(log, "m_ContextGrid");
			// Grid rows start at 1 under a header row; column 2 is the title and column 3 the
			// result text.
			Assert.Equal("批量甲 成功|批量乙 宝贝价格必须是大于0的数字|批量丙 成功", grid[1, 2].Value + " " + grid[1, 3].Value + "|" + grid[2, 2].Value + " " + grid[2, 3].Value + "|" + grid[3, 2].Value + " " + grid[3, 3].Value);
			DataTable stock = new EShopAssistantAction.StockProductList().GetStockProductList(new EShopAssistantAction.Object.O_StockProductCondition());
			// The refused row is the only stock row, since the constructor reset the databases.
			Assert.Equal(new string[] { "批量乙" }, Array.ConvertAll(stock.Select(), r => r["Title"].ToString()));
		}

		[Fact]
		public void ARunWithTheBuyerPayingSendsNoFreightTemplate()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			frmBatchDataImport frm = OpenScreen(m_Site.Login());
			// Two runs on the same screen: option 2 first, with the area picked; then option 1,
			// which reuses that area. The file list is cleared between runs so each run sends only
			// its own file.
			foreach (string pay in new string[] { "2", "1" })
			{
				((RadioButton)Get(Get(frm, "m_frmProductInfo2"), "rbFreightPay" + pay)).Checked = true;
				((ListBox)Get(Get(frm, "m_frmSet"), "lstFile")).Items.Clear();
				Fill(frm, new string[] { Csv(pay + ".csv", "运费" + pay, "5") }, "50010850", "1", pay == "2");
				Press(frm);
				WaitFor(() => !((Thread)Get(frm, "m_MainThread")).IsAlive);
			}
			List<TaobaoSite.Item> items = m_Site.Site.FindSeller(SiteFixture.SellerName).Items.FindAll(i => i.Title.StartsWith("运费"));
			// The item from the first run should carry "true" in that field, and the item from the
			// second run "false".
			Assert.Equal(new string[] { "true", "false" }, items.ConvertAll(i => i["_fma.publi._0.isa"]).ToArray());
		}

		[Fact]
		public void ARowFailingAfterAGoodOneIsLoggedAsFailedAndKept()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			frmBatchDataImport frm = OpenScreen(m_Site.Login());
			// The picture path goes right after the bad row's description, and a one-byte file is
			// made at that path.
			string file = Csv("a.csv", "好行", "5", "坏行", "5"), picture = Path.Combine(m_Dir, "坏行.jpg");
			File.WriteAllText(file, File.ReadAllText(file).Replace("描述坏行\t", "描述坏行\t" + picture), Encoding.Unicode);
			File.WriteAllBytes(picture, new byte[] { 1 });
			Fill(frm, new string[] { file }, "50010850", "1", true);
			((TabControl)Get(frm, "m_TabControl")).SelectedIndex = 4; // the log is watched while the rows go up
			// the picture is held open by another program, so its row cannot be sent
			using (new FileStream(picture, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				// The lock is held for the whole run and released only after the thread has ended.
				Press(frm);
				WaitFor(() => !((Thread)Get(frm, "m_MainThread")).IsAlive);
			}
			RenveRix.Control.LORVATECGrid grid = (RenveRix.Control.LORVATECGrid)Get(Get(frm, "m_frmLog"), "m_ContextGrid");
			// The bad row's result is compared only against the success text, so any failure
			// wording passes.
			Assert.Equal("好行 成功|坏行 False", grid[1, 2].Value + " " + grid[1, 3].Value + "|" + grid[2, 2].Value + " " + (grid[2, 3].Value.ToString() == "成功"));
			DataTable stock = new EShopAssistantAction.StockProductList().GetStockProductList(new EShopAssistantAction.Object.O_StockProductCondition());
			Assert.Equal(new string[] { "坏行" }, Array.ConvertAll(stock.Select(), r => r["Title"].ToString()));
		}

		[Fact]
		public void TheAttributeButtonShowsAgainForACategoryWithAttributes()
		{
			// No login is passed to the screen; it uses the global login and store flag.
			EShopAssistantCommon.Global.NowUserLogin = m_Site.Login();
			EShopAssistantCommon.Global.IfSelectStore = true;
			frmBatchDataImport frm = OpenScreen(null);
			((TabControl)Get(frm, "m_TabControl")).SelectedIndex = 1;
			frmProductInfo1 info1 = (frmProductInfo1)Get(frm, "m_frmProductInfo1");
			Button property = (Button)Get(info1, "btnProperty");
			Answer(() => ((Button)Get(info1, "btnSelectCategory")).PerformClick(), "衬衫");
			// 衬衫 is taken as a category without attributes, and T恤 as one with them. The order
			// checks that the button comes back after being hidden.
			Assert.False(property.Visible);
			Answer(() => ((Button)Get(info1, "btnSelectCategory")).PerformClick(), "T恤");
			Assert.True(property.Visible);
		}

		[Fact]
		public void MissingInputIsRefusedOnItsTab()
		{
			// No licence code, login or inputs: each press should stop before a thread starts.
			frmBatchDataImport frm = OpenScreen(null);
			TabControl tabs = (TabControl)Get(frm, "m_TabControl");
			frmProductInfo1 info1 = (frmProductInfo1)Get(frm, "m_frmProductInfo1");
			string[] messages = { "请选择需要上传的Csv文件!", "请选择商品的淘宝类目!", "请输入商品数量!", "请输入卖家所在地(省份)!" };
			int[] tabIndexes = { 0, 1, 1, 2 };
			for (int step = 0; step < messages.Length; step++)
			{
				// Tab 4 is selected before each press so that the switch to the tab of the missing
				// input can be seen.
				tabs.SelectedIndex = 4;
				List<string> texts = Press(frm);
				Assert.Equal(messages[step], texts[texts.Count - 1]);
				Assert.Equal(tabIndexes[step], tabs.SelectedIndex);
				// m_MainThread stays null, so no upload thread was started for a refused press.
				Assert.Null(Get(frm, "m_MainThread"));
				// After each refusal, the missing input is supplied so that the next press fails
				// on the next check.
				if (step == 0) ((ListBox)Get(Get(frm, "m_frmSet"), "lstFile")).Items.Add(Csv("a.csv", "甲", "1"));
				if (step == 1) info1.WebsiteCategory = "50010850";
				if (step == 2) info1.Quantity = "1";
			}
		}

		[Fact]
		public void WithoutTheLicenceCodeTheRefusalIsLogged()
		{
			TaobaoDataAction.Global.ValidCode = null;
			string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLog", EShopAssistantAction.Global.LogFileName);
			// Only bytes appended after this length are read, so earlier log content cannot
			// satisfy the assert.
			long before = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
			frmBatchDataImport frm = OpenScreen(m_Site.Login());
			Fill(frm, new string[] { Csv("a.csv", "无码甲", "1") }, "50010850", "1", true);
			// the upload thread changes the button only on the window's thread
			List<bool> onWindowThread = new List<bool>();
			((Button)Get(frm, "btnUpshelf")).TextChanged += delegate { onWindowThread.Add(!frm.InvokeRequired); };
			// The press starts a thread even without the code; the refusal comes from that run.
			Press(frm);
			WaitFor(() => !((Thread)Get(frm, "m_MainThread")).IsAlive);
			Assert.Equal("上传商品", ((Button)Get(frm, "btnUpshelf")).Text);
			// Two text changes are expected during the run, and both must come on the window's
			// thread.
			Assert.Equal(new bool[] { true, true }, onWindowThread.ToArray());
			byte[] all = File.ReadAllBytes(logFile);
			// The new bytes are decoded with Encoding.Default.
			Assert.Contains("你没有使用当前dll的权限", Encoding.Default.GetString(all, (int)before, all.Length - (int)before));
			Assert.DoesNotContain(m_Site.Site.FindSeller(SiteFixture.SellerName).Items, i => i.Title == "无码甲");
		}

		[Fact]
		public void ARunStopsOnTheButton()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			frmBatchDataImport frm = OpenScreen(m_Site.Login());
			string[] rows = new string[300];
			// 300 entries make 150 title/price pairs, enough rows that the run is still going when
			// the second press comes.
			for (int i = 0; i < rows.Length; i += 2) { rows[i] = "停止" + i; rows[i + 1] = "5"; }
			Fill(frm, new string[] { Csv("many.csv", rows) }, "50010850", "1", true);
			Press(frm);
			Thread th = (Thread)Get(frm, "m_MainThread");
			// The second press, made while the thread runs, asks for confirmation, and Answer
			// confirms it.
			Assert.Contains("确定要停止商品上传?", Press(frm));
			WaitFor(() => !th.IsAlive);
			Button btn = (Button)Get(frm, "btnUpshelf");
			Assert.Equal("0" + "上传商品", btn.Tag + btn.Text);
			// Any count below all 150 shows the run stopped early.
			Assert.InRange(m_Site.Site.FindSeller(SiteFixture.SellerName).Items.FindAll(i => i.Title.StartsWith("停止")).Count, 0, 149);
		}

		[Fact]
		public void TheLogCountsRowsAndClears()
		{
			frmLog log = Host(new frmLog());
			TaobaoDataAction.Object.O_SellProductInfo info = new TaobaoDataAction.Object.O_SellProductInfo();
			info.Title = "日志甲";
			log.AddUpshelfInfo(info, "宝贝数量必须是大于0的整数");
			log.AddLog("a.csv已完成");
			Label count = (Label)Get(log, "llRecordCount");
			Assert.Equal("记录数:1条;已上架成功:0条;已上传失败:1条", count.Text);
			log.Clear();
			// Clear leaves only the header row and empties both the count label and the log text.
			Assert.Equal(1, ((RenveRix.Control.LORVATECGrid)Get(log, "m_ContextGrid")).RowsCount);
			Assert.Equal("", count.Text + ((TextBox)Get(log, "txtLog")).Text);
			log.AddUpshelfInfo(info, "");
			Assert.Equal("记录数:1条;已上架成功:1条;已上传失败:0条", count.Text);
			// the name of an uploaded row (no address yet) opens nothing
			Control name = (Control)Get(((RenveRix.Control.LORVATECGrid)Get(log, "m_ContextGrid"))[1, 2], "Control");
			// Invoke would wrap any exception from the click in TargetInvocationException, so
			// reaching the end means the click did nothing harmful.
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(name, new object[] { EventArgs.Empty });
		}
	}
}
