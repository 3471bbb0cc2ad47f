/*
 * Exercises reading, editing and publishing listings against the in-process site from SiteFixture.
 * Each test sets the licence code, signs in and hands the login's session to StoreOperation or
 * TaobaoOnlineProduct. It then acts and reads the result back through the program's own list calls
 * or the site's seller model. The constructor resets the site, so every test starts from the same
 * sample shop. Helpers build a complete new listing and write picture bytes to a temp file for the
 * publish calls to upload.
 */
using System;
using System.Collections;
using System.IO;
using EShopAssistantCommon;
using EShopAssistantCommon.Object;
using TaobaoDataAction;
using TaobaoDataAction.Object;
using Xunit;

namespace EShopAssistant.Tests
{
	// Reading and editing listings, publishing, and the shop-category link, against the Taobao site stand-in.
	public class TaobaoListingTests : IClassFixture<SiteFixture>, IDisposable
	{
		private readonly SiteFixture m_Site;

		/// <summary>
		/// xUnit builds a new instance for each test, so the reset runs before every test while the
		/// site itself is shared.
		/// </summary>
		public TaobaoListingTests(SiteFixture site)
		{
			m_Site = site;
			site.Reset();
		}

		// The tests set the licence code themselves; the check is back in force for whatever runs next.
		public void Dispose()
		{
			TaobaoDataAction.Global.ValidCode = null;
		}

		/// <summary>
		/// Returns the first item whose title matches exactly, or null.
		/// </summary>
		private static O_SellProductInfo Find(ArrayList items, string title)
		{
			foreach (O_SellProductInfo i in items) if (i.Title == title) return i;
			return null;
		}

		private static string ImageFile(byte[] bytes)
		{
			// A GUID in the name keeps every picture file distinct.
			string file = Path.Combine(Path.GetTempPath(), "tbimg_" + Guid.NewGuid().ToString("N") + ".jpg");
			File.WriteAllBytes(file, bytes);
			return file;
		}

		private static O_SellProductInfo NewListing(string title, string image)
		{
			O_SellProductInfo info = new O_SellProductInfo();
			// Every field the publish form takes is filled; the tests change only the title, the
			// picture and the shelving fields.
			info.Title = title; info.WebsiteCategory = "50010850"; info.TradeType = "a"; info.ProductType = "5";
			info.Price = "66.00"; info.OldPrice = "66.00"; info.Quantity = "4"; info.Province = "浙江"; info.City = "杭州";
			info.Remark = "<p>描述</p>"; info.ValidPeriod = "7"; info.ImageFileName = image;
			return info;
		}

