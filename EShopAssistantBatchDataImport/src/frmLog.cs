/*
 * Shows the results of a batch listing run: a grid with one row per product and its outcome, a
 * summary label of totals, and a free-text log box. The constructor builds the controls and then
 * the grid, whose header row has a select-all checkbox. Callers feed it through AddUpshelfInfo,
 * which may come from any thread and is passed to the form's thread with Invoke, and through
 * AddLog. Clear resets the grid, the error count and both text controls for a new run. Clicking a
 * product name opens the URL stored in that cell's Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using RenveRix.Common;
using RenveRix.DB;
using RenveRix.Control;
using TaobaoDataAction;
using TaobaoDataAction.Object;
using EShopAssistantCommon;
using EShopAssistantAction;


namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// frmLog 的摘要说明。
	/// </summary>
	public class frmLog : frmBaseFrame
	{
        /// <summary>
        /// Result grid, created in InitGrid and placed inside ContextPanel.
        /// </summary>
        private LORVATECGrid m_ContextGrid;     
        /// <summary>
        /// Number of failed rows since construction or the last Clear; used with the row count to
        /// build the summary label.
        /// </summary>
        private int m_ErrorCount;
		private System.Windows.Forms.Panel ContextPanel;
		private System.Windows.Forms.Label llRecordCount;
		private System.Windows.Forms.TextBox txtLog;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLog()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

            // Runs after InitializeComponent because it adds the grid to ContextPanel, which must
            // already exist.
            InitData();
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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.ContextPanel = new System.Windows.Forms.Panel();
			this.llRecordCount = new System.Windows.Forms.Label();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// ContextPanel
			// 
			this.ContextPanel.Location = new System.Drawing.Point(8, 8);
			this.ContextPanel.Name = "ContextPanel";
			this.ContextPanel.Size = new System.Drawing.Size(768, 240);
			this.ContextPanel.TabIndex = 0;
			// 
			// llRecordCount
			// 
			this.llRecordCount.Location = new System.Drawing.Point(8, 256);
			this.llRecordCount.Name = "llRecordCount";
			this.llRecordCount.Size = new System.Drawing.Size(768, 23);
			this.llRecordCount.TabIndex = 1;
			// 
			// txtLog
			// 
			this.txtLog.Location = new System.Drawing.Point(8, 288);
			this.txtLog.Multiline = true;
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLog.Size = new System.Drawing.Size(752, 144);
			this.txtLog.TabIndex = 2;
			this.txtLog.Text = "";
			// 
			// frmLog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(784, 470);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.llRecordCount);
			this.Controls.Add(this.ContextPanel);
			this.Name = "frmLog";
			this.Text = "frmLog";
			this.ResumeLayout(false);

		}
		#endregion

        private void InitData()
        {
            m_ErrorCount = 0;
            InitGrid();
            m_ContextGrid.Dock = DockStyle.Fill;
            ContextPanel.Controls.Add(m_ContextGrid);

        }

        private void InitGrid()
        {
            DevAge.Windows.Forms.ThemePainter.CurrentProvider = new DevAge.Windows.Forms.ThemeProviderXP();
            m_ContextGrid = new LORVATECGrid();
            m_ContextGrid.AutoStretchColumnsToFitWidth = false;
            m_ContextGrid.BackColor = Color.White;
            
            //设置固定不能变的行数和列数（即表头的行数和列数）
            m_ContextGrid.FixedRows = 1;
            m_ContextGrid.FixedColumns = 1;

            m_ContextGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            ContextPanel.Controls.Add(m_ContextGrid);

            // One fixed header row and four columns: row header, selection checkbox, product name,
            // listing result.
            m_ContextGrid.Redim(1, 4);
            m_ContextGrid[0, 0] = new SourceGrid3.Cells.Real.RowHeader("");
            m_ContextGrid[0, 1] = new SourceGrid3.Cells.Real.CheckBox();

            m_ContextGrid[0, 2] = new SourceGrid3.Cells.Real.ColumnHeader("商品名称");
            m_ContextGrid[0, 3] = new SourceGrid3.Cells.Real.ColumnHeader("上架信息");

            SourceGrid3.Cells.Controllers.CustomEvents eventController = new SourceGrid3.Cells.Controllers.CustomEvents();
            eventController.Click += new EventHandler(this.checkBoxClickEvent_Click);
            // The header checkbox's click handler copies its state down the whole column, acting
            // as select-all.
            m_ContextGrid[0, 1].AddController(eventController);

            SourceGrid3.Cells.Views.CheckBox viewCheckBox = new SourceGrid3.Cells.Views.CheckBox();
            viewCheckBox.BackColor = Color.FromArgb(236, 233, 216);
            m_ContextGrid[0, 1].View = viewCheckBox;

            //设置每一列的宽带
            m_ContextGrid.Columns.SetWidth(0, 50);
            m_ContextGrid.Columns.SetWidth(1, 50);
            m_ContextGrid.Columns.SetWidth(2, 250);
            m_ContextGrid.Columns.SetWidth(3, 400);
        }

        public void AddUpshelfInfo(O_SellProductInfo _O_SellProductInfo, string errorInfo)
        {
            // Lets Invoke call this same method again on the UI thread with the same arguments.
            AddUpshelfInfoHandler _delegate = new AddUpshelfInfoHandler(AddUpshelfInfo);
            // Off the UI thread the call is passed to the form's thread and returns once the row is
            // added, before the caller changes the product object for its next row.
            if (this.InvokeRequired == true)
            {
                this.Invoke(_delegate, new object[] { _O_SellProductInfo, errorInfo});
                return;
            }

            try
            {
                SourceGrid3.Cells.Controllers.CustomEvents proNameController = new SourceGrid3.Cells.Controllers.CustomEvents();
                proNameController.Click += new EventHandler(this.productNameClickEvent_Click);
                // Appends after the last row, so the new row's index is RowsCount - 1 in every
                // write below.
                m_ContextGrid.Rows.Insert(m_ContextGrid.RowsCount); //在表格最后插入数据
                m_ContextGrid[m_ContextGrid.RowsCount - 1, 0] = new SourceGrid3.Cells.Real.RowHeader();
                m_ContextGrid[m_ContextGrid.RowsCount - 1, 1] = new SourceGrid3.Cells.Real.CheckBox();

                    SourceGrid3.Cells.Controllers.CustomEvents backController = new SourceGrid3.Cells.Controllers.CustomEvents();
                    backController.SpaceKeyDown += new EventHandler(productNameClickEvent_Click);
                    backController.Click += new EventHandler(productNameClickEvent_Click);

                    m_ContextGrid[m_ContextGrid.RowsCount - 1, 2] = new SourceGrid3.Cells.Real.Cell(_O_SellProductInfo.Title);
                    // The product URL is kept in the name cell's Tag; productNameClickEvent_Click
                    // reads it back to open the page.
                    m_ContextGrid[m_ContextGrid.RowsCount - 1, 2].Tag = _O_SellProductInfo.ProductUrl;
                    m_ContextGrid[m_ContextGrid.RowsCount - 1, 2].AddController(backController);

                // Only an empty string means success and is shown as "成功"; any other value,
                // including null, counts as a failure.
                if (errorInfo == "")
                    errorInfo = "成功";
                else
                {
                    m_ErrorCount++;
                    // The failed item is saved to the stock list by the caller (UpshelfProduct), once.
                }

                m_ContextGrid[m_ContextGrid.RowsCount - 1, 3] = new SourceGrid3.Cells.Real.Cell(errorInfo);

                // RowsCount - 1 leaves out the header row; e.g. 5 rows with 1 error gives 4
                // records, 3 succeeded, 1 failed.
                llRecordCount.Text = "记录数:" + (m_ContextGrid.RowsCount - 1).ToString() + "条;已上架成功:" + (m_ContextGrid.RowsCount - 1 - m_ErrorCount).ToString() + "条;已上传失败:" + m_ErrorCount.ToString() + "条";
            }
            catch (System.Exception ex)
            {
                // Errors are only logged and not rethrown, so one bad row does not stop the
                // caller's batch.
                EShopAssistantAction.Util.WriteLog(ex.ToString());
            }
        }

        public void AddLog(string infoText)
        {
            // Puts a line break before every entry, so the first entry follows an empty line.
            // Unlike AddUpshelfInfo it does not Invoke, so it is to be called on the form's
            // thread.
            txtLog.Text = txtLog.Text + "\r\n" + infoText;
        }

        public void Clear()
        {
            // Also zeroes the error count, so the totals in the next run's summary start from
            // nothing.
            m_ContextGrid.Reset();
            m_ErrorCount = 0;
            llRecordCount.Text = "";
            txtLog.Text = "";
        }

        private void checkBoxClickEvent_Click(object sender, EventArgs e)
        {
            SourceGrid3.CellContext context = (SourceGrid3.CellContext)sender;
            // Counts down to row 1 and stops there, so the header row 0, whose value is the
            // source, is not written.
            for (int i = m_ContextGrid.RowsCount - 1; i > 0 ; --i)
            {
                m_ContextGrid[i, context.Position.Column].Value = m_ContextGrid[0, 1].Value;
            }
        }

        private void productNameClickEvent_Click(object sender, EventArgs e)
        {
            SourceGrid3.CellContext context = (SourceGrid3.CellContext)sender;
            // Position is that of the clicked name cell, so its Tag holds the URL stored by
            // AddUpshelfInfo.
            RenveRix.Common.Util.OpenUrl(m_ContextGrid[context.Position.Row, context.Position.Column].Tag.ToString());
        }

        /// <summary>
        /// Same signature as AddUpshelfInfo, as Invoke requires for the call to the UI thread.
        /// </summary>
        private delegate void AddUpshelfInfoHandler(O_SellProductInfo _O_SellProductInfo, string errorInfo);
	}
}
