/*
 * Entity for one row of M_GroupInfo, keyed by GroupCode, the same field name that
 * O_GroupDetailListInfo uses for its lists. Unlike that entity, nothing is set in the constructor,
 * so every field starts as null.
 */
using System;
using System.Data;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    [DataTable("M_GroupInfo")]
    public class O_GroupInfo
    {
        #region –¸‘⁄
        private string m_GroupCode;
        private string m_Text ;
        private string m_SystemUse ;
        private string m_Remark ;

        /// <summary>
        /// Sets no defaults: every string stays null until it is assigned.
        /// </summary>
        public O_GroupInfo()
        {
        }
        #endregion

        #region  Ù–‘
        [DataField("GroupCode", true)]
        public string GroupCode
        {
            get { return m_GroupCode; }
            set { m_GroupCode = value; }
        }

        [DataField("Text", false)]
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        [DataField("SystemUse", false)]
        public string SystemUse
        {
            get { return m_SystemUse; }
            set { m_SystemUse = value; }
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