		[Fact]
		public void ListingIsReadAndEditedByTemplatesFormulaFeesAreaAndReplaceRules()
		{
			// Set before any site call.
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			UserLogin login = m_Site.Login();
			StoreOperation store = new StoreOperation();
			store.NowHttpRequest = login.NowHttpRequest;
			O_SellProductInfo listed = Find(store.GetOnSaleProductList(1, "", ""), "韩版碎花雪纺连衣裙");
			O_ProductInfo p = new O_ProductInfo();
			// ProductID and XID from the list row are copied over for GetProductInfo and
			// EditProduct.
			p.ProductID = listed.ProductID;
			p.XID = listed.XID;
			TaobaoOnlineProduct online = new TaobaoOnlineProduct();
			online.NowHttpRequest = login.NowHttpRequest;
			O_SellProductInfo info = online.GetProductInfo(p);
			Assert.Equal("89.00", info.OldPrice);
			Assert.Equal("浙江", info.Province);
			Assert.Equal("杭州", info.City);
			Assert.Equal("<p>韩版碎花雪纺连衣裙，质量保证，欢迎选购。</p>", info.Remark);

			// The rules file is restored when the block ends, so saved rules do not reach later
			// tests.
			using (new SystemDataBackup("ReplaceContext.txt"))
			{
				ReplaceContext rules = new ReplaceContext();
				rules.AddContext("碎花", "印花", "0");
				// The "1" rule is applied as a regular expression: "雪纺(\S)" captures the next
				// character, and "$1" puts it back after "真丝".
				rules.AddContext("雪纺(\\S)", "真丝$1", "1");
				rules.Save();
				// Reading into a fresh object shows that Save wrote both rules to the file.
				ReplaceContext loaded = new ReplaceContext();
				loaded.ReadSet();
				Assert.Equal(2, loaded.GetReplaceContextList().Count);
				Assert.Equal("韩版印花真丝连衣裙", loaded.ReplaceWord("韩版碎花雪纺连衣裙"));
				O_OnlineProductEditCondition condition = new O_OnlineProductEditCondition();
				// [title] and [Remark] are filled with the current values after the replace rules
				// run, and the price formula uses the current price: 89*2+1 = 179.
				condition.Title = "新款[title] NEW"; condition.Remark = "[Remark]<p>包邮</p>"; condition.Price = "[price]*2+1";
				condition.Post = "5"; condition.Express = "-1"; condition.EMS = "20"; condition.Province = "江苏"; condition.City = "苏州";
				condition.NowReplaceContext = loaded;
				online.OnlineProductEditCondition = condition;
				online.EditProduct(p);
			}
			info = online.GetProductInfo(p);
			Assert.Equal("新款韩版印花真丝连衣裙 NEW", info.Title);
			Assert.Equal("<p>韩版印花真丝连衣裙，质量保证，欢迎选购。</p><p>包邮</p>", info.Remark);
			// Both the old price and the price become 179.
			Assert.Equal(179m, decimal.Parse(info.OldPrice));
			Assert.Equal(179m, decimal.Parse(info.Price));
			Assert.Equal("5", info.PostFreight);
			Assert.Equal("15", info.ExpressFreight);
			Assert.Equal("20", info.EMSFreight);
			Assert.Equal("江苏", info.Province);
			Assert.Equal("苏州", info.City);

			string error;
			info.Quantity = "9";
			// This overload posts the whole info object and sets error to "" on success.
			online.EditProduct(info, out error);
			Assert.Equal("", error);
			Assert.Equal("9", Find(store.GetOnSaleProductList(1, "", ""), "新款韩版印花真丝连衣裙 NEW").Quantity);
			info.Title = "";
			// With an empty title the site's message comes back in error and the listing keeps its
			// old title.
			online.EditProduct(info, out error);
			Assert.Equal("宝贝标题不能为空", error);
			Assert.Equal("新款韩版印花真丝连衣裙 NEW", online.GetProductInfo(p).Title);
		}

		[Fact]
		public void ListingFormIsReadAsABrowserPostsIt()
		{
			// Fields come back in document order: the hidden input with its empty value, the text
			// input, the select's first option (none is marked selected) and the textarea's text
			// with its inner space.
			ArrayList fields = new PageFormInfo("<form name=\"mainform\"><input type=\"hidden\" value=\"\" name=\"_fma.publi._0.v\">"
				+ "<input name=\"_fma.publi._0.t\" value=\"连衣裙\" type=\"text\"><select name=\"_fma.publi._0.pr\"><option value=\"浙江\">浙江</option>"
				+ "<option value=\"江苏\">江苏</option></select><textarea name=\"_fma.publi._0.d\">新 款</textarea></form>").PostDataAL;
			ArrayList posted = new ArrayList();
			foreach (NameValue f in fields) posted.Add(f.Name + "=" + f.Value);
			Assert.Equal(new ArrayList { "_fma.publi._0.v=", "_fma.publi._0.t=连衣裙", "_fma.publi._0.pr=浙江", "_fma.publi._0.d=新 款" }, posted);
		}

		[Fact]
		public void NewItemsArePublishedByTheWebFormAndByTheAssistantService()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			UserLogin login = m_Site.Login();
			StoreOperation store = new StoreOperation();
			store.NowHttpRequest = login.NowHttpRequest;
			TaobaoOnlineProduct online = new TaobaoOnlineProduct();
			online.NowHttpRequest = login.NowHttpRequest;
			byte[] picture = { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
			TaobaoSite.Seller seller = m_Site.Site.FindSeller(SiteFixture.SellerName);

			string error;
			// The web-form overload reports success with an empty error.
			online.NewProduct(NewListing("网页发布的宝贝", ImageFile(picture)), out error);
			Assert.Equal("", error);
			O_SellProductInfo web = Find(store.GetOnSaleProductList(1, "", ""), "网页发布的宝贝");
			Assert.Equal("66.00", web.Price);
			// The seller model's stored picture must equal the uploaded bytes exactly.
			Assert.Equal(picture, seller.Items.Find(i => i.Id.ToString() == web.ProductID).Picture);
			online.NewProduct(NewListing("", ImageFile(picture)), out error);
			Assert.Equal("宝贝标题不能为空", error);

			O_SellProductInfo kept = NewListing("助手上传的宝贝", ImageFile(picture));
			kept.UpShelfType = "2";
			// The overload that takes the seller name reports success with "OK" instead of "".
			online.NewProduct(kept, SiteFixture.SellerName, out error);
			Assert.Equal("OK", error);
			// With UpShelfType "2" the new item is found in the stock list, not the on-sale list.
			O_SellProductInfo soap = Find(store.GetInStockProductList(1, "", ""), "助手上传的宝贝");
			Assert.Equal("4", soap.Quantity);
			Assert.Equal(picture, seller.Items.Find(i => i.Id.ToString() == soap.ProductID).Picture);
			online.NewProduct(NewListing("", ImageFile(picture)), SiteFixture.SellerName, out error);
			Assert.Equal("宝贝标题不能为空", error);
		}

