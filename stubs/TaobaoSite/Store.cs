// Stand-in for the Taobao web site: sign-in, the seller's item lists and their actions (delete, delist,
// relist, feature), the shop pages, sold orders with the buyer's address, and ratings. Every page is built
// from the state in Model.cs in the layout TaobaoDataAction's parsers read.
using System;
using System.Collections.Generic;
using System.Text;

namespace TaobaoSite
{
	public partial class Site
	{
		#region sign-in
		Resp Login(Req req)
		{
			Seller s;
			if (!m_Sellers.TryGetValue(req.F("TPL_username"), out s) || s.Password != req.F("TPL_password"))
				return LoginPage("您输入的密码和账户名不匹配，请重新输入。");
			string sid = Guid.NewGuid().ToString("N");
			m_Sessions[sid] = s;
			Resp r = Page("登录成功", "<div class=\"ok\">登录成功，正在进入我的淘宝</div>");
			r.SetCookies.Add("cookie2=" + sid + "; Domain=.taobao.com; Path=/");
			return r;
		}

		Resp Logout(Req req)
		{
			string sid;
			if (req.Cookies.TryGetValue("cookie2", out sid)) m_Sessions.Remove(sid);
			return Page("退出", "<div class=\"ok\">您已经安全退出淘宝网。</div>");
		}

		Resp MyTaobao(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			int onSale = 0, inStock = 0, credit = 0, waiting = 0;
			foreach (Item i in s.Items) if (i.OnSale) onSale++; else inStock++;
			foreach (Rating r in s.Ratings) if (!r.FromSeller) credit += int.Parse(r.Type);
			foreach (Order o in s.Orders) if (o.State == "WAIT_SELLER_SEND_GOODS") waiting++;
			return Page("我的淘宝", "<div class=\"user\">您好，" + H(s.Nick) + "</div><div class=\"credit\">卖家信用：" + credit
				+ "</div><div class=\"stat\">出售中的宝贝：" + onSale + " 仓库中的宝贝：" + inStock + " 等待发货：" + waiting + "</div>");
		}
		#endregion

		#region items on sale and in stock
		static int PageNum(string s)
		{
			int p;
			return int.TryParse(s, out p) && p > 0 ? p : 1;
		}

