/*
 * A modal dialog for choosing a Taobao category from the local category table. The constructor
 * loads every row once and builds the tree in memory by matching Pid to Id, starting from Pid '0'.
 * A leaf chosen by OK or by double-click is copied into TaobaoCategory and TaobaoCategoryID before
 * the dialog closes with OK. On Cancel both fields keep their empty defaults.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace EShopAssistantCommon
{
    /// <summary>
    /// 选择淘宝类目:本地类目树(M_TaobaoCategory)
    /// </summary>
    public class frmTaobaoCategory : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TreeView tvCategory;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// 选中类目的路径,如"女装>T恤"
        /// </summary>
        public string TaobaoCategory = "";
        /// <summary>
        /// 选中类目的ID
        /// </summary>
        public string TaobaoCategoryID = "";

        public frmTaobaoCategory()
        {
            InitializeComponent();
            InitData();
        }

        #region Windows Form Designer generated code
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
            this.tvCategory.PathSeparator = ">";
            this.tvCategory.Size = new System.Drawing.Size(320, 360);
            this.tvCategory.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(168, 376);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确  定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(253, 376);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "取  消";
            // 
            // frmTaobaoCategory
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(336, 410);
            this.Controls.Add(this.tvCategory);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTaobaoCategory";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择淘宝类目";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// 读出整棵类目树,Pid为'0'的是根类目
        /// </summary>
        private void InitData()
        {
            DataTable dt = Global.GetSystemDataDBOperator().Query("select Id,Pid,Name from M_TaobaoCategory order by Id asc").Tables[0];
            // Only rows whose Pid chain leads back to '0' appear. A row whose parent Id is missing
            // is never shown.
            AddChildNode(dt, tvCategory.Nodes, "0");
        }

        private void AddChildNode(DataTable dt, TreeNodeCollection nodes, string pid)
        {
            // Each level filters the already loaded table, with no new database query. Single
            // quotes are doubled so the Pid is a valid string literal in the DataTable.Select
            // expression.
            DataRow[] rows = dt.Select("Pid = '" + pid.Replace("'", "''") + "'", "Id asc");
            for (int i = 0; i < rows.Length; i++)
            {
                TreeNode node = new TreeNode(rows[i]["Name"].ToString());
                node.Tag = rows[i]["Id"].ToString();
                nodes.Add(node);
                AddChildNode(dt, node.Nodes, node.Tag.ToString());
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // 只有末级类目可以发布宝贝
            if (tvCategory.SelectedNode == null || tvCategory.SelectedNode.Nodes.Count > 0)
            {
                MessageBox.Show("请选择淘宝类目!");
                return;
            }
            // FullPath joins the node texts with the tree's PathSeparator ">", and Tag holds the
            // Id stored when the node was built.
            this.TaobaoCategory = tvCategory.SelectedNode.FullPath;
            this.TaobaoCategoryID = tvCategory.SelectedNode.Tag.ToString();
            this.DialogResult = DialogResult.OK;
        }
    }
}
