/*
 * Collects rows of string fields keyed by 1-based row number, then writes them all at once as
 * delimited text. AddData copies each DataTable row into the sorted map. Save walks that map in
 * ascending row order, joins the fields with SplitChar, quotes fields where needed and ends each
 * row with CRLF.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;

namespace RenveRix.Common.CsvLib
{
	/// <summary>
	/// CSV 文件写入，与 CsvStreamReader 的格式相同
	/// </summary>
	public class CsvStreamWriter
	{
		private string m_FileName;
		private Encoding m_FileEncoding = Encoding.Default;
		private char m_SplitChar = ',';
		// 行号（从 1 起）对应的字段列表
		private SortedList m_Rows = new SortedList();

		public CsvStreamWriter(string fileName)
		{
			m_FileName = fileName;
		}

		public Encoding FileEncoding
		{
			get { return m_FileEncoding; }
			set { m_FileEncoding = value; }
		}

		public char SplitChar
		{
			get { return m_SplitChar; }
			set { m_SplitChar = value; }
		}

		/// <summary>
		/// 把表中的各行放到第 startRow 行（从 1 起）开始的位置
		/// </summary>
		public void AddData(DataTable dt, int startRow)
		{
			for (int r = 0; r < dt.Rows.Count; r++)
			{
				string[] fields = new string[dt.Columns.Count];
				for (int c = 0; c < dt.Columns.Count; c++)
				{
					fields[c] = dt.Rows[r][c].ToString();
				}
				// Keys are int row numbers, so Save writes rows in ascending order whatever order
				// AddData filled them. A row number added again replaces the earlier row, and gaps
				// between numbers produce no blank lines.
				m_Rows[startRow + r] = fields;
			}
		}

		/// <summary>
		/// 写入文件
		/// </summary>
		public void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (DictionaryEntry entry in m_Rows)
			{
				string[] fields = (string[])entry.Value;
				for (int c = 0; c < fields.Length; c++)
				{
					if (c > 0)
					{
						sb.Append(m_SplitChar);
					}
					sb.Append(FormatField(fields[c]));
				}
				sb.Append("\r\n");
			}
			File.WriteAllText(m_FileName, sb.ToString(), m_FileEncoding);
		}

		private string FormatField(string field)
		{
			if (field.IndexOf(m_SplitChar) >= 0 || field.IndexOf('"') >= 0 || field.IndexOf('\r') >= 0 || field.IndexOf('\n') >= 0)
			{
				// Example: a"b is written as "a""b"; a field with none of these characters is
				// written bare.
				return "\"" + field.Replace("\"", "\"\"") + "\"";
			}
			return field;
		}
	}
}
