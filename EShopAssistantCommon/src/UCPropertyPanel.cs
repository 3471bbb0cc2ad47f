/*
 * Builds a vertical stack of property pickers for one category from the database and gathers their
 * answers. ReadCategoryProperty must run first, because it creates m_UCPropertyList, which every
 * other method walks. A single-choice picker raises a change event. The handler looks up the child
 * properties of the chosen value and inserts optional sub-pickers right below it, each tagged with
 * its parent, after removing the old subtree. The list order is the display order, and
 * RefreshPosition stacks the controls by height in that order.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace EShopAssistantCommon
{
	public class UCPropertyPanel : System.Windows.Forms.UserControl
	{
		

		
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.Collections.ArrayList m_UCPropertyList;
		private System.ComponentModel.Container components = null;


		public UCPropertyPanel()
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
			this.Name = "UCPropertyPanel";
			this.Size = new System.Drawing.Size(375, 400);
		}
		#endregion

		/// <summary>
		/// Throws away the current pickers and rebuilds them. MultiSelected "0" gives a drop-down,
		/// and any other value gives a checked list. Required "1" marks the picker as required.
		/// Each item value is "PropertyId:ValueID", so property 12 with value 5 gives "12:5".
		/// </summary>
		public void ReadCategoryProperty(string categoryID)
		{
			// Walks from the end so the indices stay valid even if disposing a control takes it
			// out of the collection.
			for(int i=this.Controls.Count-1;i>=0;i--)
			{
				this.Controls[i].Dispose();
			}
			this.Controls.Clear();
			m_UCPropertyList=new System.Collections.ArrayList();
			CategoryProperty _CategoryProperty=new CategoryProperty();
			_CategoryProperty.DataOperator=Global.GetDBOperator();
			DataTable PropertyTable=_CategoryProperty.GetCategoryProperty(categoryID);

			int posX=0;
			int posY=0;
			for(int i=0;i<PropertyTable.Rows.Count;i++)
			{
				if(PropertyTable.Rows[i]["MultiSelected"].ToString()=="0")
				{
					UCSingleProperty _UCSingleProperty=new UCSingleProperty();
					_UCSingleProperty.Location=new Point(posX,posY);
					_UCSingleProperty.Title=PropertyTable.Rows[i]["Name"].ToString();
					_UCSingleProperty.IsRequire=(PropertyTable.Rows[i]["Required"].ToString()=="1");

					DataTable PropertyValueTable=_CategoryProperty.GetCategoryPropertyValueList(categoryID,PropertyTable.Rows[i]["PropertyId"].ToString());
					for(int j=0;j<PropertyValueTable.Rows.Count;j++)
					{
						_UCSingleProperty.AddItem(new PropertyItem(PropertyValueTable.Rows[j]["Value"].ToString(),PropertyTable.Rows[i]["PropertyId"].ToString()+":"+PropertyValueTable.Rows[j]["ValueID"].ToString()));
					}
	
					this.Controls.Add(_UCSingleProperty);
					m_UCPropertyList.Add(_UCSingleProperty);
					// Stacks the pickers by their own heights: 25 for a drop-down and 64 for a
					// checked list.
					posY+=_UCSingleProperty.Height;
					// Only drop-downs get the change handler, so a checked list never opens
					// sub-pickers.
					_UCSingleProperty.ChangePropertyValueEvent+=new ChangePropertyValueDelegate(_UCSingleProperty_ChangePropertyValueEvent);
				}
				else
				{
					//多选
					UCMultiProperty _UCMultiProperty=new UCMultiProperty();
					_UCMultiProperty.Location=new Point(posX,posY);
					_UCMultiProperty.Title=PropertyTable.Rows[i]["Name"].ToString();
					_UCMultiProperty.IsRequire=(PropertyTable.Rows[i]["Required"].ToString()=="1");

					DataTable PropertyValueTable=_CategoryProperty.GetCategoryPropertyValueList(categoryID,PropertyTable.Rows[i]["PropertyId"].ToString());
					for(int j=0;j<PropertyValueTable.Rows.Count;j++)
					{
						// Multi-choice items carry "PropertyId:ValueID" too, the form NewProduct sends.
						_UCMultiProperty.AddItem(new PropertyItem(PropertyValueTable.Rows[j]["Value"].ToString(),PropertyTable.Rows[i]["PropertyId"].ToString()+":"+PropertyValueTable.Rows[j]["ValueID"].ToString()));
					}
	
					this.Controls.Add(_UCMultiProperty);
					m_UCPropertyList.Add(_UCMultiProperty);
					posY+=_UCMultiProperty.Height;
				}
			}
		}

		/// <summary>
		/// Needed after sub-pickers are inserted, since every picker below them has to move down.
		/// The x position stays 0 and y restarts from 0.
		/// </summary>
		private void RefreshPosition()
		{
			int posX=0;
			int posY=0;
			for(int i=0;i<m_UCPropertyList.Count;i++)
			{
				Control _Control=(Control)m_UCPropertyList[i];
				_Control.Location=new Point(posX,posY);
				posY+=_Control.Height;
			}
		}

		/// <summary>
		/// Stops at the first required picker with an empty answer, shows its title and returns
		/// false. Sub-pickers are created with IsRequire false, so they never block.
		/// </summary>
		public bool CheckData()
		{
			for(int i=0;i<m_UCPropertyList.Count;i++)
			{
				IProperty _IProperty=(IProperty)m_UCPropertyList[i];

				if(_IProperty.IsRequire && _IProperty.GetProperty()=="")
				{
					MessageBox.Show("'"+_IProperty.Title+"'是必选项目,请选择!");
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Offers every ';' piece to every picker, and each picker ignores pieces from other
		/// properties. "12:5;13:3;" gives "12:5", "13:3" and "". Selecting a drop-down value
		/// inserts its sub-pickers into the list, so a child value is restored only if it comes
		/// after its parent's value.
		/// </summary>
		public void SetPropertyValue(string propertyValue)
		{
			string[] ItemArray=propertyValue.Split(';');
			for(int i=0;i<ItemArray.Length;i++)
			{
				for(int j=0;j<m_UCPropertyList.Count;j++)
				{
					((IProperty)m_UCPropertyList[j]).SetPropertyValue(ItemArray[i]);
				}
			}
		}

		/// <summary>
		/// Joins the non-empty answers with ';'. A multi picker keeps its own trailing ';', so
		/// "12:5" and "13:3;13:7;" give "12:5;13:3;13:7;;".
		/// </summary>
		public string GetPropertyValue()
		{
			string result="";

			for(int i=0;i<m_UCPropertyList.Count;i++)
			{
				IProperty _IProperty=(IProperty)m_UCPropertyList[i];
				string temp=_IProperty.GetProperty();
				if(temp!="")
				{
					result+=temp+";";
				}
			}
			return result;
		}

		/// <summary>
		/// Same joining as GetPropertyValue, but over the display texts.
		/// </summary>
		public string GetPropertyText()
		{
			string result="";

			for(int i=0;i<m_UCPropertyList.Count;i++)
			{
				IProperty _IProperty=(IProperty)m_UCPropertyList[i];
				string temp=_IProperty.GetPropertyText();
				if(temp!="")
				{
					result+=temp+";";
				}
			}
			return result;
		}

		/// <summary>
		/// Runs whenever a drop-down's selection changes. The chosen value, for example "12:5", is
		/// split into "12" and "5" to look up the child properties of that property value.
		/// </summary>
		private void _UCSingleProperty_ChangePropertyValueEvent(object sender)
		{
			string propertyValue=((UCSingleProperty)sender).GetProperty();

			string[] ItemArray=	propertyValue.Split(':');

			CategoryProperty _CategoryProperty=new CategoryProperty();
			_CategoryProperty.DataOperator=Global.GetDBOperator();
			DataTable ChildTable=_CategoryProperty.GetChildPropertyID(ItemArray[0],ItemArray[1]);

			int posX=0;
			int posY=((UCSingleProperty)sender).Location.Y+((UCSingleProperty)sender).Height;
			
			// Walks backwards so RemoveAt does not skip the next control. A sub-picker's Tag holds
			// the picker it was opened under, so the sender loses its whole subtree.
			for(int i=this.Controls.Count-1;i>=0;i--)
			{
				// Only sub-pickers carry a Tag, and all of them are drop-downs, which is what this
				// cast relies on.
				if(IsChildOf(this.Controls[i],sender))
				{
					UCSingleProperty _UCSingleProperty=(UCSingleProperty)this.Controls[i];
					this.Controls.RemoveAt(i);
					_UCSingleProperty.Dispose();
				}
			}

			// The list is cleaned separately, since removing a control from Controls does not
			// touch m_UCPropertyList.
			for(int i=m_UCPropertyList.Count-1;i>=0;i--)
			{
				if(IsChildOf((Control)m_UCPropertyList[i],sender))
				{
					m_UCPropertyList.RemoveAt(i);
				}
			}

			// Finds where the sender sits, so its new sub-pickers can be placed directly below it.
			int index=0;
			for(int i=0;i<m_UCPropertyList.Count;i++)
			{
				if(sender==m_UCPropertyList[i])
				{
					index=i;
					break;
				}
			}

			for(int i=0;i<ChildTable.Rows.Count;i++)
			{
				string PropertyID=ChildTable.Rows[i]["ChildrenPropertyId"].ToString();
				UCSingleProperty _UCSingleProperty=new UCSingleProperty();
				_UCSingleProperty.Location=new Point(posX,posY);
				_UCSingleProperty.Title=_CategoryProperty.GetPropertyContext(PropertyID);
				_UCSingleProperty.IsRequire=false;
				_UCSingleProperty.Level=((UCSingleProperty)sender).Level+1;
				// The Tag links each sub-picker to its parent. IsChildOf follows these links to
				// remove the whole branch later.
				_UCSingleProperty.Tag=sender;

				DataTable PropertyValueTable=_CategoryProperty.GetPropertyValueList(PropertyID);
				for(int j=0;j<PropertyValueTable.Rows.Count;j++)
				{
					_UCSingleProperty.AddItem(new PropertyItem(PropertyValueTable.Rows[j]["Value"].ToString(),ChildTable.Rows[i]["ChildrenPropertyId"].ToString()+":"+PropertyValueTable.Rows[j]["ValueID"].ToString()));
				}
	
				this.Controls.Add(_UCSingleProperty);
				// If the sender is at 2 and has two children, they land at 3 and 4, in ChildTable
				// order.
				m_UCPropertyList.Insert(index+i+1,_UCSingleProperty);
				posY+=_UCSingleProperty.Height;
				// Sub-pickers get the same handler, so choosing a value in one can open a further
				// level beneath it.
				_UCSingleProperty.ChangePropertyValueEvent+=new ChangePropertyValueDelegate(_UCSingleProperty_ChangePropertyValueEvent);
			}

			RefreshPosition();

		}

		/// <summary>
		/// Whether the picker hangs under parent, following the Tags up to a top-level picker.
		/// </summary>
		private bool IsChildOf(Control control,object parent)
		{
			// If C.Tag is B and B.Tag is A, then IsChildOf(C, A) is true. A top-level picker has a
			// null Tag and is never its own child, so the sender itself survives the removal.
			for(object tag=control.Tag;tag!=null;tag=((Control)tag).Tag)
			{
				if(tag==parent)
				{
					return true;
				}
			}
			return false;
		}


		
	}
}
