// Stand-in for the Taobao web site: the listing edit and publish forms (upload.taobao.com/auction/publish/),
// the tbassistant4 SOAP service (uploadGoods4 and the seven category-attribute operations) and the image
// gateway. Forms are built from the stored item and posted fields are checked and stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml;

namespace TaobaoSite
{
	public partial class Site
	{
		/// <summary>The listing form: field name, control, options ("value|text;...").</summary>
		static readonly string[][] FormFields = {
			new string[] { "_fma.publi._0.a", "radio", "a|拍卖;b|一口价" }, new string[] { "_fma.publi._0.ca", "hidden" },
			new string[] { "_fma.publi._0.t", "text" }, new string[] { "_fma.publi._0.st", "radio", "5|全新;6|二手;8|闲置" },
			new string[] { "_fma.publi._0.im", "file" }, new string[] { "_fma.publi._0.pi", "hidden" },
			new string[] { "_fma.publi._0.d", "textarea" }, new string[] { "oldDesc", "hidden" }, new string[] { "_fma.publi._0.q", "text" },
			new string[] { "_fma.publi._0.cat", "hidden" }, new string[] { "t", "hidden" }, new string[] { "_fma.publi._0.b", "text" },
			new string[] { "_fma.publi._0.m", "text" }, new string[] { "at", "radio", "1|系统自动;2|自定义" },
			new string[] { "_fma.publi._0.in", "text" }, new string[] { "_fma.publi._0.bu", "text" },
			new string[] { "_fma.publi._0.isop", "radio", "false|否;true|是" }, new string[] { "_fma.publi._0.pr", "select" },
			new string[] { "_fma.publi._0.c", "select" }, new string[] { "_fma.publi._0.sh", "radio", "2|卖家承担运费;1|买家承担运费" },
			new string[] { "_fma.publi._0.isa", "radio", "false|不用运费模板;true|使用运费模板" }, new string[] { "_fma.publi._0.se", "text" },
			new string[] { "_fma.publi._0.sec", "text" }, new string[] { "_fma.publi._0.secu", "text" },
			new string[] { "_fma.publi._0.h", "radio", "0|无;1|有" }, new string[] { "_fma.publi._0.ha", "radio", "0|无;1|有" },
			new string[] { "_fma.publi._0.secur", "hidden" }, new string[] { "_fma.publi._0.sho", "select" },
			new string[] { "_fma.publi._0.du", "radio", "7|7天;14|14天" }, new string[] { "_now", "radio", "0|立刻上架;1|设定上架时间;2|放入仓库" },
			new string[] { "_date", "text" }, new string[] { "_hour", "select" }, new string[] { "_minute", "select" },
			new string[] { "_fma.publi._0.r", "checkbox", "A|自动重发" }, new string[] { "_fma.publi._0.pro", "checkbox", "1|橱窗推荐" },
			new string[] { "_fma.publi._0.sto", "textarea" }, new string[] { "_fma.publi._0.po", "hidden" }, new string[] { "selPPay", "hidden" },
			new string[] { "_fma.publi._0.i", "hidden" }, new string[] { "_fma.publi._0.x", "hidden" }, new string[] { "action", "hidden" } };

		#region forms
		/// <summary>Options of a select field for this item; the stored value is always among them.</summary>
		List<string[]> Options(Item item, string name)
		{
			List<string[]> l = new List<string[]>();
			string current = item[name];
			if (name == "_fma.publi._0.pr") foreach (string[] z in Zones) l.Add(new string[] { z[0], z[0] });
			if (name == "_fma.publi._0.c")
				foreach (string[] z in Zones) if (z[0] == item["_fma.publi._0.pr"]) for (int k = 1; k < z.Length; k++) l.Add(new string[] { z[k], z[k] });
			if (name == "_fma.publi._0.sho")
			{
				l.Add(new string[] { "", "请选择" });
				foreach (ShopCat c in item.Seller.Cats) l.Add(new string[] { c.Id.ToString(), c.Name });
			}
			if (name == "_hour") for (int h = 0; h < 24; h++) l.Add(new string[] { h.ToString("00"), h.ToString("00") });
			if (name == "_minute") for (int m = 0; m < 60; m += 5) l.Add(new string[] { m.ToString("00"), m.ToString("00") });
			if (!l.Exists(o => o[0] == current)) l.Insert(0, new string[] { current, current == "" ? "请选择" : current });
			return l;
		}

