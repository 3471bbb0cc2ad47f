/*
 * Runs regular expressions over page text with case-insensitive, dot-matches-newline options. It
 * returns the first match's named or first group, or every match as text or as group collections.
 * A null context gives an empty string or an empty list. GetHandleGroupResultByRange narrows the
 * text to the first range match, then reuses GetHandleGroupResult on it.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace RenveRix.Common
{
	/// <summary>
	/// 用正则表达式解析页面内容
	/// （匹配时不分大小写，"." 也匹配换行，页面内容常跨多行）
	/// </summary>
	public class ParseContext
	{
		private const RegexOptions PARSEOPTIONS = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		/// <summary>
		/// 取第一个匹配中指定组的值，没有匹配时返回空串
		/// </summary>
		public static string GetKeyWord(string context, string pattern, string groupName)
		{
			if (context == null)
			{
				return "";
			}
			Match m = Regex.Match(context, pattern, PARSEOPTIONS);
			if (!m.Success)
			{
				return "";
			}
			// A group name that is absent from the pattern yields an unsuccessful group whose
			// Value is empty.
			return m.Groups[groupName].Value;
		}

		/// <summary>
		/// 取全部匹配的文本
		/// </summary>
		public static ArrayList GetHandleResult(string context, string pattern)
		{
			ArrayList result = new ArrayList();
			if (context == null)
			{
				return result;
			}
			foreach (Match m in Regex.Matches(context, pattern, PARSEOPTIONS))
			{
				result.Add(m.Value);
			}
			return result;
		}

		/// <summary>
		/// 取全部匹配，每项为该匹配的 GroupCollection
		/// </summary>
		public static ArrayList GetHandleGroupResult(string context, string pattern)
		{
			ArrayList result = new ArrayList();
			if (context == null)
			{
				return result;
			}
			foreach (Match m in Regex.Matches(context, pattern, PARSEOPTIONS))
			{
				// Each GroupCollection belongs to its own Match, so callers can index it by number
				// or name after the loop.
				result.Add(m.Groups);
			}
			return result;
		}

		/// <summary>
		/// 先取 rangePattern 第一个匹配的范围，再在范围内取 pattern 的全部匹配（每项为 GroupCollection）
		/// </summary>
		public static ArrayList GetHandleGroupResultByRange(string context, string rangePattern, string pattern)
		{
			if (context == null)
			{
				return new ArrayList();
			}
			Match range = Regex.Match(context, rangePattern, PARSEOPTIONS);
			if (!range.Success)
			{
				return new ArrayList();
			}
			return GetHandleGroupResult(range.Value, pattern);
		}

		/// <summary>
		/// 取第一个匹配中第一个组的值，没有匹配时返回空串
		/// </summary>
		public static string GetHandleGroupResultValue(string context, string pattern)
		{
			if (context == null)
			{
				return "";
			}
			Match m = Regex.Match(context, pattern, PARSEOPTIONS);
			// Groups[0] is the whole match, so a Count below 2 means the pattern has no capture
			// group.
			if (!m.Success || m.Groups.Count < 2)
			{
				return "";
			}
			return m.Groups[1].Value;
		}
	}
}
