/*
 * Provides SQL string quoting and increasing primary keys, unique within the process, built from
 * the current time.
 */
using System;
using System.Threading;

namespace RenveRix.DB
{
	/// <summary>
	/// 数据库通用函数
	/// </summary>
	public class Util
	{
		private static long m_LastKey = 0;

		/// <summary>
		/// 把值格式化为 sql 字符串常量（单引号括起，内部单引号写两次）
		/// </summary>
		public static string FormatSqlParamter(string value)
		{
			if (value == null)
			{
				value = "";
			}
			// Example: it's becomes 'it''s', and null becomes ''.
			return "'" + value.Replace("'", "''") + "'";
		}

		/// <summary>
		/// 取新的主键：当前时间（到毫秒）加序号，同一进程内不重复
		/// </summary>
		public static string GetPrimaryKey()
		{
			long key = Convert.ToInt64(DateTime.Now.ToString("yyyyMMddHHmmssfff")) * 100;
			long last;
			do
			{
				// Compare-and-swap loop: if another thread changed m_LastKey since the read, the
				// loop retries. Keys made in one millisecond T come out as T*100, T*100+1 and so
				// on.
				last = Interlocked.Read(ref m_LastKey);
				if (key <= last)
				{
					key = last + 1;
				}
			}
			while (Interlocked.CompareExchange(ref m_LastKey, key, last) != last);
			return key.ToString();
		}

		/// <summary>
		/// 取新的主键，末尾加上序号 index（批量生成时用）
		/// </summary>
		public static string GetPrimaryKey(int index)
		{
			return GetPrimaryKey() + index.ToString().PadLeft(4, '0');
		}
	}
}
