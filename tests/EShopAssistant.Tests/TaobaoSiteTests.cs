/*
 * Exercises sign-in, the seller's item lists and item actions, sold orders and ratings against the
 * in-process site started by SiteFixture. It also covers the order download into the local
 * database and the licence and network-clock code. Every test starts from the reset sample shop.
 * Store() signs in a new UserLogin on each call and hands its session to a new StoreOperation.
 * Private members are reached by reflection to fire the keep-alive tick, shorten its timer and
 * wait on the clock's first fetch.
 */
using System;
using System.Collections;
using System.Net;
using System.Reflection;
using System.Threading;
using EShopAssistantAction;
using EShopAssistantAction.Object;
using TaobaoDataAction;
using TaobaoDataAction.Object;
using Xunit;

namespace EShopAssistant.Tests
{
	// Sign-in, item lists and their actions, sold orders, ratings, the order download and the network clock, against the Taobao site stand-in.
	public class TaobaoSiteTests : IClassFixture<SiteFixture>, IDisposable
	{
		private readonly SiteFixture m_Site;

		/// <summary>
		/// xUnit builds a new instance per test, so the reset runs before each one.
		/// </summary>
		public TaobaoSiteTests(SiteFixture site)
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
		/// Each call signs in again, so each StoreOperation gets its own fresh session.
		/// </summary>
		private StoreOperation Store()
		{
			StoreOperation store = new StoreOperation();
			store.NowHttpRequest = m_Site.Login().NowHttpRequest;
			return store;
		}

		private static O_SellProductInfo Find(ArrayList items, string title)
		{
			foreach (O_SellProductInfo i in items) if (i.Title == title) return i;
			return null;
		}

		/// <summary>
		/// Only ProductID is set; that is all the list-based actions below are given.
		/// </summary>
		private static O_ProductInfo Product(string id)
		{
			O_ProductInfo p = new O_ProductInfo();
			p.ProductID = id;
			return p;
		}

