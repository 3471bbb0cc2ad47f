/*
 * A batch-edit control that points every listed product's ImageFileName at one picture file. The
 * path can only come from the file dialog, because the text box is read-only. Update does nothing
 * while no file has been chosen. Otherwise it selects the products in OR-joined chunks of about
 * 200 IDs, sets the column on each returned row, and saves through a parameterized update keyed on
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
	/// UCImageBatch 图片批处理算法控件
	/// </summary>
	public class UCImageBatch : UCBatchHandle
	{
		#region IDE Code
		// Label控件
		private System.Windows.Forms.Label label1;
		// 图片文件
		private System.Windows.Forms.TextBox txtImageFileName;
		private System.Windows.Forms.Button btnSelectImage;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region Initialize and Dispose
		// 构造函数
		public UCImageBatch()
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
			this.txtImageFileName = new System.Windows.Forms.TextBox();
			this.btnSelectImage = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "图片";
			// 
			// txtImageFileName
			// 
			this.txtImageFileName.Location = new System.Drawing.Point(80, 16);
			this.txtImageFileName.Name = "txtImageFileName";
			this.txtImageFileName.ReadOnly = true;
			this.txtImageFileName.Size = new System.Drawing.Size(232, 21);
			this.txtImageFileName.TabIndex = 1;
			this.txtImageFileName.Text = "";
			// 
			// btnSelectImage
			// 
			this.btnSelectImage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSelectImage.Location = new System.Drawing.Point(320, 16);
			this.btnSelectImage.Name = "btnSelectImage";
			this.btnSelectImage.TabIndex = 2;
			this.btnSelectImage.Text = "选择图片";
			this.btnSelectImage.Click += new System.EventHandler(this.btnSelectImage_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "图片文件(*.jpg;*.gif;*.png;*.bmp)|*.jpg;*.gif;*.png;*.bmp";
			// 
			// UCImageBatch
			// 
			this.Controls.Add(this.btnSelectImage);
			this.Controls.Add(this.txtImageFileName);
			this.Controls.Add(this.label1);
			this.Name = "UCImageBatch";
			this.ResumeLayout(false);

		}
		#endregion
		// 执行修改
		public override void Update(ArrayList productList)
		{
			// 未选择图片则不修改
			if(txtImageFileName.Text.Trim() != "")
			{
				string sqlSelect = "select ProductID,ImageFileName from M_StockProductList where ";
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
						// Flushes happen at i = 200, 400 and so on, and at the last index, so a
						// chunk never exceeds 201 IDs. IDs missing from the table simply return no
						// row.
						DataTable newData = Global.GetProductListDBOperator().Query(sql).Tables[0];
						for(int id =0;id<newData.Rows.Count;id++)
						{
							// The stored value is the full local path returned by the file dialog,
							// not a copy of the file.
							newData.Rows[id]["ImageFileName"] = txtImageFileName.Text.Trim();
						}
						Global.GetProductListDBOperator().BatchUpdateExec(newData,"update M_StockProductList set ProductID = @ProductID ,ImageFileName = @ImageFileName where ProductID = @ProductID");
						// Reset so the next chunk's WHERE clause starts without a leading "or".
						sql = sqlSelect;
					}
				}
			}
		}

		// 选择图片
		private void btnSelectImage_Click(object sender, System.EventArgs e)
		{
			// Cancelling the dialog keeps the earlier path, or the empty text that makes Update
			// skip.
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				txtImageFileName.Text = openFileDialog.FileName;
			}
		}
	}
}
