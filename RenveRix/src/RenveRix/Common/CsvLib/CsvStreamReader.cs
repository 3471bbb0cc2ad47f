/*
 * Reads a delimited text file and returns a range of it as a DataTable of string columns. Every
 * indexer access reads and parses the whole file again through ReadRows. ReadRows is a single-pass
 * state machine: it splits fields on SplitChar and rows on CR, LF or CRLF, honours double-quoted
 * fields with doubled quotes inside, and skips blank lines. The indexer then copies the requested
 * rows and columns, padding short rows with "".
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;

namespace RenveRix.Common.CsvLib
{
	/// <summary>
	/// CSV 文件读取：字段以分隔符分开，含分隔符、引号或换行的字段用双引号括起（内部引号写两次）
	/// </summary>
	public class CsvStreamReader
	{
		private string m_FileName = "";
		private Encoding m_FileEncoding = Encoding.Default;
		private char m_SplitChar = ',';

		public CsvStreamReader()
		{
		}

		public CsvStreamReader(string fileName)
		{
			m_FileName = fileName;
		}

		public string FileName
		{
			get { return m_FileName; }
			set { m_FileName = value; }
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
		/// 取指定范围的数据（行、列从 1 起，-1 表示到最后）
		/// </summary>
		public DataTable this[int fromRow, int toRow, int fromCol, int toCol]
		{
			get
			{
				ArrayList rows = ReadRows();
				// A toRow of -1, or one past the end, is clamped to the row count.
				int lastRow = (toRow == -1 || toRow > rows.Count) ? rows.Count : toRow;
				int colCount = 0;
				for (int r = fromRow; r <= lastRow; r++)
				{
					colCount = Math.Max(colCount, ((ArrayList)rows[r - 1]).Count);
				}
				// With toCol = -1 the width is that of the longest selected row. For rows "a,b"
				// and "c" over the full range this gives two columns, and the second row becomes c
				// and "".
				int lastCol = toCol == -1 ? colCount : toCol;

				DataTable dt = new DataTable();
				for (int c = fromCol; c <= lastCol; c++)
				{
					dt.Columns.Add();
				}
				for (int r = fromRow; r <= lastRow; r++)
				{
					ArrayList fields = (ArrayList)rows[r - 1];
					DataRow dr = dt.NewRow();
					for (int c = fromCol; c <= lastCol; c++)
					{
						dr[c - fromCol] = c <= fields.Count ? fields[c - 1] : "";
					}
					dt.Rows.Add(dr);
				}
				return dt;
			}
		}

		/// <summary>
		/// 读出全部行，每行为字段列表
		/// </summary>
		private ArrayList ReadRows()
		{
			string text = File.ReadAllText(m_FileName, m_FileEncoding);
			ArrayList rows = new ArrayList();
			ArrayList fields = new ArrayList();
			StringBuilder field = new StringBuilder();
			bool inQuote = false;
			bool lineHasData = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (inQuote)
				{
					if (c == '"')
					{
						// Inside quotes, "" adds one literal quote and any other quote closes the
						// quoting; text after the closing quote is still appended to the same
						// field.
						if (i + 1 < text.Length && text[i + 1] == '"')
						{
							field.Append('"');
							i++;
						}
						else
						{
							inQuote = false;
						}
					}
					else
					{
						field.Append(c);
					}
				}
				else if (c == '"' && field.Length == 0)
				{
					// A quote opens quoting only at the start of a field; anywhere else it is kept
					// as an ordinary character.
					inQuote = true;
					// Marking data here keeps a line that holds only "" as one empty field.
					lineHasData = true;
				}
				else if (c == m_SplitChar)
				{
					fields.Add(field.ToString());
					field.Length = 0;
					lineHasData = true;
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					// A line with no characters adds no row, so blank lines are dropped.
					if (lineHasData || field.Length > 0)
					{
						fields.Add(field.ToString());
						rows.Add(fields);
					}
					fields = new ArrayList();
					field.Length = 0;
					lineHasData = false;
				}
				else
				{
					field.Append(c);
					lineHasData = true;
				}
			}
			// Flushes the last row when the file does not end with a line break.
			if (lineHasData || field.Length > 0)
			{
				fields.Add(field.ToString());
				rows.Add(fields);
			}
			return rows;
		}
	}
}
