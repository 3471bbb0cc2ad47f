/*
 * Reads the category tree in the M_CategoryList table of the product database: the children of a
 * parent code, the name for a code, whether a code has children, and the next free code. Each SQL
 * query is built by joining text with values passed through RenveRix.DB.Util.FormatSqlParamter.
 * Each call gets a new operator from Global.GetProductListDBOperator, so the class holds no state
 * between calls.
 */
using System;
using System.Data;
using RenveRix.DB;
using EShopAssistantAction.Object;

namespace EShopAssistantAction
{
    public class CategoryList
    {
        public CategoryList()
        {

        }

        #region  外部使用接口

        public DataTable GetCategoryList(string parentCategoryCode)
        {


            // The always-true "0 = 0" lets every later condition start with " and".
            string sql = "select CategoryName,CategoryCode ,ParentCategoryCode,Pos "
                + " from M_CategoryList where 0 = 0 ";

            sql += " and ParentCategoryCode = " + RenveRix.DB.Util.FormatSqlParamter(parentCategoryCode);

            return Global.GetProductListDBOperator().Query(sql).Tables[0];
        }

        /// <summary>
        /// Returns an empty string, not null, when QueryObject reports no row for the code.
        /// CategoryCode is the field flagged true on O_CategoryInfo.
        /// </summary>
        public string GetCategoryName(string categoryCode)
        {

            O_CategoryInfo property = new O_CategoryInfo();
            property.CategoryCode = categoryCode;
            ObjectManage m = new ObjectManage();
            if (m.QueryObject(property))
            {
                return property.CategoryName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 是否存在子目录
        /// </summary>
        /// <param name="categoryCode"></param>
        /// <returns></returns>
        public bool IfExistChildCategory(string categoryCode)
        {
            string sql = "select * from M_CategoryList where 0 = 0 ";
                sql += " and ParentCategoryCode = " + RenveRix.DB.Util.FormatSqlParamter(categoryCode);

            // Reads every column just to count rows; any row whose parent is this code counts as a
            // child.
            return Global.GetProductListDBOperator().Query(sql).Tables[0].Rows.Count > 0 ? true : false;
        }

        /// <summary>
        /// Takes the highest code, adds one and pads it to five digits, e.g. "00042" gives 42, then
        /// "00043". The sort is on the text column, so it matches numeric order only while codes
        /// have equal width. A sixth digit is not cut off: 99999 gives "100000". If there is no row
        /// (Rows[0] throws) or the top code is not a number, the error is logged and "00001" is
        /// returned.
        /// </summary>
        public string GetCategoryCode()
        {
            string sql = "select top 1 CategoryCode from M_CategoryList order by CategoryCode desc";
            int i;
            try
            {
                i = Convert.ToInt32(Global.GetProductListDBOperator().Query(sql).Tables[0].Rows[0]["CategoryCode"].ToString());
                return (i + 1).ToString().PadLeft(5, '0');

            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
            }
            return "00001";
        }

        #endregion
    }
}
