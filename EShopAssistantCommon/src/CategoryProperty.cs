/*
 * Reads category attribute data from the local database through DataOperator, which must be set
 * before any method is called. CreateCategoryPropertyFile fills the private m_PropertyList as one
 * flat list: for each active property of the category, in ObjOrder order, it adds an O_Property
 * entry and right after it one entry per active value of that property, and each value points back
 * to its property through ParentNodeValue. The query helpers build SQL text by appending "and"
 * clauses to a "where 0=0" base, pass every ID through RenveRix.DB.Util.FormatSqlParamter, and
 * return the first table of the result.
 */
using System;


using RenveRix.DB;
using System.Data;

namespace EShopAssistantCommon
{
    public class CategoryProperty
    {
        /// <summary>
        /// Kept in build order, so each property entry is followed directly by its value entries; a
        /// new list replaces the old one on every CreateCategoryPropertyFile call.
        /// </summary>
        private System.Collections.ArrayList m_PropertyList;
        public IDBOperator DataOperator;

        public CategoryProperty()
        {
        }


        #region CreateCategoryPropertyFile
        /// <summary>
        /// Example: a category with properties P1 and P2, each with three values, yields eight
        /// entries in the order P1, v, v, v, P2, v, v, v. It issues 11 queries: one for the
        /// properties, then a name lookup and a value list for each property, then one name lookup
        /// for each value.
        /// </summary>
        public void CreateCategoryPropertyFile(string categoryID)
        {   
            //根据类目ID得到属性文件
            m_PropertyList = new System.Collections.ArrayList();

            //增加分类属性
            DataTable categoryPropertyValueDataTableList = GetCategoryProperty(categoryID);
            for (int farTitleCount = 0; farTitleCount < categoryPropertyValueDataTableList.Rows.Count; farTitleCount++)
            {
                EShopAssistantCommon.Object.O_Property property = new EShopAssistantCommon.Object.O_Property();
                // Only the exact string "1" counts as true; "0", an empty string or DBNull give
                // false. Required is read by the same rule.
                property.MultiSelected = categoryPropertyValueDataTableList.Rows[farTitleCount]["MultiSelected"].ToString() == "1";
                property.Value = categoryPropertyValueDataTableList.Rows[farTitleCount]["PropertyId"].ToString();
                property.IsRequire = categoryPropertyValueDataTableList.Rows[farTitleCount]["Required"].ToString() == "1";

                // The name comes from a separate lookup by PropertyId. When that lookup finds no
                // row, Text becomes an empty string instead of raising an exception.
                property.Text = this.GetPropertyContext(categoryPropertyValueDataTableList.Rows[farTitleCount]["PropertyId"].ToString()); //属性

                this.m_PropertyList.Add(property);

                //增加属性值列表
                AddPropertyValueList(property.Value);//Value--->开始是一个属性ID
            }
        }
        /// <summary>
        /// Value entries are never marked required or multi-select, and their ParentNodeValue holds
        /// the property ID they belong to.
        /// </summary>
        private void AddPropertyValueList(string propertyID)
        {
            DataTable tbPropertyValue = this.GetPropertyValueList(propertyID);
            for (int i = 0; i < tbPropertyValue.Rows.Count; i++)
            {
                EShopAssistantCommon.Object.O_Property property = new EShopAssistantCommon.Object.O_Property();
                property.MultiSelected = false;
                property.Value = tbPropertyValue.Rows[i]["ValueId"].ToString();
                property.IsRequire = false;

                property.Text = this.GetValueContext(tbPropertyValue.Rows[i]["ValueId"].ToString()); //属性
                property.ParentNodeValue = propertyID;

                this.m_PropertyList.Add(property);
            }
        }
        #endregion

