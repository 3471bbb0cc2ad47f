/*
 * A modal dialog for choosing the property values of one category; CategoryID must be set before
 * showing it. On load it checks the local property table. If that table is empty, it either tells
 * the user to log in or runs the download dialog, then checks the table again. With still no
 * properties, it sets ExistProperty false and closes with Cancel, so callers can tell this case
 * from a user cancel. Otherwise the panel is built and any incoming PropertyValue is preselected.
 * OK copies the panel's value and text strings out only after the panel's check passes.
 */
using System;
using System.Windows.Forms;

namespace EShopAssistantCommon
{
    /// <summary>
    /// 选择类目属性:本地没有该类目的属性数据时先从网上下载(frmProgress)
    /// </summary>
    public class frmTaobaoCategoryProperty : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel pnlProperty;
        private UCPropertyPanel ucPropertyPanel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// 类目ID,显示前设置
        /// </summary>
        public string CategoryID;
        /// <summary>
        /// 属性值串,如"20000:3;1627207:28341;";显示前设置则预先选中
        /// </summary>
        public string PropertyValue = "";
        /// <summary>
        /// 属性文字串
        /// </summary>
        public string PropertyText = "";
        /// <summary>
        /// 该类目是否有属性
        /// </summary>
        public bool ExistProperty = false;

        public frmTaobaoCategoryProperty()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.pnlProperty = new System.Windows.Forms.Panel();
            this.ucPropertyPanel = new UCPropertyPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlProperty
            // 
            this.pnlProperty.AutoScroll = true;
            this.pnlProperty.Controls.Add(this.ucPropertyPanel);
            this.pnlProperty.Location = new System.Drawing.Point(8, 8);
            this.pnlProperty.Name = "pnlProperty";
            this.pnlProperty.Size = new System.Drawing.Size(400, 400);
            // 
            // ucPropertyPanel
            // 
            this.ucPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this.ucPropertyPanel.Name = "ucPropertyPanel";
            this.ucPropertyPanel.Size = new System.Drawing.Size(375, 1000);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(248, 416);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确  定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(333, 416);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "取  消";
            // 
            // frmTaobaoCategoryProperty
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(416, 450);
            this.Controls.Add(this.pnlProperty);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTaobaoCategoryProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择类目属性";
            this.Load += new System.EventHandler(this.frmTaobaoCategoryProperty_Load);
            this.pnlProperty.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// 本地无属性数据时先下载(需已登录店铺),再建属性选择框;类目没有属性时直接关闭
        /// </summary>
        private void frmTaobaoCategoryProperty_Load(object sender, System.EventArgs e)
        {
            CategoryProperty _CategoryProperty = new CategoryProperty();
            _CategoryProperty.DataOperator = Global.GetDBOperator();
            // This first count decides whether a download is needed at all.
            if (_CategoryProperty.GetCategoryProperty(CategoryID).Rows.Count == 0)
            {
                if (Global.NowUserLogin == null)
                {
                    MessageBox.Show("本地没有该类目的属性数据,请先登录店铺再下载!");
                }
                else
                {
                    frmProgress _frmProgress = new frmProgress();
                    _frmProgress.CategoryID = CategoryID;
                    _frmProgress.ShowDialog(this);
                }
            }
            // The count is read again because the download dialog may have filled the table in the
            // meantime.
            this.ExistProperty = _CategoryProperty.GetCategoryProperty(CategoryID).Rows.Count > 0;
            if (!this.ExistProperty)
            {
                // Setting DialogResult during Load closes the form before it is really shown.
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            // Preselection runs only after the panel has been filled for this category.
            ucPropertyPanel.ReadCategoryProperty(CategoryID);
            if (PropertyValue != null && PropertyValue != "")
            {
                ucPropertyPanel.SetPropertyValue(PropertyValue);
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // A failed check leaves the dialog open with nothing copied out.
            if (!ucPropertyPanel.CheckData())
            {
                return;
            }
            // These overwrite the incoming PropertyValue, so the caller reads the final selection
            // from the same field it set.
            this.PropertyValue = ucPropertyPanel.GetPropertyValue();
            this.PropertyText = ucPropertyPanel.GetPropertyText();
            this.DialogResult = DialogResult.OK;
        }
    }
}
