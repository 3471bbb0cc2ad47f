/*
 * Plain holder of values for editing online products: text for title, price, remark and freight, a
 * location, a ReplaceContext of word rules, and a price-only flag. Only IfOnlyRequirePrice is
 * initialised, to false, so unset strings stay null rather than empty.
 */
using System;

namespace TaobaoDataAction.Object
{
	public class O_OnlineProductEditCondition
	{
		private string m_Title;
		private string m_Price;
		private string m_Remark;
		private string m_Post;
		private string m_EMS;
		private string m_Express;
		public string Province;
		public string City;
		/// <summary>
		/// Null until a caller assigns one.
		/// </summary>
		public ReplaceContext NowReplaceContext;
		public bool IfOnlyRequirePrice;
		public O_OnlineProductEditCondition()
		{

			IfOnlyRequirePrice=false;
		}

		public string Title
		{
			get 
			{
				return m_Title;
			}
			set 
			{
				m_Title=value;
			}
		}

		public string Price
		{
			get 
			{
				return m_Price;
			}
			set 
			{
				m_Price=value;
			}
		}

		public string Remark
		{
			get 
			{
				return m_Remark;
			}
			set 
			{
				m_Remark=value;
			}
		}

		public string Post
		{
			get 
			{
				return m_Post;
			}
			set 
			{
				m_Post=value;
			}
		}

		public string EMS
		{
			get 
			{
				return m_EMS;
			}
			set 
			{
				m_EMS=value;
			}
		}

		public string Express
		{
			get 
			{
				return m_Express;
			}
			set 
			{
				m_Express=value;
			}
		}
	}
}