		[Fact]
		public void ItemsPublishedByTheAssistantServiceKeepTheirShopCategoryUpShelfTimeAndAutoRelist()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			TaobaoOnlineProduct online = new TaobaoOnlineProduct();
			online.NowHttpRequest = m_Site.Login().NowHttpRequest;
			TaobaoSite.Seller seller = m_Site.Site.FindSeller(SiteFixture.SellerName);
			// Tomorrow at 09:05:01; the hour and minute fields below give 9 and 5.
			DateTime start = DateTime.Today.AddDays(1).AddHours(9).AddMinutes(5).AddSeconds(1);
			string error;
			O_SellProductInfo later = NewListing("定时上架的宝贝", ImageFile(new byte[] { 1 }));
			// Sample shop categories 1 and 2 give the two items different shop-category ids to
			// check.
			later.StoreCategory = seller.Cats[1].Id.ToString();
			later.AutoUpShelf = "A"; later.UpShelfType = "1"; later.UpShelfDate = start.ToString("yyyy-MM-dd"); later.UpShelfHour = "9"; later.UpShelfMinute = "5";
			online.NewProduct(later, SiteFixture.SellerName, out error);
			O_SellProductInfo now = NewListing("立刻上架的宝贝", ImageFile(new byte[] { 1 }));
			now.StoreCategory = seller.Cats[2].Id.ToString(); now.AutoUpShelf = "";
			online.NewProduct(now, SiteFixture.SellerName, out error);

			TaobaoSite.Item a = seller.Items.Find(i => i.Title == "定时上架的宝贝"), b = seller.Items.Find(i => i.Title == "立刻上架的宝贝");
			// The item keeps its category in the "sho" form field, is not on sale, is listed at
			// the requested time and keeps "A" in the "r" field.
			Assert.Equal(new object[] { later.StoreCategory, false, start, "A" }, new object[] { a["_fma.publi._0.sho"], a.OnSale, a.Listed, a["_fma.publi._0.r"] });
			// An empty AutoUpShelf leaves the item on sale at once with an empty "r" field.
			Assert.Equal(new object[] { now.StoreCategory, true, "" }, new object[] { b["_fma.publi._0.sho"], b.OnSale, b["_fma.publi._0.r"] });
		}

		[Fact]
		public void ShopCategoryLinkGivesTheIdThatListsItsItems()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			StoreOperation store = new StoreOperation();
			store.NowHttpRequest = m_Site.Login().NowHttpRequest;
			// The category links are read from the public shop page by URL, with no session.
			ArrayList categories = TaobaoStoreCategory.GetTaoBaoCategoryByUrl("http://store.taobao.com/shop/view_shop.htm?asker=wangwang&shop_nick=" + SiteFixture.SellerName);
			string dressUrl = null;
			foreach (O_CategoryInfo c in categories) if (c.CategoryText == "连衣裙") dressUrl = c.Url;
			// The id is taken from the category link's URL.
			string id = new TaobaoProduct().GetCategoryID(dressUrl);

			ArrayList dresses = store.GetOnSaleProductList(id, 1);
			Assert.Equal(2, dresses.Count);
			Assert.NotNull(Find(dresses, "修身百褶连衣裙"));
			// Page 2 of the two dresses is empty.
			Assert.Empty(store.GetOnSaleProductList(id, 2));
			// An empty category id lists all five on-sale items.
			Assert.Equal(5, store.GetOnSaleProductList("", 1).Count);
		}
	}
}
