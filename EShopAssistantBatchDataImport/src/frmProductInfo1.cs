/*
 * Collects the listing settings for products: trade type, store category, category attributes, new
 * or used, and quantity. Each property turns the radio buttons into a short code, or reads and
 * writes a text box. The category and attribute text boxes keep an ID in Tag and display text in
 * Text. Picking a category needs a selected store, then opens the category dialog and at once the
 * attribute dialog for that category. The edit button later reopens the attribute dialog with the
 * IDs already stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EShopAssistantAction;
using EShopAssistantCommon;
using TaobaoDataAction.Object;
using Global = EShopAssistantCommon.Global;

namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// frmProductInfo1 的摘要说明。
	/// </summary>
	public class frmProductInfo1 : frmBaseFrame
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.RadioButton rbTradeType1;
		private System.Windows.Forms.RadioButton rbTradeType2;
		private System.Windows.Forms.TextBox txtWebsiteCategory;
		private System.Windows.Forms.TextBox txtQuantity;
        private OpenFileDialog openFileDialog;
        private TextBox txtProductAttribute;
        private Panel panel3;
        private RadioButton radioButton2;
        private Label label8;
        private RadioButton rbProductType2;
        private RadioButton rbProductType1;
        private Label label3;
        private Button btnSelectCategory;
        /// <summary>
        /// Shown only when the chosen category has attributes. The category handler sets this, and
        /// btnProperty_Click also checks the attribute Tag for null.
        /// </summary>
        private Button btnProperty;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The designer's defaults leave fixed price and new checked, so a fresh form reads
		/// TradeType "b" and ProductType "5".
		/// </summary>
		public frmProductInfo1()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

            InitData();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbTradeType2 = new System.Windows.Forms.RadioButton();
            this.rbTradeType1 = new System.Windows.Forms.RadioButton();
            this.txtWebsiteCategory = new System.Windows.Forms.TextBox();
            this.txtProductAttribute = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtQuantity = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbProductType1 = new System.Windows.Forms.RadioButton();
            this.rbProductType2 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnSelectCategory = new System.Windows.Forms.Button();
            this.btnProperty = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 32);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "交易类型";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "宝贝类目";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(24, 120);
            this.label4.Name = "label4";
            this.label4.TabIndex = 3;
            this.label4.Text = "宝贝属性";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbTradeType2);
            this.panel1.Controls.Add(this.rbTradeType1);
            this.panel1.Location = new System.Drawing.Point(136, 18);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 32);
            this.panel1.TabIndex = 6;
            // 
            // rbTradeType2
            // 
            this.rbTradeType2.Checked = true;
            this.rbTradeType2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbTradeType2.Location = new System.Drawing.Point(152, 8);
            this.rbTradeType2.Name = "rbTradeType2";
            this.rbTradeType2.TabIndex = 1;
            this.rbTradeType2.TabStop = true;
            this.rbTradeType2.Text = "一口价";
            // 
            // rbTradeType1
            // 
            this.rbTradeType1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbTradeType1.Location = new System.Drawing.Point(8, 8);
            this.rbTradeType1.Name = "rbTradeType1";
            this.rbTradeType1.TabIndex = 0;
            this.rbTradeType1.Text = "拍卖";
            // 
            // txtWebsiteCategory
            // 
            this.txtWebsiteCategory.Location = new System.Drawing.Point(144, 72);
            this.txtWebsiteCategory.Name = "txtWebsiteCategory";
            this.txtWebsiteCategory.ReadOnly = true;
            this.txtWebsiteCategory.Size = new System.Drawing.Size(496, 21);
            this.txtWebsiteCategory.TabIndex = 7;
            this.txtWebsiteCategory.Text = "";
            // 
            // txtProductAttribute
            // 
            this.txtProductAttribute.Location = new System.Drawing.Point(144, 112);
            this.txtProductAttribute.Name = "txtProductAttribute";
            this.txtProductAttribute.ReadOnly = true;
            this.txtProductAttribute.Size = new System.Drawing.Size(496, 21);
            this.txtProductAttribute.TabIndex = 9;
            this.txtProductAttribute.Text = "";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(24, 208);
            this.label7.Name = "label7";
            this.label7.TabIndex = 12;
            this.label7.Text = "数量";
            // 
            // txtQuantity
            // 
            this.txtQuantity.Location = new System.Drawing.Point(144, 200);
            this.txtQuantity.MaxLength = 5;
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(72, 21);
            this.txtQuantity.TabIndex = 13;
            this.txtQuantity.Text = "";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "jpg图片|*.jpg|gif图片|*.gif";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.rbProductType1);
            this.panel3.Controls.Add(this.rbProductType2);
            this.panel3.Location = new System.Drawing.Point(128, 144);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(384, 40);
            this.panel3.TabIndex = 8;
            // 
            // rbProductType1
            // 
            this.rbProductType1.Checked = true;
            this.rbProductType1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbProductType1.Location = new System.Drawing.Point(24, 8);
            this.rbProductType1.Name = "rbProductType1";
            this.rbProductType1.TabIndex = 2;
            this.rbProductType1.TabStop = true;
            this.rbProductType1.Text = "全新";
            // 
            // rbProductType2
            // 
            this.rbProductType2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbProductType2.Location = new System.Drawing.Point(144, 8);
            this.rbProductType2.Name = "rbProductType2";
            this.rbProductType2.TabIndex = 1;
            this.rbProductType2.Text = "二手";
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new System.Drawing.Point(0, 0);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Name = "label8";
            this.label8.TabIndex = 14;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(24, 160);
            this.label3.Name = "label3";
            this.label3.TabIndex = 15;
            this.label3.Text = "商品类型";
            // 
            // btnSelectCategory
            // 
            this.btnSelectCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectCategory.Location = new System.Drawing.Point(648, 72);
            this.btnSelectCategory.Name = "btnSelectCategory";
            this.btnSelectCategory.TabIndex = 16;
            this.btnSelectCategory.Text = "选择类目";
            this.btnSelectCategory.Click += new System.EventHandler(this.btnSelectCategory_Click);
            // 
            // btnProperty
            // 
            this.btnProperty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProperty.Location = new System.Drawing.Point(648, 112);
            this.btnProperty.Name = "btnProperty";
            this.btnProperty.TabIndex = 18;
            this.btnProperty.Text = "修改属性";
            this.btnProperty.Click += new System.EventHandler(this.btnProperty_Click);
            // 
            // frmProductInfo1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(760, 512);
            this.Controls.Add(this.btnProperty);
            this.Controls.Add(this.btnSelectCategory);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtQuantity);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtProductAttribute);
            this.Controls.Add(this.txtWebsiteCategory);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.label8);
            this.Name = "frmProductInfo1";
            this.Text = "frmProductInfo1";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        private void InitData()
        {
            
        }


        /// <summary>
        /// Trade type code: "a" for auction, "b" for fixed price. The setter treats any value other
        /// than "b" as auction.
        /// </summary>
        public string TradeType
        { 
            get
            {
                // Only rbTradeType1 is read. Both buttons sit in panel1, so they exclude each
                // other and unchecked means fixed price.
                if (rbTradeType1.Checked == true)
                    return "a";
                else
                    return "b";
            }
            set
            {
                // Checking one radio button in a container unchecks its sibling, so one assignment
                // is enough.
                if (value == "b")
                    rbTradeType2.Checked = true;
                else
                    rbTradeType1.Checked = true;
            }
        }

        /// <summary>
        /// 类目ID
        /// </summary>
        public string WebsiteCategory
        {
            // Category ID lives in the text box's Tag while Text holds its display name; returns
            // "" when none is chosen.
            get
            {
                if (txtWebsiteCategory.Tag != null)
                    return txtWebsiteCategory.Tag.ToString();
                else
                    return "";
            }
            set
            {
                // Only the ID is stored here. Callers set WebsiteCategoryText as well, so that the
                // name and ID shown together stay in step.
                txtWebsiteCategory.Tag = value;
            }
        }

        /// <summary>
        /// 类目文本
        /// </summary>
        public string WebsiteCategoryText
        {
            get
            {
                // Trimmed on read, so a value set with surrounding spaces reads back without them.
                return txtWebsiteCategory.Text.Trim();
            }
            set
            {
                txtWebsiteCategory.Text = value;
            }
        }

        /// <summary>
        /// 商品类型
        /// </summary>
        public string ProductType
        {
            // Product type code: "5" for new, "6" for used. The setter treats any value other than
            // "6" as new.
            get
            {
                // Same pattern as TradeType: both buttons are inside panel3, so only the first
                // needs to be tested.
                if (rbProductType1.Checked == true)
                    return "5";
                else
                    return "6";
            }
            set
            {
                if (value == "6")
                    rbProductType2.Checked = true;
                else
                    rbProductType1.Checked = true;
            }
        }

        /// <summary>
        /// 产品属性ID
        /// </summary>
        public string ProductAttribute
        {
            // Attribute IDs live in the Tag. Tag is "" when the category has attributes but none
            // were chosen, and null when it has none; both read as "".
            get
            {
                if (txtProductAttribute.Tag != null)
                    return txtProductAttribute.Tag.ToString();
                else
                    return "";
            }
            set
            {
                // Assigning null here makes btnProperty_Click do nothing. btnProperty's visibility
                // is not updated, though.
                txtProductAttribute.Tag = value;
            }
        }

        /// <summary>
        /// 产品属性文本
        /// </summary>
        public string ProductAttributeText
        {
            get
            {
                return txtProductAttribute.Text.Trim();
            }
            set
            {
                txtProductAttribute.Text = value;
            }
        }
        
        /// <summary>
        /// 数量
        /// </summary>
        public string Quantity
        {
            get
            {
                // Returned as trimmed text with no numeric check; the box limits input to 5
                // characters.
                return txtQuantity.Text.Trim();
            }
            set
            {
                // MaxLength limits only typed input, so a longer value assigned here is kept as it
                // is.
                txtQuantity.Text = value;
            }
        }

        private void btnSelectImage_Click(object sender, EventArgs e)
        {
            openFileDialog.ShowDialog();
        }

        private void btnSelectCategory_Click(object sender, EventArgs e)
        {
            // A store must be chosen first; category selection is blocked until then.
            if (!Global.IfSelectStore)
            {
                EShopAssistantAction.Util.ShowWarnMessage("请选择要上架的店铺");
                return;
            }
            frmTaobaoCategory frmCategory = new frmTaobaoCategory();
            if (frmCategory.ShowDialog() == DialogResult.OK)
            {
                // Text and Tag are written together, so the display name and the ID
                // WebsiteCategory returns always belong to the same category.
                txtWebsiteCategory.Text = frmCategory.TaobaoCategory;
                txtWebsiteCategory.Tag = frmCategory.TaobaoCategoryID;

                // Choosing a category always opens the attribute picker for that category right
                // away.
                frmTaobaoCategoryProperty frm = new frmTaobaoCategoryProperty();
                // PropertyValue is not set here, unlike in btnProperty_Click, so the attributes
                // from the previous category are not passed to the dialog.
                frm.CategoryID = frmCategory.TaobaoCategoryID;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    txtProductAttribute.Text = frm.PropertyText;
                    txtProductAttribute.Tag = frm.PropertyValue;
                    // After OK the edit button is shown so the attributes can be changed later
                    // without choosing the category again.
                    btnProperty.Visible = true;
                }
                else
                {
                    // On cancel the old attributes are cleared. The edit button stays visible only
                    // if the category has attributes, and Tag "" versus null records which case
                    // applies.
                    if (frm.ExistProperty)
                    {
                        txtProductAttribute.Text = "";
                        txtProductAttribute.Tag = "";
                        btnProperty.Visible = true;
                    }
                    else
                    {
                        txtProductAttribute.Text = "";
                        txtProductAttribute.Tag = null;
                        btnProperty.Visible = false;
                    }
                }
                // Forms opened with ShowDialog are not disposed when they close, so each dialog is
                // disposed here. This runs whether it returned OK or not.
                frm.Dispose();

            }
            // The category dialog is disposed on both OK and cancel. When cancelled, the category
            // and attribute fields keep their earlier values.
            frmCategory.Dispose();
        }

        private void btnProperty_Click(object sender, EventArgs e)
        {
            // A null Tag means the category has no attributes, so there is nothing to edit.
            if (txtProductAttribute.Tag != null)
            {
                frmTaobaoCategoryProperty frm = new frmTaobaoCategoryProperty();
                // Assumes a category is already chosen, as the Tag is read without a null check.
                frm.CategoryID = txtWebsiteCategory.Tag.ToString();
                // Passes the stored attribute IDs so the dialog opens with the current choice.
                // This is "" when the category has attributes but none were picked yet.
                frm.PropertyValue = txtProductAttribute.Tag.ToString();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // Only OK replaces the attributes. Cancel leaves the stored Text and Tag as
                    // they were, unlike cancelling during category selection, which clears them.
                    txtProductAttribute.Text = frm.PropertyText;
                    txtProductAttribute.Tag = frm.PropertyValue;
                }
                frm.Dispose();
            }
        }
    }
}
