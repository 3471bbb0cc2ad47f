using System;

namespace EShopAssistantCommon.Object
{
    #region 值内容表[TbValueContent]

    /// <summary>
    /// Maps to table TbValueContent; the text is in column ObjValue, which the queries in
    /// CategoryProperty alias as Value.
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
		[RenveRix.DB.Entity.DataField("ObjValue",false)]
		public string Value
		{
			get{ return m_Value ;}
			set{ m_Value = value ; }
		}
		#endregion Property
	}

	#endregion 值内容表[TbValueContent]
}
