/*
 * Holds a product listing as string properties. Their DataFieldAttribute names map each one to a
 * form field, so CommonClass can fill them by field name and check them with its number, enum and
 * required rules. Some properties are read-only and return fixed text or reuse another backing
 * field: Price2 mirrors Price and OldDesc mirrors Remark. Init runs before this constructor body,
 * so field initializers on writable properties become empty strings, and only values assigned in
 * the body survive. Properties without DataFieldAttribute, such as ProductID, ProductUrl and the
 * two Text properties, are skipped by mapping and validation.
 */
using System;

namespace TaobaoDataAction.Object
{
	public class O_SellProductInfo:CommonClass
	{
		private string m_WebsiteCategoryText;
		private string m_Title;
		private string m_ImageFileName;
		private string m_ImageName;
		private string m_Remark;
		private string m_ProductAttribute;
		private string m_ProductAttributeText;
		private string m_Price;
		private string m_OldPrice;
		private string m_StoreCategory;
		private string m_UpShelfDate;
		private string m_UpShelfHour;
		private string m_UpShelfMinute;
		private string m_Story;
		private string m_XID;
		private string m_ProductUrl;
		private string m_UpshelfFailure;
		/// <summary>
		/// PayType is getter-only, so m_PayType keeps its initializer. Initializers behind writable
		/// properties are emptied by Init unless the constructor body sets them again.
		/// </summary>
		private string m_TradeType="a";
		private string m_WebsiteCategory="50005701";
		private string m_ProductType="5";
		private string m_Quantity="50";
		private string m_IncrementType="1";
		private string m_Increment="0";
		private string m_MinQuantity="5";
		private string m_DiscountType="false";
		private string m_Province="上海";
		private string m_City="上海";
		private string m_FreightPay="1";
		private string m_FreightTemplate="false";
		private string m_PostFreight="10";
		private string m_ExpressFreight="15";
		private string m_EMSFreight="30";
		private string m_Invoice="0";
		private string m_Warranty="0";
		private string m_PayType="1";
		private string m_ValidPeriod="7";
		private string m_UpShelfType="0";
		private string m_AutoUpShelf="A";
		private string m_Recommend="";
		/// <summary>
		/// ProductPublishID is writable, so Init replaces this initializer with an empty string.
		/// </summary>
		private string m_ProductPublishID="ZjMyZmQyNDM2MTU5ZWM3OGRjMmFmMWM3N2NkMDUxYWIgMTQ2YTcyNDNjNDNmNTdlZDFkYzhmYzE4NjIzNzY4MjQgMTE5MzgxNzE4NzQ1NA==";

		private string m_ProductID="";
		private string m_Action = "publish/publishAction";
		/// <summary>
		/// Runs after Init, so these are the values a new instance really starts with. The three
		/// freight amounts start at "0", not the initializers' numbers.
		/// </summary>
		public O_SellProductInfo()
		{
			m_FreightTemplate="false";
			m_Increment="0";
			m_IncrementType="1";
			m_MinQuantity="5";
			m_PostFreight="0";
			m_ExpressFreight="0";
			m_EMSFreight="0";
			m_Action = "publish/publishAction"; 
			m_UpshelfFailure="";
		}

		
		/// <summary>
		/// Only "a" or "b" pass, so the empty value left by Init fails until a type is assigned.
		/// </summary>
		[EnumType("[a] [b]")]
        [DataField("_fma.publi._0.a",DataTypes.IsEnum)]
		public string TradeType
		{
			get{return m_TradeType;}
			set{m_TradeType=value;}
		}
		/// <summary>
		/// String fields get no format check. Being required by default, this one must be non-empty
		/// when CheckData runs.
		/// </summary>
		[DataField("_fma.publi._0.ca")]
		public string WebsiteCategory
		{
			get{return m_WebsiteCategory;}
			set{m_WebsiteCategory=value;}
		}
		
		public string WebsiteCategoryText
		{
			get{return m_WebsiteCategoryText;}
			set{m_WebsiteCategoryText=value;}
		}

		[DataField("_fma.publi._0.t")]
		public string Title
		{
			get{return m_Title;}
			set{m_Title=value;}
		}
		/// <summary>
		/// Only 5, 6 or 8 pass. The "5" initializer is emptied by Init.
		/// </summary>
		[DataField("_fma.publi._0.st",DataTypes.IsEnum)]
		[EnumType("[5] [6] [8]")]
		public string ProductType
		{
			get{return m_ProductType;}
			set{m_ProductType=value;}
		}

