/*
 * Sets the condition field (ProductType) of every listed product to "5" when 全新 is checked or "6"
 * when 二手 is checked. Update gathers the IDs into one or-joined select. At each batch boundary it
 * loads the matching rows, overwrites ProductType and writes them back with BatchUpdateExec.
 * rbProductType1 starts checked, so "5" is the default.
 */
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EShopAssistantAction;

namespace EShopAssistantData
{
	/// <summary>
	/// UCProductTypeBatch 新旧程度批处理算法控件
	/// </summary>
	public class UCProductTypeBatch : UCBatchHandle
	{
		#region IDE Code
		// RadioButton控件
		private System.Windows.Forms.RadioButton rbProductType1;
		private System.Windows.Forms.RadioButton rbProductType2;
		// Label控件
		private System.Windows.Forms.Label label1;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCProductTypeBatch()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		// 清理所有正在使用的资源。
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
		#endregion
		#region IDE
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.rbProductType1 = new System.Windows.Forms.RadioButton();
			this.rbProductType2 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "新旧程度";
			// 
			// rbProductType1
			// 
			this.rbProductType1.Checked = true;
			this.rbProductType1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbProductType1.Location = new System.Drawing.Point(80, 16);
			this.rbProductType1.Name = "rbProductType1";
			this.rbProductType1.Size = new System.Drawing.Size(120, 24);
			this.rbProductType1.TabIndex = 1;
			this.rbProductType1.TabStop = true;
			this.rbProductType1.Text = "全新";
			// 
			// rbProductType2
			// 
			this.rbProductType2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbProductType2.Location = new System.Drawing.Point(248, 16);
			this.rbProductType2.Name = "rbProductType2";
			this.rbProductType2.Size = new System.Drawing.Size(120, 24);
			this.rbProductType2.TabIndex = 2;
			this.rbProductType2.Text = "二手";
			// 
			// UCProductTypeBatch
			// 
			this.Controls.Add(this.rbProductType2);
			this.Controls.Add(this.rbProductType1);
			this.Controls.Add(this.label1);
			this.Name = "UCProductTypeBatch";
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			string sqlSelect = "select ProductID,ProductType from M_StockProductList where ";
			string sql = "";
			for(int i=0;i<productList.Count;i++)
			{
				if(i==0)
					sql = sqlSelect;

				if(sql != sqlSelect)
					sql += " or ";

				sql += " ProductID = "+RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());

				// 每循环200次或最后一次更新
				if(i>0 && i%200==0 || i==productList.Count-1)
				{
					// Boundaries fall at i = 200, 400, ... and at the last index, so 450 IDs make
					// batches of 201, 200 and 49 terms.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for(int id =0;id<newData.Rows.Count;id++)
					{
						// 全新 "5", 二手 "6"
						newData.Rows[id]["ProductType"] = (rbProductType1.Checked==true ? "5" : "6" );
					}
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,ProductType = @ProductType where ProductID = @ProductID");
					// Resetting to the bare prefix empties the clause and also keeps the next ID
					// from getting a leading " or ".
					sql = sqlSelect;
				}
			}	
		}
	}
}
