/*
 * Tests EShopAssistantAction's data classes against the program database, which is rebuilt before
 * every test. Each test writes rows through the program's own insert or save calls and reads them
 * back through its list and query calls. The assertions therefore pin both the stored values and
 * the conversions applied along the way, such as upshelf flags and the address format. Tests that
 * also touch the CSV or INI files outside the database wrap those files in SystemDataBackup for
 * the length of the using block.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using EShopAssistantAction;
using EShopAssistantAction.Object;
using TaobaoDataAction.Object;
using Xunit;

namespace EShopAssistant.Tests
{
	// EShopAssistantAction through its own classes, on ProductStock.mdb made anew from the shipped schema for each test.
	public class ActionTests
	{
		/// <summary>
		/// xUnit makes a new ActionTests for each test, so this reset runs before every test and no
		/// test sees rows left by another.
		/// </summary>
		public ActionTests()
		{
			TestDatabase.ResetProgramDatabases();
		}

		[Fact]
		public void LocalProductsAreSavedSearchedAndDeleted()
		{
			ObjectManage m = new ObjectManage();
			O_LocalProductInfo p = new O_LocalProductInfo();
			p.ProductID = "P1"; p.ProductName = "红色T恤"; p.CategoryCode = "00001"; p.StockQuantity = 5; p.SellPrice = 19.5; p.Attribute3 = "red";
			m.InsertObject(p);
			O_LocalProductInfo p2 = new O_LocalProductInfo();
			p2.ProductID = "P2"; p2.ProductName = "蓝色衬衫"; p2.CategoryCode = "00002";
			m.InsertObject(p2);
			// Only the name changes here, so the read-back below shows that the update keeps the
			// stock, price and attribute written by the insert.
			p.ProductName = "红色T恤大码";
			m.UpdateObject(p);

			O_LocalProductInfo read = new O_LocalProductInfo();
			read.ProductID = "P1";
			// QueryObject looks up the row by the ProductID set on the object and fills in its
			// other fields; it returns true when found and false after the delete at the end.
			Assert.True(m.QueryObject(read));
			Assert.Equal("红色T恤大码", read.ProductName);
			Assert.Equal(5, read.StockQuantity);
			Assert.Equal(19.5, read.SellPrice);
			Assert.Equal("red", read.Attribute3);

			O_ProductCondition c = new O_ProductCondition();
			// An empty CategoryCode leaves category out of the search, and an empty KeyWord does
			// the same in the next query.
			c.KeyWord = "T恤"; c.CategoryCode = "";
			Assert.Equal("P1", ProductList.GetProductList(c).Rows[0]["ProductID"].ToString());
			c.KeyWord = ""; c.CategoryCode = "00002";
			DataTable byCategory = ProductList.GetProductList(c);
			Assert.Equal(1, byCategory.Rows.Count);
			Assert.Equal("P2", byCategory.Rows[0]["ProductID"].ToString());

			m.DeleteObject(p);
			Assert.False(m.QueryObject(read));
		}

		/// <summary>
		/// Calls Init or InitData from its constructor, so the test can check that each of them
		/// blanks text fields to "" and numbers to zero.
		/// </summary>
		class BlankProduct : O_LocalProductInfo
		{
			public BlankProduct(bool baseInit)
			{
				if (baseInit) Init(); else InitData();
			}
		}

		[Fact]
		public void LocalProductInitBlanksItsTextFields()
		{
			foreach (bool baseInit in new[] { false, true })
			{
				BlankProduct p = new BlankProduct(baseInit);
				Assert.Equal("", p.ProductName);
				Assert.Equal("", p.UpdateDate);
				Assert.Equal(0, p.StockQuantity);
			}
		}

		[Fact]
		public void CategoriesGiveNamesChildrenAndTheNextCode()
		{
			ObjectManage m = new ObjectManage();
			O_CategoryInfo root = new O_CategoryInfo();
			root.CategoryCode = "00009"; root.CategoryName = "服装";
			m.InsertObject(root);
			O_CategoryInfo child = new O_CategoryInfo();
			child.CategoryCode = "00010"; child.CategoryName = "T恤"; child.ParentCategoryCode = "00009";
			m.InsertObject(child);

			CategoryList list = new CategoryList();
			// With 00009 and 00010 inserted, the expected next code is one past the highest, still
			// five digits: 00010 gives 00011.
			Assert.Equal("00011", list.GetCategoryCode());
			Assert.Equal("服装", list.GetCategoryName("00009"));
			// An unknown code is expected to give an empty name rather than throw.
			Assert.Equal("", list.GetCategoryName("99999"));
			Assert.True(list.IfExistChildCategory("00009"));
			Assert.False(list.IfExistChildCategory("00010"));
			DataTable roots = list.GetCategoryList("0");
			Assert.Equal(new[] { "00001", "00004", "00009" }, Array.ConvertAll(roots.Select(), r => r["CategoryCode"].ToString()));   // two shipped
		}

		[Fact]
		public void GroupEntriesComeInPosOrder()
		{
			DataTable types = GroupInfo.GetProductTypeInfo();
			// Counts of the shipped data: three ProductType entries and 25 attribute-list entries.
			Assert.Equal(3, types.Rows.Count);
			Assert.Equal(25, GroupInfo.GetAttributeListInfo().Rows.Count);

			O_GroupDetailListInfo first = new O_GroupDetailListInfo();
			// Pos 0 sorts before the shipped entries, so this row is expected first in the
			// returned table.
			first.GroupCode = "ProductType"; first.GroupDetailListCode = "000"; first.Text1 = "首位"; first.Pos = 0;
			new ObjectManage().InsertObject(first);
			types = GroupInfo.GetProductTypeInfo();
			Assert.Equal(4, types.Rows.Count);
			Assert.Equal("首位", types.Rows[0]["Text1"].ToString());
		}

		[Fact]
		public void AttributeCaptionsAreSavedPerProductType()
		{
			ArrayList list = ProductAttribute.GetAttributeList("002");
			Assert.Equal(25, list.Count);
			O_Attribute brand = (O_Attribute)list[0];
			Assert.Equal("品牌", brand.Text);
			// Before any save, CustomText is expected to equal the shipped Text caption.
			Assert.Equal("品牌", brand.CustomText);

			brand.CustomText = "品牌名称";
			// One of the 25 captions has changed, and the save is expected to return 1.
			Assert.Equal(1, ProductAttribute.SaveCustomAttribute(list));
			Assert.Equal("品牌名称", ((O_Attribute)ProductAttribute.GetAttributeList("002")[0]).CustomText);
			// Saving under type 002 adds no rows, and type 001's caption stays as shipped, so
			// custom captions are kept per product type.
			Assert.Equal(25, ProductAttribute.GetAttributeList("002").Count);
			Assert.Equal("品牌", ((O_Attribute)ProductAttribute.GetAttributeList("001")[0]).CustomText);
		}

		[Fact]
		public void StockProductsAndTemplatesAreSavedReadAndDeleted()
		{
			O_SellProductInfo info = new O_SellProductInfo();
			info.ProductID = "S1"; info.Title = "测试宝贝"; info.Price = "12.5"; info.Quantity = "3";
			info.UpShelfType = "1"; info.UpShelfDate = "2024-05-06"; info.UpShelfHour = "10"; info.UpShelfMinute = "30";
			// AutoUpShelf "1" and Recommend "0" read back below as "A" and "", so these flags are
			// converted on save or read rather than stored as given.
			info.AutoUpShelf = "1"; info.Recommend = "0";
			new StockProductList().SaveProduct(info);
			// Reuses the same object under a new ID and saves it as a template; the lookup of T1
			// in stock below expects no rows, so templates are kept apart from stock.
			info.ProductID = "T1"; info.Title = "模板";
			new UpshelfTemplate().SaveProduct(info);

			StockProductList stock = new StockProductList();
			O_StockProductCondition c = new O_StockProductCondition();
			c.KeyWord = "测试";
			Assert.Equal(1, stock.GetStockProductList(c).Rows.Count);
			O_SellProductInfo read = stock.GetProductInfo("S1");
			Assert.Equal("12.5", read.Price);
			Assert.Equal("A", read.AutoUpShelf);
			Assert.Equal("", read.Recommend);
			Assert.Equal("2024-05-06 10:30", read.UpShelfDate + " " + read.UpShelfHour + ":" + read.UpShelfMinute);
			Assert.Equal(0, stock.GetStockProduct("T1").Rows.Count);
			Assert.Equal("模板", new UpshelfTemplate().GetProductInfo("T1").Title);

			// DeleteProduct takes a list of ProductIDs; the template list still has its row
			// afterward.
			stock.DeleteProduct(new ArrayList(new string[] { "S1" }));
			c.KeyWord = "";
			Assert.Equal(0, stock.GetStockProductList(c).Rows.Count);
			Assert.Equal(1, new UpshelfTemplate().GetStockProductList(c).Rows.Count);
		}

		[Fact]
		public void ImportCsvFileReadsAUtf16TabFileIntoStock()
		{
			// The import row has 26 tab-separated columns. Every column gets a placeholder, and
			// the test sets only the ones it checks: 0 title, 7 price, 9 quantity, 24 remark, 25
			// image file.
			string[] fields = new string[26];
			for (int i = 0; i < fields.Length; i++) fields[i] = "f" + i;
			fields[0] = "导入宝贝"; fields[7] = "88"; fields[9] = "4"; fields[24] = "说明,含逗号"; fields[25] = "a.jpg";
			string file = Path.Combine(Path.GetTempPath(), "import_" + Guid.NewGuid().ToString("N") + ".csv");
			// Encoding.Unicode writes UTF-16 little-endian with a byte-order mark. The first line
			// is a header, and only the data line is expected to become a row. The comma in column
			// 24 shows that only tabs split fields.
			File.WriteAllText(file, "标题\t类目\r\n" + string.Join("\t", fields) + "\r\n", Encoding.Unicode);

			ImportCsvFile import = new ImportCsvFile();
			import.FileName = file;
			import.ImportData();
			File.Delete(file);

			O_StockProductCondition c = new O_StockProductCondition();
			c.KeyWord = "";
			DataTable dt = new StockProductList().GetStockProductList(c);
			Assert.Equal(1, dt.Rows.Count);
			Assert.Equal("导入宝贝", dt.Rows[0]["Title"].ToString());
			Assert.Equal("88", dt.Rows[0]["SellPrice"].ToString());
			Assert.Equal("4", dt.Rows[0]["Quantity"].ToString());
			Assert.Equal("说明,含逗号", dt.Rows[0]["Remark"].ToString());
			Assert.Equal("a.jpg", dt.Rows[0]["ImageFileName"].ToString());
			// The file carries no ProductID, so the import is expected to make one, while
			// ShopCategoryID stays empty.
			Assert.NotEqual("", dt.Rows[0]["ProductID"].ToString());
			Assert.Equal("", dt.Rows[0]["ShopCategoryID"].ToString());
		}

		[Fact]
		public void StoreListAndRelistTimesAreKeptInTheirCsvFiles()
		{
			using (new SystemDataBackup("StoreList.csv", "UpShelfTime.csv"))
			{
				StoreList stores = new StoreList();
				stores.Clear();
				stores.AddStore("店一", "http://shop1.example/", "u1", "p1");
				// This password holds a comma and quotes, to check that the CSV file keeps it
				// whole on the round trip.
				stores.AddStore("店二", "http://shop2.example/", "u2", "p,\"2\"");
				stores.DeleteStore("店一");
				// A fresh StoreList reads the file back, so this checks what was written, not the
				// writer's memory.
				DataTable dt = new StoreList().GetStoreList();
				Assert.Equal(1, dt.Rows.Count);
				Assert.Equal("店二", dt.Rows[0]["Name"].ToString());
				Assert.Equal("p,\"2\"", dt.Rows[0]["Password"].ToString());

				TimeManage times = new TimeManage();
				// Two slots for one store; DeleteTime is expected to remove only the one whose
				// begin and end both match.
				times.AddTime("店二", "09:00", "10:00");
				times.AddTime("店二", "21:00", "22:00");
				times.DeleteTime("店二", "09:00", "10:00");
				ArrayList list = new TimeManage().GetTimeList();
				Assert.Equal(1, list.Count);
				Assert.Equal("21:00", ((UpShelfTime)list[0]).BeginTime);
			}
		}

		[Fact]
		public void SystemSetIsSavedAndReadBack()
		{
			using (new SystemDataBackup("SystemSet.ini"))
			{
				SystemSet set = new SystemSet();
				// Expects PrintScale to read 1.0 before anything is saved.
				Assert.Equal(1.0, set.Set.PrintScale);
				set.Set.KeyWordList = "T恤,衬衫";
				set.Set.PrintTop = 2.5;
				set.Save();
				// This overload writes a single section and key, apart from the fields of Set
				// written by the save above.
				set.Save("Express", "CustomItem1", "易碎");

				SystemSet read = new SystemSet();
				Assert.Equal("T恤,衬衫", read.Set.KeyWordList);
				Assert.Equal(2.5, read.Set.PrintTop);
				Assert.Equal("易碎", read.ReadData("Express", "CustomItem1"));
				// The third argument is returned when the key is missing.
				Assert.Equal("d", read.ReadData("Express", "NoSuchItem", "d"));
			}
		}

		/// <summary>
		/// Builds an order with zero fee, the order number in its item URL and a colon-separated
		/// address, which GetOrderInfo is expected to reformat.
		/// </summary>
		static O_OrderInfo Order(string no, string wangWang, string product, string quantity, string price, string date, string state)
		{
			O_OrderInfo o = new O_OrderInfo();
			o.OrderNO = no; o.WangWang = wangWang; o.ProductName = product; o.Quantity = quantity; o.SellPrice = price; o.Fee = "0";
			o.TradeDate = date; o.OrderState = state; o.ProductUrl = "http://item.taobao.com/item.htm?item_id=" + no + "&x=1";
			o.BuyerAddress.BuyerName = "买家" + no; o.BuyerAddress.Address = "浙江省:杭州市:西湖区:文三路";
			return o;
		}

		[Fact]
		public void LocalSellOrdersAreListedAndSummed()
		{
			ArrayList orders = new ArrayList();
			orders.Add(Order("A1", "buyerA", "杯子", "2", "10.5", "2024-03-05 10:00:00", "交易成功"));
			orders.Add(Order("A2", "buyerA", "杯子", "1", "10.5", "2024-03-20 11:00:00", "交易成功"));
			orders.Add(Order("B1", "buyerB", "盘子", "3", "5", "2024-04-02 09:00:00", "交易关闭"));
			orders.Add(Order("B2", "buyerB", "盘子", "1", "5", "2024-04-03 09:00:00", "交易成功"));
			SellOrder sellOrder = new SellOrder();
			// Orders are saved under seller "me", and the conditions below select them by that
			// name; the date range covers all four.
			sellOrder.SaveSellOrderList(orders, "me");

			LocalSellOrder local = new LocalSellOrder();
			O_OrderCondition c = new O_OrderCondition();
			c.BeginDate = "2024-03-01"; c.EndDate = "2024-04-30"; c.SellerWangWang = "me";
			Assert.Equal(4, local.GetSellOrderList(c).Rows.Count);
			c.KeyWord = "杯子";
			Assert.Equal(2, local.GetSellOrderList(c).Rows.Count);

			O_OrderInfo one = local.GetOrderInfo("A2");
			Assert.Equal("买家A2", one.BuyerAddress.BuyerName);
			// The colons are dropped along with 省, 市 and 区: "浙江省:杭州市:西湖区:文三路" becomes "浙江杭州西湖文三路".
			Assert.Equal("浙江杭州西湖文三路", one.BuyerAddress.Address);

			DataTable buyers = local.GetMaxBuyer();
			// buyerA's trades total 2×10.5 + 10.5 = 31.5, more than buyerB's. The result is
			// expected to hold only that single top buyer.
			Assert.Equal(1, buyers.Rows.Count);
			Assert.Equal("buyerA", buyers.Rows[0]["WangWang"].ToString());
			Assert.Equal("杯子", local.GetMaxProduct().Rows[0]["ProductName"].ToString());
			DataTable months = local.GetSumMonth();
			DataRow[] march = months.Select("TradeMonth = '2024-03'");
			// March is A1 21 + A2 10.5 = 31.5. April is 5.0 from B2 alone, so the closed trade B1
			// (3×5 = 15) is expected to be left out of the sum.
			Assert.Equal(31.5, Convert.ToDouble(march[0]["SumTradePrice"]));
			Assert.Equal(5.0, Convert.ToDouble(months.Select("TradeMonth = '2024-04'")[0]["SumTradePrice"]));

			// Removes the April orders saved under "me"; with the keyword cleared, the two March
			// orders remain.
			sellOrder.DeleteData("2024-04-01", "2024-04-30", "me");
			c.KeyWord = "";
			Assert.Equal(2, local.GetSellOrderList(c).Rows.Count);
		}
	}
}