		[DataField("_fma.publi._0.im")]
		public string ImageFileName
		{
			get{return m_ImageFileName;}
			set{m_ImageFileName=value;}
		}
		[DataField("_fma.publi._0.pi")]
		public string ImageName
		{
			get{return m_ImageName;}
			set{m_ImageName=value;}
		}
		[DataField("_fma.publi._0.d")]
		public string Remark
		{

			get{return m_Remark;}
			set{m_Remark=value;}
		}
		/// <summary>
		/// Read-only view of m_Remark, so the same text goes out under a second field name and is
		/// never checked as empty.
		/// </summary>
		[DataField("oldDesc")]
		public string OldDesc
		{
			get{return m_Remark;}
			
		}
		/// <summary>
		/// Must match the number pattern, so the empty value from Init throws until a quantity is
		/// assigned.
		/// </summary>
		[DataField("_fma.publi._0.q",DataTypes.IsNumber)]
		public string Quantity
		{
			get{return m_Quantity;}
			set{m_Quantity=value;}
		}
		[DataField("_fma.publi._0.cat")]
		public string ProductAttribute
		{
			get{return m_ProductAttribute;}
			set{m_ProductAttribute=value;}
		}
		public string ProductAttributeText
		{
			get{return m_ProductAttributeText;}
			set{m_ProductAttributeText=value;}
		}

		/// <summary>
		/// Price and Price2 read the same m_Price, so one assignment feeds both field names. A
		/// non-number fails at whichever of them CheckData reaches first.
		/// </summary>
		[DataField("t",DataTypes.IsNumber)]
		public string Price
		{
			get{return m_Price;}
			set{m_Price=value;}
		}
		[DataField("_fma.publi._0.m",DataTypes.IsNumber)]
		public string Price2
		{
			get{return m_Price;}
		}
		
		/// <summary>
		/// Numeric and required, so it must be set, for example to "99.00", before CheckData.
		/// </summary>
		[DataField("_fma.publi._0.b",DataTypes.IsNumber)]
		public string OldPrice
		{
			get{return m_OldPrice;}
			set{m_OldPrice=value;}
		}
		/// <summary>
		/// Only 1 or 2 pass. The constructor sets "1".
		/// </summary>
		[DataField("at",DataTypes.IsEnum)]
		[EnumType("[1] [2]")]
		public string IncrementType
		{
			get{return m_IncrementType;}
			set{m_IncrementType=value;}
		}
		[DataField("_fma.publi._0.in",DataTypes.IsNumber)]
		public string Increment
		{
			get{return m_Increment;}
			set{m_Increment=value;}
		}
		[DataField("_fma.publi._0.bu",DataTypes.IsNumber)]
		public string MinQuantity
		{
			get{return m_MinQuantity;}
			set{m_MinQuantity=value;}
		}
		/// <summary>
		/// The attribute is not typed IsEnum, so the EnumType list is never consulted, and only
		/// emptiness is checked; the same holds for FreightPay.
		/// </summary>
		[DataField("_fma.publi._0.isop")]
		[EnumType("[false] [true]")]
		public string DiscountType
		{
			get{return m_DiscountType;}
			set{m_DiscountType=value;}
		}
		[DataField("_fma.publi._0.pr")]
		public string Province
		{
			get{return m_Province;}
			set{m_Province=value;}
		}
		[DataField("_fma.publi._0.c")]
		public string City
		{
			get{return m_City;}
			set{m_City=value;}
		}
		[DataField("_fma.publi._0.sh")]
		[EnumType("[2] [1]")]
		public string FreightPay
		{
			get{return m_FreightPay;}
			set{m_FreightPay=value;}
		}
		/// <summary>
		/// Only "true" or "false" pass. The constructor sets "false".
		/// </summary>
		[DataField("_fma.publi._0.isa",DataTypes.IsEnum)]
		[EnumType("[true] [false]")]
		public string FreightTemplate
		{
			get{return m_FreightTemplate;}
			set{m_FreightTemplate=value;}
		}
		
		/// <summary>
		/// The getter stores "0" for an empty value. Because CheckData reads through it, an empty
		/// freight passes the number check.
		/// </summary>
		[DataField("_fma.publi._0.se",DataTypes.IsNumber)]
		public string PostFreight
		{
			get 
			{
				if(m_PostFreight=="")
				{
					m_PostFreight="0";
				}

				return m_PostFreight;
			}
			set{m_PostFreight=value;}
		}
		/// <summary>
		/// Uses the same empty-to-"0" getter as PostFreight.
		/// </summary>
		[DataField("_fma.publi._0.sec",DataTypes.IsNumber)]
		public string ExpressFreight
		{
			get 
			{
				if(m_ExpressFreight=="")
				{
					m_ExpressFreight="0";
				}
				return m_ExpressFreight;
			}
			set{m_ExpressFreight=value;}
		}
		[DataField("_fma.publi._0.secu",DataTypes.IsNumber)]
		public string EMSFreight
		{
			get 
			{
				if(m_EMSFreight=="")
				{
					m_EMSFreight="0";
				}
				return m_EMSFreight;
			}
			set{m_EMSFreight=value;}
		}
		
