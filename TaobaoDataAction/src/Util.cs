/*
 * Static helpers for quoting SQL literals, writing dated log files, caching a machine code, and
 * reading or writing text files in a chosen code page.
 */
using System;
using RenveRix.Common.DBBehind;
using RenveRix.Common;
using System.Windows.Forms;

namespace TaobaoDataAction
{
    public class Util
    {
        private static string m_MachineCode;

        /// <summary>
        /// 格式化sql中的字符与数字
        /// </summary>
        /// <param name="_value">要格式化的的值</param>
        /// <returns></returns>
        public static string FormatSqlValue(object _value)
        {
            // Only Int32 and Double stay unquoted; other types, including long and decimal, are
            // quoted, and a null value throws on GetType.
            if (_value.GetType() == typeof(System.Int32)
                || _value.GetType() == typeof(System.Double))
            {
                return _value.ToString();
            }
            // Single quotes are doubled, so O'Brien becomes 'O''Brien'.
            return "'" + _value.ToString().Replace("'", "''") + "'";
        }

        /// <summary>
        /// 打印日志
        /// </summary>
        /// <param name="infoText"></param>
        public static void WriteLog(string infoText)
        {

            // One file per day in the startup folder's SystemLog directory, named by the yyyyMMdd
            // date; each entry is a timestamp line followed by the text.
            string titleStr = Application.StartupPath + "\\SystemLog\\Taobao_SystemLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            SystemLog log = new SystemLog(titleStr);
            log.WriteLog(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\r\n" + infoText);
        }


        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <returns></returns>
        public static string GetMachineCode()
        {
            // Computed on the first call and reused for the rest of the process lifetime.
            if (m_MachineCode == null)
            {
                m_MachineCode = RenveRix.Common.Util.GetMachineCode();
            }

            return m_MachineCode;
        }

        /// <summary>
        /// 取路径中的文件名
        /// </summary>
        public static string GetFileName(string filePath)
        {
            // With no separator LastIndexOfAny gives -1, so the whole string is returned;
            // "C:\a\b.txt" gives "b.txt".
            return filePath.Substring(filePath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// 按指定代码页读取文件内容
        /// </summary>
        public static string GetFileContext(string fileName, int codePage)
        {
            // GetEncoding throws for a code page the platform does not support.
            return System.IO.File.ReadAllText(fileName, System.Text.Encoding.GetEncoding(codePage));
        }

        /// <summary>
        /// 按指定代码页写入文件内容
        /// </summary>
        public static void WriteFileContext(string fileName, string context, int codePage)
        {
            System.IO.File.WriteAllText(fileName, context, System.Text.Encoding.GetEncoding(codePage));
        }

    }
}
