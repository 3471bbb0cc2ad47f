// Stand-in for the Taobao web site: the state it keeps in memory (sellers, shop categories, items, sold
// orders, ratings, sessions), the sample data a fresh seller starts with, and the category-attribute data
// the tbassistant4 service answers from.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TaobaoSite
{
	public class Seller
	{
		public string Nick, Password, UserId;
		public int MaxShowcase = 10;
		public List<ShopCat> Cats = new List<ShopCat>();
		public List<Item> Items = new List<Item>();
		public List<Order> Orders = new List<Order>();
		public List<Rating> Ratings = new List<Rating>();
		public HashSet<string> PublishIds = new HashSet<string>();
	}

	/// <summary>A shop category; ParentId 0 for a top one. A top one with children links nowhere.</summary>
	public class ShopCat
	{
		public long Id, ParentId;
		public string Name;
	}

	/// <summary>An item: its listing fields keyed by the form field names, and where it is.</summary>
	public class Item
	{
		public long Id;
		public Seller Seller;
		public Dictionary<string, string> F = new Dictionary<string, string>();
		public bool OnSale, Featured;
		/// <summary>Why an item is in stock: off_shelf (delisted), never_on_shelf, sold_out.</summary>
		public string Banner = "";
		public byte[] Picture;
		public DateTime Listed = DateTime.Now;

		public string this[string name]
		{
			get { string v; return F.TryGetValue(name, out v) ? v ?? "" : ""; }
			set { F[name] = value ?? ""; }
		}
		public string Title { get { return this["_fma.publi._0.t"]; } }
		/// <summary>The fixed price field, else the hidden copy, else the buy-now field.</summary>
		public decimal Price
		{
			get
			{
				foreach (string n in new string[] { "_fma.publi._0.b", "t", "_fma.publi._0.m" })
				{
					decimal d;
					if (decimal.TryParse(this[n], NumberStyles.Number, CultureInfo.InvariantCulture, out d) && d > 0) return d;
				}
				return 0;
			}
		}
		public int Quantity { get { int q; return int.TryParse(this["_fma.publi._0.q"], out q) ? q : 0; } }
		public string Url { get { return "http://auction1.taobao.com/auction/item_detail-0db2-" + Id + ".jhtml"; } }
		public bool InShopCat(long catId)
		{
			foreach (string s in this["_fma.publi._0.sho"].Split(','))
			{
				if (s.Trim() == catId.ToString()) return true;
				foreach (ShopCat c in Seller.Cats)
					if (c.ParentId == catId && s.Trim() == c.Id.ToString()) return true;
			}
			return false;
		}
	}

	public class Order
	{
		public long Id;
		public Item Item;
		public string Title;
		public decimal Price, Fee;
		public int Quantity;
		public string BuyerNick, BuyerId, Name, Mobile, Phone, Address, PostCode, Email, Carry, PayMethod, Remark;
		public string State;
		public DateTime Date;
		public bool SellerRated;
	}

	/// <summary>A rating on a trade, given by the buyer or (FromSeller) by the seller to the buyer.</summary>
	public class Rating
	{
		public Order Order;
		public bool FromSeller;
		public string Type, Text;
		public DateTime Date;
	}

	public partial class Site
	{
		readonly Dictionary<string, Seller> m_Sellers = new Dictionary<string, Seller>();
		readonly Dictionary<string, Seller> m_Sessions = new Dictionary<string, Seller>();
		long m_NextId;

		/// <summary>Trade states: code and the text the pages show.</summary>
		public static readonly string[][] OrderStates = {
			new string[] { "WAIT_BUYER_PAY", "等待买家付款" },
			new string[] { "WAIT_SELLER_SEND_GOODS", "买家已付款" },
			new string[] { "WAIT_BUYER_CONFIRM_GOODS", "卖家已发货" },
			new string[] { "TRADE_FINISHED", "交易成功" },
			new string[] { "TRADE_CLOSED", "交易关闭" } };

		public static string StateText(string code)
		{
			foreach (string[] s in OrderStates) if (s[0] == code) return s[1];
			return code;
		}

		/// <summary>Provinces and their cities, for the edit form's location script.</summary>
		public static readonly string[][] Zones = {
			new string[] { "上海", "上海" }, new string[] { "北京", "北京" },
			new string[] { "浙江", "杭州", "宁波", "温州" }, new string[] { "江苏", "南京", "苏州", "无锡" },
			new string[] { "广东", "广州", "深圳", "东莞" } };

		static readonly string[][] Ads = {
			new string[] { "示例网店助手新版发布", "http://www.vendor-one.example/" },
			new string[] { "批量上传宝贝，省时省力", "http://www.vendor-one.example/help.html" },
			new string[] { "网店助手使用技巧", "http://www.vendor-one.example/tips.html" } };

		/// <summary>Clears every account, session and item, and sets up the default seller tbseller / 123456.</summary>
		public void Reset()
		{
			lock (m_Lock)
			{
				m_Sellers.Clear();
				m_Sessions.Clear();
				m_NextId = 5000001;
				AddSeller("tbseller", "123456");
			}
		}

		/// <summary>Adds a seller account with a small shop: categories, items, sold orders and ratings.</summary>
		public Seller AddSeller(string nick, string password)
		{
			lock (m_Lock)
			{
				Seller s = new Seller();
				s.Nick = nick;
				s.Password = password;
				s.UserId = "U" + (m_NextId++);
				m_Sellers[nick] = s;
				ShopCat clothes = Cat(s, "服装", 0), dress = Cat(s, "连衣裙", clothes.Id), tee = Cat(s, "T恤", clothes.Id), phone = Cat(s, "手机", 0);
				Item i1 = NewItem(s, "韩版碎花雪纺连衣裙", "89.00", "20", dress, "50010850", "浙江", "杭州", true, true);
				Item i2 = NewItem(s, "纯棉圆领短袖T恤", "39.00", "50", tee, "50005701", "浙江", "杭州", true, true);
				Item i3 = NewItem(s, "修身百褶连衣裙", "129.00", "10", dress, "50010850", "上海", "上海", true, false);
				Item i4 = NewItem(s, "诺基亚N95手机", "2380.00", "3", phone, "1512", "广东", "深圳", true, false);
				NewItem(s, "条纹休闲T恤", "45.00", "30", tee, "50005701", "浙江", "杭州", true, false);
				NewItem(s, "蕾丝吊带连衣裙", "99.00", "8", dress, "50010850", "浙江", "杭州", false, false).Banner = "off_shelf";
				NewItem(s, "摩托罗拉V8手机", "1680.00", "5", phone, "1512", "广东", "深圳", false, false).Banner = "never_on_shelf";
				DateTime now = DateTime.Now;
				Order o1 = NewOrder(s, i1, 1, "快乐小李", "李明", "13800138000", "021-64001234", "上海:上海市:徐汇区:漕溪北路100号", "200030", "TRADE_FINISHED", now.AddDays(-10), 10, "请尽快发货");
				NewOrder(s, i2, 2, "王芳芳", "王芳", "13900139000", "0571-88001234", "浙江省:杭州市:西湖区:文三路200号", "310012", "WAIT_SELLER_SEND_GOODS", now.AddDays(-2), 0, "");
				Order o3 = NewOrder(s, i4, 1, "快乐小李", "李明", "13800138000", "021-64001234", "上海:上海市:徐汇区:漕溪北路100号", "200030", "TRADE_FINISHED", now.AddDays(-20), 15, "");
				NewOrder(s, i3, 1, "赵强强", "赵强", "13700137000", "", "江苏省:南京市:鼓楼区:中山路8号", "210008", "TRADE_CLOSED", now.AddDays(-5), 12, "");
				s.Ratings.Add(new Rating { Order = o3, Type = "1", Text = "手机很好，卖家发货很快", Date = now.AddDays(-15) });
				s.Ratings.Add(new Rating { Order = o3, FromSeller = true, Type = "1", Text = "爽快的买家，欢迎再来", Date = now.AddDays(-14) });
				o3.SellerRated = true;
				return s;
			}
		}

		ShopCat Cat(Seller s, string name, long parent)
		{
			ShopCat c = new ShopCat { Id = m_NextId++, Name = name, ParentId = parent };
			s.Cats.Add(c);
			return c;
		}

		Item NewItem(Seller s, string title, string price, string qty, ShopCat cat, string category, string prov, string city, bool onSale, bool featured)
		{
			Item i = Blank(s);
			i.Id = m_NextId++;
			i.OnSale = onSale;
			i.Featured = featured;
			i["_fma.publi._0.t"] = title;
			i["_fma.publi._0.b"] = price;
			i["_fma.publi._0.m"] = price;
			i["t"] = price;
			i["_fma.publi._0.q"] = qty;
			i["_fma.publi._0.ca"] = category;
			i["_fma.publi._0.pr"] = prov;
			i["_fma.publi._0.c"] = city;
			i["_fma.publi._0.sho"] = cat == null ? "" : cat.Id.ToString();
			i["_fma.publi._0.d"] = i["oldDesc"] = "<p>" + title + "，质量保证，欢迎选购。</p>";
			i["_fma.publi._0.pro"] = featured ? "1" : "";
			s.Items.Add(i);
			return i;
		}

		/// <summary>A new item's listing fields before the seller fills them in.</summary>
		static Item Blank(Seller s)
		{
			Item i = new Item { Seller = s };
			string[] defaults = { "_fma.publi._0.a", "a", "_fma.publi._0.st", "5", "at", "1", "_fma.publi._0.in", "0",
				"_fma.publi._0.bu", "1", "_fma.publi._0.isop", "false", "_fma.publi._0.sh", "1", "_fma.publi._0.isa", "false",
				"_fma.publi._0.se", "10", "_fma.publi._0.sec", "15", "_fma.publi._0.secu", "30", "_fma.publi._0.h", "0", "_fma.publi._0.ha", "0",
				"_fma.publi._0.secur", "1", "_fma.publi._0.du", "7", "_now", "0", "_fma.publi._0.r", "A", "selPPay", "false", "action", "publish/publishAction" };
			for (int k = 0; k < defaults.Length; k += 2) i[defaults[k]] = defaults[k + 1];
			return i;
		}

		Order NewOrder(Seller s, Item item, int qty, string nick, string name, string mobile, string phone, string address, string post, string state, DateTime date, decimal fee, string remark)
		{
			Order o = new Order { Id = m_NextId++, Item = item, Title = item.Title, Price = item.Price, Quantity = qty, BuyerNick = nick,
				BuyerId = "B" + Math.Abs(nick.GetHashCode() % 100000), Name = name, Mobile = mobile, Phone = phone, Address = address,
				PostCode = post, Email = "buyer" + Math.Abs(nick.GetHashCode() % 1000) + "@example.com", Carry = fee == 0 ? "卖家承担运费" : "快递",
				PayMethod = "支付宝", Remark = remark, State = state, Date = date, Fee = fee };
			s.Orders.Add(o);
			return o;
		}

		/// <summary>A seller account by nick, or null.</summary>
		public Seller FindSeller(string nick)
		{
			lock (m_Lock)
			{
				Seller s;
				return m_Sellers.TryGetValue(nick, out s) ? s : null;
			}
		}

		/// <summary>The seller of the request's session cookie, or null.</summary>
		Seller SessionSeller(Req req)
		{
			string sid;
			Seller s;
			return req.Cookies.TryGetValue("cookie2", out sid) && m_Sessions.TryGetValue(sid, out s) ? s : null;
		}

		Item FindItem(Seller s, string id)
		{
			foreach (Item i in s.Items) if (i.Id.ToString() == id.Trim()) return i;
			return null;
		}

		Order FindOrder(Seller s, string id)
		{
			foreach (Order o in s.Orders) if (o.Id.ToString() == id.Trim()) return o;
			return null;
		}

		#region category-attribute data of the tbassistant4 service
		/// <summary>Properties: id, name.</summary>
		static readonly Dictionary<long, string> PropNames = new Dictionary<long, string> {
			{ 20000, "品牌" }, { 20001, "型号" }, { 20509, "尺码" }, { 1627207, "颜色分类" } };
		/// <summary>Values: id, text.</summary>
		static readonly Dictionary<long, string> ValueNames = new Dictionary<long, string> {
			{ 3001, "自有品牌" }, { 3002, "其他品牌" }, { 3011, "诺基亚" }, { 3012, "摩托罗拉" },
			{ 3101, "N73" }, { 3102, "N95" }, { 3103, "V8" }, { 3104, "E6" },
			{ 28314, "S" }, { 28315, "M" }, { 28316, "L" }, { 28317, "XL" },
			{ 28320, "白色" }, { 28341, "黑色" }, { 28326, "红色" } };
		/// <summary>Each property's values, in order.</summary>
		static readonly Dictionary<long, long[]> PropValues = new Dictionary<long, long[]> {
			{ 20000, new long[] { 3001, 3002, 3011, 3012 } }, { 20001, new long[] { 3101, 3102, 3103, 3104 } },
			{ 20509, new long[] { 28314, 28315, 28316, 28317 } }, { 1627207, new long[] { 28320, 28341, 28326 } } };
		/// <summary>Category, property, multi-select, required, and the values the category allows.</summary>
		class CatProp { public long Cat, Prop; public int Multi, Required; public long[] Values; }
		static readonly CatProp[] CatProps = {
			new CatProp { Cat = 50010850, Prop = 20000, Multi = 0, Required = 1, Values = new long[] { 3001, 3002 } },
			new CatProp { Cat = 50010850, Prop = 20509, Multi = 1, Required = 0, Values = new long[] { 28314, 28315, 28316, 28317 } },
			new CatProp { Cat = 50010850, Prop = 1627207, Multi = 1, Required = 0, Values = new long[] { 28320, 28341, 28326 } },
			new CatProp { Cat = 1512, Prop = 20000, Multi = 0, Required = 1, Values = new long[] { 3011, 3012 } },
			new CatProp { Cat = 1512, Prop = 1627207, Multi = 1, Required = 0, Values = new long[] { 28320, 28341 } },
			new CatProp { Cat = 50005701, Prop = 20000, Multi = 0, Required = 0, Values = new long[] { 3001, 3002 } },
			new CatProp { Cat = 50005701, Prop = 20509, Multi = 1, Required = 0, Values = new long[] { 28314, 28315, 28316, 28317 } } };
		/// <summary>Child properties: choosing value V of property P brings in property C (P, V, C).</summary>
		static readonly long[][] PropRelations = { new long[] { 20000, 3011, 20001 }, new long[] { 20000, 3012, 20001 } };
		/// <summary>Product units of a category: category, spu id, title, properties, affected properties.</summary>
		static readonly string[][] Spus = {
			new string[] { "1512", "90001", "诺基亚 N95", "20000:3011;20001:3102", "20001" },
			new string[] { "1512", "90002", "摩托罗拉 V8", "20000:3012;20001:3103", "20001" } };
		#endregion
	}
}
