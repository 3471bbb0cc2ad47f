/*
 * Shows the product category tree in a modal dialog and returns the picked node. InitData starts
 * at parent code "0". AddChildNodes recurses into each category that IfExistChildCategory reports
 * as having children, and it stores the CategoryCode in each node's Tag. Both the OK button and a
 * double-click on the tree run btnOK_Click, which copies the selected node's text and code into
 * CategoryName and CategoryCode.
 */
using System;
using System.Data;
using System.Windows.Forms;
using EShopAssistantAction;

namespace EShopAssistantMaster
{
	/// <summary>
	/// 选择商品类目
	/// </summary>
	public class frmSelectCategory : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView tvCategory;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private string m_CategoryName = "";
		private string m_CategoryCode = "";

		private System.ComponentModel.Container components = null;

		public frmSelectCategory()
		{
			InitializeComponent();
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
			this.tvCategory = new System.Windows.Forms.TreeView();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tvCategory
			// 
			this.tvCategory.HideSelection = false;
			this.tvCategory.Location = new System.Drawing.Point(8, 8);
			this.tvCategory.Name = "tvCategory";
			this.tvCategory.Size = new System.Drawing.Size(272, 320);
			this.tvCategory.TabIndex = 0;
			this.tvCategory.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(120, 336);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "确定";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(200, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "取消";
			// 
			// frmSelectCategory
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 368);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tvCategory);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSelectCategory";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "选择类目";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 选中的类目名称
		/// </summary>
		public string CategoryName
		{
			get { return m_CategoryName; }
		}

		/// <summary>
		/// 选中的类目编号
		/// </summary>
		public string CategoryCode
		{
			get { return m_CategoryCode; }
		}

		private void InitData()
		{
			AddChildNodes(tvCategory.Nodes, "0");
			tvCategory.ExpandAll();
		}

		private void AddChildNodes(TreeNodeCollection nodes, string parentCategoryCode)
		{
			CategoryList categoryList = new CategoryList();
			DataTable dt = categoryList.GetCategoryList(parentCategoryCode);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				TreeNode node = new TreeNode(dt.Rows[i]["CategoryName"].ToString());
				node.Tag = dt.Rows[i]["CategoryCode"].ToString();
				nodes.Add(node);
				// Only categories reported to have children are queried again, so a leaf costs one
				// existence check and no list query.
				if (categoryList.IfExistChildCategory(node.Tag.ToString()))
				{
					AddChildNodes(node.Nodes, node.Tag.ToString());
				}
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// With nothing selected the dialog stays open and both properties keep their previous
			// values.
			if (tvCategory.SelectedNode == null)
			{
				return;
			}
			m_CategoryName = tvCategory.SelectedNode.Text;
			m_CategoryCode = tvCategory.SelectedNode.Tag.ToString();
			// Setting DialogResult closes the modal form, so callers read the properties after
			// ShowDialog returns OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
