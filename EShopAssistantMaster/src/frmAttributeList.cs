/*
 * Lets the user pick a product type and edit the display name of each of its attributes. The
 * constructor builds the designer controls, then the grid, then binds the type list. The grid must
 * exist first because a change of combo selection calls ReadAttributeList, which refills the grid
 * from ProductAttribute.GetAttributeList. Each row keeps the attribute code in the Tag of column 1
 * and the editable name in column 2. btnSave_Click reads both back for every data row and hands
 * the list to ProductAttribute.SaveCustomAttribute.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using EShopAssistantAction;
using EShopAssistantAction.Object;

namespace EShopAssistantMaster
{
	/// <summary>
	/// 商品属性管理: 按商品类型设定各属性的显示名称
	/// </summary>
	public class frmAttributeList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbProductType;
		private System.Windows.Forms.Panel AttributePanel;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private RenveRix.Control.LORVATECGrid m_AttributeGrid;

		private System.ComponentModel.Container components = null;

		public frmAttributeList()
		{
			InitializeComponent();
			CreateAttributeGrid();
			InitData();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cmbProductType = new System.Windows.Forms.ComboBox();
			this.AttributePanel = new System.Windows.Forms.Panel();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "商品类型：";
			// 
			// cmbProductType
			// 
			this.cmbProductType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbProductType.Location = new System.Drawing.Point(80, 8);
			this.cmbProductType.Name = "cmbProductType";
			this.cmbProductType.Size = new System.Drawing.Size(168, 20);
			this.cmbProductType.TabIndex = 1;
			this.cmbProductType.SelectedIndexChanged += new System.EventHandler(this.cmbProductType_SelectedIndexChanged);
			// 
			// AttributePanel
			// 
			this.AttributePanel.Location = new System.Drawing.Point(8, 40);
			this.AttributePanel.Name = "AttributePanel";
			this.AttributePanel.Size = new System.Drawing.Size(400, 392);
			this.AttributePanel.TabIndex = 2;
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(248, 440);
			this.btnSave.Name = "btnSave";
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "保存";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(328, 440);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "关闭";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmAttributeList
			// 
			this.ClientSize = new System.Drawing.Size(416, 472);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.AttributePanel);
			this.Controls.Add(this.cmbProductType);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmAttributeList";
			this.Text = "商品属性管理";
			this.ResumeLayout(false);
		}
		#endregion

		private void CreateAttributeGrid()
		{
			m_AttributeGrid = new RenveRix.Control.LORVATECGrid();
			m_AttributeGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			AttributePanel.Controls.Add(m_AttributeGrid);
			// One header row and three columns (row header, attribute, display name); data rows
			// are appended below it.
			m_AttributeGrid.Redim(1, 3);
			m_AttributeGrid[0, 0] = new RenveRix.Control.LORVATECGrid.GridRowHeader("");
			m_AttributeGrid[0, 1] = new SourceGrid3.Cells.Real.ColumnHeader("属性");
			m_AttributeGrid[0, 2] = new SourceGrid3.Cells.Real.ColumnHeader("显示名称");
			m_AttributeGrid.Columns.SetWidth(0, m_AttributeGrid.ROWHEADERWIDTH);
			m_AttributeGrid.Columns.SetWidth(1, 150);
			m_AttributeGrid.Columns.SetWidth(2, 180);
		}

		private void InitData()
		{
			// The members are set before DataSource so that SelectedValue is the
			// GroupDetailListCode as soon as the list is bound.
			cmbProductType.DisplayMember = "Text1";
			cmbProductType.ValueMember = "GroupDetailListCode";
			cmbProductType.DataSource = GroupInfo.GetProductTypeInfo();
		}

		/// <summary>
		/// 读取当前商品类型的属性名称
		/// </summary>
		private void ReadAttributeList()
		{
			m_AttributeGrid.Reset();
			// With no type selected the grid is left cleared.
			if (cmbProductType.SelectedValue == null)
			{
				return;
			}
			ArrayList attributeList = ProductAttribute.GetAttributeList(cmbProductType.SelectedValue.ToString());
			for (int i = 0; i < attributeList.Count; i++)
			{
				O_Attribute attribute = (O_Attribute)attributeList[i];
				m_AttributeGrid.Rows.Insert(m_AttributeGrid.Rows.Count);
				m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 0] = new RenveRix.Control.LORVATECGrid.GridRowHeader("");
				// Column 1 gets a null editor, while column 2 gets a string-typed one for the
				// custom name.
				m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 1] = new RenveRix.Control.LORVATECGrid.GridCell(attribute.Text, (SourceGrid3.Cells.Editors.EditorControlBase)null);
				// This Tag is the only place the attribute code is kept, and btnSave_Click reads
				// it back.
				m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 1].Tag = attribute.AttributeCode;
				m_AttributeGrid[m_AttributeGrid.Rows.Count - 1, 2] = new RenveRix.Control.LORVATECGrid.GridCell(attribute.CustomText, typeof(string));
			}
		}

		private void cmbProductType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ReadAttributeList();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			ArrayList attributeList = new ArrayList();
			// Row 0 is the header, so data rows start at 1, and every row is saved under the
			// currently selected type.
			for (int i = 1; i < m_AttributeGrid.Rows.Count; i++)
			{
				O_Attribute attribute = new O_Attribute();
				attribute.TypeCode = cmbProductType.SelectedValue.ToString();
				attribute.AttributeCode = m_AttributeGrid[i, 1].Tag.ToString();
				// An empty cell is saved as "" rather than null.
				attribute.CustomText = m_AttributeGrid[i, 2].Value == null ? "" : m_AttributeGrid[i, 2].Value.ToString();
				attributeList.Add(attribute);
			}
			try
			{
				this.Cursor = Cursors.WaitCursor;
				ProductAttribute.SaveCustomAttribute(attributeList);
				Util.ShowOKMessage("保存成功!");
			}
			catch (Exception ex)
			{
				// A failure is logged and then reported to the user; the finally block restores
				// the cursor in both cases.
				Util.WriteLog(ex.ToString());
				Util.ShowWarnMessage("保存失败!");
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
