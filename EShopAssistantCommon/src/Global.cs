/*
 * Static state shared by the common screens: the current store login, and whether one has
 * succeeded. frmMain sets both only after a successful login. Both database accessors forward to
 * EShopAssistantAction.Global.GetDBOperator.
 */
using RenveRix.DB;
using TaobaoDataAction;

namespace EShopAssistantCommon
{
    /// <summary>
    /// 公共界面共用的全局变量:当前登录的店铺与数据库操作
    /// </summary>
    public class Global
    {
        /// <summary>
        /// 当前登录的店铺,主窗口登录成功后设置
        /// </summary>
        public static UserLogin NowUserLogin;

        /// <summary>
        /// 是否已经选择(登录)了店铺
        /// </summary>
        public static bool IfSelectStore = false;

        /// <summary>
        /// 类目属性数据(Tb*表)所在的数据库
        /// </summary>
        public static IDBOperator GetDBOperator()
        {
            return EShopAssistantAction.Global.GetDBOperator();
        }

        /// <summary>
        /// 系统数据(淘宝类目树、省市表)所在的数据库
        /// </summary>
        public static IDBOperator GetSystemDataDBOperator()
        {
            // This is the same call as GetDBOperator, so system data and category data come from
            // the same operator.
            return EShopAssistantAction.Global.GetDBOperator();
        }
    }
}
