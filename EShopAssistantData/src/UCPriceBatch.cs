/*
 * Sets the sell price of every listed product to the value in nudPrice. Update walks the ID list
 * and joins "ProductID = ..." terms with " or " into one select. At each batch boundary it queries
 * the matching rows, overwrites SellPrice on all of them and writes them back with
 * BatchUpdateExec. An empty list runs no query.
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
	/// UCPriceBatch 价格批处理算法控件
	/// </summary>
	public class UCPriceBatch : UCBatchHandle
	{
		#region IDE Code
		// Label控件
		private System.Windows.Forms.Label label1;
		// 价格
		private System.Windows.Forms.NumericUpDown nudPrice;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCPriceBatch()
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
			this.nudPrice = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.nudPrice)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "价格";
			// 
			// nudPrice
			// 
			this.nudPrice.DecimalPlaces = 2;
			this.nudPrice.Location = new System.Drawing.Point(104, 16);
			this.nudPrice.Maximum = new decimal(new int[] {100000000, 0, 0, 0});
			this.nudPrice.Name = "nudPrice";
			this.nudPrice.Size = new System.Drawing.Size(120, 21);
			this.nudPrice.TabIndex = 1;
			// 
			// UCPriceBatch
			// 
			this.Controls.Add(this.nudPrice);
			this.Controls.Add(this.label1);
			this.Name = "UCPriceBatch";
			((System.ComponentModel.ISupportInitialize)(this.nudPrice)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			string sqlSelect = "select ProductID,SellPrice from M_StockProductList where ";
			string sql = "";
			for(int i=0;i<productList.Count;i++)
			{
				if(i==0)
					sql = sqlSelect;

				// After a flush sql equals sqlSelect again, so the next ID starts a fresh clause
				// without a leading " or ".
				if(sql != sqlSelect)
					sql += " or ";

				sql += " ProductID = "+RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());

				// 每循环200次或最后一次更新
				if(i>0 && i%200==0 || i==productList.Count-1)
				{
					// && binds tighter than ||, so a batch runs at i = 200, 400, ... or at the
					// last index. The first batch holds IDs 0 to 200 (201 terms) and later ones
					// hold 200 each; a single ID flushes at i = 0.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for(int id =0;id<newData.Rows.Count;id++)
					{
						newData.Rows[id]["SellPrice"] = nudPrice.Value.ToString();
					}
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,SellPrice = @SellPrice where ProductID = @ProductID");
					sql = sqlSelect;
				}
			}	
		}
	}
}
