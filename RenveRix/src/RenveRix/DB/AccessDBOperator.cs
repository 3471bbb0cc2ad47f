/*
 * Implements IDBOperator on a SQLite file at DBPath combined with DBName. Every public call opens
 * its own connection through Open. Open registers the two custom functions once per process and,
 * when the file did not exist yet, runs the sibling .sql script. CreateCommand rewrites the SQL
 * through TranslateSql and binds only the hashtable entries whose @name appears in it. The batch
 * methods run all rows in one transaction and commit only after the last row.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace RenveRix.DB
{
	/// <summary>
	/// Access 数据库（DBPath\DBName）操作。
	/// 本机没有 Access(Jet) 引擎：sql 交给 SQLite 执行（Mono.Data.Sqlite），
	/// Access 特有的写法 top N 在此改写为 limit N，left()（SQLite 中 left 是关键字）改名为 access_left()，
	/// access_left()、val() 注册为函数。
	/// 数据库文件不存在时新建，并执行同目录下同名的 .sql 文件（表结构与初始数据）。
	/// </summary>
	public class AccessDBOperator : IDBOperator
	{
		private string m_DBPath = "";
		private string m_DBName = "";
		/// <summary>
		/// Static and shared by every instance, because functions are registered through the static
		/// SqliteFunction.RegisterFunction; guarded by m_Lock.
		/// </summary>
		private static bool m_FunctionRegistered = false;
		private static readonly object m_Lock = new object();

		public AccessDBOperator()
		{
		}

		/// <summary>
		/// 数据库文件所在目录
		/// </summary>
		public string DBPath
		{
			get { return m_DBPath; }
			set { m_DBPath = value; }
		}

		/// <summary>
		/// 数据库文件名
		/// </summary>
		public string DBName
		{
			get { return m_DBName; }
			set { m_DBName = value; }
		}

		public DataSet Query(string sql)
		{
			return Query(sql, null);
		}

		public DataSet Query(string sql, Hashtable parameters)
		{
			using (SqliteConnection conn = Open())
			using (SqliteCommand cmd = CreateCommand(conn, sql, parameters))
			using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
			{
				DataSet ds = new DataSet();
				// Fill adds one DataTable per result set; callers read Tables[0].
				adapter.Fill(ds);
				return ds;
			}
		}

		public int Exec(string sql)
		{
			return Exec(sql, null);
		}

		public int Exec(string sql, Hashtable parameters)
		{
			using (SqliteConnection conn = Open())
			using (SqliteCommand cmd = CreateCommand(conn, sql, parameters))
			{
				return cmd.ExecuteNonQuery();
			}
		}

		public void BatchExec(DataTable table, string tableName)
		{
			StringBuilder fields = new StringBuilder();
			StringBuilder values = new StringBuilder();
			for (int i = 0; i < table.Columns.Count; i++)
			{
				if (i > 0)
				{
					fields.Append(",");
					values.Append(",");
				}
				// Values bind by column index as @P0, @P1 and so on, each paired with the
				// bracketed column name at the same index, so the target table's column order does
				// not matter.
				fields.Append("[" + table.Columns[i].ColumnName + "]");
				values.Append("@P" + i);
			}
			string sql = "insert into [" + tableName + "] (" + fields + ") values (" + values + ")";
			using (SqliteConnection conn = Open())
			using (SqliteTransaction trans = conn.BeginTransaction())
			{
				foreach (DataRow row in table.Rows)
				{
					using (SqliteCommand cmd = new SqliteCommand(sql, conn, trans))
					{
						for (int i = 0; i < table.Columns.Count; i++)
						{
							cmd.Parameters.Add(new SqliteParameter("@P" + i, row[i]));
						}
						cmd.ExecuteNonQuery();
					}
				}
				// An exception before this line leaves the transaction uncommitted, so no row of
				// the batch is kept.
				trans.Commit();
			}
		}

		public void BatchUpdateExec(DataTable table, string updateSql)
		{
			using (SqliteConnection conn = Open())
			using (SqliteTransaction trans = conn.BeginTransaction())
			{
				foreach (DataRow row in table.Rows)
				{
					Hashtable parameters = new Hashtable();
					foreach (DataColumn column in table.Columns)
					{
						parameters[column.ColumnName] = row[column];
					}
					using (SqliteCommand cmd = CreateCommand(conn, updateSql, parameters))
					{
						// CreateCommand builds the command without a transaction, so the
						// transaction is attached here before executing.
						cmd.Transaction = trans;
						cmd.ExecuteNonQuery();
					}
				}
				trans.Commit();
			}
		}

		/// <summary>
		/// 建立命令：改写 Access 写法，并为 sql 中出现的每个 @名称 绑定同名的值
		/// </summary>
		private SqliteCommand CreateCommand(SqliteConnection conn, string sql, Hashtable parameters)
		{
			SqliteCommand cmd = new SqliteCommand(TranslateSql(sql), conn);
			if (parameters != null)
			{
				foreach (DictionaryEntry entry in parameters)
				{
					string name = "@" + entry.Key;
					// The trailing \b stops @Id from matching inside @IdName. Entries absent from
					// the SQL are not bound, so a caller may pass more values than the statement
					// uses.
					if (Regex.IsMatch(cmd.CommandText, Regex.Escape(name) + @"\b", RegexOptions.IgnoreCase))
					{
						cmd.Parameters.Add(new SqliteParameter(name, entry.Value == null ? DBNull.Value : entry.Value));
					}
				}
			}
			return cmd;
		}

		/// <summary>
		/// select top N ... 改写为 select ... limit N；left( 改为 access_left(
		/// </summary>
		private static string TranslateSql(string sql)
		{
			// Runs before the top rewrite. Example: select top 5 * from t order by a becomes
			// select * from t order by a limit 5. top is only recognised right after a leading
			// select.
			sql = Regex.Replace(sql, @"\bleft\s*\(", "access_left(", RegexOptions.IgnoreCase);
			Match m = Regex.Match(sql, @"^(\s*select\s+)top\s+(\d+)\s+", RegexOptions.IgnoreCase);
			if (m.Success)
			{
				sql = m.Groups[1].Value + sql.Substring(m.Length) + " limit " + m.Groups[2].Value;
			}
			return sql;
		}

		/// <summary>
		/// 打开数据库连接；数据库文件不存在时新建并执行同名 .sql 文件
		/// </summary>
		private SqliteConnection Open()
		{
			RegisterFunction();
			// SQLite 是本机代码，路径中的 "\" 要换成本系统的分隔符
			string fileName = Path.Combine(m_DBPath, m_DBName).Replace('\\', Path.DirectorySeparatorChar);
			SqliteConnection conn = new SqliteConnection("Data Source=" + fileName + ";Version=3;");
			// 新建与执行表结构在锁内进行，多个线程同时首次打开时只建一次
			lock (m_Lock)
			{
				// Checked before conn.Open, because opening creates the file and the check would
				// then always be false.
				bool isNew = !File.Exists(fileName);
				string schemaFile = Path.ChangeExtension(fileName, ".sql");
				// The script is read as UTF-8 and run as one command inside a transaction.
				string schema = isNew && File.Exists(schemaFile) ? File.ReadAllText(schemaFile, Encoding.UTF8) : null;
				conn.Open();
				if (schema != null)
				{
					using (SqliteTransaction trans = conn.BeginTransaction())
					using (SqliteCommand cmd = new SqliteCommand(schema, conn, trans))
					{
						cmd.ExecuteNonQuery();
						trans.Commit();
					}
				}
			}
			return conn;
		}

		private static void RegisterFunction()
		{
			lock (m_Lock)
			{
				if (!m_FunctionRegistered)
				{
					SqliteFunction.RegisterFunction(typeof(LeftFunction));
					SqliteFunction.RegisterFunction(typeof(ValFunction));
					m_FunctionRegistered = true;
				}
			}
		}

		/// <summary>
		/// Access 的 left(文本, 长度)
		/// </summary>
		[SqliteFunction(Name = "access_left", Arguments = 2, FuncType = FunctionType.Scalar)]
		internal class LeftFunction : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] == null || args[0] is DBNull)
				{
					return DBNull.Value;
				}
				string text = Convert.ToString(args[0], CultureInfo.InvariantCulture);
				int length = Convert.ToInt32(args[1]);
				return text.Length <= length ? text : text.Substring(0, length);
			}
		}

		/// <summary>
		/// Access 的 val(文本)：取开头的数字部分，没有时为 0
		/// </summary>
		[SqliteFunction(Name = "val", Arguments = 1, FuncType = FunctionType.Scalar)]
		internal class ValFunction : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] == null || args[0] is DBNull)
				{
					return 0.0;
				}
				// Spaces and tabs are removed first, so "1 2abc" reads as 12. "3.5e2x" gives 350,
				// and text with no leading number gives 0.
				string text = Convert.ToString(args[0], CultureInfo.InvariantCulture).Replace(" ", "").Replace("\t", "");
				Match m = Regex.Match(text, @"^[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
				return m.Success ? double.Parse(m.Value, CultureInfo.InvariantCulture) : 0.0;
			}
		}
	}
}
