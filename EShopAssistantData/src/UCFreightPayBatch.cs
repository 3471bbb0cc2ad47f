/*
 * A batch-edit control that sets the freight payer of every listed product from two radio buttons,
 * with seller-pays checked by default. Update groups the product IDs into OR-joined selects of
 * about 200 each. It loads the matching rows, writes the same FreightPay code into each row, and
 * saves them through a parameterized update keyed on ProductID.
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
	/// UCFreightPayBatch 运费支付批处理算法控件
	/// </summary>
	public class UCFreightPayBatch : UCBatchHandle
	{
		#region IDE Code
		// RadioButton控件
		private System.Windows.Forms.RadioButton rbFreightPay1;
		private System.Windows.Forms.RadioButton rbFreightPay2;
		// Label控件
		private System.Windows.Forms.Label label1;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCFreightPayBatch()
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
			this.rbFreightPay1 = new System.Windows.Forms.RadioButton();
			this.rbFreightPay2 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "运费支付";
			// 
			// rbFreightPay1
			// 
			this.rbFreightPay1.Checked = true;
			this.rbFreightPay1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbFreightPay1.Location = new System.Drawing.Point(80, 16);
			this.rbFreightPay1.Name = "rbFreightPay1";
			this.rbFreightPay1.Size = new System.Drawing.Size(120, 24);
			this.rbFreightPay1.TabIndex = 1;
			this.rbFreightPay1.TabStop = true;
			this.rbFreightPay1.Text = "卖家承担运费";
			// 
			// rbFreightPay2
			// 
			this.rbFreightPay2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbFreightPay2.Location = new System.Drawing.Point(248, 16);
			this.rbFreightPay2.Name = "rbFreightPay2";
			this.rbFreightPay2.Size = new System.Drawing.Size(120, 24);
			this.rbFreightPay2.TabIndex = 2;
			this.rbFreightPay2.Text = "买家承担运费";
			// 
			// UCFreightPayBatch
			// 
			this.Controls.Add(this.rbFreightPay2);
			this.Controls.Add(this.rbFreightPay1);
			this.Controls.Add(this.label1);
			this.Name = "UCFreightPayBatch";
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			string sqlSelect = "select ProductID,FreightPay from M_StockProductList where ";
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
					// A chunk is flushed at i = 200, 400 and so on, and at the last index. With
					// 250 IDs, the first query holds indices 0–200 and the second 201–249. An
					// empty list does nothing.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for(int id =0;id<newData.Rows.Count;id++)
					{
						// 卖家承担运费 "2", 买家承担运费 "1"
						newData.Rows[id]["FreightPay"] = (rbFreightPay1.Checked==true ? "2" : "1" );
					}
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,FreightPay = @FreightPay where ProductID = @ProductID");
					// Reset so the next ID begins a new WHERE clause with no leading "or".
					sql = sqlSelect;
				}
			}	
		}
	}
}
