/*
 * A batch-update panel that sets one province and city on many stock products at once. The user
 * fills the two read-only boxes through the zone dialog opened by btnSelectArea_Click. Update,
 * called by frmBatchUpdate's Save, loads the listed rows from M_StockProductList in groups of
 * OR'ed ProductID conditions, overwrites Province and City in each returned DataTable, and writes
 * it back with a parameterised update. The two text boxes are the only state passed from the click
 * handler to Update.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using RenveRix.DB;
using EShopAssistantCommon;
using EShopAssistantAction;
using Global = EShopAssistantAction.Global;

namespace EShopAssistantData
{
	/// <summary>
	/// UCAreaBatch 的摘要说明。
	/// </summary>
	public class UCAreaBatch : EShopAssistantData.UCBatchHandle
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Read-only, so province and city can be set only by the zone dialog, and Update reads
		/// them back from here.
		/// </summary>
		private System.Windows.Forms.TextBox txtProvince;
		private System.Windows.Forms.TextBox txtCity;
		private System.Windows.Forms.Button btnSelectArea;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public UCAreaBatch()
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
            this.txtProvince = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.btnSelectArea = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "省";
            // 
            // txtProvince
            // 
            this.txtProvince.Location = new System.Drawing.Point(48, 16);
            this.txtProvince.Name = "txtProvince";
            this.txtProvince.ReadOnly = true;
            this.txtProvince.TabIndex = 1;
            this.txtProvince.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(168, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "市";
            // 
            // txtCity
            // 
            this.txtCity.Location = new System.Drawing.Point(200, 16);
            this.txtCity.Name = "txtCity";
            this.txtCity.ReadOnly = true;
            this.txtCity.TabIndex = 3;
            this.txtCity.Text = "";
            // 
            // btnSelectArea
            // 
            this.btnSelectArea.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelectArea.Location = new System.Drawing.Point(312, 16);
            this.btnSelectArea.Name = "btnSelectArea";
            this.btnSelectArea.TabIndex = 4;
            this.btnSelectArea.Text = "选择地区";
            this.btnSelectArea.Click += new System.EventHandler(this.btnSelectArea_Click);
            // 
            // UCAreaBatch
            // 
            this.Controls.Add(this.btnSelectArea);
            this.Controls.Add(this.txtCity);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtProvince);
            this.Controls.Add(this.label1);
            this.Name = "UCAreaBatch";
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Sets Province and City on every listed product found in M_StockProductList. An empty
        /// list writes nothing.
        /// </summary>
        public override void Update(ArrayList productList)
        {
            // Both parts must be chosen, otherwise nothing is written.
            if (txtCity.Text.Trim() != "" && txtProvince.Text.Trim() != "")
            {
                // The trailing "where " is the marker that Update compares against to tell whether
                // a condition has been added since the last batch was sent.
                string query = "select ProductID,Province,City from M_StockProductList where ";
                string sql = "";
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
                    // A batch is sent at i = 200, 400, ... and at the last index. With 450 IDs the
                    // batches hold 201, 200 and 49.
                    if ((i > 0 && i % 200 == 0) || i == productList.Count - 1)
                    {
                        // Rows come back only for IDs present in the table, so an unknown ID is
                        // skipped and never inserted.
                        DataTable dt = Global.GetProductListDBOperator().Query(sql).Tables[0];
                        for (int k = 0; k < dt.Rows.Count; k++)
                        {
                            // Trimmed like the check above, so a value made only of spaces never
                            // reaches the table.
                            dt.Rows[k]["Province"] = txtProvince.Text.Trim();
                            dt.Rows[k]["City"] = txtCity.Text.Trim();
                        }
                        // Parameter names match the selected columns, so keep the select list and
                        // this statement in step.
                        Global.GetProductListDBOperator().BatchUpdateExec(dt, "update M_StockProductList set ProductID = @ProductID ,Province = @Province,City = @City where ProductID = @ProductID");
                        // Resetting to the bare query makes the next ID start without a leading "
                        // or ".
                        sql = query;
                    }
                }
            }
        }

        private void btnSelectArea_Click(object sender, System.EventArgs e)
        {
            frmZone CObj = new frmZone();
            // On cancel both boxes keep their earlier values, so a later Update still writes the
            // previous choice.
            if (CObj.ShowDialog() == DialogResult.OK)
            {
                txtProvince.Text = CObj.Province;
                txtCity.Text = CObj.City;
            }

        }
	}
}
