/*
 * A modal dialog for choosing a province and then one of its cities. The province list is bound
 * once in the constructor. Each change of province rebinds the city list to the children of that
 * province's Id. OK requires both boxes to have a selection, then stores the display names, not
 * the Ids, in Province and City.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace EShopAssistantCommon
{
    /// <summary>
    /// 选择所在地:省份与城市(来自M_Zone)
    /// </summary>
    public class frmZone : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblProvince;
        private System.Windows.Forms.Label lblCity;
        private System.Windows.Forms.ComboBox cmbProvince;
        private System.Windows.Forms.ComboBox cmbCity;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private Zone m_Zone;

        /// <summary>
        /// 选中的省份
        /// </summary>
        public string Province = "";
        /// <summary>
        /// 选中的城市
        /// </summary>
        public string City = "";

        public frmZone()
        {
            InitializeComponent();
            InitData();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblProvince = new System.Windows.Forms.Label();
            this.lblCity = new System.Windows.Forms.Label();
            this.cmbProvince = new System.Windows.Forms.ComboBox();
            this.cmbCity = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProvince
            // 
            this.lblProvince.Location = new System.Drawing.Point(16, 19);
            this.lblProvince.Size = new System.Drawing.Size(48, 20);
            this.lblProvince.Text = "省份:";
            // 
            // cmbProvince
            // 
            this.cmbProvince.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProvince.Location = new System.Drawing.Point(72, 16);
            this.cmbProvince.Name = "cmbProvince";
            this.cmbProvince.Size = new System.Drawing.Size(160, 20);
            this.cmbProvince.SelectedIndexChanged += new System.EventHandler(this.cmbProvince_SelectedIndexChanged);
            // 
            // lblCity
            // 
            this.lblCity.Location = new System.Drawing.Point(16, 51);
            this.lblCity.Size = new System.Drawing.Size(48, 20);
            this.lblCity.Text = "城市:";
            // 
            // cmbCity
            // 
            this.cmbCity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCity.Location = new System.Drawing.Point(72, 48);
            this.cmbCity.Name = "cmbCity";
            this.cmbCity.Size = new System.Drawing.Size(160, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(72, 84);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "确  定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(157, 84);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "取  消";
            // 
            // frmZone
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(250, 120);
            this.Controls.Add(this.lblProvince);
            this.Controls.Add(this.cmbProvince);
            this.Controls.Add(this.lblCity);
            this.Controls.Add(this.cmbCity);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmZone";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选择所在地";
            this.ResumeLayout(false);
        }
        #endregion

        private void InitData()
        {
            m_Zone = new Zone();
            cmbProvince.DisplayMember = "Prov";
            cmbProvince.ValueMember = "Id";
            cmbProvince.DataSource = m_Zone.GetRootZone();
            // Called by hand so the city box is filled for the province that is selected at start,
            // and does not depend on the binding raising the event.
            cmbProvince_SelectedIndexChanged(cmbProvince, EventArgs.Empty);
        }

        /// <summary>
        /// 换省份时重新列出它的城市
        /// </summary>
        private void cmbProvince_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The city list is cleared first, so no cities from an earlier province stay when no
            // province is selected.
            cmbCity.DataSource = null;
            if (cmbProvince.SelectedIndex == -1)
            {
                return;
            }
            DataRowView province = (DataRowView)cmbProvince.SelectedItem;
            cmbCity.DisplayMember = "City";
            cmbCity.ValueMember = "Id";
            cmbCity.DataSource = m_Zone.GetChildZone(province["Id"].ToString());
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (cmbProvince.SelectedIndex == -1 || cmbCity.SelectedIndex == -1)
            {
                MessageBox.Show("请选择省份和城市!");
                return;
            }
            // The Prov and City display columns are stored, the same columns shown in the boxes.
            // The Id value members are not kept.
            this.Province = ((DataRowView)cmbProvince.SelectedItem)["Prov"].ToString();
            this.City = ((DataRowView)cmbCity.SelectedItem)["City"].ToString();
            this.DialogResult = DialogResult.OK;
        }
    }
}
