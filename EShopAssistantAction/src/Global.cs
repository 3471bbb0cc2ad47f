/*
 * Central static helpers: file and folder paths under the application's startup folder, fixed
 * constants, and factory methods for Access database operators. Every factory builds a new
 * AccessDBOperator that points at a .mdb file in SystemDataPath, with nothing cached. Two static
 * settings objects, SoftSystemSet and GlobalOEMSoft, are shared by the whole process. They are
 * created before any static member is first used, so SoftName can read GlobalOEMSoft safely.
 */
using System;
using RenveRix.DB;
using RenveRix.Common.XML;
using RenveRix.Common.Excel;
using RenveRix.Common.IniFileLib;
using EShopAssistantAction.Object;

namespace EShopAssistantAction   
{
    /// <summary>
    /// 包括 1，常量定义 2，全局变量定义 3，全局常用函数
    /// </summary>
    public class Global
    {
        #region  全局属性
        /// <summary>
        /// 程序执行路径
        /// </summary>
        public static string ExePath
        {
            get
            {
                // Every path below is built on this folder, so data is found next to the
                // executable and not in the working directory.
                return System.Windows.Forms.Application.StartupPath;
            }
        }

        /// <summary>
        /// 系统数据存储路径
        /// </summary>
        public static string SystemDataPath
        {
            get
            {
                return ExePath + "\\SystemData";
            }
        }


        /// <summary>
        /// 任务数据存储路径
        /// </summary>
        public static string TaskDataPath
        {
            get
            {
                return ExePath + "\\TaskData";
            }
        }

        /// <summary>
        /// 系统备份数据存储路径
        /// </summary>
        public static string SystemBakDataPath
        {
            get
            {
                // Nested inside SystemDataPath, so the backup folder sits inside the folder it
                // backs up.
                return ExePath + "\\SystemData\\Bak";
            }
        }

        /// <summary>
        /// 系统日志路径
        /// </summary>
        public static string SystemLogPath
        {
            get
            {
                return ExePath + "\\SystemLog";
            }
        }

        /// <summary>
        /// 系统配置文件路径
        /// </summary>
        public static string SystemIniFile
        {
            get
            {
                return ExePath + "\\SystemData\\SystemSetting.ini";
            }
        }

        /// <summary>
        /// 日志文件
        /// </summary>
        public static string LogFileName
        {
            get
            {
                // Gives only a file name, not a folder; combine it with SystemLogPath. The date
                // stamp gives one file name per day.
                return "SystemLog" + DateTime.Now.ToString("yyyyMMdd") + " .txt";
            }
        }

        /// <summary>
        /// 数据存储路径
        /// </summary>
        public static string DataPath
        {
            get
            {
                return ExePath + "\\Data";
            }
        }

        /// <summary>
        /// 图片保存地址
        /// </summary>
        public static string ImagePath
        {
            get
            {
                return ExePath + "\\DataImage";
            }
        }

        /// <summary>
        /// 获取系统软件名称
        /// </summary>
        public static string SoftName
        {
            get
            {
                // The product name comes from the OEM object, so changing GlobalOEMSoft changes
                // the displayed name; the version suffix is fixed text.
                return GlobalOEMSoft.SoftName + " V2.5(试用版)"; ;
            }
        }

        /// <summary>
        /// 获取系统软件版本
        /// </summary>
        public static string SoftVersion
        {
            get
            {
                return "1.0";
            }
        }

        public static double DefaultPriceValue
        {
            get
            {
                return -99999999.99;
            }
        }

        public static DateTime DefaultDateValue
        {
            get 
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// A writable static that starts empty and is shared by all callers.
        /// </summary>
        public static string ValidCode = "";
        #endregion

        #region  系统全局操作

        /// <summary>
        /// 获取用户数据库操作
        /// </summary>
        public static IDBOperator GetDBOperator()
        {
            // Binds to DataCenter.mdb; GetProductListDBOperator binds to ProductStock.mdb in the
            // same folder.
            AccessDBOperator DataBaseHelper = new AccessDBOperator();
            DataBaseHelper.DBPath = SystemDataPath;
            DataBaseHelper.DBName = "DataCenter.mdb";
            return DataBaseHelper;
        }

        /// <summary>
        /// 获取用户数据库操作
        /// </summary>
        public static IDBOperator GetProductListDBOperator()
        {
            AccessDBOperator DataBaseHelper = new AccessDBOperator();
            DataBaseHelper.DBPath = SystemDataPath;
            DataBaseHelper.DBName = "ProductStock.mdb";
            return DataBaseHelper;
        }

        /// <summary>
        /// 获取数据库操作
        /// </summary>
        public static IDBOperator GetDBOperator(string DBName)
        {
            // The name is used as given, so it must include the .mdb extension, as the two fixed
            // factories do.
            AccessDBOperator DataBaseHelper = new AccessDBOperator();
            DataBaseHelper.DBPath = SystemDataPath;
            DataBaseHelper.DBName = DBName;
            return DataBaseHelper;
        }

        #endregion

        #region 系统全局属性
        /// <summary>
        /// Process-wide instances created once when the class is first used and shared by every
        /// caller.
        /// </summary>
        public static SystemSet SoftSystemSet = new SystemSet();
        public static OEMSoft GlobalOEMSoft = new RenveRixOEM();
        #endregion
    }
}