		[EnumType("[0] [1]")]
        [DataField("_fma.publi._0.h",DataTypes.IsEnum)]
		public string Invoice
		{
			get{return m_Invoice;}
			set{m_Invoice=value;}
		}
		
		[EnumType("[0] [1]")]
        [DataField("_fma.publi._0.ha",DataTypes.IsEnum)]
		public string Warranty
		{
			get{return m_Warranty;}
			set{m_Warranty=value;}
		}
		/// <summary>
		/// Getter-only, so Init and SetPropertyValue skip it and it always returns "1".
		/// </summary>
		[DataField("_fma.publi._0.secur")]
		public string PayType
		{
			get{return m_PayType;}
		}
		[DataField("_fma.publi._0.sho")]
		public string StoreCategory
		{
			get{return m_StoreCategory;}
			set{m_StoreCategory=value;}
		}
		/// <summary>
		/// Only 7 or 14 pass. Init empties the "7" initializer, so a period must be assigned.
		/// </summary>
		[EnumType("[7] [14]")]
		[DataField("_fma.publi._0.du",DataTypes.IsEnum)]
		public string ValidPeriod
		{
			get{return m_ValidPeriod;}
			set{m_ValidPeriod=value;}
		}
		/// <summary>
		/// Only 0, 1 or 2 pass. The constructor sets no value here, so it stays empty after Init.
		/// </summary>
		[DataField("_now",DataTypes.IsEnum)]
		[EnumType("[0] [1] [2]")]
		public string UpShelfType
		{
			get{return m_UpShelfType;}
			set{m_UpShelfType=value;}
		}
		/// <summary>
		/// Date, hour and minute are required strings with no format check. All three must be
		/// non-empty for CheckData to pass, whatever UpShelfType holds.
		/// </summary>
		[DataField("_date")]
		public string UpShelfDate
		{
			get{return m_UpShelfDate;}
			set{m_UpShelfDate=value;}
		}
		[DataField("_hour")]
		public string UpShelfHour
		{
			get{return m_UpShelfHour;}
			set{m_UpShelfHour=value;}
		}
		[DataField("_minute")]
		public string UpShelfMinute
		{
			get{return m_UpShelfMinute;}
			set{m_UpShelfMinute=value;}
		}
		
        /// <summary>
        /// "[]" in the list lets an empty value pass the enum check, but IsMust defaults to true,
        /// so an empty value still throws as required.
        /// </summary>
        [DataField("_fma.publi._0.r",DataTypes.IsEnum)]
		[EnumType("[] [A]")]
		public string AutoUpShelf
		{
			get{return m_AutoUpShelf;}
			set{m_AutoUpShelf=value;}
		}
		/// <summary>
		/// As with AutoUpShelf, an empty value passes the enum check but then fails the required
		/// check.
		/// </summary>
		[DataField("_fma.publi._0.pro",DataTypes.IsEnum)]
		[EnumType("[] [1]")]
		public string Recommend
		{
			get{return m_Recommend;}
			set{m_Recommend=value;}
		}
		[DataField("_fma.publi._0.sto")]
		public string Story
		{
			get{return m_Story;}
			set{m_Story=value;}
		}
		/// <summary>
		/// Read-only, so the required check is skipped, and this empty string is submitted without
		/// error.
		/// </summary>
		[DataField("_fma.publi._0.po")]
		public string ProductPayType
		{
			get {return "";}

		}
		[DataField("selPPay")]
		public string SelPPay
		{
			get {return "false";}
		}

		/// <summary>
		/// NewButton and EditButton return the same caption under different field names.
		/// </summary>
		[DataField("event_submit_do_publish")]
		public string NewButton
		{
			get {return "确认无误，提交";}
		}
		[DataField("event_submit_do_edit")]
		public string EditButton
		{
			get {return "确认无误，提交";}
		}
		/// <summary>
		/// Required but emptied by Init, so a value must be assigned before CheckData.
		/// </summary>
		[DataField("_fma.publi._0.i")]
		public string ProductPublishID
		{
			get{return m_ProductPublishID;}
			set{m_ProductPublishID=value;}
		}
		public string ProductID
		{
			get{return m_ProductID;}
			set{m_ProductID=value;}
		}
		
		/// <summary>
		/// Required and emptied by Init, like ProductPublishID.
		/// </summary>
		[DataField("_fma.publi._0.x")]
		public string XID
		{
			get{return m_XID;}
			set{m_XID=value;}
		}
		public string ProductUrl
		{
			get{return m_ProductUrl;}
			set{m_ProductUrl=value;}
		}
		/// <summary>
		/// Emptied by Init, then restored by the constructor body.
		/// </summary>
		[DataField("action")]
		public string Action
		{
			get{return m_Action;}
			set{m_Action=value;}
		}
		public string UpshelfFailure
		{get{return m_UpshelfFailure;}set{m_UpshelfFailure=value;}}
	}
}
