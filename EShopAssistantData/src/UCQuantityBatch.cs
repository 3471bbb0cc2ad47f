/*
 * A batch panel that sets one stock quantity on a list of products, picked in a spin box that
 * allows 0 to 10000 and starts at 10. Update gathers product ids into OR queries, loads ProductID
 * and Quantity for each chunk, overwrites Quantity on every loaded row and writes the table back
 * by ProductID.
 */
namespace EShopAssistantData
{
	using EShopAssistantAction;
	using EShopAssistantCommon.Object;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using RenveRix.DB;

	public class UCQuantityBatch : UCBatchHandle
	{
		private Label label1;
		private NumericUpDown nudQuantity;
		private System.ComponentModel.Container components = null;

		public UCQuantityBatch()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.nudQuantity = new NumericUpDown();
			this.nudQuantity.BeginInit();
			base.SuspendLayout();
			this.label1.Location = new Point(0x10, 0x18);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0x38, 0x10);
			this.label1.TabIndex = 0;
			this.label1.Text = "商品数量";
			this.nudQuantity.Location = new Point(0x68, 0x10);
			this.nudQuantity.Maximum = new decimal(new int[] { 0x2710, 0, 0, 0 });
			this.nudQuantity.Name = "nudQuantity";
			this.nudQuantity.TabIndex = 1;
			this.nudQuantity.Value = new decimal(new int[] { 10, 0, 0, 0 });
			base.Controls.Add(this.nudQuantity);
			base.Controls.Add(this.label1);
			base.Name = "UCQuantityBatch";
			((ISupportInitialize) this.nudQuantity).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Writes the chosen quantity to every listed product; an empty list runs no query.
		/// </summary>
		public override void Update(ArrayList productList)
		{
			string query = "select ProductID,Quantity from M_StockProductList where ";
			string sql = "";
			for (int i = 0; i < productList.Count; i++)
			{
				if (i == 0)
				{
					sql = query;
				}
				// Only the first id after a reset follows the bare select directly; every later id
				// in the chunk needs an "or" before it.
				if (sql != query)
				{
					sql = sql + " or ";
				}
				sql = sql + " ProductID = " + RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());
				// Each chunk is flushed at index 200, 400, ... and at the last index, so 450
				// products go as 201, 200 and 49 ids. Resetting to the bare select keeps the next
				// id from getting a leading "or".
				if (((i > 0) && ((i % 200) == 0)) || (i == (productList.Count - 1)))
				{
					// An id with no stored row returns no row here, so it is skipped without
					// error.
					DataTable table = Global.GetProductListDBOperator().Query(sql).Tables[0];
					for (int j = 0; j < table.Rows.Count; j++)
					{
						table.Rows[j]["Quantity"] = this.nudQuantity.Value.ToString();
					}
					Global.GetProductListDBOperator().BatchUpdateExec(table, "update M_StockProductList set ProductID = @ProductID ,Quantity = @Quantity where ProductID = @ProductID");
					sql = query;
				}
			}
		}
	}
}
