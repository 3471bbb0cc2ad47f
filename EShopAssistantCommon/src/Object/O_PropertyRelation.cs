/*
 * Entity for table TbPropertyRelation, where each row pairs a PropertyId and ValueId with a
 * ChildrenPropertyId and a status. CategoryProperty.GetChildPropertyID looks up ChildrenPropertyId
 * for a given PropertyId and ValueId pair, keeping only rows with Status '0'.
 */
using System;

namespace EShopAssistantCommon.Object
{
    #region 属性关联关系表[TbPropertyRelation]

    [RenveRix.DB.Entity.DataTable("TbPropertyRelation")]
	public class O_PropertyRelation
	{
		#region Property
		
		private string m_ChildrenPropertyId;
		[RenveRix.DB.Entity.DataField("ChildrenPropertyId",false)]
		public string ChildrenPropertyId
		{
			get{ return m_ChildrenPropertyId ;}
			set{ m_ChildrenPropertyId = value ; }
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

	#endregion 属性关联关系表[TbPropertyRelation]
}
