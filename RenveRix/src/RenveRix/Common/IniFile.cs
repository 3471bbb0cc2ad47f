/*
 * Reads and writes key=value entries grouped under [section] headers in a text file, using the
 * system default encoding. Every ReadString and WriteString call reloads the whole file through
 * ReadLines and locates the entry with FindSection and FindKey. WriteString then rewrites every
 * line, so nothing but the file name is kept between calls.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace RenveRix.Common
{
	/// <summary>
	/// Ini 配置文件读写（[节] 与 键=值，节名、键名不分大小写）
	/// </summary>
	public class IniFile
	{
		private string m_FileName;

		public IniFile(string fileName)
		{
			m_FileName = fileName;
		}

		/// <summary>
		/// 读取键值，没有时返回缺省值
		/// </summary>
		public string ReadString(string section, string key, string defaultValue)
		{
			ArrayList lines = ReadLines();
			int pos = FindKey(lines, section, key);
			if (pos < 0)
			{
				return defaultValue;
			}
			string line = (string)lines[pos];
			// The value is everything after the first '=', trimmed, so the line a=b=c yields b=c.
			return line.Substring(line.IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// 写入键值（节或键不存在时添加）
		/// </summary>
		public void WriteString(string section, string key, string value)
		{
			ArrayList lines = ReadLines();
			string newLine = key + "=" + value;
			int pos = FindKey(lines, section, key);
			if (pos >= 0)
			{
				lines[pos] = newLine;
			}
			else
			{
				int sectionPos = FindSection(lines, section);
				if (sectionPos < 0)
				{
					lines.Add("[" + section + "]");
					lines.Add(newLine);
				}
				else
				{
					// 加在该节最后一个非空行之后
					int insertPos = sectionPos + 1;
					// Example: for lines [a], x=1, a blank line, then [b], writing y under a
					// inserts at index 2, which keeps the blank line before [b].
					for (int i = sectionPos + 1; i < lines.Count && !IsSection((string)lines[i]); i++)
					{
						if (((string)lines[i]).Trim() != "")
						{
							insertPos = i + 1;
						}
					}
					lines.Insert(insertPos, newLine);
				}
			}
			File.WriteAllLines(m_FileName, (string[])lines.ToArray(typeof(string)), Encoding.Default);
		}

		private ArrayList ReadLines()
		{
			ArrayList lines = new ArrayList();
			// A missing file reads as no lines, so the first WriteString creates the file with one
			// section.
			if (File.Exists(m_FileName))
			{
				lines.AddRange(File.ReadAllLines(m_FileName, Encoding.Default));
			}
			return lines;
		}

		private static bool IsSection(string line)
		{
			line = line.Trim();
			return line.StartsWith("[") && line.EndsWith("]");
		}

		private static int FindSection(ArrayList lines, string section)
		{
			for (int i = 0; i < lines.Count; i++)
			{
				string line = ((string)lines[i]).Trim();
				if (IsSection(line) && string.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		private static int FindKey(ArrayList lines, string section, string key)
		{
			int sectionPos = FindSection(lines, section);
			if (sectionPos < 0)
			{
				return -1;
			}
			for (int i = sectionPos + 1; i < lines.Count && !IsSection((string)lines[i]); i++)
			{
				string line = (string)lines[i];
				int pos = line.IndexOf('=');
				// pos > 0 skips lines that start with '='. Only the first section with a matching
				// name is searched.
				if (pos > 0 && string.Compare(line.Substring(0, pos).Trim(), key, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