		static bool TitleMatch(string title, string key)
		{
			return key == "" || title.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>The items of one page, newest first.</summary>
		static List<T> Paged<T>(List<T> all, int page)
		{
			return all.GetRange(Math.Min(all.Count, (page - 1) * PageSize), Math.Max(0, Math.Min(PageSize, all.Count - (page - 1) * PageSize)));
		}

		static string Pager(int total, int page)
		{
			return "<div class=\"page\">共" + total + "条记录 共" + (total + PageSize - 1) / PageSize + "页 当前第" + page + "页</div>";
		}

		List<Item> Items(Seller s, bool onSale)
		{
			List<Item> l = s.Items.FindAll(i => i.OnSale == onSale);
			l.Sort((a, b) => b.Id.CompareTo(a.Id));
			return l;
		}

		int FeaturedCount(Seller s)
		{
			return s.Items.FindAll(i => i.OnSale && i.Featured).Count;
		}

		/// <summary>auction1 goods_on_sale.htm: the actions posted from it, then the on-sale list.</summary>
		Resp OnSalePage(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			string msg = "";
			foreach (string id in req.Fs("selectedIds"))
			{
				Item i = FindItem(s, id);
				if (i == null) continue;
				if (req.Has("event_submit_do_delete")) { s.Items.Remove(i); msg = "宝贝已删除"; }
				else if (req.Has("event_submit_do_off_shelf") && i.OnSale)
				{
					i.OnSale = i.Featured = false;
					i.Banner = "off_shelf";
					i["_fma.publi._0.pro"] = "";
					msg = "宝贝已下架";
				}
				else if (req.Has("event_submit_do_promoted") && i.OnSale && !i.Featured)
				{
					if (FeaturedCount(s) >= s.MaxShowcase) { msg = "您的橱窗位已经用完"; continue; }
					i.Featured = true;
					i["_fma.publi._0.pro"] = "1";
					msg = "橱窗推荐成功";
				}
			}
			string title = req.F("title"), recommend = req.F("recommend");
			List<Item> list = Items(s, true).FindAll(i => TitleMatch(i.Title, title)
				&& (recommend == "1" ? i.Featured : recommend == "0" ? !i.Featured : true));
			int page = PageNum(req.F("page"));
			StringBuilder sb = new StringBuilder();
			sb.Append("<div class=\"showcase\">目前系统允许您最多拥有<span class=\"H B\">" + s.MaxShowcase + "</span>件橱窗宝贝，您当前已经橱窗推荐了<span class=\"H B\">"
				+ FeaturedCount(s) + "</span>件宝贝。</div>\r\n");
			if (msg != "") sb.Append("<div class=\"msg\">" + msg + "</div>\r\n");
			sb.Append("<table class=\"goods\">\r\n<tr class=\"head\"><th>选择</th><th>宝贝名称</th><th>价格</th><th>数量</th><th>橱窗</th></tr>\r\n");
			foreach (Item i in Paged(list, page))
			{
				sb.Append("<tr class=\"item\"><td><INPUT NAME=\"selectedIds\" TYPE=\"checkbox\" VALUE=\"" + i.Id + "\"></td>");
				sb.Append("<td><A HREF=\"" + i.Url + "\" target=_blank title=\"" + H(i.Title) + "\"><img src=\"http://img.taobao.com/bao/uploaded/" + i.Id + "_sum.jpg\" border=\"0\"></A> ");
				sb.Append("<A HREF=\"" + i.Url + "\" target=_blank>" + H(i.Title) + "</A></td>");
				sb.Append("<td><font color=\"red\"><strong>一口价</strong></font><br>" + Money(i.Price) + "元</td>");
				sb.Append("<td><input type=\"text\" name=\"goods_num:" + i.Id + "\" value=\"" + i.Quantity + "\" size=\"4\" maxlength=\"6\"></td>");
				sb.Append("<td>" + (i.Featured ? "<font color=\"red\">推荐</font>" : "&nbsp;") + "</td></tr>\r\n");
			}
			sb.Append("</table>\r\n" + Pager(list.Count, page));
			return Page("出售中的宝贝", sb.ToString());
		}

		/// <summary>upload goods_in_stock.htm: relisting posted from it, then the stock list.</summary>
		Resp InStockPage(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			string msg = "";
			if (req.Has("event_submit_do_up_shelf"))
			{
				foreach (string id in req.Fs("selectedIds"))
				{
					Item i = FindItem(s, id);
					if (i == null || i.OnSale) continue;
					int q;
					if (int.TryParse(req.F("goods_num:" + i.Id), out q) && q > 0) i["_fma.publi._0.q"] = q.ToString();
					if (i.Quantity <= 0) { msg = "宝贝数量必须大于0"; continue; }
					i.OnSale = true;
					i.Banner = "";
					i.Listed = DateTime.Now;
					msg = "宝贝已上架";
				}
			}
			string title = req.F("title"), banner = req.F("banner");
			List<Item> list = Items(s, false).FindAll(i => TitleMatch(i.Title, title) && (banner == "" || i.Banner == banner));
			int page = PageNum(req.F("page"));
			StringBuilder sb = new StringBuilder();
			if (msg != "") sb.Append("<div class=\"msg\">" + msg + "</div>\r\n");
			sb.Append("<table class=\"goods\">\r\n<tr class=\"head\"><th>选择</th><th>宝贝名称</th><th>价格</th><th>数量</th><th>状态</th></tr>\r\n");
			foreach (Item i in Paged(list, page))
			{
				sb.Append("<tr class=\"item\"><td><INPUT NAME=\"selectedIds\" TYPE=\"checkbox\" VALUE=\"" + i.Id + "\"></td>");
				sb.Append("<td><A HREF=\"" + i.Url + "\" target=_blank title=\"" + H(i.Title) + "\">" + H(i.Title) + "</A></td>");
				sb.Append("<td><font color=\"red\"><strong>" + Money(i.Price) + "</strong></font> 元</td>");
				sb.Append("<td><input type=\"text\" name=\"goods_num:" + i.Id + "\" value=\"" + i.Quantity + "\" size=\"4\" maxlength=\"6\"></td>");
				sb.Append("<td>" + (i.Banner == "off_shelf" ? "已下架" : i.Banner == "sold_out" ? "已售完" : "未上架") + "</td></tr>\r\n");
			}
			sb.Append("</table>\r\n" + Pager(list.Count, page));
			return Page("仓库中的宝贝", sb.ToString());
		}

		/// <summary>my.taobao recommend_item.jhtml?subCommand=unrecommend: stops featuring the posted productID items.</summary>
		Resp Unrecommend(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			int n = 0;
			foreach (string id in req.Fs("productID"))
			{
				Item i = FindItem(s, id);
				if (i == null || !i.Featured) continue;
				i.Featured = false;
				i["_fma.publi._0.pro"] = "";
				n++;
			}
			return Page("橱窗推荐", "<div class=\"msg\">已取消" + n + "件宝贝的橱窗推荐</div>");
		}
		#endregion

		#region shop pages
		/// <summary>store shop_category_product_list.jhtml: the on-sale items of a shop category (or of the signed-in seller's shop).</summary>
		Resp ShopItems(Req req)
		{
			string catId = req.Q("shopCategoriesID");
			Seller s = null;
			long cat = 0;
			if (catId != "" && long.TryParse(catId, out cat))
			{
				foreach (Seller x in m_Sellers.Values)
					if (x.Cats.Exists(c => c.Id == cat)) s = x;
			}
			else s = SessionSeller(req);
			StringBuilder sb = new StringBuilder("<div class=\"list\">\r\n");
			int page = PageNum(req.Q("page")), total = 0;
			if (s != null)
			{
				List<Item> list = Items(s, true).FindAll(i => cat == 0 || i.InShopCat(cat));
				total = list.Count;
				foreach (Item i in Paged(list, page))
				{
					sb.Append("<div class=\"item\"><a href=\"" + i.Url + "\" target=\"_blank\"><img src=\"http://img.taobao.com/bao/uploaded/" + i.Id
						+ "_sum.jpg\" onload=\"ResizeImage(this,80,80)\" /></a><a href=\"" + i.Url + "\" target=\"_blank\">" + H(i.Title)
						+ "<br /><strong class=\"H\">" + Money(i.Price) + "</strong></a></div>\r\n");
				}
			}
			sb.Append("</div>\r\n" + Pager(total, page));
			return Page("店铺宝贝", sb.ToString());
		}

		/// <summary>GB18030 URL encoding, two hex digits a byte.</summary>
		public static string UrlEncode(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Gb18030.GetBytes(s ?? ""))
				sb.Append(char.IsLetterOrDigit((char)b) && b < 128 ? ((char)b).ToString() : "%" + b.ToString("X2"));
			return sb.ToString();
		}

