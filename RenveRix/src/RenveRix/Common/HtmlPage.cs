/*
 * Fetches a page with HTTP GET and decodes its body with a caller-chosen code page, and
 * percent-encodes text according to the bytes it takes in a given code page.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RenveRix.Common
{
	/// <summary>
	/// 网页读取与编码
	/// </summary>
	public class HtmlPage
	{
		/// <summary>
		/// 以 GET 方式取得网页内容，按指定代码页解码
		/// </summary>
		public static string GetPageContextByGet(string url, int codePage)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "GET";
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(codePage)))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// 按指定代码页把文本编码为 URL 形式：字母数字原样，其余每个字节写作 "%" 加十六进制（不补零）
		/// </summary>
		public static string GetFormatCodeText(string text, int codePage)
		{
			if (text == null)
			{
				return "";
			}
			byte[] bytes = Encoding.GetEncoding(codePage).GetBytes(text);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				// Each byte is tested as a char, so only ASCII letters and digits pass through;
				// every byte of a multi-byte character is escaped.
				char c = (char)bytes[i];
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
				{
					sb.Append(c);
				}
				else
				{
					// X gives uppercase hex with no padding: byte 0x20 becomes %20 but byte 0x05
					// becomes %5.
					sb.Append("%" + bytes[i].ToString("X"));
				}
			}
			return sb.ToString();
		}
	}
}