		/// <summary>The province/city script the form's location selects use.</summary>
		static string CityScript(Item item)
		{
			StringBuilder sb = new StringBuilder("<script type=\"text/javascript\">\r\nfunction setCity(prov) {\r\nswitch (prov) {\r\n");
			bool found = false;
			foreach (string[] z in Zones)
			{
				sb.Append("case \"" + z[0] + "\" : var cityOptions = new Array(\"" + string.Join("\",\"", z, 1, z.Length - 1) + "\"); break;\r\n");
				found |= z[0] == item["_fma.publi._0.pr"] && Array.IndexOf(z, item["_fma.publi._0.c"], 1) > 0;
			}
			if (!found && item["_fma.publi._0.pr"] != "")
				sb.Append("case \"" + item["_fma.publi._0.pr"] + "\" : var cityOptions = new Array(\"" + item["_fma.publi._0.c"] + "\"); break;\r\n");
			return sb.Append("}\r\n}\r\n</script>\r\n").ToString();
		}

		/// <summary>The mainform with every field filled from the item; error goes into the formError block.</summary>
		Resp FormPage(string title, Item item, string action, string error)
		{
			StringBuilder sb = new StringBuilder(CityScript(item));
			if (error != "") sb.Append("<div class=\"formError\"><table><tr><td class=\"msg\">" + H(error) + "</td></tr></table></div>\r\n");
			sb.Append("<form name=\"mainform\" method=\"post\" action=\"" + H(action) + "\">\r\n");
			foreach (string[] f in FormFields)
			{
				string n = f[0], v = H(item[n]);
				switch (f[1])
				{
					case "text": sb.Append("<input type=\"text\" name=\"" + n + "\" size=\"30\" value=\"" + v + "\" />"); break;
					case "hidden": sb.Append("<input type=\"hidden\" name=\"" + n + "\" value=\"" + v + "\" />"); break;
					case "file": sb.Append("<input type=\"file\" name=\"" + n + "\" size=\"30\" />"); break;
					case "textarea": sb.Append("<textarea name=\"" + n + "\" cols=\"60\" rows=\"8\">" + v + "</textarea>"); break;
					case "select":
						sb.Append("<select name=\"" + n + "\" >");
						foreach (string[] o in Options(item, n))
							sb.Append("<option value=\"" + H(o[0]) + "\"" + (o[0] == item[n] ? " selected=\"selected\"" : "") + ">" + H(o[1]) + "</option>");
						sb.Append("</select>");
						break;
					default:
						foreach (string opt in f[2].Split(';'))
						{
							string[] o = opt.Split('|');
							sb.Append("<label><input type=\"" + f[1] + "\" name=\"" + n + "\" " + (o[0] == item[n] ? "checked=\"checked\" " : "") + "value=\"" + o[0] + "\" />" + o[1] + "</label>");
						}
						break;
				}
				sb.Append("\r\n");
			}
			sb.Append("<input type=\"submit\" name=\"" + (item.Id == 0 ? "event_submit_do_publish" : "event_submit_do_edit") + "\" value=\"确认无误，提交\" />\r\n</form>");
			return Page(title, sb.ToString());
		}

		/// <summary>Copies the posted fields onto the item. An unticked checkbox is not posted and clears its field.</summary>
		static void ApplyForm(Item item, Req req)
		{
			foreach (string[] f in FormFields)
			{
				string n = f[0];
				if (n == "_fma.publi._0.i" || n == "_fma.publi._0.x" || n == "action" || f[1] == "file") continue;
				if (f[1] == "checkbox") item[n] = req.F(n);
				else if (req.Has(n) && (n != "_fma.publi._0.cat" || req.F(n) != "")) item[n] = req.F(n);
			}
			item["oldDesc"] = item["_fma.publi._0.d"];
		}

		static bool Positive(string s, bool integer)
		{
			decimal d;
			return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) && d > 0 && (!integer || d == decimal.Truncate(d));
		}

		/// <summary>The first thing wrong with a listing, or "".</summary>
		static string Check(Item item)
		{
			string price = item["_fma.publi._0.b"] != "" ? item["_fma.publi._0.b"] : item["t"];
			if (item.Title.Trim() == "") return "宝贝标题不能为空";
			if (item["_fma.publi._0.ca"].Trim() == "") return "请选择宝贝类目";
			if (!Positive(price, false)) return "宝贝价格必须是大于0的数字";
			if (!Positive(item["_fma.publi._0.q"], true)) return "宝贝数量必须是大于0的整数";
			return "";
		}

