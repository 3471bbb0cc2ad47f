/*
 * A batch-edit control that sets PostFreight, ExpressFreight and EMSFreight of every listed
 * product to the three values entered here. The values range from 0 to 10000 with two decimals.
 * Update chains the product IDs into one OR-joined select per chunk and loads the matching rows.
 * It overwrites the three columns and writes the table back with a parameterized update keyed on
 * ProductID.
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
	/// UCFeeBatch 运费批处理算法控件(平邮, 快递, EMS)
	/// </summary>
	public class UCFeeBatch : UCBatchHandle
	{
		#region IDE Code
		// Label控件
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		// 运费
		private System.Windows.Forms.NumericUpDown nudPostFreight;
		private System.Windows.Forms.NumericUpDown nudExpressFreight;
		private System.Windows.Forms.NumericUpDown nudEMSFreight;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCFeeBatch()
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
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nudPostFreight = new System.Windows.Forms.NumericUpDown();
			this.nudExpressFreight = new System.Windows.Forms.NumericUpDown();
			this.nudEMSFreight = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudPostFreight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudExpressFreight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudEMSFreight)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "平邮";
			// 
			// nudPostFreight
			// 
			this.nudPostFreight.DecimalPlaces = 2;
			this.nudPostFreight.Location = new System.Drawing.Point(104, 16);
			this.nudPostFreight.Maximum = new decimal(new int[] {10000, 0, 0, 0});
			this.nudPostFreight.Name = "nudPostFreight";
			this.nudPostFreight.Size = new System.Drawing.Size(120, 21);
			this.nudPostFreight.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "快递";
			// 
			// nudExpressFreight
			// 
			this.nudExpressFreight.DecimalPlaces = 2;
			this.nudExpressFreight.Location = new System.Drawing.Point(104, 48);
			this.nudExpressFreight.Maximum = new decimal(new int[] {10000, 0, 0, 0});
			this.nudExpressFreight.Name = "nudExpressFreight";
			this.nudExpressFreight.Size = new System.Drawing.Size(120, 21);
			this.nudExpressFreight.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "EMS";
			// 
			// nudEMSFreight
			// 
			this.nudEMSFreight.DecimalPlaces = 2;
			this.nudEMSFreight.Location = new System.Drawing.Point(104, 80);
			this.nudEMSFreight.Maximum = new decimal(new int[] {10000, 0, 0, 0});
			this.nudEMSFreight.Name = "nudEMSFreight";
			this.nudEMSFreight.Size = new System.Drawing.Size(120, 21);
			this.nudEMSFreight.TabIndex = 5;
			// 
			// UCFeeBatch
			// 
			this.Controls.Add(this.nudEMSFreight);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.nudExpressFreight);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.nudPostFreight);
			this.Controls.Add(this.label1);
			this.Name = "UCFeeBatch";
			((System.ComponentModel.ISupportInitialize)(this.nudPostFreight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudExpressFreight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudEMSFreight)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			string sqlSelect = "select ProductID,PostFreight,ExpressFreight,EMSFreight from M_StockProductList where ";
			string sql = "";
			for(int i=0;i<productList.Count;i++)
			{
				// sql starts empty, so the first ID sets it to the bare select. The check below
				// then adds no leading "or" for the first ID of each chunk.
				if(i==0)
					sql = sqlSelect;

				if(sql != sqlSelect)
					sql += " or ";

				sql += " ProductID = "+RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());

				// 每循环200次或最后一次更新
				if(i>0 && i%200==0 || i==productList.Count-1)
				{
					// Because && binds tighter than ||, a chunk is flushed at i = 200, 400 and so
					// on, and at the last index. With 450 IDs the queries cover indices 0–200 (201
					// IDs), 201–400 and 401–449. An empty list runs no query.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					// Only IDs that exist in M_StockProductList come back as rows; other IDs are
					// passed over without error.
					for(int id =0;id<newData.Rows.Count;id++)
					{
						newData.Rows[id]["PostFreight"] = nudPostFreight.Value.ToString();
						newData.Rows[id]["ExpressFreight"] = nudExpressFreight.Value.ToString();
						newData.Rows[id]["EMSFreight"] = nudEMSFreight.Value.ToString();
					}
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,PostFreight = @PostFreight,ExpressFreight = @ExpressFreight,EMSFreight = @EMSFreight where ProductID = @ProductID");
					// The reset makes the next ID start a fresh WHERE clause, not extend the chunk
					// just written.
					sql = sqlSelect;
				}
			}	
		}
	}
}