		/// <summary>store view_shop.htm?shop_nick=: the shop's front page with its category links.</summary>
		Resp ShopPage(Req req)
		{
			Seller s;
			if (!m_Sellers.TryGetValue(req.Q("shop_nick"), out s)) return Page("店铺", "<div class=\"error\">您查看的店铺不存在</div>");
			string nick = UrlEncode(s.Nick);
			StringBuilder sb = new StringBuilder("<div class=\"shop-name\">" + H(s.Nick) + "的店铺</div>\r\n<div id=\"ItemCategoriesContent\"><ul>\r\n");
			sb.Append("<li><a href=\"http://store.taobao.com/shop/shop_category_product_list.jhtml?page=1&search_type=1&shop_nick=" + nick + "\"><b>所有宝贝</b></a></li>\r\n");
			foreach (ShopCat top in s.Cats.FindAll(c => c.ParentId == 0))
			{
				List<ShopCat> children = s.Cats.FindAll(c => c.ParentId == top.Id);
				if (children.Count == 0) { sb.Append("<li>" + CatLink(nick, top) + "</li>\r\n"); continue; }
				sb.Append("<li><a href=\"javascript:void(0);\">" + H(top.Name) + "</a><ul>\r\n");
				foreach (ShopCat c in children) sb.Append("<li>" + CatLink(nick, c) + "</li>\r\n");
				sb.Append("</ul></li>\r\n");
			}
			sb.Append("</ul></div>\r\n<div id=\"LinkExchange\">友情链接</div>");
			return Page(s.Nick + "的店铺", sb.ToString());
		}

		static string CatLink(string nick, ShopCat c)
		{
			return "<a href=\"http://store.taobao.com/shop/view_shop.htm?shop_nick=" + nick + "&scid=" + c.Id + "&scname=" + UrlEncode(c.Name)
				+ "&checkedRange=true\">" + H(c.Name) + "</a>";
		}
		#endregion

