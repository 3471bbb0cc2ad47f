/*
 * A WinForms panel that sets the trade type of the given products in M_StockProductList. Its two
 * radio buttons choose one of two stored codes. Update batches the IDs the same way the title
 * panel does, selects ProductID and TradeType, overwrites TradeType on every returned row, and
 * writes the rows back with BatchUpdateExec.
 */
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EShopAssistantData;
using EShopAssistantAction;
using EShopAssistantCommon;
using RenveRix.Common;
using RenveRix.DB;
using Global = EShopAssistantAction.Global;
using Util = RenveRix.DB.Util;
using TaobaoDataAction;

namespace EShopAssistantData
{
	/// <summary>
	/// UCTradeTypeBatch 交易类型批处理算法控件
	/// </summary>
	public class UCTradeTypeBatch : UCBatchHandle
	{
		#region IDE Code
		// RadioButton控件
		private System.Windows.Forms.RadioButton rbType1;
		/// <summary>
		/// Both radio buttons sit directly in this control, so checking one unchecks the other.
		/// </summary>
		private System.Windows.Forms.RadioButton rbType2;
		// Label控件
		private System.Windows.Forms.Label label1;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCTradeTypeBatch()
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
			this.rbType1 = new System.Windows.Forms.RadioButton();
			this.rbType2 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "交易类型";
			// 
			// rbType1
			// 
			this.rbType1.Checked = true;
			this.rbType1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbType1.Location = new System.Drawing.Point(80, 16);
			this.rbType1.Name = "rbType1";
			this.rbType1.TabIndex = 1;
			this.rbType1.TabStop = true;
			this.rbType1.Text = "一口价";
			// 
			// rbType2
			// 
			this.rbType2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbType2.Location = new System.Drawing.Point(248, 16);
			this.rbType2.Name = "rbType2";
			this.rbType2.TabIndex = 2;
			this.rbType2.Text = "拍卖";
			// 
			// UCTradeTypeBatch
			// 
			this.Controls.Add(this.rbType2);
			this.Controls.Add(this.rbType1);
			this.Controls.Add(this.label1);
			this.Name = "UCTradeTypeBatch";
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			// The select fetches the key and TradeType, matching the parameters of the update
			// statement below.
			string sqlSelect = "select ProductID,TradeType from M_StockProductList where ";
			string sql = "";
			// Same batching as the title panel: the first query holds 201 ids, later ones 200, and
			// an empty list does nothing.
			for(int i=0;i<productList.Count;i++)
			{
				if(i==0)
					sql = sqlSelect;

				if(sql != sqlSelect)
					sql += " or ";

				sql += " ProductID = "+Util.FormatSqlParamter(productList[i].ToString());

				// 每循环200次或最后一次更新
				if(i>0 && i%200==0 || i==productList.Count-1)
				{
					// Rows come back only for IDs that exist, and IDs with no match are left
					// untouched.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for(int id =0;id<newData.Rows.Count;id++)
					{
						// Checking rbType1 (一口价) writes "b", and any other state writes "a".
						// rbType1 starts checked.
						newData.Rows[id]["TradeType"] = (rbType1.Checked==true ? "b" : "a" );
					}
					// Only TradeType changes, and rows are matched back by ProductID.
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,TradeType = @TradeType where ProductID = @ProductID");
					// This reset lets the next ID start a fresh clause after the batch has been
					// written.
					sql = sqlSelect;
				}
			}	
		}
	}
}