        #region 基础数据
        public DataTable GetCategoryProperty(string categoryID)
        {
            // Takes only rows with Status '0', joins TbPropertyContent for the name, and sorts by
            // ObjOrder so the list follows the stored display order.
            string sql = "select M2.Name,M1.CategoryId,M1.MultiSelected,M1.[ObjOrder],M1.PropertyId,M1.Required,M1.Status from TbCategoryProperty M1,TbPropertyContent M2 where 0=0 and M1.Status = '0'";  //该类目下的属性
            sql = sql + " and M1.PropertyId = M2.Id ";
            sql = sql + " and M1.CategoryId = " + RenveRix.DB.Util.FormatSqlParamter(categoryID);
            sql = sql + " order by [ObjOrder] asc";
            return this.DataOperator.Query(sql).Tables[0];
        }
        /// <summary>
        /// Unlike GetPropertyValueList, this limits the values to one category through
        /// TbCategoryPropertyValue.
        /// </summary>
        public DataTable GetCategoryPropertyValueList(string categoryID, string propertyID)
        {
            string sql = "select M1.ValueID,M2.ObjValue as [Value] from TbCategoryPropertyValue M1,TbValueContent M2 where  0 = 0 and Status = '0' ";
            sql = sql + " and M1.PropertyId = " + RenveRix.DB.Util.FormatSqlParamter(propertyID);
            sql = sql + " and M1.CategoryID = " + RenveRix.DB.Util.FormatSqlParamter(categoryID);
            sql = sql + " and M1.ValueID = M2.Id";
            sql = sql + " order by [ObjOrder] asc";

            return this.DataOperator.Query(sql).Tables[0];
        }
        public DataTable GetPropertyValueList(string propertyID)
        {
            string sql = "select M1.ValueID,M2.ObjValue as [Value] from TbPropertyValue M1,TbValueContent M2 where  0 = 0 and Status = '0' ";
            sql = sql + " and M1.PropertyId = " + RenveRix.DB.Util.FormatSqlParamter(propertyID);
            sql = sql + " and M1.ValueID = M2.Id";
            sql = sql + " order by [ObjOrder] asc";

            return this.DataOperator.Query(sql).Tables[0];
        }
        /// <summary>
        /// Returns the ChildrenPropertyId rows stored in TbPropertyRelation for one property and
        /// value pair; zero rows means no child property is linked.
        /// </summary>
        public DataTable GetChildPropertyID(string propertyID, string valueID)
        {
            string sql = "select ChildrenPropertyId from TbPropertyRelation where 0 = 0  and Status = '0' ";
            sql = sql + " and PropertyId = " + RenveRix.DB.Util.FormatSqlParamter(propertyID);
            sql = sql + " and ValueId = " + RenveRix.DB.Util.FormatSqlParamter(valueID);
            return this.DataOperator.Query(sql).Tables[0];
        }
        /// <summary>
        /// Any failure is logged through Util.WriteLog and turns into an empty string. This
        /// includes a query with no rows, where Rows[0] throws.
        /// </summary>
        public string GetPropertyContext(string propertyID)
        {
            string sql = "select [Name] from TbPropertyContent where 0=0";
            sql = sql + " and Id = " + RenveRix.DB.Util.FormatSqlParamter(propertyID);
            try
            {
                return this.DataOperator.Query(sql).Tables[0].Rows[0]["Name"].ToString();
            }
            catch (Exception E)
            {
                Util.WriteLog(E.ToString());
            }
            return "";
        }
        public string GetValueContext(string valueID)
        {
            string sql = "select ObjValue as Value from TbValueContent where 0=0";
            sql = sql + " and Id = " + RenveRix.DB.Util.FormatSqlParamter(valueID);
            try
            {
                return this.DataOperator.Query(sql).Tables[0].Rows[0]["Value"].ToString();
            }
            catch (Exception E)
            {
                Util.WriteLog(E.ToString());
            }
            return "";
        }

        /// <summary>
        /// Returns only the ValueId column, without the name join or the ordering used by
        /// GetPropertyValueList.
        /// </summary>
        public DataTable GetPropertyValueList1(string propertyID)
        {
            string sql = "select ValueId from  TbPropertyValue where 0 = 0 and Status = '0' ";
            sql = sql + " and PropertyId = " + RenveRix.DB.Util.FormatSqlParamter(propertyID);

            return this.DataOperator.Query(sql).Tables[0];
        }

        #endregion 基础数据
    }
}
