using System;

namespace EShopAssistantCommon.Object
{
    #region 值内容表[TbValueContent]

    /// <summary>
    /// Maps to table TbValueContent; the queries in CategoryProperty read the text from a column
    /// ObjValue aliased as Value, not from this field's column name.
    /// </summary>
    [RenveRix.DB.Entity.DataTable("TbValueContent")]
	public class O_ValueContent
	{
		#region Property
		
		private string m_Id;
		[RenveRix.DB.Entity.DataField("[Id]",false)]
		public string Id
		{
			get{ return m_Id ;}
			set{ m_Id = value ; }
		}

		private string m_Value;
		[RenveRix.DB.Entity.DataField("[Value]",false)]
		public string Value
		{
			get{ return m_Value ;}
			set{ m_Value = value ; }
		}
		#endregion Property
	}

	#endregion 值内容表[TbValueContent]
}
