/*
 * Entity for table TbCategoryProperty, where one row links a category to a property along with its
 * alias, order, required and multi-select flags, and status. Each property names its column
 * through RenveRix.DB.Entity.DataField; names such as [ObjOrder] and [Required] are
 * bracket-quoted. Every value is a string, so the flags hold text such as "1" rather than
 * booleans.
 */
using System;

namespace EShopAssistantCommon.Object
{
    #region 类目属性表[TbCategoryProperty]

    [RenveRix.DB.Entity.DataTable("TbCategoryProperty")]
	public class O_CategoryProperty
	{
		#region Property
		
		private string m_AliasName;
		[RenveRix.DB.Entity.DataField("[AliasName]",false)]
		public string AliasName
		{
			get{ return m_AliasName ;}
			set{ m_AliasName = value ; }
		}

		private string m_CategoryId;
		[RenveRix.DB.Entity.DataField("CategoryId",false)]
		public string CategoryId
		{
			get{ return m_CategoryId ;}
			set{ m_CategoryId = value ; }
		}

		/// <summary>
		/// CategoryProperty reads this column as true only when it equals "1".
		/// </summary>
		private string m_MultiSelected;
		[RenveRix.DB.Entity.DataField("MultiSelected",false)]
		public string MultiSelected
		{
			get{ return m_MultiSelected ;}
			set{ m_MultiSelected = value ; }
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

		private string m_Required;
		[RenveRix.DB.Entity.DataField("[Required]",false)]
		public string Required
		{
			get{ return m_Required ;}
			set{ m_Required = value ; }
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

	#endregion 类目属性表[TbCategoryProperty]
}
