using System;

namespace TaobaoDataAction.Object
{
	/// <summary>
	/// One rating left on an order.
	/// </summary>
	public class O_RateInfo
	{
		public string RateUrl;
		public string ProductName;
		public string ProductUrl;

		public string BuyerName;
		public string BuyerUserID;
		public string OrderNO;
		public string Context;
		public string RateType;
		public string RateTypeText;
		public string LinkMethod;
		public string PayFor;
		public O_RateInfo()
		{
		}

		/// <summary>
		/// XID and ProductID are worked out from ProductUrl on every read, and a new TaobaoProduct
		/// is created each time.
		/// </summary>
		public string XID
		{

			get 
			{
				TaobaoProduct taobaoProduct=new TaobaoProduct();
				return taobaoProduct.GetXID(ProductUrl);
			}
		}
		public string ProductID
		{
			get 
			{
				TaobaoProduct taobaoProduct=new TaobaoProduct();
				return taobaoProduct.GetProductID(ProductUrl);
			}
		}
	}
}
