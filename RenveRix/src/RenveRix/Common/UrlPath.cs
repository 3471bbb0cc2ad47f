/*
 * Resolves a possibly relative link against ReferencePath using System.Uri. The input comes back
 * unchanged when the reference is not absolute or resolution fails.
 */
using System;

namespace RenveRix.Common
{
	/// <summary>
	/// 相对路径转换为完整路径
	/// </summary>
	public class UrlPath
	{
		private string referencePath = "";

		/// <summary>
		/// 参照路径（相对路径据此求得完整路径）
		/// </summary>
		public string ReferencePath
		{
			get { return referencePath; }
			set { referencePath = value == null ? "" : value; }
		}

		/// <summary>
		/// 取得完整路径
		/// </summary>
		public string GetCompletePath(string path)
		{
			if (path == null || path == "")
			{
				return "";
			}
			Uri reference;
			if (!Uri.TryCreate(referencePath, UriKind.Absolute, out reference))
			{
				return path;
			}
			Uri complete;
			// An absolute path resolves to itself; "c.html" against a reference ending in
			// /a/b.html gives one ending in /a/c.html.
			if (Uri.TryCreate(reference, path, out complete))
			{
				return complete.ToString();
			}
			return path;
		}
	}
}