		[Fact]
		public void LoginChecksThePasswordKeepsTheSessionAliveAndLogsOut()
		{
			// A wrong password throws rather than returning false.
			Assert.Throws<LoginFailureException>(() => new UserLogin(SiteFixture.SellerName, "wrong").Login());
			UserLogin login = new UserLogin(SiteFixture.SellerName, SiteFixture.SellerPassword);
			Assert.True(login.Login());
			Assert.True(login.Logined);

			// the keep-alive timer's tick signs in again on a background thread
			login.SaveLoginState();
			login.Logined = false;
			// The tick signs in on a background thread, so the loop below polls for up to 200 × 50
			// ms = 10 s.
			typeof(UserLogin).GetMethod("m_LoginTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(login, new object[] { null, EventArgs.Empty });
			for (int i = 0; i < 200 && !login.Logined; i++) Thread.Sleep(50);
			Assert.True(login.Logined);

			// The same session object is used before and after logout, so the second page shows
			// whether the site ended the session.
			HttpRequest2 session = login.NowHttpRequest;
			Assert.Contains("卖家信用", session.GetPageContextByGet("http://my.taobao.com/mytaobao/home/my_taobao.jhtml"));
			login.Logout();
			Assert.False(login.Logined);
			Assert.DoesNotContain("卖家信用", session.GetPageContextByGet("http://my.taobao.com/mytaobao/home/my_taobao.jhtml"));

			// the keep-alive stops at logout and starts again at the next login
			((System.Windows.Forms.Timer)typeof(UserLogin).GetField("m_LoginTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(login)).Interval = 50;
			for (int i = 0; i < 40; i++) { System.Windows.Forms.Application.DoEvents(); Thread.Sleep(25); }
			Assert.False(login.Logined);
			login.Login();
			// Clearing the flag right after a new login shows the timer ticking again and signing
			// back in.
			login.Logined = false;
			for (int i = 0; i < 200 && !login.Logined; i++) { System.Windows.Forms.Application.DoEvents(); Thread.Sleep(25); }
			Assert.True(login.Logined);
			login.Logout();
		}

		[Fact]
		public void LoginSendsAPasswordWithFormSignsAndAPostSendsChineseText()
		{
			// The password holds &, +, = and %, which must be form-encoded for the login post to
			// match it.
			m_Site.Site.AddSeller("淘宝卖家", "a&b+c=d%e");
			Assert.True(new UserLogin("淘宝卖家", "a&b+c=d%e").Login());

			HttpRequest2 request = new HttpRequest2();
			request.CodeName = "gb2312";
			// The body is encoded by hand here: the password's special characters are
			// percent-escaped, and the Chinese user name is sent as is under gb2312.
			Assert.Contains("登录成功", request.GetPageContextByPost("http://member1.taobao.com/member/login.jhtml?ssl=false", "TPL_username=淘宝卖家&TPL_password=a%26b%2Bc%3Dd%25e"));
		}

		[Fact]
		public void APostWhenTheSiteCannotBeReachedReportsTheConnectionError()
		{
			IWebProxy site = WebRequest.DefaultWebProxy;
			// Nothing is expected to listen on port 1, so the post cannot connect.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
			HttpRequest2 request = new HttpRequest2();
			request.CodeName = "gb2312";
			// The finally puts the fixture's proxy back so later tests still reach the site.
			try { Assert.Throws<WebException>(() => request.GetPageContextByPost("http://member1.taobao.com/member/login.jhtml?ssl=false", "TPL_username=tbseller")); }
			finally { WebRequest.DefaultWebProxy = site; }
		}

		[Fact]
		public void ItemListsFilterPageAndCountTheFeaturedOnes()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			StoreOperation store = Store();
			// The arguments are page, keyword and featured filter; empty strings mean no filter.
			ArrayList onSale = store.GetOnSaleProductList(1, "", "");
			Assert.Equal(5, onSale.Count);
			O_SellProductInfo dress = Find(onSale, "韩版碎花雪纺连衣裙");
			Assert.Equal("89.00", dress.Price);
			Assert.Equal("20", dress.Quantity);
			Assert.Equal("1", dress.Recommend);
			Assert.Equal("0db2", dress.XID);
			Assert.Equal("0", Find(onSale, "修身百褶连衣裙").Recommend);
			Assert.Empty(store.GetOnSaleProductList(2, "", ""));
			Assert.Equal(2, store.GetOnSaleProductList(1, "连衣裙", "").Count);
			// The filter "1" keeps only the featured items.
			Assert.Equal(2, store.GetOnSaleProductList(1, "", "1").Count);

			ArrayList stock = store.GetInStockProductList(1, "", "");
			Assert.Equal(2, stock.Count);
			Assert.Equal("1680.00", Find(stock, "摩托罗拉V8手机").Price);
			// "off_shelf" as the second argument leaves one of the two stock items.
			Assert.Equal(1, store.GetInStockProductList(1, "off_shelf", "").Count);

			int max, featured, pages;
			// The out values are the featured limit, the featured count and the page count.
			store.GetRecommendAmount(out max, out featured, out pages);
			Assert.Equal(10, max);
			Assert.Equal(2, featured);
			Assert.Equal(1, pages);
		}

		[Fact]
		public void ItemsAreDelistedRelistedFeaturedUnfeaturedAndDeleted()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			StoreOperation store = Store();
			ArrayList onSale = store.GetOnSaleProductList(1, "", "");
			string dress = Find(onSale, "韩版碎花雪纺连衣裙").ProductID, tee = Find(onSale, "条纹休闲T恤").ProductID, phone = Find(onSale, "诺基亚N95手机").ProductID;

			store.OffShelfProduct(dress);
			store.OffShelfProduct(new ArrayList { Product(tee) });
			// Both the id and the list overloads take an item off sale: 5 − 2 = 3.
			Assert.Equal(3, store.GetOnSaleProductList(1, "", "").Count);
			ArrayList stock = store.GetInStockProductList(1, "", "");
			Assert.Equal(4, stock.Count);
			O_SellProductInfo back = Find(stock, "韩版碎花雪纺连衣裙");
			back.Quantity = "7";
			// The quantity set on the stock row is used when it is relisted.
			store.UpShelfProduct(new ArrayList { back }, "");
			O_SellProductInfo relisted = Find(store.GetOnSaleProductList(1, "", ""), "韩版碎花雪纺连衣裙");
			Assert.Equal("7", relisted.Quantity);
			// The relisted dress is no longer featured.
			Assert.Equal("0", relisted.Recommend);

			store.RecommendProduct(new ArrayList { Product(dress), Product(phone) });
			int max, featured, pages;
			store.GetRecommendAmount(out max, out featured, out pages);
			// Two were featured before; relisting the dress dropped it to 1, and featuring the
			// dress and the phone gives 3.
			Assert.Equal(3, featured);
			store.CancelRecommendProduct(new ArrayList { Product(phone) });
			Assert.Equal("0", Find(store.GetOnSaleProductList(1, "", ""), "诺基亚N95手机").Recommend);
			// With the phone unfeatured, two featured items remain.
			Assert.Equal(2, store.GetOnSaleProductList(1, "", "1").Count);

			store.DeleteProduct(phone);
			store.DeleteProduct(new ArrayList { Product(dress), Product(tee) });
			// Deleting the phone and the relisted dress leaves 4 − 2 = 2 on sale.
			Assert.Equal(2, store.GetOnSaleProductList(1, "", "").Count);
			// The tee was in stock, and the list delete removes it there too.
			Assert.Null(Find(store.GetInStockProductList(1, "", ""), "条纹休闲T恤"));
		}

		[Fact]
		public void SoldOrdersAreSearchedPagedAndGiveTheBuyersAddress()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			StoreOperation store = Store();
			O_OrderSearchCondition all = new O_OrderSearchCondition();
			// An empty condition lists all four orders, newest first.
			ArrayList orders = store.GetSellOrderList2(1, all);
			Assert.Equal(4, orders.Count);
			Assert.Empty(store.GetSellOrderList2(2, all));
			O_OrderInfo newest = (O_OrderInfo)orders[0];
			Assert.Equal("纯棉圆领短袖T恤", newest.ProductName);
			Assert.Equal("2", newest.Quantity);
			Assert.Equal("39.00", newest.SellPrice);
			Assert.Equal("王芳芳", newest.WangWang);
			Assert.Equal("买家已付款", newest.OrderState);
			// Only the date part is compared, two days back from today.
			Assert.Equal(DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd"), newest.TradeDate.Substring(0, 10));
			Assert.Equal("", newest.RateUrl);

			// Fills in the address, fee and payment method from the order's detail.
			store.GetBuyerAddress(newest);
			Assert.Equal("王芳", newest.BuyerAddress.BuyerName);
			Assert.Equal("13900139000", newest.BuyerAddress.Mobile);
			// The address parts come back joined with ':'.
			Assert.Equal("浙江省:杭州市:西湖区:文三路200号", newest.BuyerAddress.Address);
			Assert.Equal("310012", newest.BuyerAddress.PostCode);
			Assert.Equal("0", newest.Fee);
			Assert.Equal("支付宝", newest.PayMethod);

			all.OrderState = "TRADE_FINISHED";
			Assert.Equal(2, store.GetSellOrderList2(1, all).Count);
			O_OrderSearchCondition byBuyer = new O_OrderSearchCondition();
			byBuyer.BuyerName = "快乐小李";
			// The older list call, filtered by buyer name, finds two orders.
			ArrayList older = store.GetSellOrderList(1, byBuyer);
			Assert.Equal(2, older.Count);
			Assert.Equal("李明", ((O_OrderInfo)older[0]).BuyerName);
			Assert.Equal("韩版碎花雪纺连衣裙", ((O_OrderInfo)older[0]).ProductName);
		}

		[Fact]
		public void RatingABuyerIsListedWithTheOtherRatings()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			StoreOperation store = Store();
			// Ratings are listed newest first.
			ArrayList rates = store.GetSellerRateList(1);
			Assert.Equal(2, rates.Count);
			Assert.Equal("爽快的买家，欢迎再来", ((O_RateInfo)rates[0]).Context);
			Assert.Equal("手机很好，卖家发货很快", ((O_RateInfo)rates[1]).Context);

			O_OrderSearchCondition unrated = new O_OrderSearchCondition();
			unrated.OrderState = "TRADE_FINISHED";
			unrated.RateState = "0";
			// Finished and unrated orders carry a RateUrl; the first is rated.
			O_OrderInfo order = (O_OrderInfo)store.GetSellOrderList2(1, unrated)[0];
			O_RateInfo rate = new O_RateInfo();
			rate.RateUrl = order.RateUrl;
			// RateType "0" is listed below as "中评".
			rate.RateType = "0";
			rate.Context = "按时付款";
			store.RateBuyer(rate);

			rates = store.GetSellerRateList(1);
			Assert.Equal(3, rates.Count);
			O_RateInfo mine = (O_RateInfo)rates[0];
			Assert.Equal("按时付款", mine.Context);
			Assert.Equal("中评", mine.RateTypeText);
			Assert.Equal("快乐小李", mine.BuyerName);
			Assert.Equal("韩版碎花雪纺连衣裙", mine.ProductName);
			// The rated order is the third one in the full order list.
			Assert.Equal("已评价", ((O_OrderInfo)store.GetSellOrderList2(1, new O_OrderSearchCondition())[2]).RateState);
		}

