/*
 * Holds a buyer's contact and delivery details. FullAddress strips the labels 省:, 市: and 区: from
 * Address, and Province, City and Area split that result on single spaces.
 */
using System;

namespace TaobaoDataAction.Object
{
	public class O_BuyerAddress
	{
		public string BuyerName;
		public string Telphone;
		public string Mobile;
		public string Address;
		public string Email;
		public string PostCode;
		public string CarryMethod;
		public string Remark;
		public O_BuyerAddress()
		{
		}

		public string FullAddress
		{

			get 
			{
				string getFullAddress=Address;
				getFullAddress=getFullAddress.Replace("省:","");
				getFullAddress=getFullAddress.Replace("市:","");
				getFullAddress=getFullAddress.Replace("区:","");
				return getFullAddress;
			}
		}
		public string Province
		{

			get 
			{
				// Indexes 0 to 2 need three space-separated parts: for "A B C" City is "B", while
				// a two-part address makes Area throw. A null Address throws in FullAddress.
				string[] splitAddress=FullAddress.Split(' ');
				return splitAddress[0];
			}
		}
		public string City
		{
			get 
			{
				string[] splitAddress=FullAddress.Split(' ');
				return splitAddress[1];
			}
		}
		public string Area
		{
			get 
			{
				string[] splitAddress=FullAddress.Split(' ');
				return splitAddress[2];
			}
		}
	}
}
