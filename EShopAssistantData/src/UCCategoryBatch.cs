/*
 * A batch-update panel that assigns one category, and optionally its properties, to many stock
 * products. btnSelectCategory_Click runs the category dialog and then the property dialog. It
 * stores the display texts in the read-only boxes and the IDs in their Tag properties.
 * btnSelectAttribute_Click reopens the property dialog, seeded with the current values. Update,
 * called by frmBatchUpdate's Save, loads the listed rows from M_StockProductList in OR'ed groups,
 * overwrites the four category and attribute columns, and writes the table back with a
 * parameterised update. The boxes and their Tags are the only state passed between the handlers
 * and Update.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RenveRix.DB;
using EShopAssistantAction;

namespace EShopAssistantData
{
	/// <summary>
	/// UCCategoryBatch 的摘要说明。
	/// </summary>
	public class UCCategoryBatch : EShopAssistantData.UCBatchHandle
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Text shows the chosen category. Tag holds its ID, which Update writes to WebsiteCategory
		/// and btnSelectAttribute_Click hands back to the property dialog.
		/// </summary>
		private System.Windows.Forms.TextBox txtCategoryText;
		/// <summary>
		/// Text shows the chosen properties and Tag holds their value string. Tag is null before
		/// any category is chosen or when the category has no properties, and empty when properties
		/// exist but none were picked.
		/// </summary>
		private System.Windows.Forms.TextBox txtAttributeText;
		private System.Windows.Forms.Button btnSelectCategory;
		private System.Windows.Forms.Button btnSelectAttribute;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public UCCategoryBatch()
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCategoryText = new System.Windows.Forms.TextBox();
            this.txtAttributeText = new System.Windows.Forms.TextBox();
            this.btnSelectCategory = new System.Windows.Forms.Button();
            this.btnSelectAttribute = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "类目";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "商品属性";
            // 
            // txtCategoryText
            // 
            this.txtCategoryText.Location = new System.Drawing.Point(88, 16);
            this.txtCategoryText.Name = "txtCategoryText";
            this.txtCategoryText.ReadOnly = true;
            this.txtCategoryText.Size = new System.Drawing.Size(224, 21);
            this.txtCategoryText.TabIndex = 2;
            this.txtCategoryText.Text = "";
            // 
            // txtAttributeText
            // 
            this.txtAttributeText.Location = new System.Drawing.Point(88, 64);
            this.txtAttributeText.Name = "txtAttributeText";
            this.txtAttributeText.ReadOnly = true;
            this.txtAttributeText.Size = new System.Drawing.Size(224, 21);
            this.txtAttributeText.TabIndex = 3;
            this.txtAttributeText.Text = "";
            // 
            // btnSelectCategory
            // 
            this.btnSelectCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelectCategory.Location = new System.Drawing.Point(320, 16);
            this.btnSelectCategory.Name = "btnSelectCategory";
            this.btnSelectCategory.TabIndex = 4;
            this.btnSelectCategory.Text = "选择类目";
            this.btnSelectCategory.Click += new System.EventHandler(this.btnSelectCategory_Click);
            // 
            // btnSelectAttribute
            // 
            this.btnSelectAttribute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelectAttribute.Location = new System.Drawing.Point(320, 64);
            this.btnSelectAttribute.Name = "btnSelectAttribute";
            this.btnSelectAttribute.TabIndex = 5;
            this.btnSelectAttribute.Text = "修改属性";
            this.btnSelectAttribute.Click += new System.EventHandler(this.btnSelectAttribute_Click);
            // 
            // UCCategoryBatch
            // 
            this.Controls.Add(this.btnSelectAttribute);
            this.Controls.Add(this.btnSelectCategory);
            this.Controls.Add(this.txtAttributeText);
            this.Controls.Add(this.txtCategoryText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "UCCategoryBatch";
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Writes category and attribute IDs and texts to every listed product. It batches like
        /// UCAreaBatch.Update: 201 IDs in the first batch, 200 in each later one.
        /// </summary>
        public override void Update(ArrayList productList)
        {
            // Only a category is required. Attribute fields may be empty and are written as they
            // are.
            if (txtCategoryText.Text.Trim() != "")
            {
                string query = "select ProductID,WebsiteCategory,WebsiteCategoryText,ProductAttribute,ProductAttributeText from M_StockProductList where ";
                string sql="";
                for (int i = 0; i < productList.Count; i++)
                {
                    if (i == 0)
                    {
                        sql = query;
                    }
                    if (sql != query)
                    {
                        sql += " or ";
                    }
                    sql += " ProductID = " + RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());
                    if ((i > 0 && i % 200 == 0) || i == productList.Count-1)
                    {
                        // Every returned row gets the same four values, whatever it held before,
                        // and IDs missing from the table return no row.
                        DataTable dt = Global.GetProductListDBOperator().Query(sql).Tables[0];
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            // Tag holds the ID, and a null Tag is stored as an empty string.
                            dt.Rows[j]["WebsiteCategory"] = txtCategoryText.Tag == null?"":txtCategoryText.Tag.ToString();
                            // Unlike the Tag values, the texts are stored untrimmed, exactly as
                            // the dialogs produced them.
                            dt.Rows[j]["WebsiteCategoryText"] = txtCategoryText.Text;
                            dt.Rows[j]["ProductAttribute"] = txtAttributeText.Tag == null?"":txtAttributeText.Tag.ToString();
                            // For a category without properties this writes an empty text and,
                            // through the null Tag, an empty ProductAttribute, which clears any
                            // attributes stored earlier.
                            dt.Rows[j]["ProductAttributeText"] = txtAttributeText.Text;
                        }
                        Global.GetProductListDBOperator().BatchUpdateExec(dt, "update M_StockProductList set ProductID = @ProductID ,WebsiteCategory = @WebsiteCategory,WebsiteCategoryText = @WebsiteCategoryText,ProductAttribute = @ProductAttribute ,ProductAttributeText = @ProductAttributeText where ProductID = @ProductID");
                        sql = query;
                    }
                    
                }
              
            }
        }

        /// <summary>
        /// Cancelling the category dialog changes nothing. Once a category is picked, its text and
        /// ID are kept even if the property step is cancelled.
        /// </summary>
        private void btnSelectCategory_Click(object sender, System.EventArgs e)
        {
            EShopAssistantCommon.frmTaobaoCategory frmTaobaoCategory = new EShopAssistantCommon.frmTaobaoCategory();
            if (frmTaobaoCategory.ShowDialog() == DialogResult.OK)
            {
                txtCategoryText.Text = frmTaobaoCategory.TaobaoCategory;
                txtCategoryText.Tag = frmTaobaoCategory.TaobaoCategoryID;
                // The property dialog opens at once, so the attribute fields are always reset or
                // refilled for the new category.
                EShopAssistantCommon.frmTaobaoCategoryProperty frmTaobaoCategoryProperty = new EShopAssistantCommon.frmTaobaoCategoryProperty();
                // The new category's ID is handed to the property dialog before it opens, so the
                // dialog is given this category rather than an earlier one.
                frmTaobaoCategoryProperty.CategoryID = frmTaobaoCategory.TaobaoCategoryID;
                if (frmTaobaoCategoryProperty.ShowDialog() == DialogResult.OK)
                {
                    txtAttributeText.Text = frmTaobaoCategoryProperty.PropertyText;
                    txtAttributeText.Tag = frmTaobaoCategoryProperty.PropertyValue;
                    // Setting Visible here undoes a hide left by an earlier category that had no
                    // properties.
                    btnSelectAttribute.Visible = true;
                }
                else
                {
                    // On cancel, an empty-string Tag keeps btnSelectAttribute usable for a
                    // category with properties. A null Tag marks one without properties and hides
                    // the button.
                    if (frmTaobaoCategoryProperty.ExistProperty)
                    {
                        txtAttributeText.Text = "";
                        txtAttributeText.Tag = "";
                        btnSelectAttribute.Visible = true;
                    }
                    else
                    {
                        txtAttributeText.Text = "";
                        txtAttributeText.Tag = null;
                        btnSelectAttribute.Visible = false;
                    }
                }
            }
        }

        private void btnSelectAttribute_Click(object sender, System.EventArgs e)
        {
            // Tag is null before any category is chosen or when the category has no properties, so
            // there is nothing to edit. When it is non-null, txtCategoryText.Tag has been set too.
            if (txtAttributeText.Tag != null)
            {
                EShopAssistantCommon.frmTaobaoCategoryProperty frmTaobaoCategoryProperty = new EShopAssistantCommon.frmTaobaoCategoryProperty();
                // Both current values are passed in, so the dialog starts from the existing
                // selection. Cancelling leaves the text and the Tag unchanged.
                frmTaobaoCategoryProperty.CategoryID = txtCategoryText.Tag.ToString();
                frmTaobaoCategoryProperty.PropertyValue = txtAttributeText.Tag.ToString();
                if (frmTaobaoCategoryProperty.ShowDialog() == DialogResult.OK)
                {
                    txtAttributeText.Text = frmTaobaoCategoryProperty.PropertyText;
                    txtAttributeText.Tag = frmTaobaoCategoryProperty.PropertyValue;
                }
            }
         }
	}
}