		#region sold orders
		/// <summary>
		/// Orders matching the search: product title and buyer nick contain the text, trade date within
		/// begin..end (yyyy-MM-dd), state by code or text ("" or ALL for any), rate "1" rated by the seller,
		/// "0" not yet.
		/// </summary>
		static List<Order> FindOrders(Seller s, string product, string buyer, string begin, string end, string state, string rate)
		{
			DateTime b, e;
			bool hasB = DateTime.TryParse(begin, out b), hasE = DateTime.TryParse(end, out e);
			List<Order> l = s.Orders.FindAll(o => TitleMatch(o.Title, product) && TitleMatch(o.BuyerNick, buyer)
				&& (!hasB || o.Date.Date >= b.Date) && (!hasE || o.Date.Date <= e.Date)
				&& (state == "" || state == "ALL" || state == o.State || state == StateText(o.State))
				&& (rate == "1" ? o.SellerRated : rate == "0" ? !o.SellerRated : true));
			l.Sort((x, y) => y.Date.CompareTo(x.Date));
			return l;
		}

		static string RateLink(Order o)
		{
			return "http://rate.taobao.com/remarkBuyer.jhtml?tradeID=" + o.Id + "&returnURL=http://trade.taobao.com/trade/itemlist/list_sold_items.htm";
		}

		/// <summary>auction1 view_personal_sale_item.jhtml?view_type=viewsold: the older sold list.</summary>
		Resp SoldList1(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			List<Order> list = FindOrders(s, req.Q("title"), req.Q("winner_nick"), req.Q("begin_date"), req.Q("end_date"), req.Q("auctionstatus"), req.Q("ratetype"));
			int page = PageNum(req.Q("page"));
			StringBuilder sb = new StringBuilder("<table class=\"sold\">\r\n<tr class=\"head\"><th>选择</th><th>宝贝</th><th>买家</th><th>姓名</th><th>信用</th><th>价格</th><th>状态</th><th>时间</th><th>评价</th><th>备注</th></tr>\r\n");
			foreach (Order o in Paged(list, page))
			{
				sb.Append("<tr class=\"trade\"><td class=\"td1\"><input type=\"checkbox\" name=\"selected\" value=\"" + o.Id + "\" /></td>");
				sb.Append("<td class=\"td2\"><a href=\"http://auction1.taobao.com/auction/trade_detail.htm?trade_id=" + o.Id + "&snap_id=" + o.Item.Id
					+ "\" target=_blank title=\"名称：" + H(o.Title) + " 出售方式：一口价   数量：" + o.Quantity + "件\">" + H(o.Title) + "</a></td>");
				sb.Append("<td class=\"td3\"><a href=\"#\" onclick=\"openContactWindow('" + H(o.BuyerNick) + "')\">" + H(o.BuyerNick) + "</a></td>");
				sb.Append("<td class=\"name\" onclick=\"openContactWindow('" + H(o.BuyerNick) + "')\">" + H(o.Name) + "</td>");
				sb.Append("<td class=\"td5\"><a href=\"http://member1.taobao.com/member/user_profile.jhtml?user_id=" + o.BuyerId + "\" target=_blank>信用</a></td>");
				sb.Append("<td class=\"td6\"><em>" + Money(o.Price) + "</em></td><td class=\"secure_trade_status\">" + StateText(o.State) + "</td>");
				sb.Append("<td class=\"td8\">" + o.Date.ToString("yyyy-MM-dd HH:mm:ss") + "</td><td class=\"td9\">"
					+ (o.SellerRated ? "已评价" : o.State == "TRADE_FINISHED" ? "<a href=\"" + RateLink(o) + "\">评价</a>" : "") + "</td>");
				sb.Append("<td class=\"td10\"><a href=\"#\">备忘录</a></td></tr>\r\n");
			}
			sb.Append("</table>\r\n" + Pager(list.Count, page));
			return Page("已卖出的宝贝", sb.ToString());
		}