		/// <summary>Featured follows the form's tick while showcase places are left.</summary>
		void SyncFeatured(Item item)
		{
			if (item["_fma.publi._0.pro"] != "1" || !item.OnSale) item.Featured = false;
			else if (!item.Featured && FeaturedCount(item.Seller) < item.Seller.MaxShowcase) item.Featured = true;
			item["_fma.publi._0.pro"] = item.Featured ? "1" : "";
		}

		static Item Copy(Item item)
		{
			Item c = new Item { Id = item.Id, Seller = item.Seller, OnSale = item.OnSale, Featured = item.Featured, Banner = item.Banner };
			c.F = new Dictionary<string, string>(item.F);
			return c;
		}

		/// <summary>upload edit.htm?id=: GET the listing's form, POST checks and stores the change.</summary>
		Resp EditPage(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			Item item = FindItem(s, req.Q("id"));
			if (item == null) return Page("编辑宝贝", "<div class=\"error\">该宝贝不存在或已被删除</div>");
			string action = "http://upload.taobao.com/auction/publish/edit.htm?id=" + item.Id + "&x_id=0db2";
			item["_fma.publi._0.x"] = "0db2";
			if (req.Method != "POST") return FormPage("编辑宝贝", item, action, "");
			Item changed = Copy(item);
			ApplyForm(changed, req);
			string error = Check(changed);
			if (error != "") return FormPage("编辑宝贝", changed, action, error);
			if (changed["_fma.publi._0.b"] != "") changed["t"] = changed["_fma.publi._0.b"];
			item.F = changed.F;
			SyncFeatured(item);
			return Page("编辑宝贝", "<div class=\"ok\">宝贝修改成功</div><a href=\"" + item.Url + "\">" + H(item.Title) + "</a>");
		}

		/// <summary>Puts a new item on sale, or in stock when it is to be listed later or kept in stock.</summary>
		void Place(Item item, DateTime start)
		{
			item.Id = m_NextId++;
			item.OnSale = item["_now"] != "2" && start <= DateTime.Now;
			item.Banner = item.OnSale ? "" : "never_on_shelf";
			item.Listed = start;
			item.Seller.Items.Add(item);
			SyncFeatured(item);
		}

		/// <summary>upload publish.htm: GET a blank form with a one-time publish id, POST (multipart) a new item.</summary>
		Resp PublishPage(Req req)
		{
			Seller s = SessionSeller(req);
			if (s == null) return LoginPage("");
			string action = "http://upload.taobao.com/auction/publish/publish.htm";
			Item item = Blank(s);
			string error = "";
			if (req.Method == "POST")
			{
				ApplyForm(item, req);
				error = !s.PublishIds.Contains(req.F("_fma.publi._0.i")) ? "页面已过期，请重新发布宝贝" : Check(item);
				if (error == "")
				{
					s.PublishIds.Remove(req.F("_fma.publi._0.i"));
					byte[] pic;
					if (req.Files.TryGetValue("_fma.publi._0.im", out pic)) item.Picture = pic;
					DateTime start = DateTime.Now;
					if (item["_now"] == "1" && !DateTime.TryParse(req.F("_fma.publi._0.s"), out start)
						&& !DateTime.TryParse(item["_date"] + " " + item["_hour"] + ":" + item["_minute"], out start)) start = DateTime.Now;
					Place(item, start);
					return Page("发布宝贝", "<div class=\"ok\">宝贝发布成功</div><a href=\"" + item.Url + "\">" + H(item.Title) + "</a>");
				}
			}
			string id = Guid.NewGuid().ToString("N");
			s.PublishIds.Add(id);
			item["_fma.publi._0.i"] = id;
			return FormPage("发布宝贝", item, action, error);
		}
		#endregion

		#region tbassistant4 SOAP service and image gateway
		static string X(string s) { return SecurityElement.Escape(s ?? ""); }

		static Resp Soap(string op, string inner)
		{
			Resp r = Text("<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><soapenv:Body>"
				+ "<ns1:" + op + "Response soapenv:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:ns1=\"tbassistant4\">" + inner + "</soapenv:Body></soapenv:Envelope>", Encoding.UTF8);
			r.ContentType = "text/xml; charset=utf-8";
			return r;
		}

