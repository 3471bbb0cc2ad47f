/*
 * Declares the attributes that DBEntityObjectManage reads: one on a class giving its table name,
 * and one on a property giving its column name and whether it is part of the key.
 */
using System;

namespace RenveRix.DB.Entity
{
	/// <summary>
	/// 实体类对应的数据库表
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class DataTableAttribute : Attribute
	{
		private string m_TableName;

		public DataTableAttribute(string tableName)
		{
			m_TableName = tableName;
		}

		public string TableName
		{
			get { return m_TableName; }
		}
	}

	/// <summary>
	/// 属性对应的字段，isKey 为真时是主键字段（查询、更新、删除按主键字段定位行）
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public class DataFieldAttribute : Attribute
	{
		private string m_FieldName;
		private bool m_IsKey;

		public DataFieldAttribute(string fieldName, bool isKey)
		{
			m_FieldName = fieldName;
			// Several properties may be marked as keys; all of them join the where clause.
			m_IsKey = isKey;
		}

		public string FieldName
		{
			get { return m_FieldName; }
		}

		public bool IsKey
		{
			get { return m_IsKey; }
		}
	}
}
