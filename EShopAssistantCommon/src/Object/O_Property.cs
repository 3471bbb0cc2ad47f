/*
 * Display node used for property lists: Text is the shown label and Value is the ID.
 * CategoryProperty fills it both for properties and for their values, and on value entries it sets
 * ParentNodeValue to the parent property ID. Both constructors start ParentNodeValue as empty and
 * SubPropertyList as a new empty list.
 */
using System;

namespace EShopAssistantCommon.Object
{
    #region GetProperty

    public class O_Property
    {   
	    public string Text;  //显示内容
        public string Value;	//值
        public string Memo;	//可选的备注或者补充内容
	    public bool IsRequire;   //是否必须
	    public bool MultiSelected;  //是否是多选
	
	    public string ParentNodeValue;
	    public System.Collections.ArrayList SubPropertyList;
	    /// <summary>
	    /// Neither constructor sets it, so it starts at 0.
	    /// </summary>
	    public int Level;  //Level==1 表示的是子节点
        public O_Property()
        {
            this.Text = "";    
	        this.Value = "";	      
	        this.IsRequire = false;   
	        this.MultiSelected = false ;
	        this.Memo = "";	
	
	        this.ParentNodeValue = "";
	        this.SubPropertyList = new System.Collections.ArrayList();
        }
        public O_Property(string text,string value,bool isRequire,bool ifMultiSelected,string memo)
        {
            this.Text = text;    
	        this.Value = value;	      
	        this.IsRequire = isRequire;   
	        this.MultiSelected = ifMultiSelected ;
	        this.Memo = memo;	
	
	        this.ParentNodeValue = "";
	        this.SubPropertyList = new System.Collections.ArrayList();
        }
    }    

    #endregion GetProperty
}
