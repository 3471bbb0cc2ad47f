// Stand-in for the Taobao web site (sign-in, the seller's item lists and actions, sold orders, ratings,
// shop pages, the listing edit/publish forms, the tbassistant4 SOAP service and the image gateway), for the
// time sites (time.org.cn/date/, vendor-one.example/time.aspx) and for the ad feed (ads.example/Adv/Soft.xml).
// None of these can be reached here. This is a small web server bound to 127.0.0.1 that the program reaches
// through the ordinary proxy setting (http_proxy=http://127.0.0.1:PORT), so every URL in the code stays as
// written: it takes proxy requests ("GET http://host/path HTTP/1.1"), keeps its state in memory and builds
// every page from that state. Pages are GB2312, SOAP replies UTF-8, the session cookie is set for .taobao.com.
// Start: mono TaobaoSite.exe PORT [name:password ...]   (default seller: tbseller / 123456)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace TaobaoSite
{
	/// <summary>A parsed request: host, path, query and form fields (multi-valued), cookies, uploaded files.</summary>
	public class Req
	{
		public string Method, Host, Path, ContentType;
		public byte[] Body = new byte[0];
		public Dictionary<string, List<string>> Query = new Dictionary<string, List<string>>();
		public Dictionary<string, List<string>> Form = new Dictionary<string, List<string>>();
		public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		public Dictionary<string, string> Cookies = new Dictionary<string, string>();

		public string Q(string name) { return First(Query, name); }
		public string F(string name) { return First(Form, name); }
		public List<string> Fs(string name) { List<string> l; return Form.TryGetValue(name, out l) ? l : new List<string>(); }
		public bool Has(string name) { return Form.ContainsKey(name); }
		static string First(Dictionary<string, List<string>> d, string name)
		{
			List<string> l;
			return d.TryGetValue(name, out l) && l.Count > 0 ? l[0] : "";
		}
	}

	/// <summary>A reply: status, content type, body bytes and cookies to set.</summary>
	public class Resp
	{
		public int Status = 200;
		public string ContentType = "text/html; charset=GB2312";
		public byte[] Body = new byte[0];
		public List<string> SetCookies = new List<string>();
	}

	public partial class Site : IDisposable
	{
		public static readonly Encoding Gb = Encoding.GetEncoding(936);
		public static readonly Encoding Gb18030 = Encoding.GetEncoding(54936);
		public const int PageSize = 20;

		TcpListener m_Listener;
		Thread m_Thread;
		readonly object m_Lock = new object();
		readonly Dictionary<string, Func<Req, Resp>> m_Routes = new Dictionary<string, Func<Req, Resp>>();
		public int Port { get; private set; }

		public Site()
		{
			// host + path (lower case) to handler
			Route("member1.taobao.com/member/login.jhtml", Login);
			Route("member1.taobao.com/member/logout.jhtml", Logout);
			Route("my.taobao.com/mytaobao/home/my_taobao.jhtml", MyTaobao);
			Route("auction1.taobao.com/auction/goods/goods_on_sale.htm", OnSalePage);
			Route("upload.taobao.com/auction/goods/goods_in_stock.htm", InStockPage);
			Route("my.taobao.com/mytaobao/recommend/recommend_item.jhtml", Unrecommend);
			Route("store.taobao.com/shop/shop_category_product_list.jhtml", ShopItems);
			Route("store.taobao.com/shop/view_shop.htm", ShopPage);
			Route("auction1.taobao.com/auction/view_personal_sale_item.jhtml", SoldList1);
			Route("trade.taobao.com/trade/itemlist/list_sold_items.htm", SoldList2);
			Route("trade.taobao.com/trade/detail/trade_item_detail.htm", TradeDetail);
			Route("member1.taobao.com/member/user_contact.jhtml", UserContact);
			Route("my.taobao.com/mytaobao/rate/my_rate.htm", RateList);
			Route("rate.taobao.com/remarkbuyer.jhtml", RateBuyer);
			Route("upload.taobao.com/auction/publish/edit.htm", EditPage);
			Route("upload.taobao.com/auction/publish/publish.htm", PublishPage);
			Route("upload.taobao.com/services/tbassistant4", Soap);
			Route("upload.taobao.com/auction/assistantuploadimagegateway.do", ImageGateway);
			Route("time.org.cn/date/", TimeDate);
			Route("vendor-one.example/time.aspx", TimeNow);
			Route("www.vendor-one.example/time.aspx", TimeNow);
			Route("ads.example/adv/soft.xml", AdFeed);
			Reset();
		}

		void Route(string key, Func<Req, Resp> handler) { m_Routes[key] = handler; }

		/// <summary>Starts listening on 127.0.0.1:port (0 picks a free port, see Port).</summary>
		public void Start(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			m_Thread = new Thread(AcceptLoop);
			m_Thread.IsBackground = true;
			m_Thread.Start();
		}

		public void Dispose()
		{
			if (m_Listener != null) m_Listener.Stop();
			m_Listener = null;
		}

		public static void Main(string[] args)
		{
			Site site = new Site();
			for (int i = 1; i < args.Length; i++)
			{
				string[] np = args[i].Split(new char[] { ':' }, 2);
				if (np.Length == 2) site.AddSeller(np[0], np[1]);
			}
			site.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
			Console.WriteLine("TaobaoSite stand-in on 127.0.0.1:" + site.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = m_Listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				using (client)
				{
					NetworkStream ns = client.GetStream();
					ns.ReadTimeout = 30000;
					Req req = ReadRequest(ns);
					if (req == null) return;
					Resp resp;
					try
					{
						Func<Req, Resp> handler;
						string key = (req.Host + req.Path).ToLowerInvariant();
						lock (m_Lock)
						{
							resp = m_Routes.TryGetValue(key, out handler) ? handler(req) : NotFound();
						}
					}
					catch (Exception e)
					{
						resp = Text(e.ToString(), Encoding.UTF8);
						resp.Status = 500;
					}
					WriteResponse(ns, resp);
				}
			}
			catch (Exception) { }
		}

		static Resp NotFound()
		{
			Resp r = Html("<html><body>404 页面不存在</body></html>");
			r.Status = 404;
			return r;
		}

		#region HTTP reading and writing
		static string ReadLine(Stream s)
		{
			MemoryStream ms = new MemoryStream();
			int b;
			while ((b = s.ReadByte()) != -1)
			{
				if (b == '\n') break;
				if (b != '\r') ms.WriteByte((byte)b);
			}
			if (b == -1 && ms.Length == 0) return null;
			return Encoding.ASCII.GetString(ms.ToArray());
		}

		static byte[] ReadBytes(Stream s, int count)
		{
			byte[] buf = new byte[count];
			int done = 0, n;
			while (done < count && (n = s.Read(buf, done, count - done)) > 0) done += n;
			return buf;
		}

		Req ReadRequest(NetworkStream ns)
		{
			string line = ReadLine(ns);
			if (string.IsNullOrEmpty(line)) return null;
			string[] parts = line.Split(' ');
			Req req = new Req();
			req.Method = parts[0].ToUpperInvariant();
			string target = parts.Length > 1 ? parts[1] : "/";
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			while (!string.IsNullOrEmpty(line = ReadLine(ns)))
			{
				int c = line.IndexOf(':');
				if (c > 0) headers[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
			}
			// absolute form (through the proxy) or origin form with a Host header
			Match m = Regex.Match(target, "^https?://([^/:?]+)(:\\d+)?(.*)$", RegexOptions.IgnoreCase);
			string rest = target;
			if (m.Success) { req.Host = m.Groups[1].Value; rest = m.Groups[3].Value; }
			else { string h; headers.TryGetValue("Host", out h); req.Host = (h ?? "").Split(':')[0]; }
			if (rest == "" || rest[0] != '/') rest = "/" + rest;
			int q = rest.IndexOf('?');
			req.Path = q >= 0 ? rest.Substring(0, q) : rest;
			if (q >= 0) ParseUrlEncoded(rest.Substring(q + 1), req.Query);
			string v;
			if (headers.TryGetValue("Cookie", out v))
			{
				foreach (string kv in v.Split(';'))
				{
					int e = kv.IndexOf('=');
					if (e > 0) req.Cookies[kv.Substring(0, e).Trim()] = kv.Substring(e + 1).Trim();
				}
			}
			if (headers.TryGetValue("Expect", out v) && v.ToLowerInvariant().Contains("100-continue"))
			{
				byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
				ns.Write(cont, 0, cont.Length);
			}
			if (headers.TryGetValue("Content-Length", out v)) req.Body = ReadBytes(ns, int.Parse(v));
			else if (headers.TryGetValue("Transfer-Encoding", out v) && v.ToLowerInvariant().Contains("chunked"))
			{
				MemoryStream body = new MemoryStream();
				int size;
				while ((size = Convert.ToInt32(ReadLine(ns).Split(';')[0].Trim(), 16)) > 0)
				{
					byte[] chunk = ReadBytes(ns, size);
					body.Write(chunk, 0, chunk.Length);
					ReadLine(ns);
				}
				ReadLine(ns);
				req.Body = body.ToArray();
			}
			headers.TryGetValue("Content-Type", out req.ContentType);
			req.ContentType = req.ContentType ?? "";
			if (req.ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) ParseMultipart(req);
			else if (req.Method == "POST" && !req.ContentType.StartsWith("text/xml")) ParseUrlEncoded(Gb18030.GetString(req.Body), req.Form);
			return req;
		}

		static void WriteResponse(Stream s, Resp resp)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("HTTP/1.1 " + resp.Status + (resp.Status == 200 ? " OK" : " Error") + "\r\n");
			sb.Append("Content-Type: " + resp.ContentType + "\r\n");
			sb.Append("Content-Length: " + resp.Body.Length + "\r\n");
			foreach (string c in resp.SetCookies) sb.Append("Set-Cookie: " + c + "\r\n");
			// Mono reads Proxy-Connection when it goes through a proxy; without it a closed connection is used again
			sb.Append("Connection: close\r\nProxy-Connection: close\r\n\r\n");
			byte[] head = Encoding.ASCII.GetBytes(sb.ToString());
			s.Write(head, 0, head.Length);
			s.Write(resp.Body, 0, resp.Body.Length);
			s.Flush();
		}

		/// <summary>
		/// Decodes a=b&amp;c=d in GB18030. The program escapes each byte as "%" and its hex value without a
		/// leading zero ("%D%A"), so one hex digit is taken where a second does not follow.
		/// </summary>
		public static void ParseUrlEncoded(string text, Dictionary<string, List<string>> into)
		{
			foreach (string pair in text.Split('&'))
			{
				if (pair == "") continue;
				int e = pair.IndexOf('=');
				string name = UrlDecode(e >= 0 ? pair.Substring(0, e) : pair);
				string value = e >= 0 ? UrlDecode(pair.Substring(e + 1)) : "";
				List<string> l;
				if (!into.TryGetValue(name, out l)) into[name] = l = new List<string>();
				l.Add(value);
			}
		}

		public static string UrlDecode(string s)
		{
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '+') bytes.Add(32);
				else if (c == '%' && i + 1 < s.Length && Uri.IsHexDigit(s[i + 1]))
				{
					int n = i + 2 < s.Length && Uri.IsHexDigit(s[i + 2]) ? 2 : 1;
					bytes.Add(Convert.ToByte(s.Substring(i + 1, n), 16));
					i += n;
				}
				else bytes.AddRange(Gb18030.GetBytes(c.ToString()));
			}
			return Gb18030.GetString(bytes.ToArray());
		}

		/// <summary>Splits a multipart body; field values are GB18030 text, file parts are kept as bytes.</summary>
		static void ParseMultipart(Req req)
		{
			Match bm = Regex.Match(req.ContentType, "boundary=\"?([^\";]+)");
			if (!bm.Success) return;
			byte[] delim = Encoding.ASCII.GetBytes("--" + bm.Groups[1].Value);
			byte[] body = req.Body;
			int pos = IndexOf(body, delim, 0);
			while (pos >= 0)
			{
				int start = pos + delim.Length;
				if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
				int next = IndexOf(body, delim, start);
				if (next < 0) next = body.Length;
				int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				if (headEnd < 0 || headEnd > next) break;
				string head = Gb18030.GetString(body, start, headEnd - start);
				int dataStart = headEnd + 4, dataEnd = next;
				if (dataEnd - 2 >= dataStart && body[dataEnd - 2] == '\r' && body[dataEnd - 1] == '\n') dataEnd -= 2;
				byte[] data = new byte[dataEnd - dataStart];
				Array.Copy(body, dataStart, data, 0, data.Length);
				string name = Regex.Match(head, "name=\"([^\"]*)\"").Groups[1].Value;
				if (Regex.IsMatch(head, "filename=\"")) req.Files[name] = data;
				else
				{
					List<string> l;
					if (!req.Form.TryGetValue(name, out l)) req.Form[name] = l = new List<string>();
					l.Add(Gb18030.GetString(data));
				}
				pos = next < body.Length ? next : -1;
			}
		}

		static int IndexOf(byte[] hay, byte[] needle, int from)
		{
			for (int i = from; i <= hay.Length - needle.Length; i++)
			{
				int j = 0;
				while (j < needle.Length && hay[i + j] == needle[j]) j++;
				if (j == needle.Length) return i;
			}
			return -1;
		}
		#endregion

		#region replies
		public static Resp Html(string html)
		{
			Resp r = new Resp();
			r.Body = Gb.GetBytes(html);
			return r;
		}

		public static Resp Text(string text, Encoding enc)
		{
			Resp r = new Resp();
			r.ContentType = "text/plain; charset=" + enc.WebName;
			r.Body = enc.GetBytes(text);
			return r;
		}

		/// <summary>A GB2312 page with the given title and body.</summary>
		public static Resp Page(string title, string body)
		{
			return Html("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\" /><title>" + H(title)
				+ " - 淘宝网</title></head>\r\n<body>\r\n" + body + "\r\n</body></html>");
		}

		/// <summary>Escapes the five HTML special characters only; Chinese text stays as it is.</summary>
		public static string H(string s)
		{
			return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
		}

		public static string Money(decimal d) { return d.ToString("0.00"); }

		/// <summary>The page a request without a valid session gets.</summary>
		static Resp LoginPage(string message)
		{
			return Page("登录", (message == "" ? "" : "<div class=\"error\">" + H(message) + "</div>")
				+ "<form name=\"loginForm\" method=\"post\" action=\"http://member1.taobao.com/member/login.jhtml\">会员名：<input type=\"text\" name=\"TPL_username\" value=\"\" /> 密码：<input type=\"password\" name=\"TPL_password\" value=\"\" /></form>");
		}
		#endregion

		#region time sites and ad feed
		/// <summary>time.org.cn/date/: this machine's current date in its script form.</summary>
		Resp TimeDate(Req req)
		{
			DateTime now = DateTime.Now;
			return Html("nyear=" + now.ToString("yyyy") + ";nmonth=" + now.ToString("MM") + ";nday=" + now.ToString("dd") + ";nhour=" + now.ToString("HH") + ";");
		}

		/// <summary>vendor-one.example/time.aspx: this machine's current date and time as text.</summary>
		Resp TimeNow(Req req)
		{
			return Text(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Encoding.UTF8);
		}

		/// <summary>ads.example/Adv/Soft.xml: a few advertisement items.</summary>
		Resp AdFeed(Req req)
		{
			StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"gb2312\"?>\r\n<Adv>\r\n");
			foreach (string[] ad in Ads)
				sb.Append("<Item><Text value=\"" + H(ad[0]) + "\"/><Url value=\"" + H(ad[1]) + "\"/></Item>\r\n");
			sb.Append("</Adv>");
			Resp r = Html(sb.ToString());
			r.ContentType = "text/xml; charset=GB2312";
			return r;
		}
		#endregion
	}
}
