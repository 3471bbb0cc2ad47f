using System;
using System.Collections;
using System.Data;

namespace RenveRix.DB
{
	/// <summary>
	/// 数据库操作接口
	/// </summary>
	public interface IDBOperator
	{
		/// <summary>
		/// 执行查询
		/// </summary>
		DataSet Query(string sql);

		/// <summary>
		/// 执行查询，sql 中的 @名称 取 parameters 中同名的值
		/// </summary>
		DataSet Query(string sql, Hashtable parameters);

		/// <summary>
		/// 执行更新，返回影响行数
		/// </summary>
		int Exec(string sql);

		/// <summary>
		/// 执行更新，sql 中的 @名称 取 parameters 中同名的值
		/// </summary>
		int Exec(string sql, Hashtable parameters);

		/// <summary>
		/// 把表中每一行插入到数据库表 tableName（字段名取表的列名）
		/// </summary>
		void BatchExec(DataTable table, string tableName);

		/// <summary>
		/// 对表中每一行执行一次 updateSql，sql 中的 @列名 取该行此列的值
		/// </summary>
		void BatchUpdateExec(DataTable table, string updateSql);
	}
}
