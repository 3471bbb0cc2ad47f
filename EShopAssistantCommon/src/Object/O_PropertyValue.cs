/*
 * Entity for table TbPropertyValue, which lists the values of a property independent of any
 * category, with an order and a status. GetPropertyValueList and GetPropertyValueList1 in
 * CategoryProperty read it by PropertyId, keeping only rows with Status '0'.
 */
using System;

namespace EShopAssistantCommon.Object
{
    #region 属性类目值表[TbPropertyValue]

    [RenveRix.DB.Entity.DataTable("TbPropertyValue")]
	public class O_PropertyValue
	{
		#region Property
		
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

		private string m_Status;
		[RenveRix.DB.Entity.DataField("Status",false)]
		public string Status
		{
			get{ return m_Status ;}
			set{ m_Status = value ; }
		}

		private string m_ValueId;
		[RenveRix.DB.Entity.DataField("ValueId",false)]
		public string ValueId
		{
			get{ return m_ValueId ;}
			set{ m_ValueId = value ; }
		}
		#endregion Property
	}

	#endregion 属性类目值表[TbPropertyValue]
}
