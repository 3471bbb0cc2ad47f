/*
 * Static helpers shared across the program: SQL text escaping, appending to the system log,
 * reading the machine code, and message boxes that all carry Global.SoftName as their title.
 */
using System;
using System.Windows.Forms;
using RenveRix.Common;

namespace EShopAssistantAction
{
    /// <summary>
    /// 全局常用函数
    /// </summary>
    public class Util
    {
        /// <summary>
        /// 格式化 sql 中的字符（单引号写两次），用于 like 等已带引号的位置
        /// </summary>
        public static string FormatSql(string value)
        {
            // Only doubles single quotes and adds no surrounding quotes; for example, O'Neil
            // becomes O''Neil. A null value throws NullReferenceException.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 格式化为 sql 字符串常量
        /// </summary>
        public static string FormatSqlParamter(string value)
        {
            return RenveRix.DB.Util.FormatSqlParamter(value);
        }

        /// <summary>
        /// 写系统日志
        /// </summary>
        public static void WriteLog(string infoText)
        {
            // The path is rebuilt from Global on each call. Each entry is a timestamp line
            // followed by the text.
            SystemLog log = new SystemLog(Global.SystemLogPath + "\\" + Global.LogFileName);
            log.WriteLog(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\r\n" + infoText);
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        public static string GetMachineCode()
        {
            return RenveRix.Common.Util.GetMachineCode();
        }

        public static void ShowWarnMessage(string text)
        {
            MessageBox.Show(text, Global.SoftName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowOKMessage(string text)
        {
            MessageBox.Show(text, Global.SoftName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns the button the user pressed, so callers can branch on the answer.
        /// </summary>
        public static DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, Global.SoftName, buttons, icon);
        }
    }
}
