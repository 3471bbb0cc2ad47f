/*
 * Sets the shelf-listing mode of every listed product from three radio buttons: 立刻 gives "0", 设定
 * gives "1" with the chosen date, and 放入仓库 gives "2". Update collects the IDs into an or-joined
 * select. At each batch boundary it loads the rows, rewrites UpShelfType and UpShelfDate and
 * writes them back with BatchUpdateExec. The date picker starts disabled, and
 * rbUpShelfType1_CheckedChanged enables it only while 设定 is checked.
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
	/// UCUpshelfTypeBatch 上架时间批处理算法控件(立刻, 设定, 放入仓库)
	/// </summary>
	public class UCUpshelfTypeBatch : UCBatchHandle
	{
		#region IDE Code
		// RadioButton控件
		private System.Windows.Forms.RadioButton rbUpShelfType0;
		private System.Windows.Forms.RadioButton rbUpShelfType1;
		private System.Windows.Forms.RadioButton rbUpShelfType2;
		// 设定的上架时间
		private System.Windows.Forms.DateTimePicker dtpUpShelfDate;
		// Label控件
		private System.Windows.Forms.Label label1;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCUpshelfTypeBatch()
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
			this.rbUpShelfType0 = new System.Windows.Forms.RadioButton();
			this.rbUpShelfType1 = new System.Windows.Forms.RadioButton();
			this.rbUpShelfType2 = new System.Windows.Forms.RadioButton();
			this.dtpUpShelfDate = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "上架时间";
			// 
			// rbUpShelfType0
			// 
			this.rbUpShelfType0.Checked = true;
			this.rbUpShelfType0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbUpShelfType0.Location = new System.Drawing.Point(80, 16);
			this.rbUpShelfType0.Name = "rbUpShelfType0";
			this.rbUpShelfType0.TabIndex = 1;
			this.rbUpShelfType0.TabStop = true;
			this.rbUpShelfType0.Text = "立刻";
			// 
			// rbUpShelfType1
			// 
			this.rbUpShelfType1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbUpShelfType1.Location = new System.Drawing.Point(80, 48);
			this.rbUpShelfType1.Name = "rbUpShelfType1";
			this.rbUpShelfType1.TabIndex = 2;
			this.rbUpShelfType1.Text = "设定";
			this.rbUpShelfType1.CheckedChanged += new System.EventHandler(this.rbUpShelfType1_CheckedChanged);
			// 
			// dtpUpShelfDate
			// 
			this.dtpUpShelfDate.CustomFormat = "yyyy-MM-dd HH:mm";
			this.dtpUpShelfDate.Enabled = false;
			this.dtpUpShelfDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpUpShelfDate.Location = new System.Drawing.Point(192, 48);
			this.dtpUpShelfDate.Name = "dtpUpShelfDate";
			this.dtpUpShelfDate.Size = new System.Drawing.Size(160, 21);
			this.dtpUpShelfDate.TabIndex = 3;
			// 
			// rbUpShelfType2
			// 
			this.rbUpShelfType2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rbUpShelfType2.Location = new System.Drawing.Point(80, 80);
			this.rbUpShelfType2.Name = "rbUpShelfType2";
			this.rbUpShelfType2.TabIndex = 4;
			this.rbUpShelfType2.Text = "放入仓库";
			// 
			// UCUpshelfTypeBatch
			// 
			this.Controls.Add(this.rbUpShelfType2);
			this.Controls.Add(this.dtpUpShelfDate);
			this.Controls.Add(this.rbUpShelfType1);
			this.Controls.Add(this.rbUpShelfType0);
			this.Controls.Add(this.label1);
			this.Name = "UCUpshelfTypeBatch";
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			string sqlSelect = "select ProductID,UpShelfType,UpShelfDate from M_StockProductList where ";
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
					// Batches close at i = 200, 400, ... and at the last index, the same as the
					// single-field batch controls.
					DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for(int id =0;id<newData.Rows.Count;id++)
					{
						// 立刻 "0", 设定 "1", 放入仓库 "2"; only 设定 keeps a date, stored as StockProductList.SaveProduct does
						newData.Rows[id]["UpShelfType"] = (rbUpShelfType1.Checked ? "1" : (rbUpShelfType2.Checked ? "2" : "0"));
						// The picker value keeps minutes only, with seconds fixed at 01; for 立刻
						// and 放入仓库 the date is stored as an empty string.
						newData.Rows[id]["UpShelfDate"] = (rbUpShelfType1.Checked ? dtpUpShelfDate.Value.ToString("yyyy-MM-dd HH:mm") + ":01" : "");
					}
					Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,UpShelfType = @UpShelfType,UpShelfDate = @UpShelfDate where ProductID = @ProductID");
					sql = sqlSelect;
				}
			}	
		}

		// 设定时间才可选择日期
		private void rbUpShelfType1_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires both when the button gains the check and when it loses it, so
			// choosing another option turns the picker off again.
			dtpUpShelfDate.Enabled = rbUpShelfType1.Checked;
		}
	}
}
