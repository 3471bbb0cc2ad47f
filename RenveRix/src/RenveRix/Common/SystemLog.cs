/*
 * Appends one line of text per WriteLog call to a fixed log file in the system default encoding,
 * opening and closing the file each time and creating its directory when needed.
 */
using System;
using System.IO;
using System.Text;

namespace RenveRix.Common
{
	/// <summary>
	/// 系统日志：把文本追加到日志文件
	/// </summary>
	public class SystemLog
	{
		private string m_FileName;

		public SystemLog(string fileName)
		{
			m_FileName = fileName;
		}

		/// <summary>
		/// 追加一条日志（目录不存在时创建）
		/// </summary>
		public void WriteLog(string text)
		{
			string path = Path.GetDirectoryName(m_FileName);
			if (path != null && path != "" && !Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			using (StreamWriter sw = new StreamWriter(m_FileName, true, Encoding.Default))
			{
				sw.WriteLine(text);
			}
		}
	}
}
