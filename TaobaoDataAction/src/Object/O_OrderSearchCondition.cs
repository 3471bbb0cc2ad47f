/*
 * Order search filter whose constructor sets every field to an empty string, so unused filters
 * read as "" rather than null.
 */
using System;

namespace TaobaoDataAction.Object
{
	public class O_OrderSearchCondition
	{
		public string ProductName;
		public string BuyerName;
		public string BeginDate;
		public string EndDate;
		public string RateState;
		public string OrderState;
		public string AutoConsignment;
		public O_OrderSearchCondition()
		{

			ProductName="";
			BuyerName="";
			BeginDate="";
			EndDate="";
			RateState="";
			OrderState="";
			AutoConsignment="";
		}
	}
}
