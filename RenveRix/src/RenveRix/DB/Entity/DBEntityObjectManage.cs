/*
 * Maps objects to table rows by reflection. The class's DataTable attribute names the table, each
 * readable property with a DataField attribute names a column, and key fields locate the row.
 * Insert, update, query and delete each build bracketed SQL with @field placeholders and pass
 * every marked property's value to the IDBOperator in one hashtable. Update, query and delete
 * append the where clause from GetKeyWhere, which throws when no field is a key.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace RenveRix.DB.Entity
{
	/// <summary>
	/// 按 DataTable / DataField 标记把实体对象写入、读出数据库（值一律以参数传递）
	/// </summary>
	public class DBEntityObjectManage
	{
		private IDBOperator m_DBOperator;
		// 调用处都传 true，保留以对应构造参数
		private bool m_Flag;

		public DBEntityObjectManage(IDBOperator dbOperator, bool flag)
		{
			m_DBOperator = dbOperator;
			m_Flag = flag;
		}

		/// <summary>
		/// 插入对象（全部标记字段）
		/// </summary>
		public void InsertObject(object obj)
		{
			StringBuilder fields = new StringBuilder();
			StringBuilder values = new StringBuilder();
			Hashtable parameters = new Hashtable();
			foreach (PropertyInfo p in GetFieldProperties(obj))
			{
				string field = GetFieldName(p);
				if (fields.Length > 0)
				{
					fields.Append(",");
					values.Append(",");
				}
				fields.Append("[" + field + "]");
				values.Append("@" + field);
				// Key fields are inserted too, and a null property value is sent as DBNull.
				parameters[field] = GetValue(obj, p);
			}
			m_DBOperator.Exec("insert into [" + GetTableName(obj) + "] (" + fields + ") values (" + values + ")", parameters);
		}

		/// <summary>
		/// 按主键更新对象的其他字段
		/// </summary>
		public void UpdateObject(object obj)
		{
			StringBuilder sets = new StringBuilder();
			Hashtable parameters = new Hashtable();
			foreach (PropertyInfo p in GetFieldProperties(obj))
			{
				string field = GetFieldName(p);
				// Key values go into the parameters but not into the set list, because the where
				// clause uses them.
				parameters[field] = GetValue(obj, p);
				if (!GetField(p).IsKey)
				{
					if (sets.Length > 0)
					{
						sets.Append(",");
					}
					sets.Append("[" + field + "] = @" + field);
				}
			}
			m_DBOperator.Exec("update [" + GetTableName(obj) + "] set " + sets + GetKeyWhere(obj), parameters);
		}

		/// <summary>
		/// 按主键查出一行填入对象；没有该行时返回 false
		/// </summary>
		public bool QueryObject(object obj)
		{
			Hashtable parameters = new Hashtable();
			foreach (PropertyInfo p in GetFieldProperties(obj))
			{
				string field = GetFieldName(p);
				// Non-key values are passed as well; with AccessDBOperator, only names that appear
				// in the SQL get bound.
				parameters[field] = GetValue(obj, p);
			}
			DataTable dt = m_DBOperator.Query("select * from [" + GetTableName(obj) + "]" + GetKeyWhere(obj), parameters).Tables[0];
			if (dt.Rows.Count == 0)
			{
				return false;
			}
			foreach (PropertyInfo p in GetFieldProperties(obj))
			{
				string fieldName = GetFieldName(p);
				if (!p.CanWrite || !dt.Columns.Contains(fieldName))
				{
					continue;
				}
				// Only the first returned row is used.
				object value = dt.Rows[0][fieldName];
				if (value is DBNull)
				{
					// A null column sets string properties to an empty string and leaves
					// properties of other types unchanged.
					if (p.PropertyType == typeof(string))
					{
						p.SetValue(obj, "", null);
					}
					continue;
				}
				if (p.PropertyType == typeof(string))
				{
					p.SetValue(obj, Convert.ToString(value, CultureInfo.InvariantCulture), null);
				}
				else if (value is string && (string)value == "")
				{
					// An empty string stored for a non-string property is skipped, so the property
					// keeps its current value instead of going through Convert.ChangeType.
					continue;
				}
				else
				{
					// Converts the stored value to the property type, for example a long 5 into an
					// int property.
					p.SetValue(obj, Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture), null);
				}
			}
			return true;
		}

		/// <summary>
		/// 按主键删除对象
		/// </summary>
		public void DeleteObject(object obj)
		{
			Hashtable parameters = new Hashtable();
			foreach (PropertyInfo p in GetFieldProperties(obj))
			{
				string field = GetFieldName(p);
				parameters[field] = GetValue(obj, p);
			}
			m_DBOperator.Exec("delete from [" + GetTableName(obj) + "]" + GetKeyWhere(obj), parameters);
		}

		private static string GetTableName(object obj)
		{
			object[] attrs = obj.GetType().GetCustomAttributes(typeof(DataTableAttribute), true);
			if (attrs.Length == 0)
			{
				throw new ArgumentException(obj.GetType().FullName + " 没有 DataTable 标记");
			}
			return ((DataTableAttribute)attrs[0]).TableName;
		}

		private static DataFieldAttribute GetField(PropertyInfo p)
		{
			object[] attrs = p.GetCustomAttributes(typeof(DataFieldAttribute), true);
			return attrs.Length == 0 ? null : (DataFieldAttribute)attrs[0];
		}

		/// <summary>
		/// 字段名（标记中可写作 [名称]）
		/// </summary>
		private static string GetFieldName(PropertyInfo p)
		{
			// Example: a marked name of [Price] gives Price, used both for the column and for the
			// @Price parameter.
			return GetField(p).FieldName.Trim('[', ']');
		}

		private static ArrayList GetFieldProperties(object obj)
		{
			ArrayList list = new ArrayList();
			foreach (PropertyInfo p in obj.GetType().GetProperties())
			{
				// Write-only properties are excluded, and QueryObject also skips properties
				// without a setter.
				if (p.CanRead && GetField(p) != null)
				{
					list.Add(p);
				}
			}
			return list;
		}

		private static object GetValue(object obj, PropertyInfo p)
		{
			object value = p.GetValue(obj, null);
			return value == null ? DBNull.Value : value;
		}

		/// <summary>
		/// 主键条件 " where 主键1 = @主键1 and ..."
		/// </summary>
		private static string GetKeyWhere(object obj)
		{
			StringBuilder where = new StringBuilder();
			foreach (PropertyInfo p in GetFieldProperties(obj))
			{
				string field = GetFieldName(p);
				// Example: keys Id and Sub give " where [Id] = @Id and [Sub] = @Sub", with a
				// leading space so it can follow the table name.
				if (GetField(p).IsKey)
				{
					where.Append(where.Length == 0 ? " where " : " and ");
					where.Append("[" + field + "] = @" + field);
				}
			}
			if (where.Length == 0)
			{
				throw new ArgumentException(obj.GetType().FullName + " 没有主键字段");
			}
			return where.ToString();
		}
	}
}