		/// <summary>Records as multiRef elements; each field is name, xsd type, value.</summary>
		static Resp SoapRecords(string op, string type, List<string[]> records)
		{
			StringBuilder refs = new StringBuilder(), items = new StringBuilder();
			for (int k = 0; k < records.Count; k++)
			{
				items.Append("<item href=\"#id" + k + "\"/>");
				refs.Append("\r\n<multiRef id=\"id" + k + "\" soapenc:root=\"0\" soapenv:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\" xsi:type=\"ns2:" + type
					+ "\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:ns2=\"http://dataobject.tbassistant4.webservice.biz.taobao.com\">\r\n");
				string[] r = records[k];
				for (int f = 0; f < r.Length; f += 3) refs.Append("<" + r[f] + " xsi:type=\"xsd:" + r[f + 1] + "\">" + X(r[f + 2]) + "</" + r[f] + ">");
				refs.Append("</multiRef>");
			}
			return Soap(op, "<" + op + "Return xsi:type=\"soapenc:Array\" soapenc:arrayType=\"ns2:" + type + "[" + records.Count + "]\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\">"
				+ items + "</" + op + "Return></ns1:" + op + "Response>" + refs);
		}

		static Resp SoapResult(string goodsId, string message)
		{
			return Soap("uploadGoods4", "<uploadGoods4Return href=\"#id0\"/></ns1:uploadGoods4Response>\r\n<multiRef id=\"id0\" soapenc:root=\"0\" xsi:type=\"ns2:UploadResult\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:ns2=\"http://dataobject.tbassistant4.webservice.biz.taobao.com\">\r\n"
				+ "<goodsId xsi:type=\"xsd:long\">" + goodsId + "</goodsId><retCode xsi:type=\"xsd:int\">" + (goodsId == "0" ? "1" : "0") + "</retCode><retMsg xsi:type=\"xsd:string\">" + X(message) + "</retMsg></multiRef>");
		}

		static string Child(XmlNode n, string name)
		{
			foreach (XmlNode c in n.ChildNodes) if (c.LocalName == name) return c.InnerText;
			return "";
		}

		/// <summary>upload services/tbassistant4: the operation is the first element of the SOAP body; a signed-in session is needed.</summary>
		Resp Soap(Req req)
		{
			XmlDocument doc = new XmlDocument();
			XmlNode call = null;
			try
			{
				doc.LoadXml(Encoding.UTF8.GetString(req.Body));
				foreach (XmlNode n in doc.GetElementsByTagName("*")) if (n.LocalName == "Body") { call = n.FirstChild; break; }
			}
			catch (XmlException) { }
			if (call == null) return SoapResult("0", "请求格式不正确");
			Seller s = SessionSeller(req);
			XmlNode user = null;
			foreach (XmlNode c in call.ChildNodes) if (c.LocalName == "userInfo") user = c;
			if (s == null || user == null || Child(user, "name") != s.Nick) return call.LocalName == "uploadGoods4" ? SoapResult("0", "用户未登录") : SoapRecords(call.LocalName, "Object", new List<string[]>());
			if (call.LocalName == "uploadGoods4") return UploadGoods(s, call);
			long cat;
			long.TryParse(Child(call.SelectSingleNode("*[local-name()='catIds']") ?? call, "long"), out cat);
			return CategoryData(call.LocalName, cat);
		}

		/// <summary>uploadGoods4: a new item from the goods element.</summary>
		Resp UploadGoods(Seller s, XmlNode call)
		{
			XmlNode g = call.SelectSingleNode("*[local-name()='goods']");
			if (g == null) return SoapResult("0", "请求格式不正确");
			Item item = Blank(s);
			string[] map = { "auctionType", "_fma.publi._0.a", "category", "_fma.publi._0.ca", "city", "_fma.publi._0.c", "description", "_fma.publi._0.d",
				"duration", "_fma.publi._0.du", "emsPostFee", "_fma.publi._0.secu", "fastPostFee", "_fma.publi._0.sec", "increment", "_fma.publi._0.in",
				"ordinaryPostFee", "_fma.publi._0.se", "pictURL", "_fma.publi._0.pi", "price", "_fma.publi._0.b", "price", "_fma.publi._0.m", "price", "t",
				"prov", "_fma.publi._0.pr", "quantity", "_fma.publi._0.q", "shippingOption", "_fma.publi._0.sh", "shopCategoryId", "_fma.publi._0.sho",
				"story", "_fma.publi._0.sto", "stuffStatus", "_fma.publi._0.st", "title", "_fma.publi._0.t", "approveStatus", "_now" };
			for (int k = 0; k < map.Length; k += 2) item[map[k + 1]] = Child(g, map[k]);
			item["_fma.publi._0.r"] = Child(g, "autoRepost") == "true" ? "A" : "";
			item["_fma.publi._0.h"] = Child(g, "haveInvoice") == "true" ? "1" : "0";
			item["_fma.publi._0.ha"] = Child(g, "haveGuarantee") == "true" ? "1" : "0";
			item["_fma.publi._0.pro"] = Child(g, "shopWindow") == "true" ? "1" : "";
			List<string> props = new List<string>();
			XmlNode pl = g.SelectSingleNode("*[local-name()='properties']");
			if (pl != null) foreach (XmlNode p in pl.ChildNodes) props.Add(Child(p, "propertyId") + ":" + Child(p, "valueid"));
			item["_fma.publi._0.cat"] = string.Join(";", props.ToArray());
			item["oldDesc"] = item["_fma.publi._0.d"];
			string error = Check(item);
			if (error != "") return SoapResult("0", error);
			DateTime start;
			if (!DateTime.TryParse(Child(g, "startDate"), out start)) start = DateTime.Now;
			Place(item, start);
			return SoapResult(item.Id.ToString(), "宝贝上传成功");
		}

