/*
 * Entity for table TbPropertyValueRelation, with columns for category, properties, affected
 * properties, SPU ID, title, description and status. Each value is held as a string and mapped to
 * exactly one column through DataField. Every column name here is given unbracketed, unlike the
 * [Id] and [ObjOrder] mappings in the other entities.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace EShopAssistantCommon.Object
{
    #region 属性类目关联关系表[TbPropertyValueRelation]

    [RenveRix.DB.Entity.DataTable("TbPropertyValueRelation")]
	public class O_PropertyValueRelation
	{
		#region Property
		
		/// <summary>
		/// Stored as one string; any structure inside it is left to the code that reads it.
		/// </summary>
		private string m_AffectProperties;
		[RenveRix.DB.Entity.DataField("AffectProperties",false)]
		public string AffectProperties
		{
			get{ return m_AffectProperties ;}
			set{ m_AffectProperties = value ; }
		}

		private string m_CategoryId;
		[RenveRix.DB.Entity.DataField("CategoryId",false)]
		public string CategoryId
		{
			get{ return m_CategoryId ;}
			set{ m_CategoryId = value ; }
		}

		private string m_Description;
		[RenveRix.DB.Entity.DataField("Description",false)]
		public string Description
		{
			get{ return m_Description ;}
			set{ m_Description = value ; }
		}

		private string m_Status;
		[RenveRix.DB.Entity.DataField("Status",false)]
		public string Status
		{
			get{ return m_Status ;}
			set{ m_Status = value ; }
		}

		private string m_Properties;
		[RenveRix.DB.Entity.DataField("Properties",false)]
		public string Properties
		{
			get{ return m_Properties ;}
			set{ m_Properties = value ; }
		}

		private string m_SpuId;
		[RenveRix.DB.Entity.DataField("SpuId",false)]
		public string SpuId
		{
			get{ return m_SpuId ;}
			set{ m_SpuId = value ; }
		}

		private string m_Title;
		[RenveRix.DB.Entity.DataField("Title",false)]
		public string Title
		{
			get{ return m_Title ;}
			set{ m_Title = value ; }
		}
		#endregion Property
	}

	#endregion 属性类目关联关系表[TbPropertyValueRelation]
}
