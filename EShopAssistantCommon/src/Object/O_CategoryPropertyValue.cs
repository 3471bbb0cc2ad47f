/*
 * Entity for table TbCategoryPropertyValue, which ties a value to a property within one category,
 * with an order and a status. CategoryProperty.GetCategoryPropertyValueList queries this table by
 * category and property, keeps rows with Status '0' and sorts them by ObjOrder.
 */
using System;

namespace EShopAssistantCommon.Object
{
    #region 类目属性值表[TbCategoryPropertyValue]

    [RenveRix.DB.Entity.DataTable("TbCategoryPropertyValue")]
	public class O_CategoryPropertyValue
	{
		#region Property
		
		private string m_CategoryId;
		[RenveRix.DB.Entity.DataField("CategoryId",false)]
		public string CategoryId
		{
			get{ return m_CategoryId ;}
			set{ m_CategoryId = value ; }
		}

		private string m_ObjOrder;
		[RenveRix.DB.Entity.DataField("[ObjOrder]",false)]
		public string ObjOrder
		{
			get{ return m_ObjOrder ;}
			set{ m_ObjOrder = value ; }
		}

		private string m_PropertyId;
		[RenveRix.DB.Entity.DataField("PropertyId",false)]
		public string PropertyId
		{
			get{ return m_PropertyId ;}
			set{ m_PropertyId = value ; }
		}

		private string m_ValueId;
		[RenveRix.DB.Entity.DataField("ValueId",false)]
		public string ValueId
		{
			get{ return m_ValueId ;}
			set{ m_ValueId = value ; }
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

	#endregion 类目属性值表[TbCategoryPropertyValue]
}
