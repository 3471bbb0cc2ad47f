/*
 * A batch-edit control that sets six listing options on every listed product at once: validity
 * period, auto relist, window recommend, member discount, warranty and invoice. Update selects the
 * products in OR-joined chunks of about 200 IDs. It writes every option into each returned row
 * from the current state of the controls and saves through one parameterized update keyed on
 * ProductID. Each column is overwritten, whether or not the user changed that control.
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
	/// UCOtherBatch 其它信息批处理算法控件(有效期, 自动重发, 橱窗推荐, 会员打折, 保修, 发票)
	/// </summary>
	public class UCOtherBatch : UCBatchHandle
	{
		#region IDE Code
		// 有效期
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbValidPeriod7;
		private System.Windows.Forms.RadioButton rbValidPeriod14;
		private System.Windows.Forms.Panel panel1;
		// CheckBox控件
		private System.Windows.Forms.CheckBox chkAutoUpShelf;
		private System.Windows.Forms.CheckBox chkRecommend;
		private System.Windows.Forms.CheckBox chkDiscountType;
		private System.Windows.Forms.CheckBox chkWarranty;
		private System.Windows.Forms.CheckBox chkInvoice;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCOtherBatch()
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbValidPeriod7 = new System.Windows.Forms.RadioButton();
			this.rbValidPeriod14 = new System.Windows.Forms.RadioButton();
			this.chkAutoUpShelf = new System.Windows.Forms.CheckBox();
			this.chkRecommend = new System.Windows.Forms.CheckBox();
			this.chkDiscountType = new System.Windows.Forms.CheckBox();
			this.chkWarranty = new System.Windows.Forms.CheckBox();
			this.chkInvoice = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "有效期";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbValidPeriod14);
			this.panel1.Controls.Add(this.rbValidPeriod7);
			this.panel1.Location = new System.Drawing.Point(80, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(288, 24);
			this.panel1.TabIndex = 1;
			// 
			// rbValidPeriod7
			// 
			this.rbValidPeriod7.Checked = true;
			this.rbValidPeriod7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbValidPeriod7.Location = new System.Drawing.Point(0, 0);
			this.rbValidPeriod7.Name = "rbValidPeriod7";
			this.rbValidPeriod7.TabIndex = 0;
			this.rbValidPeriod7.TabStop = true;
			this.rbValidPeriod7.Text = "7天";
			// 
			// rbValidPeriod14
			// 
			this.rbValidPeriod14.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbValidPeriod14.Location = new System.Drawing.Point(168, 0);
			this.rbValidPeriod14.Name = "rbValidPeriod14";
			this.rbValidPeriod14.TabIndex = 1;
			this.rbValidPeriod14.Text = "14天";
			// 
			// chkAutoUpShelf
			// 
			this.chkAutoUpShelf.Checked = true;
			this.chkAutoUpShelf.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkAutoUpShelf.Location = new System.Drawing.Point(80, 56);
			this.chkAutoUpShelf.Name = "chkAutoUpShelf";
			this.chkAutoUpShelf.TabIndex = 2;
			this.chkAutoUpShelf.Text = "自动重发";
			// 
			// chkRecommend
			// 
			this.chkRecommend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRecommend.Location = new System.Drawing.Point(248, 56);
			this.chkRecommend.Name = "chkRecommend";
			this.chkRecommend.TabIndex = 3;
			this.chkRecommend.Text = "橱窗推荐";
			// 
			// chkDiscountType
			// 
			this.chkDiscountType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkDiscountType.Location = new System.Drawing.Point(80, 88);
			this.chkDiscountType.Name = "chkDiscountType";
			this.chkDiscountType.TabIndex = 4;
			this.chkDiscountType.Text = "会员打折";
			// 
			// chkWarranty
			// 
			this.chkWarranty.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkWarranty.Location = new System.Drawing.Point(248, 88);
			this.chkWarranty.Name = "chkWarranty";
			this.chkWarranty.TabIndex = 5;
			this.chkWarranty.Text = "保修";
			// 
			// chkInvoice
			// 
			this.chkInvoice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkInvoice.Location = new System.Drawing.Point(80, 120);
			this.chkInvoice.Name = "chkInvoice";
			this.chkInvoice.TabIndex = 6;
			this.chkInvoice.Text = "发票";
			// 
			// UCOtherBatch
			// 
			this.Controls.Add(this.chkInvoice);
			this.Controls.Add(this.chkWarranty);
			this.Controls.Add(this.chkDiscountType);
			this.Controls.Add(this.chkRecommend);
			this.Controls.Add(this.chkAutoUpShelf);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Name = "UCOtherBatch";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			string sqlSelect = "select ProductID,ValidPeriod,AutoUpShelf,Recommend,DiscountType,Warranty,Invoice from M_StockProductList where ";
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
					// A chunk is flushed at i = 200, 400 and so on, and at the last index; for 201
					// IDs there is one query, for 202 IDs there are two. An empty list runs
					// nothing.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					// ValidPeriod becomes "14" only when the 14-day radio is checked, otherwise
					// "7". The two radios sit in panel1, so they form their own exclusive group
					// apart from the check boxes.
					for(int id =0;id<newData.Rows.Count;id++)
					{
						// Stored as StockProductList.GetProductInfo reads them: AutoUpShelf and
						// Recommend as "1"/"0", DiscountType as "true"/"false".
						newData.Rows[id]["ValidPeriod"] = (rbValidPeriod14.Checked ? "14" : "7");
						newData.Rows[id]["AutoUpShelf"] = (chkAutoUpShelf.Checked ? "1" : "0");
						newData.Rows[id]["Recommend"] = (chkRecommend.Checked ? "1" : "0");
						newData.Rows[id]["DiscountType"] = (chkDiscountType.Checked ? "true" : "false");
						// Warranty and Invoice use the same "1"/"0" form as AutoUpShelf and
						// Recommend.
						newData.Rows[id]["Warranty"] = (chkWarranty.Checked ? "1" : "0");
						newData.Rows[id]["Invoice"] = (chkInvoice.Checked ? "1" : "0");
					}
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,ValidPeriod = @ValidPeriod,AutoUpShelf = @AutoUpShelf,Recommend = @Recommend,DiscountType = @DiscountType,Warranty = @Warranty,Invoice = @Invoice where ProductID = @ProductID");
					// Reset so the next ID opens a new WHERE clause and not a continuation of the
					// chunk just saved.
					sql = sqlSelect;
				}
			}	
		}
	}
}
