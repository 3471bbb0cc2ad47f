/*
 * Plain record of one product's name, identifiers and sell price, as strings.
 */
using System;

namespace TaobaoDataAction.Object
{
	public class O_ProductInfo
	{
		public string ProductName;
		public string ProductID;
		public string XID;
		public string SellPrice;
		public O_ProductInfo()
		{
		}
	}
}
