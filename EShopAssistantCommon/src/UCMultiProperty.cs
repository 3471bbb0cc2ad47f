/*
 * A checked-list picker for one category property where several values may be chosen at once. It
 * implements IProperty, so the property panel can fill, read and validate it the same way as the
 * single-choice drop-down. Items arrive through AddItem as PropertyItem objects. SetPropertyValue
 * ticks a saved value, and GetProperty and GetPropertyText join the ticked items with ';'. Title
 * and IsRequire both rebuild the label from the two fields, so they can be set in either order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantCommon
{
	/// <summary>
	/// Multi-choice picker: values are checked in a list, and each item's value is
	/// "PropertyId:ValueID".
	/// </summary>
	public class UCMultiProperty : System.Windows.Forms.UserControl,IProperty
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.CheckedListBox chkPropertyList;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UCMultiProperty()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.chkPropertyList = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 8);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(112, 19);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "label1";
			// 
			// chkPropertyList
			// 
			this.chkPropertyList.Location = new System.Drawing.Point(128, 4);
			this.chkPropertyList.Name = "chkPropertyList";
			this.chkPropertyList.Size = new System.Drawing.Size(232, 52);
			this.chkPropertyList.TabIndex = 2;
			// 
			// UCMultiProperty
			// 
			this.Controls.Add(this.chkPropertyList);
			this.Controls.Add(this.lblTitle);
			this.Name = "UCMultiProperty";
			this.Size = new System.Drawing.Size(370, 64);
			this.ResumeLayout(false);

		}
		#endregion



		/// <summary>
		/// Ticks only the first item whose value equals propertyValue exactly and never unticks
		/// anything, so calling it once per saved value rebuilds a whole set. A value from another
		/// property matches nothing and changes nothing.
		/// </summary>
		public void SetPropertyValue(string propertyValue)
		{
			for(int i=0;i<chkPropertyList.Items.Count;i++)
			{
				if(((PropertyItem)chkPropertyList.Items[i]).PropertyValue.CompareTo(propertyValue)==0)
				{
					chkPropertyList.SetItemChecked(i,true);
					break;
				}
			}

		}

		/// <summary>
		/// Each checked value ends with ';', so checking 3 and 7 gives "13:3;13:7;". With nothing checked
		/// the result is "", which CheckData reads as unanswered.
		/// </summary>
		public string GetProperty()
		{
			string result="";

			for(int i=0;i<chkPropertyList.Items.Count;i++)
			{
				if(chkPropertyList.GetItemChecked(i))
				{
					result+=(((PropertyItem)chkPropertyList.Items[i]).PropertyValue+";");
				}
			}
			return result;
		}

		/// <summary>
		/// Same walk as GetProperty, but joins the display texts, for example "Red;Blue;".
		/// </summary>
		public string GetPropertyText()
		{
			string result="";

			for(int i=0;i<chkPropertyList.Items.Count;i++)
			{
				if(chkPropertyList.GetItemChecked(i))
				{
					result+=(((PropertyItem)chkPropertyList.Items[i]).PropertyText+";");
				}
			}
			return result;
		}

		public void AddItem(PropertyItem _PropertyItem)
		{
			chkPropertyList.Items.Add(_PropertyItem);
		}

		private bool m_IsRequire;

		public bool IsRequire
		{
			get{return m_IsRequire;}
			// The label is rebuilt from m_Title rather than appended to, so toggling IsRequire
			// never stacks a second "(*)".
			set
			{
				m_IsRequire=value;
				lblTitle.Text=m_Title;
				if(m_IsRequire)
				{
					lblTitle.Text+="(*)";
				}
			}
		}

		private string m_Title;

		public string Title
		{
			get{return m_Title;}
			set 
			{
				m_Title=value;
				lblTitle.Text=m_Title;
				if(m_IsRequire)
				{
					lblTitle.Text+="(*)";
				}
			}
		}

		private int m_Level;

		/// <summary>
		/// Level is only stored here and, unlike in the single picker, does not indent the label.
		/// </summary>
		public int Level
		{
			get{return m_Level;}
			set{m_Level=value;}
		}

	}
}
