/*
 * Entity for one row of M_GroupDetailListInfo, the table that GroupInfo.GetSpecGroupListInfo
 * reads. GroupCode chooses the list a row belongs to, and Text1 to Text3 hold its values. Pos sets
 * the order in which rows are listed. GroupDetailListCode and GroupCode both carry the true flag;
 * every other field is false. The constructor sets all fields, so a new object never holds a null
 * string.
 */
using System;
using System.Data;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    [DataTable("M_GroupDetailListInfo")]
    public class O_GroupDetailListInfo
    {
        #region –¸‘⁄
        private string m_GroupDetailListCode;
        private string m_GroupCode;
        private string m_Text1 ;
        private string m_Text2 ;
        private string m_Text3 ;
        private string m_SystemUse ;
        private int m_Pos ;
        private string m_Remark ;

        /// <summary>
        /// The defaults give empty strings, Pos 500 and SystemUse "1". A new row sorts with the
        /// other default rows unless Pos is changed.
        /// </summary>
        public O_GroupDetailListInfo()
        {
            m_Pos = 500;
            m_GroupCode = "";
            // Goes through the property, while the other lines set fields. The setter only
            // assigns, so the result is the same.
            this.GroupDetailListCode = "";
            m_Text1 = "";
            m_Text2 = "";
            m_Text3 = "";
            m_Remark = "";
            m_SystemUse = "1";
        }
        #endregion

        #region  Ù–‘
        [DataField("GroupDetailListCode", true)]
        public string GroupDetailListCode
        {
            get { return m_GroupDetailListCode; }
            set { m_GroupDetailListCode = value; }
        }

        [DataField("GroupCode", true)]
        public string GroupCode
        {
            get { return m_GroupCode; }
            set { m_GroupCode = value; }
        }

        [DataField("Text1", false)]
        public string Text1
        {
            get { return m_Text1; }
            set { m_Text1 = value; }
        }

        [DataField("Text2", false)]
        public string Text2
        {
            get { return m_Text2; }
            set { m_Text2 = value; }
        }

        [DataField("Text3", false)]
        public string Text3
        {
            get { return m_Text3; }
            set { m_Text3 = value; }
        }

        [DataField("SystemUse", false)]
        public string SystemUse
        {
            get { return m_SystemUse; }
            set { m_SystemUse = value; }
        }

        /// <summary>
        /// This is the column that GetSpecGroupListInfo sorts by in ascending order.
        /// </summary>
        [DataField("Pos", false)]
        public int Pos
        {
            get { return m_Pos; }
            set { m_Pos = value; }
        }

        [DataField("Remark", false)]
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; }
        }
        #endregion
    }
}
