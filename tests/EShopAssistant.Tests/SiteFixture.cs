using System;
using System.Net;
using TaobaoDataAction;

namespace EShopAssistant.Tests
{
	// Shared test helper: starts the Taobao site stand-in (stubs/TaobaoSite) in-process on a free loopback port and
	// sends every web request of this process to it, as http_proxy does for the program. Use as IClassFixture<SiteFixture>
	// and call Reset() at the start of a test that changes the site's state.
	public sealed class SiteFixture : IDisposable
	{
		// The default seller account the stand-in starts with (also named in SystemData\StoreList.csv).
		public const string SellerName = "tbseller";
		public const string SellerPassword = "123456";

		public readonly TaobaoSite.Site Site;
		private readonly IWebProxy m_OldProxy;

		public SiteFixture()
		{
			Site = new TaobaoSite.Site();
			Site.Start(0);
			m_OldProxy = WebRequest.DefaultWebProxy;
			WebRequest.DefaultWebProxy = new WebProxy(ProxyUrl);
		}

		public string ProxyUrl
		{
			get { return "http://127.0.0.1:" + Site.Port; }
		}

		// Back to the default seller with its sample shop, items, orders and ratings; no sessions.
		public void Reset()
		{
			Site.Reset();
		}

		// The default seller, logged in through the program's own UserLogin.
		public UserLogin Login()
		{
			UserLogin login = new UserLogin(SellerName, SellerPassword);
			login.Login();
			return login;
		}

		public void Dispose()
		{
			WebRequest.DefaultWebProxy = m_OldProxy;
			Site.Dispose();
		}
	}
}
