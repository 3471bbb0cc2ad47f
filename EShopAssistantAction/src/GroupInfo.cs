/*
 * Reads code lists from M_GroupDetailListInfo in the product database. GetSpecGroupListInfo
 * returns the rows for one GroupCode, sorted by Pos. Each Get…Info wrapper passes one fixed group
 * code, such as "Sex" or "StoreType", so callers never type the code strings. Each call runs a new
 * query and returns its first table.
 */
using System.Data;
using EShopAssistantAction.Object;

namespace EShopAssistantAction
{
    public class GroupInfo
    {
        public GroupInfo()
        {

        }

        #region  操作接口

        /// <summary>
        /// 获取指定组类别的列表信息
        /// </summary>
        /// <param name="groupCode"></param>
        public static DataTable GetSpecGroupListInfo(string groupCode)
        {
            
            // Only the code and the three text columns are returned; SystemUse, Pos and Remark are
            // not selected.
            string sql = "select GroupDetailListCode,Text1,Text2,Text3 ";
            sql += " from M_GroupDetailListInfo ";
            
            sql += " where 0 = 0 ";
                sql += " and GroupCode = " +
                    RenveRix.DB.Util.FormatSqlParamter(groupCode);

            // Sorting by Pos sets the display order. Rows with equal Pos, for example the default
            // 500, come back in an unspecified order.
            sql += " order by pos asc";

            return Global.GetProductListDBOperator().Query(sql).Tables[0];
        }

        public static DataTable GetSexInfo()
        {
            // Each wrapper only fixes the group code; an unknown code gives an empty table, not an
            // error.
            return GroupInfo.GetSpecGroupListInfo("Sex");
        }

        /// <summary>
        /// 获取顾客群组信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetClientGroupInfo()
        {
            return GroupInfo.GetSpecGroupListInfo("ClientGroup");
        }

        public static DataTable GetClientTypeInfo()
        {
            return GroupInfo.GetSpecGroupListInfo("ClientType");
        }

        /// <summary>
        /// 获取商品群组信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetProductGroupInfo()
        {
            return GroupInfo.GetSpecGroupListInfo("ProductGroup");
        }

        public static DataTable GetProductTypeInfo()
        {
            return GroupInfo.GetSpecGroupListInfo("ProductType");
        }

        public static DataTable GetAttributeListInfo()
        {
            return GroupInfo.GetSpecGroupListInfo("AttributeList");
        }
        /// <summary>
        /// 获取店铺类型信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetStoreTypeInfo()
        {
            return GroupInfo.GetSpecGroupListInfo("StoreType");
        }
        #endregion
    }
}