		/// <summary>trade list_sold_items.htm: the sold list the program reads orders from.</summary>
		Resp SoldList2(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			List<Order> list = FindOrders(s, req.Q("_fmt.q._0.a"), "", req.Q("_fmt.q._0.bi"), req.Q("_fmt.q._0.biz"), req.Q("_fmt.q._0.au"), req.Q("_fmt.q._0.c"));
			int page = PageNum(req.Q("pageNum"));
			StringBuilder sb = new StringBuilder("<table class=\"sold-list\">\r\n<tr class=\"head\"><th>选择</th><th>宝贝</th><th>价格</th><th>买家</th><th>交易状态</th><th>评价</th><th>时间</th><th>备注</th></tr>\r\n");
			foreach (Order o in Paged(list, page))
			{
				sb.Append("<tr class=\"order-item\"><td class=\"check-col\"><input type=\"checkbox\" name=\"biz_order_id\" value=\"" + o.Id
					+ "\" /><input type=\"hidden\" id=\"payOrderId_" + o.Id + "\" value=\"" + o.Id + "\" /></td>");
				sb.Append("<td class=\"item-col\"><img width=\"50\" height=\"50\" src=\"http://img.taobao.com/bao/uploaded/" + o.Item.Id + "_sum.jpg \" />");
				sb.Append("<span class=\"item-name\" title=\"名称：" + H(o.Title) + "  出售方式：一口价  数量：" + o.Quantity + "件\"><a href=\"http://trade.taobao.com/trade/detail/tradeSnap.htm?trade_id="
					+ o.Id + "&item_id=" + o.Item.Id + "&snap=1\" target=\"_blank\">" + H(o.Title) + "</a></span></td>");
				sb.Append("<td class=\"price-col\"><span class=\"price\">" + Money(o.Price) + "</span></td>");
				sb.Append("<td class=\"person-col\"><a href=\"http://member1.taobao.com/member/user_profile.jhtml?user_id=" + o.BuyerId + "\" target=\"_blank\">"
					+ H(o.BuyerNick) + "</a><br /><span class=\"name\">" + H(o.Name) + "</span></td>");
				sb.Append("<td class=\"trade-status-col\"><a href=\"http://trade.taobao.com/trade/detail/trade_item_detail.htm?biz_order_id=" + o.Id + "\">" + StateText(o.State) + "</a></td>");
				sb.Append("<td class=\"rate-col\">" + (o.SellerRated ? "<a href=\"http://my.taobao.com/mytaobao/rate/my_rate.htm\">已评价</a>"
					: o.State == "TRADE_FINISHED" ? "<a href=\"" + RateLink(o) + "\">评价</a>" : "") + "</td>");
				sb.Append("<td>" + o.Date.ToString("yyyy-MM-dd") + "<br /><span class=\"gray time\">" + o.Date.ToString("HH:mm:ss") + "</span></td>");
				sb.Append("<td class=\"memo-col\"><span class=\"memo\">备注</span></td></tr>\r\n");
			}
			sb.Append("</table>\r\n" + Pager(list.Count, page));
			return Page("已卖出的宝贝", sb.ToString());
		}

		Order SessionOrder(Req req, string param, out Resp fail)
		{
			Seller s = SessionSeller(req);
			fail = s == null ? LoginPage("") : null;
			Order o = s == null ? null : FindOrder(s, req.Q(param));
			if (s != null && o == null) fail = Page("交易详情", "<div class=\"error\">该交易不存在</div>");
			return o;
		}

		/// <summary>trade trade_item_detail.htm?biz_order_id=: fee, the buyer's address, carrier and message.</summary>
		Resp TradeDetail(Req req)
		{
			Resp fail;
			Order o = SessionOrder(req, "biz_order_id", out fail);
			if (o == null) return fail;
			StringBuilder sb = new StringBuilder("<table class=\"order-info\">\r\n<tr><th>宝贝</th><th>单价(元)</th><th>数量</th><th>总价(元)</th><th>运费(元)</th></tr>\r\n");
			sb.Append("<tr><td class=\"item\">" + H(o.Title) + "</td><td class=\"price\">" + Money(o.Price) + "</td><td class=\"num\">" + o.Quantity
				+ "件</td><td class=\"total\">" + Money(o.Price * o.Quantity + o.Fee) + "</td><td>" + (o.Fee == 0 ? "卖家承担运费 " : Money(o.Fee) + "元") + "</td></tr>\r\n</table>\r\n");
			sb.Append("<table class=\"address\">\r\n<tr><th>交易状态：</th> <td>" + StateText(o.State) + "</td></tr>\r\n");
			sb.Append("<tr><th>买家收货地址：</th> <td>" + H(o.Name) + "，" + H(o.Mobile) + "，" + H(o.Phone) + "，" + H(o.Address) + "，" + H(o.PostCode) + "</td></tr>\r\n");
			sb.Append("<tr><th>运送方式：</th> <td>" + H(o.Carry) + "</td></tr>\r\n</table>\r\n");
			sb.Append("<div class=\"memo-box\">" + H(o.Remark) + "</div>");
			return Page("交易详情", sb.ToString());
		}

