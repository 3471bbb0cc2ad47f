/*
 * Plain record of one order, all strings except a nested O_BuyerAddress. The constructor creates
 * that address, so BuyerAddress is non-null on a new instance, while the string fields start null.
 */
using System;

namespace TaobaoDataAction.Object
{
	public class O_OrderInfo
	{
		public string OrderNO;
		public string ProductName;
		public string ProductUrl;
		public string ProductImageUrl;
		public string Quantity;
		public string OrderState;
		public string RateState;
		public string ExpressName;
		public string WangWang;
		public string BuyerName;
		public string BuyerUserID;
		public string SellType;
		public string SellPrice;
		public string Fee;
		public string PayMethod;
		public O_BuyerAddress BuyerAddress;
		public string RateUrl;
		public string TradeDate;
		public O_OrderInfo()
		{
			BuyerAddress=new O_BuyerAddress();
		}
	}
}
