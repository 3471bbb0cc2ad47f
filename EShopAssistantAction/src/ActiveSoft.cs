/*
 * Data-access helpers for a shop assistant. Most methods build SQL text by joining strings and run
 * it through the operator from Global.GetProductListDBOperator(), reading from or writing to
 * sell-order, attribute, product and stock-product tables. SellOrder pulls sell orders from a
 * StoreOperation page by page, and SaveSellOrderList writes them into T_TaobaoOrderList, the table
 * LocalSellOrder filters and sums. StoreList loads a CSV of stores into memory, keeps its first
 * row out of every list and delete, and rewrites the whole file after each change. StardandTime
 * keeps a clock that starts from a web page or the local clock and is moved on by a one-minute
 * timer.
 */
using System;
using System.Data;

using TaobaoDataAction.Object;

using RenveRix.DB;
using RenveRix.DB.Entity;
using RenveRix.Common;
using RenveRix.Common.CsvLib;

namespace EShopAssistantAction
{	
	/// <summary>
	/// LocalSellOrder 的摘要说明。
	/// </summary>
	public class LocalSellOrder
	{
		public LocalSellOrder()
		{
		}

		

		/// <summary>
		/// Returns the local sell orders that match every non-empty condition, as the first table
		/// of the query result. KeyWord is matched as a substring of ProductName, BuyerName or
		/// WangWang. An empty SellerWangWang or OrderState adds no filter for that field, but the
		/// date window is always applied.
		/// </summary>
		public DataTable GetSellOrderList
			(
			EShopAssistantAction.Object.O_OrderCondition _O_OrderCondition
			)
		{
			string strSql = "select ";
			strSql  = strSql + "OrderNO,ProductName,Quantity,SellPrice,Fee";
			strSql  = strSql + ",BuyerName,WangWang,Telphone,Mobile,Address";
			strSql  = strSql + ",Email,CarryMethod,Remark,TradeDate,Param1";
			strSql  = strSql + ",Param2,Param3,Param4,Param5,ProductUrl,ProductID";
			strSql  = strSql + ",SellerWangWang,OrderState,PostCode";
			strSql  = strSql + " from T_TaobaoOrderList ";
			// "0 = 0" is always true, so each optional condition below can begin with " and"
			// whatever came before it.
			strSql  = strSql + " where 0 = 0 ";
			if(_O_OrderCondition.KeyWord != "")
			{
				strSql  = strSql + " and ( ";
				strSql  = strSql + " ProductName like '%" + Util.FormatSql(_O_OrderCondition.KeyWord) + "%' ";
				strSql  = strSql + " or BuyerName like '%" + Util.FormatSql(_O_OrderCondition.KeyWord) + "%' ";
				strSql  = strSql + " or WangWang like '%" + Util.FormatSql(_O_OrderCondition.KeyWord) + "%' ";
				strSql  = strSql + " )";
			}
			strSql  = strSql + " and TradeDate > '" + Util.FormatSql(_O_OrderCondition.BeginDate) + "' ";
			// The upper bound is the day after EndDate and is exclusive, so every row from the
			// EndDate day itself is kept. An EndDate of day D becomes "< D+1". EndDate must parse
			// with Convert.ToDateTime or the call throws before any query runs.
			strSql  = strSql + " and TradeDate < '" + (Convert.ToDateTime(_O_OrderCondition.EndDate)).AddDays(1).ToString("yyyy-MM-dd") + "'";
			if(_O_OrderCondition.SellerWangWang != "")
			{
				strSql  = strSql + " and SellerWangWang = " + Util.FormatSqlParamter(_O_OrderCondition.SellerWangWang);
			}
			if(_O_OrderCondition.OrderState != "")
			{
				strSql  = strSql + " and OrderState = " + Util.FormatSqlParamter(_O_OrderCondition.OrderState);
			}
			return Global.GetProductListDBOperator().Query(strSql).Tables[0];
		}

		/// <summary>
		/// 取指定的订单
		/// </summary>
		/// <param name="orderNO"></param>
		/// <returns></returns>
		public O_OrderInfo GetOrderInfo(string orderNO)
		{
			// Returns null when no row has this OrderNO. Otherwise it uses only the first row and
			// copies a subset of the selected columns. Quantity, prices, TradeDate, OrderState and
			// the Param columns are read but not set on the result.
			string strSql;
			DataTable dt;
			O_OrderInfo orderInfo = null;

			strSql  = "select ";
			strSql  = strSql + "OrderNO,ProductName,Quantity,SellPrice,Fee";
			strSql  = strSql + ",BuyerName,WangWang,Telphone,Mobile,Address";
			strSql  = strSql + ",Email,CarryMethod,Remark,TradeDate,Param1";
			strSql  = strSql + ",Param2,Param3,Param4,Param5,ProductUrl,ProductID";
			strSql  = strSql + ",SellerWangWang,OrderState,PostCode ";
			strSql  = strSql + " from T_TaobaoOrderList ";
			strSql  = strSql + " where 0 = 0 ";
			strSql  = strSql + " and OrderNO = " + Util.FormatSqlParamter(orderNO);
			dt = Global.GetProductListDBOperator().Query(strSql).Tables[0];
			if(dt.Rows.Count > 0)
			{
				orderInfo = new O_OrderInfo();
				orderInfo.OrderNO = dt.Rows[0]["OrderNO"].ToString();
				orderInfo.ProductName = dt.Rows[0]["ProductName"].ToString();
				orderInfo.ProductUrl = dt.Rows[0]["ProductUrl"].ToString();
				orderInfo.WangWang = dt.Rows[0]["WangWang"].ToString();
				orderInfo.BuyerAddress.BuyerName = dt.Rows[0]["BuyerName"].ToString();
				orderInfo.BuyerAddress.Telphone = dt.Rows[0]["Telphone"].ToString();
				orderInfo.BuyerAddress.Mobile = dt.Rows[0]["Mobile"].ToString();
				orderInfo.BuyerAddress.PostCode = dt.Rows[0]["PostCode"].ToString();
				orderInfo.BuyerAddress.Address = dt.Rows[0]["Address"].ToString();
				orderInfo.BuyerAddress.CarryMethod = dt.Rows[0]["CarryMethod"].ToString();
				orderInfo.BuyerAddress.Remark = dt.Rows[0]["Remark"].ToString();
			}
			return orderInfo;
		}

