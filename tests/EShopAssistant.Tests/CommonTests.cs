/*
 * Exercises the shared picker windows and helpers: the category tree, the attribute picker and its
 * download, shop categories read from a shop page, zone lists and the rotating ad link. It also
 * covers the main window's store sign-in and CSV import. Each test starts from reset databases
 * with no global login, and Dispose clears the login and store flag again. Private controls and
 * handlers are reached through Field and Call. Drive runs an action while a timer closes message
 * boxes and, when given a file, fills and confirms a file-open dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EShopAssistantCommon;
using EShopAssistantCommon.Object;
using Xunit;
using CommonGlobal = EShopAssistantCommon.Global;

namespace EShopAssistant.Tests
{
	// EShopAssistantCommon's screens and pickers and the program's store sign-in, against the stand-in site, on a fresh DataCenter.mdb.
	public class CommonTests : IClassFixture<SiteFixture>, IDisposable
	{
		readonly SiteFixture m_Site;

		public CommonTests(SiteFixture site)
		{
			m_Site = site;
			TestDatabase.ResetProgramDatabases();
			CommonGlobal.NowUserLogin = null;
			CommonGlobal.IfSelectStore = false;
		}

		public void Dispose()
		{
			CommonGlobal.NowUserLogin = null;
			CommonGlobal.IfSelectStore = false;
		}

		[Fact]
		public void CategoryPicker_GivesChosenIdAndPath()
		{
			frmTaobaoCategory frm = new frmTaobaoCategory();
			TreeView tree = (TreeView)Field(frm, "tvCategory");
			// The root has children, so confirming it must be refused; the first leaf under it is
			// accepted at 587.
			tree.SelectedNode = tree.Nodes[0];
			Assert.Equal(new[] { "请选择淘宝类目!" }, Drive(() => Call(frm, "btnOK_Click")).ToArray());   // a category with children is refused
			Assert.NotEqual(DialogResult.OK, frm.DialogResult);
			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			Call(frm, "btnOK_Click");
			Assert.Equal(DialogResult.OK, frm.DialogResult);
			// The path joins the parent and child names with '>'.
			Assert.Equal("1102", frm.TaobaoCategoryID);
			Assert.Equal("服装>衬衫", frm.TaobaoCategory);
		}

		[Fact]
		public void PropertyPicker_DownloadsThenPicksAndRoundTrips()
		{
			// Showing the picker downloads the category's attributes from the site, which needs a
			// login.
			CommonGlobal.NowUserLogin = m_Site.Login();

			frmTaobaoCategoryProperty frm = new frmTaobaoCategoryProperty();
			frm.CategoryID = "1512";
			frm.Show();
			// Show fills three local tables with category 1512's data, two rows in each.
			Assert.Equal(2, Rows("TbCategoryProperty"));
			Assert.Equal(2, Rows("TbPropertyRelation"));
			Assert.Equal(2, Rows("TbPropertyValueRelation"));
			Assert.True(frm.ExistProperty);

			UCPropertyPanel panel = (UCPropertyPanel)Field(frm, "ucPropertyPanel");
			List<Control> pickers = Pickers(panel);
			Assert.Equal(2, pickers.Count);
			UCSingleProperty brand = (UCSingleProperty)pickers[0];
			UCMultiProperty colour = (UCMultiProperty)pickers[1];

			// 品牌 is required: OK is refused while it is empty
			List<string> messages = Drive(() => Call(frm, "btnOK_Click"));
			Assert.Equal(new[] { "'品牌'是必选项目,请选择!" }, messages.ToArray());
			Assert.NotEqual(DialogResult.OK, frm.DialogResult);

			// 诺基亚 brings in the child picker 型号
			brand.SetPropertyValue("20000:3011");
			Assert.Equal(3, Pickers(panel).Count);
			Assert.Equal("型号", ((UCSingleProperty)Pickers(panel)[1]).Title);
			((UCSingleProperty)Pickers(panel)[1]).SetPropertyValue("20001:3102");
			// The multi-value picker keeps both colours.
			colour.SetPropertyValue("1627207:28320");
			colour.SetPropertyValue("1627207:28341");
			Call(frm, "btnOK_Click");
			Assert.Equal(DialogResult.OK, frm.DialogResult);
			// Pairs follow picker order, each ended by ';', with an extra ';' at the end; the text
			// list follows the same order.
			Assert.Equal("20000:3011;20001:3102;1627207:28320;1627207:28341;;", frm.PropertyValue);
			Assert.Equal("诺基亚;N95;白色;黑色;;", frm.PropertyText);
			frm.Close();

			// the saved string preselects the same choices (local data now, no download)
			frmTaobaoCategoryProperty again = new frmTaobaoCategoryProperty();
			again.CategoryID = "1512";
			again.PropertyValue = frm.PropertyValue;
			again.Show();
			Call(again, "btnOK_Click");
			Assert.Equal(frm.PropertyValue, again.PropertyValue);
			Assert.Equal(frm.PropertyText, again.PropertyText);

			// N95 brings in its own sub-attribute, which goes again when 型号 changes to N73
			CommonGlobal.GetDBOperator().Exec("insert into TbPropertyRelation (ChildrenPropertyId,PropertyId,Status,ValueId) values (1627207,20001,'0',3102)");
			UCPropertyPanel againPanel = (UCPropertyPanel)Field(again, "ucPropertyPanel");
			UCSingleProperty model = (UCSingleProperty)Pickers(againPanel)[1];
			model.SetPropertyValue("20001:3101");
			// The model is switched away and back so the panel looks up the new relation.
			model.SetPropertyValue("20001:3102");
			Assert.Equal(4, Pickers(againPanel).Count);
			model.SetPropertyValue("20001:3101");
			// Going back to 3101 drops the extra picker from both the list and the panel's
			// Controls.
			Assert.Equal(3, Pickers(againPanel).Count);
			Assert.Equal(3, againPanel.Controls.Count);
			again.Close();
		}

		[Fact]
		public void PropertyDownload_FinishesOnlyWhenSaved()
		{
			CommonGlobal.NowUserLogin = m_Site.Login();
			// a table the download cannot write: the progress window says so instead of closing as done
			CommonGlobal.GetDBOperator().Exec("alter table TbPropertyValueRelation rename to Gone");
			frmTaobaoCategoryProperty frm = new frmTaobaoCategoryProperty();
			frm.CategoryID = "1512";
			List<string> messages = Drive(() => frm.Show());
			frm.Close();
			Assert.Single(messages);
			Assert.StartsWith("类目属性获取失败:", messages[0]);
			CommonGlobal.GetDBOperator().Exec("alter table Gone rename to TbPropertyValueRelation");

			// each of the seven saves: a failed write is not reported as finished
			foreach (string table in new[] { "TbCategoryProperty", "TbPropertyContent", "TbCategoryPropertyValue", "TbValueContent", "TbPropertyValue", "TbPropertyValueRelation", "TbPropertyRelation" })
			{
				// Each of the seven tables is renamed in turn. Saved must throw, since IfFinished
				// raises the failed save, and the table is restored before the next one.
				CommonGlobal.GetDBOperator().Exec("alter table " + table + " rename to Gone");
				Assert.ThrowsAny<Exception>(() => Saved(Download("1512")));
				// After the loop, category 1102, which has no attributes, is expected to finish
				// with all tables in place.
				CommonGlobal.GetDBOperator().Exec("alter table Gone rename to " + table);
			}
			// a category without attributes finishes
			Assert.True(Saved(Download("1102")));
		}

		[Fact]
		public void PropertyPicker_CategoryWithoutAttributesClosesItself()
		{
			CommonGlobal.NowUserLogin = m_Site.Login();
			frmTaobaoCategoryProperty frm = new frmTaobaoCategoryProperty();
			frm.CategoryID = "1102";
			// A category without attributes closes the picker with Cancel and shows no message.
			List<string> messages = Drive(() => Assert.Equal(DialogResult.Cancel, frm.ShowDialog()));
			Assert.Empty(messages);
			Assert.False(frm.ExistProperty);
		}

		[Fact]
		public void ShopCategories_FromShopPage()
		{
			// Entries keep the page's order; the one at index 2 has a scid query value, and that
			// value should be its id.
			ArrayList list = TaobaoStoreCategory.GetTaoBaoCategoryByUrl("http://store.taobao.com/shop/view_shop.htm?asker=wangwang&shop_nick=tbseller");
			List<string> texts = new List<string>();
			foreach (O_CategoryInfo info in list) texts.Add(info.CategoryText);
			Assert.Equal(new[] { "所有宝贝", "服装", "连衣裙", "T恤", "手机" }, texts.ToArray());
			string url = ((O_CategoryInfo)list[2]).Url;
			Assert.Equal(Regex(url, "scid=(\\d+)"), TaobaoStoreCategory.GetStoreCategoryID(url));
		}

		[Fact]
		public void ZonePicker_GivesProvinceAndCity()
		{
			Zone zone = new Zone();
			// Six root zones; zone "4" has three cities, all in one province.
			Assert.Equal(6, zone.GetRootZone().Count);
			DataView cities = zone.GetChildZone("4");
			Assert.Equal(3, cities.Count);
			foreach (DataRowView city in cities) Assert.Equal("浙江省", city["Prov"].ToString());

			frmZone frm = new frmZone();
			frm.Show();
			((ComboBox)Field(frm, "cmbProvince")).SelectedIndex = 3;
			((ComboBox)Field(frm, "cmbCity")).SelectedIndex = 1;
			// Province index 3 and city index 1 should give the names asserted below.
			Call(frm, "btnOK_Click");
			Assert.Equal(DialogResult.OK, frm.DialogResult);
			Assert.Equal("浙江省", frm.Province);
			Assert.Equal("宁波市", frm.City);
			frm.Close();
		}

		[Fact]
		public void AdLink_ShowsItemsInTurnAndOpensUrl()
		{
			EShopAssistantCommon2.AdvItemLinkLabel label = new EShopAssistantCommon2.AdvItemLinkLabel();
			ArrayList ads = (ArrayList)Field(label, "m_AdvList");
			// The ad list fills in the background; this waits up to 5 s for three entries.
			for (int i = 0; i < 100 && ads.Count < 3; i++) Thread.Sleep(50);
			Assert.Equal(3, ads.Count);
			List<string> shown = new List<string>();
			// ads.Count + 1 ticks: each ad is shown once, and the last tick wraps back to the
			// first.
			for (int i = 0; i <= ads.Count; i++)
			{
				Call(label, "AdvTimer_Tick");
				shown.Add(label.Text);
			}
			Assert.Equal(ads.Count, new HashSet<string>(shown).Count);
			Assert.Equal(shown[0], shown[ads.Count]);

			// the click opens the shown item's URL. Mono runs a URL as the program of that path when one exists
			// under the working folder, so a script there stands in for the browser and notes what it was given.
			Call(label, "AdvTimer_Tick");
			string url = label.Tag.ToString();
			Assert.Equal("http://www.vendor-one.example/help.html", url);
			string dir = Path.Combine(Path.GetTempPath(), "opener_" + Guid.NewGuid().ToString("N"));
			// The script's path is the URL with "//" collapsed, under a new temp folder.
			string browser = Path.Combine(dir, url.Replace("//", "/"));
			Directory.CreateDirectory(Path.GetDirectoryName(browser));
			// The script writes its own path ($0) into opened.txt, so the test can see what was
			// opened.
			File.WriteAllText(browser, "#!/bin/sh\necho \"$0\" > " + dir + "/opened.txt\n");
			System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
			string cwd = Environment.CurrentDirectory;
			// The working folder is changed only for the click and is put back in finally.
			Environment.CurrentDirectory = dir;
			try
			{
				Call(label, "AdvItemLinkLabel_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
			}
			for (int i = 0; i < 100 && !File.Exists(dir + "/opened.txt"); i++) Thread.Sleep(50);
			// The recorded path must end with the URL.
			Assert.EndsWith(url, File.ReadAllText(dir + "/opened.txt").Trim());
		}

		[Fact]
		public void MainWindow_SignInSetsLoginOnlyWithRightPassword()
		{
			frmMain main = new frmMain();
			frmBaseFrame2 screen = new frmBaseFrame2();
			// The screen sits on a tab page so the sign-in can hand the login to it.
			main.tabMain.TabPages.Add(new ChildTabPage(screen, "测试"));
			main.Show();
			ComboBox stores = (ComboBox)Field(main, "cmbStore");
			Assert.Equal("示例店铺", ((DataRowView)stores.SelectedItem)["Name"].ToString());

			((DataRowView)stores.SelectedItem)["Password"] = "wrong";
			List<string> messages = Drive(() => Call(main, "btnLogin_Click"));
			Assert.Single(messages);
			Assert.Null(CommonGlobal.NowUserLogin);
			Assert.False(CommonGlobal.IfSelectStore);
			// A failed sign-in leaves the global login, the store flag and the screen's login all
			// unset.
			Assert.Null(screen.NowUserLogin);

			((DataRowView)stores.SelectedItem)["Password"] = "123456";
			Call(main, "btnLogin_Click");
			Assert.Equal("tbseller", CommonGlobal.NowUserLogin.Name);
			Assert.True(CommonGlobal.NowUserLogin.Logined);
			Assert.True(CommonGlobal.IfSelectStore);
			Assert.Same(CommonGlobal.NowUserLogin, screen.NowUserLogin);
			main.Close();
		}

		[Fact]
		public void MainWindow_ImportsACsvFileIntoStockAndRefusesAWrongOne()
		{
			string good = Path.Combine(Path.GetTempPath(), "import_" + Guid.NewGuid().ToString("N") + ".csv"), wrong = good + ".txt";
			// The good file has a header and three rows of 26 columns; the wrong one has only two
			// columns.
			File.WriteAllText(good, "标题\r\n甲" + new string('\t', 25) + "\r\n乙" + new string('\t', 25) + "\r\n丙" + new string('\t', 25) + "\r\n", System.Text.Encoding.Unicode);
			File.WriteAllText(wrong, "标题\r\n甲\t乙\r\n", System.Text.Encoding.Unicode);
			EShopAssistant.frmMain main = new EShopAssistant.frmMain();
			main.Show();
			// The first item of the first menu is the import command.
			MenuItem import = main.mnuMain.MenuItems[0].MenuItems[0];
			Assert.Equal(new[] { "导入成功!" }, Drive(() => import.PerformClick(), good).ToArray());
			Assert.Equal(new[] { "导入失败,请选择正确的数据文件!" }, Drive(() => import.PerformClick(), wrong).ToArray());
			DataTable stock = new EShopAssistantAction.StockProductList().GetStockProductList(new EShopAssistantAction.Object.O_StockProductCondition());
			// Only the three good rows are in stock; the refused file added nothing.
			Assert.Equal(new[] { "甲", "乙", "丙" }, Array.ConvertAll(stock.Select(), r => r["Title"].ToString()));
			main.Close();
		}

		static TaobaoOnlineCategoryProperty Download(string categoryID)
		{
			TaobaoOnlineCategoryProperty download = new TaobaoOnlineCategoryProperty();
			download.NowUserLogin = CommonGlobal.NowUserLogin;
			download.CategoryID = categoryID;
			// This starts the download; Saved waits for it to finish.
			download.GetPropertyInfo();
			return download;
		}

		// Waits up to 10 s for the download's saves; IfFinished throws a failed one.
		static bool Saved(TaobaoOnlineCategoryProperty download)
		{
			// Returns false if the saves have not finished within the time.
			for (int i = 0; i < 100 && !download.IfFinished; i++) Thread.Sleep(100);
			return download.IfFinished;
		}

		static int Rows(string table)
		{
			return CommonGlobal.GetDBOperator().Query("select * from " + table).Tables[0].Rows.Count;
		}

		static List<Control> Pickers(UCPropertyPanel panel)
		{
			List<Control> list = new List<Control>();
			foreach (object o in (ArrayList)Field(panel, "m_UCPropertyList")) list.Add((Control)o);
			return list;
		}

		static string Regex(string text, string pattern)
		{
			// Returns the first group, or an empty string when there is no match.
			return System.Text.RegularExpressions.Regex.Match(text, pattern).Groups[1].Value;
		}

		// Runs the action; message boxes it opens are closed and their text returned, a file dialog opens the given file.
		static List<string> Drive(Action action, string file = null)
		{
			List<string> messages = new List<string>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// OpenForms is copied so that closing a box does not change the collection during
				// the loop.
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (text != null && f.Visible) { messages.Add((string)text.GetValue(f)); f.Close(); }
					// A file is given only to a visible window whose type name is DialogForm.
					if (file == null || f.GetType().Name != "DialogForm" || !f.Visible) continue;
					foreach (Control c in f.Controls)
						if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown) c.Text = file;
					foreach (Control c in f.Controls) if (c.Text == "Open") ((Button)c).PerformClick();
					// The file is cleared so that only the first dialog gets it.
					file = null;
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return messages;
		}

		static object Field(object o, string name)
		{
			// Unlike BatchUpdateTests' Field, this one also finds public fields, but still only
			// those on the object's own type.
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		static void Call(object o, string method, EventArgs e = null)
		{
			// The object itself is passed as the sender, with the given event args or
			// EventArgs.Empty.
			o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, e ?? EventArgs.Empty });
		}
	}
}
