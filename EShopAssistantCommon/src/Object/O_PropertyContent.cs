/*
 * Entity for table TbPropertyContent, which maps a property ID to its name and status.
 * CategoryProperty reads Name by Id in GetPropertyContext and joins on Id in GetCategoryProperty.
 */
using System;

namespace EShopAssistantCommon.Object
{
    #region 属性内容表[TbPropertyContent]

    [RenveRix.DB.Entity.DataTable("TbPropertyContent")]
	public class O_PropertyContent
	{
		#region Property
		
		private string m_Id;
		[RenveRix.DB.Entity.DataField("[Id]",false)]
		public string Id
		{
			get{ return m_Id ;}
			set{ m_Id = value ; }
		}

		private string m_Name;
		[RenveRix.DB.Entity.DataField("[Name]",false)]
		public string Name
		{
			get{ return m_Name ;}
			set{ m_Name = value ; }
		}

		private string m_Status;
		[RenveRix.DB.Entity.DataField("Status",false)]
		public string Status
		{
			get{ return m_Status ;}
			set{ m_Status = value ; }
		}
		#endregion Property
	}

	#endregion 属性内容表[TbPropertyContent]
}