		/// <summary>
		/// Counts orders per WangWang, leaving out rows whose OrderState is '交易关闭'. It keeps only
		/// buyers with at least two orders and returns at most 30 of them, highest count first.
		/// </summary>
		public DataTable GetMaxBuyer()
		{
			string strSql;
			strSql = "SELECT  top 30  WangWang, BuyCount FROM " +
				" (select WangWang,count(*) as BuyCount from T_TaobaoOrderList where OrderState <>'交易关闭'  group by WangWang ) AS M1 WHERE " +
				" BuyCount>=2 ORDER BY BuyCount DESC";
			return Global.GetProductListDBOperator().Query(strSql).Tables[0];
		}

		/// <summary>
		/// Same ranking as GetMaxBuyer, grouped by ProductName. The result holds up to 30 products
		/// that appear in two or more non-closed orders, highest count first.
		/// </summary>
		public DataTable GetMaxProduct()
		{
			string strSql;
			strSql = "SELECT top 30 ProductName, BuyCount FROM " +
				" (select ProductName,count(*) as BuyCount from T_TaobaoOrderList where OrderState <>'交易关闭'  group by ProductName ) AS M1 WHERE " +
				" BuyCount>=2 ORDER BY BuyCount DESC";
			return Global.GetProductListDBOperator().Query(strSql).Tables[0];
		}

		/// <summary>
		/// Groups non-closed orders by the first seven characters of TradeDate, which is the year
		/// and month when TradeDate starts with a yyyy-MM date. val() turns the stored SellPrice
		/// and Quantity into numbers first. An order with SellPrice 12.5 and Quantity 2 adds 25 to
		/// its month.
		/// </summary>
		public DataTable GetSumMonth()
		{
			string strSql;
			strSql = "SELECT left(TradeDate,7) as TradeMonth,sum(val(SellPrice) * val(Quantity))  as SumTradePrice from T_TaobaoOrderList " +
				" where OrderState <>'交易关闭' group by  left(TradeDate,7)";
			return Global.GetProductListDBOperator().Query(strSql).Tables[0];
		}
	}

	/// <summary>
	/// 数据库操作基础类
	/// </summary>
	public class ObjectManage
	{
		/// <summary>
		/// Each ObjectManage creates one entity manager on the shared product-list operator. Every
		/// CRUD method below passes its object straight through to it, and QueryObject returns its
		/// bool unchanged.
		/// </summary>
		private DBEntityObjectManage m_DBEntityObjectManage;
		public ObjectManage()
		{
			m_DBEntityObjectManage = new DBEntityObjectManage(Global.GetProductListDBOperator(),true);
		}

		public void InsertObject(object obj)
		{
			m_DBEntityObjectManage.InsertObject(obj);
		}

		public void UpdateObject(object obj)
		{
			m_DBEntityObjectManage.UpdateObject(obj);
		}

		public bool QueryObject(object obj)
		{
			return m_DBEntityObjectManage.QueryObject(obj);
		}

		public void DeleteObject(object obj)
		{
			m_DBEntityObjectManage.DeleteObject(obj);
		}		
	}

	/// <summary>
	/// OEMSoft branding in which every property returns a fixed string. The class has no state and
	/// no setup.
	/// </summary>
	public class RenveRixOEM : OEMSoft
	{
		public RenveRixOEM()
		{

		}

		public string SoftName
		{
			get
			{
				return "示例网店助手";
			}
		}

		public string SoftSellUrl
		{
			get
			{
				return "http://shop.vendor-one.example/";
			}
		}

		public string OfficialName
		{
			get
			{
				return "示例软件公司";
			}
		}

		public string OfficialUrl
		{
			get
			{
				return "http://www.vendor-one.example";
			}
		}

		public string ServiceEmail
		{
			get
			{
				return "service@vendor-one.example";
			}
		}
	}

	/// <summary>
	/// A second OEMSoft branding with the same shape as RenveRixOEM and different constant strings.
	/// </summary>
	public class QuanoLorOEM : OEMSoft
	{
		public QuanoLorOEM()
		{

		}

		public string SoftName
		{
			get
			{
				return "样例网店助手";
			}
		}

