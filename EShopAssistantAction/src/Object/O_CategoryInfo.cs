/*
 * Entity for one row of M_CategoryList. CategoryList.GetCategoryName sets CategoryCode, the field
 * flagged true, and passes the object to ObjectManage.QueryObject, then reads CategoryName. The
 * other three fields are flagged false.
 */
using System;
using System.Data;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    [DataTable("M_CategoryList")]
    public class O_CategoryInfo
    {
        private string m_CategoryName;
        private string m_CategoryCode;
        private string m_ParentCategoryCode;
        private int m_Pos ;

        public O_CategoryInfo()
        {
            // A new category defaults to sort position 500 and parent "0". GetCategoryList("0")
            // therefore lists categories created without a parent.
            this.Pos = 500;
            this.ParentCategoryCode = "0";
        }

        [DataField("CategoryName", false)]
        public string CategoryName
        {
            get { return m_CategoryName; }
            set { m_CategoryName = value; }
        }

        [DataField("CategoryCode", true)]
        public string CategoryCode
        {
            get { return m_CategoryCode; }
            set { m_CategoryCode = value; }
        }

        [DataField("ParentCategoryCode", false)]
        public string ParentCategoryCode
        {
            get { return m_ParentCategoryCode; }
            set { m_ParentCategoryCode = value; }
        }

        [DataField("Pos", false)]
        public int Pos
        {
            get { return m_Pos; }
            set { m_Pos = value; }
        }
    }
}
