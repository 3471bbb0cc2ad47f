/*
 * Small helpers shared by the common forms: log forwarding, stripping markup from returned text,
 * and the current time as a database date string.
 */
using System;
using System.Text.RegularExpressions;

namespace EShopAssistantCommon
{
    /// <summary>
    /// 公共界面共用的函数
    /// </summary>
    public class Util
    {
        /// <summary>
        /// 写系统日志
        /// </summary>
        public static void WriteLog(string logContext)
        {
            // The class name is fully qualified because a bare Util.WriteLog inside this class
            // would call this same method again.
            EShopAssistantAction.Util.WriteLog(logContext);
        }

        /// <summary>
        /// 去掉返回信息中的标签、换行与空白,只留下文字
        /// </summary>
        public static string DeleteOtherContext(string context)
        {
            // Tags go first, then &nbsp;, then each run of whitespace collapses to one space. For
            // example, "<b>价格</b>&nbsp; 10\n元" becomes "价格 10 元".
            context = Regex.Replace(context, "<.+?>", "");
            context = context.Replace("&nbsp;", "");
            return Regex.Replace(context, "\\s+", " ").Trim();
        }

        /// <summary>
        /// 当前时间,数据库中日期字段的格式
        /// </summary>
        public static string GetNowTime()
        {
            // Local time, 24-hour clock, zero-padded, in the form yyyy-MM-dd HH:mm:ss.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