		public string SoftSellUrl
		{
			get
			{
				return "http://www.vendor-two.example";
			}
		}

		public string OfficialName
		{
			get
			{
				return "样例软件公司";
			}
		}

		public string OfficialUrl
		{
			get
			{
				return "http://www.vendor-two.example";
			}
		}

		public string ServiceEmail
		{
			get
			{
				return "support@vendor-two.example";
			}
		}
	}


	/// <summary>
	/// 商品属性
	/// </summary>
	public class ProductAttribute
	{
		#region 构造函数

		public ProductAttribute()
		{
		}
		#endregion
		/// <summary>
		/// Turns each row of GetAttributeListTable into an O_Attribute and keeps the Pos order.
		/// TypeCode comes from the argument, not the row. CustomText becomes an empty string when
		/// no custom row exists for this type, because DBNull.ToString() returns "".
		/// </summary>
		public static System.Collections.ArrayList GetAttributeList(string typeCode)
		{
			DataTable dt = GetAttributeListTable(typeCode);
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				EShopAssistantAction.Object.O_Attribute attribute = new EShopAssistantAction.Object.O_Attribute();
				attribute.TypeCode = typeCode;
				attribute.AttributeCode = dt.Rows[i]["GroupDetailListCode"].ToString();
				attribute.Text = dt.Rows[i]["Text1"].ToString();
				attribute.CustomText = dt.Rows[i]["CustomText"].ToString();
				list.Add(attribute);
			}
			return list;
		}

		public static DataTable GetAttributeListTable(string typeCode)
		{
			string strSql;
			strSql = "select ";
			strSql = strSql + " M1.GroupDetailListCode,M1.Text1,M2.CustomText ";
			strSql = strSql + " from M_GroupDetailListInfo M1";
			// The typeCode test sits in the ON clause, not in WHERE. That way every AttributeList
			// entry comes back even when this type has no custom text. Moving it to WHERE would
			// drop those rows.
			strSql = strSql + " left join M_AttributeList M2 on (M2.AttributeCode = M1.GroupDetailListCode and M2.TypeCode = " + Util.FormatSqlParamter(typeCode) + " ) ";
			strSql = strSql + " where 0 = 0 ";
			strSql = strSql + "  and M1.GroupCode = 'AttributeList' ";
			strSql = strSql + " order by M1.Pos asc";
			DataTable dt = Global.GetProductListDBOperator().Query(strSql).Tables[0];

			return dt;
		}