		[Fact]
		public void SellOrderDownloadsOrdersWithAddressesIntoTheLocalList()
		{
			TaobaoDataAction.Global.ValidCode = "ZCTaobaoDataAction2008-2009";
			// Deleting the .mdb files makes the program build empty databases on its next use.
			TestDatabase.ResetProgramDatabases();
			SellOrder sellOrder = new SellOrder();
			// The download comes with buyer addresses, which SaveSellOrderList stores.
			ArrayList orders = sellOrder.GetSellOrderList(Store(), new O_OrderSearchCondition(), true);
			Assert.Equal(4, orders.Count);
			sellOrder.SaveSellOrderList(orders, SiteFixture.SellerName);

			LocalSellOrder local = new LocalSellOrder();
			O_OrderCondition c = new O_OrderCondition();
			c.BeginDate = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd");
			c.EndDate = DateTime.Now.ToString("yyyy-MM-dd");
			c.SellerWangWang = SiteFixture.SellerName;
			Assert.Equal(4, local.GetSellOrderList(c).Rows.Count);
			O_OrderInfo saved = local.GetOrderInfo(((O_OrderInfo)orders[0]).OrderNO);
			Assert.Equal("王芳", saved.BuyerAddress.BuyerName);
			// The stored address drops the ':' separators and the 省, 市 and 区 suffixes seen in the
			// online address.
			Assert.Equal("浙江杭州西湖文三路200号", saved.BuyerAddress.Address);
			Assert.Equal("王芳芳", saved.WangWang);

			sellOrder.DeleteData(c.BeginDate, c.EndDate, SiteFixture.SellerName);
			// Deleting by the same date range and seller leaves no rows.
			Assert.Equal(0, local.GetSellOrderList(c).Rows.Count);
		}

		[Fact]
		public void LicenceStateTakesTheNetworkDateAndTheClockTheTimeSite()
		{
			// With no machine code, SoftUseState gives "1" and no function is allowed.
			UserLimit.MachineCode = null;
			Assert.Equal("1", UserLimit.SoftUseState());
			Assert.False(UserLimit.UserFunctionList(FunctionList.All));

			StardandTime clock = new StardandTime();
			FieldInfo first = typeof(StardandTime).GetField("m_IsFirst", BindingFlags.NonPublic | BindingFlags.Instance);
			// m_IsFirst turns false after the first network time fetch; the loop polls for up to
			// 10 s.
			for (int i = 0; i < 200 && (bool)first.GetValue(clock); i++) Thread.Sleep(50);
			// The timer is disposed so no later fetch runs after the test.
			clock.m_Timer.Dispose();
			Assert.False((bool)first.GetValue(clock));
			// NowTime must be within two minutes of the local clock.
			Assert.True(Math.Abs((clock.NowTime - DateTime.Now).TotalMinutes) < 2);
		}
	}
}
