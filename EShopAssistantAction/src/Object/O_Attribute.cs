/*
 * Entity for one row of M_AttributeList, tied to its table and columns by the DataTable and
 * DataField attributes. TypeCode, AttributeCode and CustomText carry DataField with the flag set
 * to true.
 */
using System;
using System.Data;
using RenveRix.DB.Entity;

namespace EShopAssistantAction.Object
{
    [DataTable("M_AttributeList")]
    public class O_Attribute
    {
        private string m_TypeCode;
        private string m_AttributeCode;
        private string m_Text;
        private string m_CustomText;

        public O_Attribute()
        {

        }

        [DataField("TypeCode" , true)]
        public string TypeCode
        {
            get { return m_TypeCode; }
            set { m_TypeCode = value; }
        }

        [DataField("AttributeCode", true)]
        public string AttributeCode
        {
            get { return m_AttributeCode; }
            set { m_AttributeCode = value; }
        }

        /// <summary>
        /// The only property without a DataField attribute, unlike the other three.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        [DataField("CustomText", true)]
        public string CustomText
        {
            get { return m_CustomText; }
            set { m_CustomText = value; }
        }
    }
}