		/// <summary>
		/// Replaces all saved custom attributes for one type. It deletes every row for the TypeCode
		/// of the first item, then inserts each item in list order. All items are taken to share
		/// that TypeCode. Returns 1 after saving, or 0 for an empty list, in which case nothing is
		/// deleted.
		/// </summary>
		public static int SaveCustomAttribute(System.Collections.ArrayList attributeList)
		{
			if(attributeList.Count > 0)
			{
				string strSql;
				DBEntityObjectManage entityObjectManage = new DBEntityObjectManage(Global.GetProductListDBOperator(),true);


				strSql = "delete from M_AttributeList ";
				strSql = strSql + " where 0 = 0 ";
				strSql = strSql + " and TypeCode = " + Util.FormatSqlParamter(((EShopAssistantAction.Object.O_Attribute)attributeList[0]).TypeCode);
				Global.GetProductListDBOperator().Exec(strSql);
				for(int i=0;i<attributeList.Count;i++)
				{
					entityObjectManage.InsertObject((EShopAssistantAction.Object.O_Attribute)attributeList[i]);
				}
				return 1;
			}
			return 0;
		}
	}


	/// <summary>
	/// 商品列表
	/// </summary>
	public class ProductList
	{
		#region 构造函数

		public ProductList()
		{
		}
		#endregion


		/// <summary>
		/// 取得商品列表
		/// </summary>
		/// <param name="_O_ProductCondition">商品查询条件</param>
		/// <returns>商品信息</returns>
		public static DataTable GetProductList(EShopAssistantAction.Object.O_ProductCondition _O_ProductCondition)
		{
			string strSql;

			// Returns every column of M_ProductList. A non-empty KeyWord limits rows to
			// ProductName containing it, and a non-empty CategoryCode to that exact category.
			strSql = "select * from M_ProductList where 0 = 0 ";
			if(_O_ProductCondition.KeyWord != "")
			{
				strSql = strSql + " and ProductName like '%" + Util.FormatSql(_O_ProductCondition.KeyWord) + "%' ";
			}
			if(_O_ProductCondition.CategoryCode != "")
			{
				strSql = strSql + " and CategoryCode = " + Util.FormatSqlParamter(_O_ProductCondition.CategoryCode);
			}

			DataTable dt = Global.GetProductListDBOperator().Query(strSql).Tables[0];

			return dt;
		}		
	}

	/// <summary>
	/// 卖出订单操作
	/// </summary>
	public class SellOrder
	{
		public SellOrder()
		{
		}
		/// <summary>
		/// 取淘宝卖出订单
		/// </summary>
		/// <param name="_StoreOperation">站点操作</param>
		/// <param name="_O_OrderSearchCondition">查询条件</param>
		/// <returns>卖出订单列表</returns>
		public System.Collections.ArrayList GetSellOrderList(TaobaoDataAction.StoreOperation _StoreOperation
			,TaobaoDataAction.Object.O_OrderSearchCondition _O_OrderSearchCondition
			,bool ifRequireBuyInfo)
		{
			// Requests pages from 1 upward and stops at the first page with no orders, so every
			// order before that page is gathered. When ifRequireBuyInfo is true, each order is
			// passed to GetBuyerAddress before it is added. Each order is followed by a 300 ms
			// sleep, so a page of 20 orders takes at least 6 seconds.
			System.Collections.ArrayList sellOrderList = new System.Collections.ArrayList();
			System.Collections.ArrayList alpageSellOrderList;
			TaobaoDataAction.Object.O_OrderInfo orderInfo;
			int page = 1;
		
			while(true)
			{
				alpageSellOrderList = _StoreOperation.GetSellOrderList2(page,_O_OrderSearchCondition);
				if(alpageSellOrderList.Count <= 0)
				{
					break;
				}
				else
				{
					for(int j=0;j<alpageSellOrderList.Count;j++)
					{
						orderInfo = (TaobaoDataAction.Object.O_OrderInfo)alpageSellOrderList[j];
						if(ifRequireBuyInfo)
						{
							_StoreOperation.GetBuyerAddress(orderInfo);
						}
						sellOrderList.Add(orderInfo);
						System.Threading.Thread.Sleep(300);
					}
				}
				page = page + 1;
			}
			return sellOrderList;
			
		}
		/// <summary>
		/// Deletes one seller's orders inside the same date window that
		/// LocalSellOrder.GetSellOrderList uses. BeginDate is exclusive, and every row up to the
		/// end of the endDate day is removed. Unlike that query, sellerWangWang is always applied,
		/// even when empty.
		/// </summary>
		public void DeleteData(string beginDate
			,string endDate
			,string sellerWangWang)
		{
			string strSql;
			strSql = "delete from T_TaobaoOrderList where 0 = 0 ";
			
			strSql = strSql + " and TradeDate > '" + Util.FormatSql(beginDate) + "' ";
			strSql = strSql + " and TradeDate < '" + (Convert.ToDateTime(endDate)).AddDays(1).ToString("yyyy-MM-dd") + "'";
			strSql = strSql + " and SellerWangWang = " + Util.FormatSqlParamter(sellerWangWang);


			Global.GetProductListDBOperator().Exec(strSql);
		}
		/// <summary>
		/// Copies the orders into an in-memory table whose column names match T_TaobaoOrderList,
		/// then hands the whole table to BatchExec in one call. Quantity is typed Int32, SellPrice
		/// and Fee Double, and all other columns are strings. SellerWangWang comes from the
		/// argument, not from the orders.
		/// </summary>
		public void SaveSellOrderList(System.Collections.ArrayList sellOrderList
			,string sellerWangWang)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("OrderNO");
			dt.Columns.Add("ProductName");
			dt.Columns.Add("Quantity",typeof(System.Int32));
			dt.Columns.Add("SellPrice",typeof(System.Double));
			dt.Columns.Add("Fee",typeof(System.Double));
			dt.Columns.Add("BuyerName");
			dt.Columns.Add("WangWang");
			dt.Columns.Add("Telphone");
			dt.Columns.Add("Mobile");
			dt.Columns.Add("Address");
			dt.Columns.Add("Email");
			dt.Columns.Add("CarryMethod");
			dt.Columns.Add("Remark");
			dt.Columns.Add("TradeDate");
			dt.Columns.Add("SellerWangWang");
			dt.Columns.Add("Param1");
			dt.Columns.Add("Param2");
			dt.Columns.Add("Param3");
			dt.Columns.Add("Param4");
			dt.Columns.Add("Param5");
			dt.Columns.Add("ProductUrl");
			dt.Columns.Add("ProductID");
			dt.Columns.Add("OrderState");
			dt.Columns.Add("PostCode");

			for(int i=0;i<sellOrderList.Count;i++)
			{
				TaobaoDataAction.Object.O_OrderInfo orderInfo
					= (TaobaoDataAction.Object.O_OrderInfo)sellOrderList[i];
				DataRow dr = dt.NewRow();
				dr["OrderNO"] = orderInfo.OrderNO;
				dr["ProductName"] = orderInfo.ProductName;
				dr["Quantity"] = orderInfo.Quantity;
				dr["SellPrice"] = orderInfo.SellPrice;
				dr["Fee"] = orderInfo.Fee;
				if(orderInfo.BuyerName == "----")
				{
					orderInfo.BuyerName = "";
				}
				dr["BuyerName"] = orderInfo.BuyerAddress.BuyerName;
				dr["WangWang"] = orderInfo.WangWang;
				dr["Telphone"] = orderInfo.BuyerAddress.Telphone;
				dr["Mobile"] = orderInfo.BuyerAddress.Mobile;
				// These three Replace calls strip the labels "省:", "市:" and "区:" from the address.
				// They write back into the caller's order objects, so the list passed in is
				// changed too.
				orderInfo.BuyerAddress.Address = orderInfo.BuyerAddress.Address.Replace("省:","");
				orderInfo.BuyerAddress.Address = orderInfo.BuyerAddress.Address.Replace("市:","");
				orderInfo.BuyerAddress.Address = orderInfo.BuyerAddress.Address.Replace("区:","");
				dr["Address"] = orderInfo.BuyerAddress.Address;
				dr["Email"] = orderInfo.BuyerAddress.Email;
				dr["CarryMethod"] = orderInfo.BuyerAddress.CarryMethod;
				dr["Remark"] = orderInfo.BuyerAddress.Remark;
				dr["TradeDate"] = orderInfo.TradeDate;
				dr["SellerWangWang"] = sellerWangWang;
				dr["Param1"] = "";
				dr["Param2"] = "";
				dr["Param3"] = "";
				dr["Param4"] = "";
				dr["Param5"] = "";
				dr["ProductUrl"] = orderInfo.ProductUrl;
				// A new TaobaoProduct is created for every row to derive ProductID from the
				// product URL.
				dr["ProductID"] = new TaobaoDataAction.TaobaoProduct().GetProductID(orderInfo.ProductUrl);
				dr["OrderState"] = orderInfo.OrderState;
				dr["PostCode"] = orderInfo.BuyerAddress.PostCode;

				dt.Rows.Add(dr);
			}
			Global.GetProductListDBOperator().BatchExec(dt,"T_TaobaoOrderList");
		}
	}

	/// <summary>
	/// StardandDate 的摘要说明。
	/// </summary>
	class StardandDate
	{
		public StardandDate()
		{
		}
		/// <summary>
		/// 取当前日期
		/// </summary>
		/// <returns></returns>
		public static string GetNowDate()
		{
			// Downloads a page and takes year, month and day from the first regex match.
			// Rebuilding a DateTime normalises the result to yyyy-MM-dd, so a month captured as
			// "1" comes back as "01". Returns "" when nothing matches. Int32.Parse or the DateTime
			// constructor throws when the captured text is not a valid number or date.
			string url = "http://time.org.cn/date/";
			//nyear=2007;nmonth=01;nday=01;nhour=02;
			string outStrRegex = @"nyear=(?<year>.+?).nmonth=(?<month>.+?);nday=(?<day>.+?);";
			string htmlContext = HtmlPage.GetPageContextByGet(url,54936);
			System.Collections.ArrayList groupList;
			groupList = ParseContext.GetHandleGroupResult(htmlContext, outStrRegex); 
			if(groupList.Count > 0)
			{
				string year = ((System.Text.RegularExpressions.GroupCollection)groupList[0])["year"].ToString();
				string month = ((System.Text.RegularExpressions.GroupCollection)groupList[0])["month"].ToString();
				string day = ((System.Text.RegularExpressions.GroupCollection)groupList[0])["day"].ToString();
				System.DateTime nowTime = new DateTime(Int32.Parse(year),Int32.Parse(month),Int32.Parse(day));
				return nowTime.ToString("yyyy-MM-dd");
			}
			else
			{
				return "";
			}
		}
	}
	/// <summary>
	/// StardandTime 的摘要说明。
	/// </summary>
	public class StardandTime
	{
		/// <summary>
		/// m_NowTime is written by the background GetTime thread and by the timer's Tick handler,
		/// and read through NowTime and QuickRun.
		/// </summary>
		public DateTime m_NowTime;
		public string m_Url;
		public System.Windows.Forms.Timer m_Timer;
		private bool m_IsFirst;
		public StardandTime()
		{
			m_Url = "http://www.vendor-one.example/time.aspx";
			m_IsFirst = true;
			// GetTime runs once on a background thread so the page download does not block the
			// constructor. Until it sets m_NowTime, NowTime returns the default DateTime.
			System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(GetTime));
			t.IsBackground = true;
			t.Start();
			// A Windows Forms timer raises Tick through the creating thread's message loop. The
			// clock moves forward one minute per 60000 ms only while that loop is running.
			m_Timer = new System.Windows.Forms.Timer();
			m_Timer.Interval = 60000;
			m_Timer.Enabled = true;
			m_Timer.Tick +=new EventHandler(m_Timer_Tick);		
		}

		private void GetTime()
		{
			// m_NowTime is set to the local clock first, so a failed download or parse leaves the
			// local time in place. In that case m_IsFirst stays true, because the exception is
			// swallowed before the flag is cleared.
			if(m_IsFirst)
			{
				m_NowTime  = System.DateTime.Now;
				try
				{
					string context = HtmlPage.GetPageContextByGet(m_Url,65001);
					m_NowTime  = Convert.ToDateTime(context);
					m_IsFirst  = false;
				}
				catch(Exception)
				{

				}
			}
			else
			{
				m_NowTime = m_NowTime.AddMinutes(1);
			}
		}
		private void m_Timer_Tick(object sender,EventArgs e)
		{
			m_NowTime = m_NowTime.AddMinutes(1);
		}

		public DateTime NowTime
		{
			get
			{
				return m_NowTime;
			}
		}
		#region QuickRun
		public bool QuickRun
		{
			get
			{
				// Uses only the hour of the kept clock: 9 through 22 returns false and every other
				// hour true. So 22:59 gives false and 23:00 gives true.
				if(m_NowTime.Hour >= 9 && m_NowTime.Hour <= 22)
				{
					return false;
				}
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// 库存商品管理  过渡
	/// </summary>
	public class StockProductList
	{



		/// <summary>
		/// Every query and delete in this class reads this table name, so changing it points them
		/// all at another table.
		/// </summary>
		protected string TableName;

		public StockProductList()
		{
			TableName = "M_StockProductList";
		}

		/// <summary>
		/// 保存商品
		/// </summary>
		/// <param name="_O_SellProductInfo">商品基本信息</param>
		public void SaveProduct(TaobaoDataAction.Object.O_SellProductInfo _O_SellProductInfo)
		{
			// The column list and the value list must stay in the same order, 31 entries each.
			// Price fills SellPrice, StoreCategory fills ShopCategoryID, UpdateDate gets the
			// current local time and ShopID is always empty.
			string strSql;
			strSql = "insert into " + this.TableName;
			strSql = strSql + " ( ";
			strSql = strSql + "TradeType,WebsiteCategory,WebsiteCategoryText,ProductAttribute,ProductAttributeText";
			strSql = strSql + ",Title,ImageFileName,ProductType,Quantity,SellPrice";
			strSql = strSql + ",DiscountType,Province,City,Warranty,Invoice";
			strSql = strSql + ",FreightPay,PostFreight,ExpressFreight,EMSFreight,Remark";
			strSql = strSql + ",ValidPeriod,UpShelfType,AutoUpShelf,Recommend,Story";
			strSql = strSql + ",ProductID,UpshelfFailure,UpdateDate,ShopCategoryID,ShopID";
			strSql = strSql + ",UpShelfDate";
			strSql = strSql + " ) ";
			strSql = strSql + " values ";
			strSql = strSql + " ( ";
			strSql = strSql + Util.FormatSqlParamter(_O_SellProductInfo.TradeType);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.WebsiteCategory);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.WebsiteCategoryText);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ProductAttribute);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ProductAttributeText);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Title);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ImageFileName);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ProductType);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Quantity);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Price);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.DiscountType);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Province);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.City);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Warranty);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Invoice);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.FreightPay);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.PostFreight);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ExpressFreight);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.EMSFreight);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Remark);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ValidPeriod);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.UpShelfType);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.AutoUpShelf);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Recommend);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.Story);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.ProductID);
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.UpshelfFailure);
			strSql = strSql + "," + Util.FormatSqlParamter(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			strSql = strSql + "," + Util.FormatSqlParamter(_O_SellProductInfo.StoreCategory);
			strSql = strSql + "," + Util.FormatSqlParamter("");
			
			// The date, hour and minute are joined with the seconds fixed at 01. An UpShelfDate of
			// D with hour "09" and minute "30" gives "D 09:30:01". It is stored only when
			// UpShelfType is "1"; otherwise the column gets an empty string.
			string upShelfDate = _O_SellProductInfo.UpShelfDate + " " 
					+ _O_SellProductInfo.UpShelfHour + ":" + _O_SellProductInfo.UpShelfMinute
					+ ":01";
			if(_O_SellProductInfo.UpShelfType == "1")
			{
				strSql = strSql + "," + Util.FormatSqlParamter(upShelfDate);
			}
			else
			{
				strSql  = strSql + ",''";
			}
			strSql = strSql + " ) ";
			Global.GetProductListDBOperator().Exec(strSql);
		}


		/// <summary>
		/// 取得库存商品列表
		/// </summary>
		/// <param name="_O_StockProductCondition">商品查询条件</param>
		/// <returns>商品信息</returns>
		public DataTable GetStockProductList(EShopAssistantAction.Object.O_StockProductCondition _O_StockProductCondition)
		{
			string strSql;

			// Lists stock products, optionally only those whose Title contains KeyWord. The
			// selected columns are the ones GetProductInfo(DataRow) reads.
			strSql = "select ";
			strSql = strSql + "TradeType,WebsiteCategory,WebsiteCategoryText,ProductAttribute,ProductAttributeText";
			strSql = strSql + ",Title,ImageFileName,ProductType,Quantity,SellPrice";
			strSql = strSql + ",DiscountType,Province,City,Warranty,Invoice";
			strSql = strSql + ",FreightPay,PostFreight,ExpressFreight,EMSFreight,Remark";
			strSql = strSql + ",ValidPeriod,UpShelfType,AutoUpShelf,Recommend,Story";
			strSql = strSql + ",ProductID,UpshelfFailure,UpdateDate,ShopCategoryID,ShopID,UpShelfDate";
			strSql = strSql + " from " + TableName + " where 0 = 0 ";
			if(_O_StockProductCondition.KeyWord != "")
			{
				strSql = strSql + " and Title like '%" + Util.FormatSql(_O_StockProductCondition.KeyWord) + "%'";
			}

			DataTable dt = Global.GetProductListDBOperator().Query(strSql).Tables[0];

			return dt;
		}

		/// <summary>
		/// Returns the rows whose ProductID equals productID, which is an empty table when there is
		/// none.
		/// </summary>
		public DataTable GetStockProduct(string productID)
		{
			string strSql;
			strSql = "select ";
			strSql = strSql + "TradeType,WebsiteCategory,WebsiteCategoryText,ProductAttribute,ProductAttributeText";
			strSql = strSql + ",Title,ImageFileName,ProductType,Quantity,SellPrice";
			strSql = strSql + ",DiscountType,Province,City,Warranty,Invoice";
			strSql = strSql + ",FreightPay,PostFreight,ExpressFreight,EMSFreight,Remark";
			strSql = strSql + ",ValidPeriod,UpShelfType,AutoUpShelf,Recommend,Story";
			strSql = strSql + ",ProductID,UpshelfFailure,UpdateDate,ShopCategoryID,ShopID,UpShelfDate";
			strSql = strSql + " from " + TableName + " where 0 = 0 ";
			strSql = strSql + " and ProductID = " + Util.FormatSqlParamter(productID);
			return Global.GetProductListDBOperator().Query(strSql).Tables[0];
		}

		public DataTable GetStockProduct(System.Collections.ArrayList productIDList)
		{
			string strSql;
			strSql = "select ";
			strSql = strSql + "TradeType,WebsiteCategory,WebsiteCategoryText,ProductAttribute,ProductAttributeText";
			strSql = strSql + ",Title,ImageFileName,ProductType,Quantity,SellPrice";
			strSql = strSql + ",DiscountType,Province,City,Warranty,Invoice";
			strSql = strSql + ",FreightPay,PostFreight,ExpressFreight,EMSFreight,Remark";
			strSql = strSql + ",ValidPeriod,UpShelfType,AutoUpShelf,Recommend,Story";
			strSql = strSql + ",ProductID,UpshelfFailure,UpdateDate,ShopCategoryID,ShopID,UpShelfDate";
			// Joins one "ProductID = x" test per ID with OR. The list must hold at least one ID,
			// or the statement ends at WHERE. Duplicate IDs do not duplicate rows.
			strSql = strSql + " from " + TableName + " where ";
			for(int i=0;i<productIDList.Count;i++)
			{
				if(i>0)
				{
					strSql = strSql + " or ";
				}
				strSql = strSql + "  ProductID = " + Util.FormatSqlParamter(productIDList[i].ToString());
			}
			return Global.GetProductListDBOperator().Query(strSql).Tables[0];
		}

		/// <summary>
		/// Uses Rows[0], so an unknown productID throws IndexOutOfRangeException instead of
		/// returning null.
		/// </summary>
		public TaobaoDataAction.Object.O_SellProductInfo GetProductInfo(string productID)
		{
			DataTable dt = GetStockProduct(productID);
			return GetProductInfo(dt.Rows[0]);
		}

		/// <summary>
		/// Results follow the query's row order, not the order of productIDList. IDs with no stored
		/// row are simply missing from the result.
		/// </summary>
		public System.Collections.ArrayList GetProductInfo(System.Collections.ArrayList productIDList)
		{
			System.Collections.ArrayList productInfoList = new System.Collections.ArrayList();
			DataTable dt = GetStockProduct(productIDList);
			for(int i=0;i<dt.Rows.Count;i++)
			{
				productInfoList.Add(GetProductInfo(dt.Rows[i]));
			}
			return productInfoList;
		}

		/// <summary>
		/// Reverses SaveProduct. SellPrice fills both Price and OldPrice. ShopCategoryID, ShopID
		/// and UpdateDate are not read back.
		/// </summary>
		public TaobaoDataAction.Object.O_SellProductInfo GetProductInfo(DataRow dr)
		{
			TaobaoDataAction.Object.O_SellProductInfo sellProductInfo = new TaobaoDataAction.Object.O_SellProductInfo();
			sellProductInfo.TradeType = dr["TradeType"].ToString();
			sellProductInfo.WebsiteCategory = dr["WebsiteCategory"].ToString();
			sellProductInfo.WebsiteCategoryText = dr["WebsiteCategoryText"].ToString();
			sellProductInfo.ProductAttribute = dr["ProductAttribute"].ToString();
			sellProductInfo.ProductAttributeText = dr["ProductAttributeText"].ToString();
			sellProductInfo.Title = dr["Title"].ToString();
			sellProductInfo.ImageFileName = dr["ImageFileName"].ToString();
			sellProductInfo.ProductType = dr["ProductType"].ToString();
			sellProductInfo.Quantity = dr["Quantity"].ToString();
			sellProductInfo.Price = dr["SellPrice"].ToString();
			sellProductInfo.OldPrice = dr["SellPrice"].ToString();
			sellProductInfo.DiscountType = dr["DiscountType"].ToString();
			sellProductInfo.Province = dr["Province"].ToString();
			sellProductInfo.City = dr["City"].ToString();
			sellProductInfo.Warranty = dr["Warranty"].ToString();
			sellProductInfo.Invoice = dr["Invoice"].ToString();
			sellProductInfo.FreightPay = dr["FreightPay"].ToString();
			sellProductInfo.PostFreight = dr["PostFreight"].ToString();
			sellProductInfo.ExpressFreight = dr["ExpressFreight"].ToString();
			sellProductInfo.EMSFreight = dr["EMSFreight"].ToString();
			sellProductInfo.Remark = dr["Remark"].ToString();
			sellProductInfo.ValidPeriod = dr["ValidPeriod"].ToString();
			sellProductInfo.UpShelfType = dr["UpShelfType"].ToString();
			if(sellProductInfo.UpShelfType == "1")
			{
				// Splits the stored up-shelf time back into the date, hour and minute fields. The
				// seconds SaveProduct appended are dropped. This runs only for UpShelfType "1",
				// and a stored value Convert.ToDateTime cannot parse throws here.
				System.DateTime upShelfDateTime = Convert.ToDateTime(dr["UpShelfDate"].ToString());
				sellProductInfo.UpShelfDate = upShelfDateTime.ToString("yyyy-MM-dd");
				sellProductInfo.UpShelfHour = upShelfDateTime.ToString("HH");
				sellProductInfo.UpShelfMinute = upShelfDateTime.ToString("mm");
			}
			// The stored flag is mapped for the product object: "1" becomes "A", "0" becomes "",
			// and any other value is kept as stored.
			sellProductInfo.AutoUpShelf = dr["AutoUpShelf"].ToString();
			if(sellProductInfo.AutoUpShelf == "1")
			{
				sellProductInfo.AutoUpShelf = "A";
			}
			else if(sellProductInfo.AutoUpShelf == "0")
			{
				sellProductInfo.AutoUpShelf = "";
			}
			sellProductInfo.Recommend = dr["Recommend"].ToString();
			// A stored "0" becomes an empty string. Any other value is passed through unchanged.
			if(sellProductInfo.Recommend == "0")
			{
				sellProductInfo.Recommend = "";
			}
			sellProductInfo.Story = dr["Story"].ToString();
			sellProductInfo.ProductID = dr["ProductID"].ToString();
			sellProductInfo.UpshelfFailure = dr["UpshelfFailure"].ToString();
			
			return sellProductInfo;
		}

		public void DeleteProduct(string productID)
		{
			string strSql;
			strSql = "delete from " + TableName + " where 0 = 0 ";
			strSql = strSql + " and ProductID = " + Util.FormatSqlParamter(productID);
			Global.GetProductListDBOperator().Exec(strSql);
		}

		/// <summary>
		/// Removes every row matching any ID in the list, using one OR chain. Like
		/// GetStockProduct(ArrayList), it needs a non-empty list, since an empty one leaves the
		/// statement ending at WHERE.
		/// </summary>
		public void DeleteProduct(System.Collections.ArrayList productIDList)
		{
			string strSql;
			strSql = "delete from " + TableName + " where  ";
			for(int i=0;i<productIDList.Count;i++)
			{
				if(i>0)
				{
					strSql = strSql + " or ";
				}
				strSql = strSql + "  ProductID = " + Util.FormatSqlParamter(productIDList[i].ToString());
			}
			Global.GetProductListDBOperator().Exec(strSql);
		}
	}
	

	/// <summary>
	/// 店铺列表操作类
	/// </summary>
	public  class StoreList
	{
		/// <summary>
		/// An in-memory copy of StoreList.csv. The first row is never returned by GetStoreList and
		/// never removed by Clear or DeleteStore. Every change is written back by Save at once.
		/// </summary>
		private System.Data.DataTable m_StoreListDT;
		public StoreList()
		{
			Init();
		}

		private void Init()
		{
			CsvStreamReader csvStreamReader = new CsvStreamReader(Global.SystemDataPath + @"\StoreList.csv");
			m_StoreListDT = csvStreamReader[1,-1,1,-1];

			// The first four columns are renamed, so the file must have at least four columns or
			// this throws. AddStore and DeleteStore use the same columns by position.
			this.m_StoreListDT.Columns[0].ColumnName = "Name";
			this.m_StoreListDT.Columns[1].ColumnName = "Url";
			this.m_StoreListDT.Columns[2].ColumnName = "UserName";
			this.m_StoreListDT.Columns[3].ColumnName = "Password";

		}

		public DataTable GetStoreList()
		{
			// Returns a copy without the first row, so callers can edit it without touching the
			// stored list or the file.
			System.Data.DataTable newDT = m_StoreListDT.Copy();
			newDT.Rows.RemoveAt(0);
			return newDT;
		}
		public void Clear()
		{
			// Counts down to index 1 so removals do not shift rows still to be visited. It also
			// keeps the first row, as the loop stops before index 0.
			for(int i=m_StoreListDT.Rows.Count-1;i>0;i--)
			{
				m_StoreListDT.Rows.RemoveAt(i);
			}
			Save();
		}
		public void DeleteStore(string name)
		{
			// Only the first matching Name from index 1 onward is removed, so duplicates stay. The
			// file is rewritten even when nothing matched.
			for(int i=1;i<m_StoreListDT.Rows.Count;i++)
			{
				if(m_StoreListDT.Rows[i][0].ToString() == name)
				{
					m_StoreListDT.Rows.RemoveAt(i);
					break;
				}
			}
			Save();
		}

		/// <summary>
		/// Appends the row without checking for an existing name, so duplicate store names are
		/// possible.
		/// </summary>
		public void AddStore(string name,string url,string userName,string password)
		{
			DataRow dr;
			dr = m_StoreListDT.NewRow();
			dr[0] = name;
			dr[1] = url;
			dr[2] = userName;
			dr[3] = password;
			m_StoreListDT.Rows.Add(dr);
			Save();
		}

		private void Save()
		{
			CsvStreamWriter csvStreamWriter;
			
			// Rewrites StoreList.csv in full from the in-memory table, including the first row
			// kept by Clear and DeleteStore.
			csvStreamWriter = new CsvStreamWriter(Global.SystemDataPath + @"\StoreList.csv");
			csvStreamWriter.AddData(m_StoreListDT,1);
			csvStreamWriter.Save();
		}

	}
}
