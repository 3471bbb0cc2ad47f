/*
 * Declares IProperty, the contract the panel uses for both kinds of picker, and the drop-down
 * single-choice picker. Items are PropertyItem objects whose value is "PropertyId:ValueID".
 * Changing the selection raises ChangePropertyValueEvent with the picker as sender, which the
 * panel uses to open sub-pickers. Title, IsRequire and Level each redraw the label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantCommon
{
    public delegate void  ChangePropertyValueDelegate(object sender);


	public interface IProperty
	{
		void SetPropertyValue(string propertyValue);

		string GetProperty();
		string GetPropertyText();
		void AddItem(PropertyItem _PropertyItem);

		bool IsRequire{set;get;}
		string Title{set;get;}
		int Level{set;get;}
	}

	public class UCSingleProperty : System.Windows.Forms.UserControl,IProperty
	{
		/// <summary>
		/// Raised on every SelectedIndexChanged, including one caused by SetPropertyValue.
		/// </summary>
		public event ChangePropertyValueDelegate ChangePropertyValueEvent;

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ComboBox cmbProperty;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UCSingleProperty()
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
			this.cmbProperty = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(8, 5);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(112, 19);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "label1";
			// 
			// cmbProperty
			// 
			this.cmbProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbProperty.Location = new System.Drawing.Point(128, 4);
			this.cmbProperty.Name = "cmbProperty";
			this.cmbProperty.Size = new System.Drawing.Size(232, 20);
			this.cmbProperty.TabIndex = 1;
			this.cmbProperty.SelectedIndexChanged += new System.EventHandler(this.cmbProperty_SelectedIndexChanged);
			// 
			// UCSingleProperty
			// 
			this.Controls.Add(this.cmbProperty);
			this.Controls.Add(this.lblTitle);
			this.Name = "UCSingleProperty";
			this.Size = new System.Drawing.Size(370, 25);
			this.ResumeLayout(false);

		}
		#endregion
		private bool m_IsRequire;

		public bool IsRequire
		{
			get{return m_IsRequire;}
			set
			{
				m_IsRequire=value;
				RefreshTitle();
			}
		}

		private string m_Title;

		public string Title
		{
			get{return m_Title;}
			set 
			{
				m_Title=value;
				RefreshTitle();
			}
		}

		private int m_Level;

		public int Level
		{
			get{return m_Level;}
			set{m_Level=value;RefreshTitle();}
		}

		/// <summary>
		/// Title "Color", required, Level 2 gives "    Color(*)": the "(*)" comes first, then two
		/// spaces are added per level.
		/// </summary>
		private void RefreshTitle()
		{
			lblTitle.Text=m_Title;
			if(m_IsRequire)
			{
				lblTitle.Text+="(*)";
			}

			for(int i=1;i<=m_Level;i++)
			{
				lblTitle.Text="  "+lblTitle.Text;
			}
		}

		/// <summary>
		/// Returns the text before the first ':', so "12:5" gives "12". A value without ':' comes
		/// back whole.
		/// </summary>
		private string GetPropertyID(string propertyValue)
		{
			string[] ValueList=propertyValue.Split(':');
			return ValueList[0];
		}

		public void SetPropertyValue(string propertyValue)
		{
			// Acts only when the piece belongs to the same property as the first item, so the
			// panel can offer every saved piece to every picker. An empty list does nothing.
			if(cmbProperty.Items.Count>0 && GetPropertyID(propertyValue).CompareTo(GetPropertyID(((PropertyItem)cmbProperty.Items[0]).PropertyValue))==0)
			{
				
				for(int i=0;i<cmbProperty.Items.Count;i++)
				{
					if(propertyValue.CompareTo(((PropertyItem)cmbProperty.Items[i]).PropertyValue)==0)
					{
						cmbProperty.SelectedIndex=i;
						break;
					}
				}
			}
		}

		public string GetProperty()
		{
			// Returns "" when nothing is selected, which CheckData reads as unanswered.
			if(cmbProperty.SelectedIndex!=-1)
			{
				return ((PropertyItem)cmbProperty.Items[cmbProperty.SelectedIndex]).PropertyValue;
			}
			else
			{
				return "";
			}
		}

		public string GetPropertyText()
		{
			if(cmbProperty.SelectedIndex!=-1)
			{
				return ((PropertyItem)cmbProperty.Items[cmbProperty.SelectedIndex]).PropertyText;
			}
			else
			{
				return "";
			}
		}
		
		public void AddItem(PropertyItem _PropertyItem)
		{
			cmbProperty.Items.Add(_PropertyItem);
		}

		private void cmbProperty_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(ChangePropertyValueEvent!=null)
			{
				ChangePropertyValueEvent(this);
			}
		}
	}
}