		/// <summary>upload AssistantUploadImageGateWay.do: stores the posted picture for the goods id.</summary>
		Resp ImageGateway(Req req)
		{
			Seller s = SessionSeller(req);
			Item item = s == null ? null : FindItem(s, req.F("id"));
			byte[] pic;
			if (item == null || !req.Files.TryGetValue("image", out pic)) return Text("ERROR", Encoding.UTF8);
			item.Picture = pic;
			return Text("OK", Encoding.UTF8);
		}

		/// <summary>The seven category-attribute operations, answered for one category.</summary>
		static Resp CategoryData(string op, long cat)
		{
			List<CatProp> cps = new List<CatProp>(Array.FindAll(CatProps, c => c.Cat == cat));
			List<long> props = cps.ConvertAll(c => c.Prop);
			List<long[]> relations = new List<long[]>(Array.FindAll(PropRelations, r => props.Contains(r[0])));
			foreach (long[] r in relations) if (!props.Contains(r[2])) props.Add(r[2]);
			List<string[]> rec = new List<string[]>();
			string type = "Object";
			switch (op)
			{
				case "getCategoryProperty":
					type = "CategoryProperty";
					for (int k = 0; k < cps.Count; k++)
						rec.Add(new string[] { "aliasName", "string", PropNames[cps[k].Prop], "categoryId", "long", cat.ToString(), "multiSelected", "string", cps[k].Multi.ToString(),
							"order", "int", (k + 1).ToString(), "propertyId", "long", cps[k].Prop.ToString(), "required", "string", cps[k].Required.ToString(), "status", "string", "0" });
					break;
				case "getPropertyContent":
					type = "PropertyContent";
					foreach (long p in props) rec.Add(new string[] { "id", "long", p.ToString(), "name", "string", PropNames[p], "status", "string", "0" });
					break;
				case "getCategoryPropertyValue4":
					type = "CategoryPropertyValue";
					foreach (CatProp c in cps)
						for (int k = 0; k < c.Values.Length; k++)
							rec.Add(new string[] { "categoryId", "long", cat.ToString(), "order", "int", (k + 1).ToString(), "propertyId", "long", c.Prop.ToString(),
								"valueId", "long", c.Values[k].ToString(), "status", "string", "0" });
					break;
				case "getPropertyValue4":
					type = "PropertyValue";
					foreach (long p in props)
						for (int k = 0; k < PropValues[p].Length; k++)
							rec.Add(new string[] { "order", "int", (k + 1).ToString(), "propertyId", "long", p.ToString(), "status", "string", "0", "valueId", "long", PropValues[p][k].ToString() });
					break;
				case "getValueContent":
					type = "ValueContent";
					foreach (long p in props)
						foreach (long v in PropValues[p]) rec.Add(new string[] { "id", "long", v.ToString(), "value", "string", ValueNames[v] });
					break;
				case "getPropertyRelation":
					type = "PropertyRelation";
					foreach (long[] r in relations)
						rec.Add(new string[] { "childrenPropertyId", "long", r[2].ToString(), "propertyId", "long", r[0].ToString(), "status", "string", "0", "valueId", "long", r[1].ToString() });
					break;
				case "getPropertyValueRelation4":
					type = "PropertyValueRelation";
					foreach (string[] u in Spus)
						if (u[0] == cat.ToString())
							rec.Add(new string[] { "affectProperties", "string", u[4], "category_Id", "long", u[0], "description", "string", u[2],
								"status", "string", "0", "properties", "string", u[3], "spuId", "long", u[1], "title", "string", u[2] });
					break;
			}
			return SoapRecords(op, type, rec);
		}
		#endregion
	}
}