		/// <summary>member1 user_contact.jhtml?auction_win_id=: the buyer's contact card with payment and e-mail.</summary>
		Resp UserContact(Req req)
		{
			Resp fail;
			Order o = SessionOrder(req, "auction_win_id", out fail);
			if (o == null) return fail;
			StringBuilder sb = new StringBuilder("<table class=\"info\"><tr><td>运　　费：　" + (o.Fee == 0 ? "卖家承担运费" : Money(o.Fee))
				+ "</td></tr><tr><td>付款方式：　" + H(o.PayMethod) + "</td></tr></table>\r\n<h3>买家提供收货人信息</h3><table class=\"contact\">\r\n");
			string[] rows = { "姓　　名：", o.Name, "收货地址：", o.Address, "电　　话：", o.Phone, "手　　机：", o.Mobile, "邮政编码：", o.PostCode, "运送方式：", o.Carry };
			for (int k = 0; k < rows.Length; k += 2) sb.Append("<tr><td>" + rows[k] + "</td><td>" + H(rows[k + 1]) + "</td></tr>\r\n");
			sb.Append("<tr><td>电子邮件：</td><td><a href=\"mailto:" + H(o.Email) + "\" style=\"font-size:14px\">" + H(o.Email) + "</a></td></tr>\r\n</table>\r\n");
			sb.Append("<h3>买家给我的留言</h3><div class=\"message\">" + H(o.Remark) + "</div>\r\n<h3>买家的信息</h3>");
			return Page("联系方式", sb.ToString());
		}
		#endregion

		#region ratings
		static readonly string[][] RateTypes = { new string[] { "1", "good", "好评" }, new string[] { "0", "neutral", "中评" }, new string[] { "-1", "bad", "差评" } };

		/// <summary>my.taobao my_rate.htm?current_page=: the ratings on the seller's trades, both ways, newest first.</summary>
		Resp RateList(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			List<Rating> list = new List<Rating>(s.Ratings);
			list.Sort((a, b) => b.Date.CompareTo(a.Date));
			int page = PageNum(req.Q("current_page"));
			StringBuilder sb = new StringBuilder("<table class=\"rate-list\">\r\n");
			foreach (Rating r in Paged(list, page))
			{
				string[] t = Array.Find(RateTypes, x => x[0] == r.Type) ?? RateTypes[0];
				sb.Append("<tr><td class=\"rate\"><img src=\"http://img.taobao.com/my/rate/" + t[1] + ".gif\" /><span class=\"rate-type\">" + t[2] + "</span></td>");
				sb.Append("<td class=\"ItemName\"><a href=\"" + r.Order.Item.Url + "\" title=\"" + H(r.Order.Title) + "\"  target=\"_blank\">" + H(r.Order.Title) + "</a></td>");
				sb.Append("<td>Comment<noScript></noScript>" + r.Text.Replace("<", "&lt;").Replace(">", "&gt;") + "<em>[" + r.Date.ToString("yyyy-MM-dd HH:mm") + "]</em></td>");
				sb.Append("<td class=\"role\">" + (r.FromSeller ? "给买家的评价" : "来自买家的评价") + "</td>");
				sb.Append("<td class=\"buyer\">买家：<a href=\"http://member1.taobao.com/member/user_profile.jhtml?user_id=" + r.Order.BuyerId + "\" target=_blank>"
					+ H(r.Order.BuyerNick) + "</a></td></tr>\r\n");
			}
			sb.Append("</table>\r\n" + Pager(list.Count, page));
			return Page("评价管理", sb.ToString());
		}

		/// <summary>rate remarkBuyer.jhtml: the seller rates the buyer of a finished trade, once.</summary>
		Resp RateBuyer(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			Order o = FindOrder(s, req.F("tradeId"));
			string type = req.F("_fmr.ra._0.r"), error = "";
			if (o == null) error = "该交易不存在";
			else if (o.State != "TRADE_FINISHED") error = "交易成功后才能评价";
			else if (o.SellerRated) error = "您已经评价过这笔交易";
			else if (!Array.Exists(RateTypes, x => x[0] == type)) error = "请选择好评、中评或差评";
			if (error != "") return Page("评价", "<div class=\"error\">" + error + "</div>");
			s.Ratings.Add(new Rating { Order = o, FromSeller = true, Type = type, Text = req.F("_fmr.ra._0.f"), Date = DateTime.Now });
			o.SellerRated = true;
			return Page("评价", "<div class=\"ok\">评价成功</div>");
		}
		#endregion
	}
}
