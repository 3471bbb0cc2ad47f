/*
 * Shows a product search screen: a keyword box and a category picked through a dialog form a
 * condition, and the search button loads matching products into a grid hosted in a panel. Each
 * grid row keeps its product ID in the row-header Tag. The name link, the upload link and the
 * delete button all read the ID back from there. Clicking a name opens the product form, clicking
 * the upload link raises UpshelfProduct for a listener outside the control, and deleting removes
 * each checked product and then repeats the search.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


using RenveRix.Control;
using EShopAssistantAction;
using EShopAssistantAction.Object;

namespace EShopAssistantMaster
{
	/// <summary>
	/// UCProductList 的摘要说明。
	/// </summary>
	public class UCProductList : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Built in code by InitGrid rather than by the designer, so it is null until InitData
		/// runs.
		/// </summary>
		private RenveRix.Control.LORVATECGrid m_ContextGrid;
		private System.Windows.Forms.Button btnAttributeList;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox gbCondition;
        private System.Windows.Forms.Panel ContextPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtKeyWord;
        private System.Windows.Forms.LinkLabel llSelectCategory;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtCategoryName;
        private System.Windows.Forms.LinkLabel llNOCategory;
        /// <summary>
        /// Raised by OnUpshelfProduct with a null sender; the product ID travels in the event
        /// arguments.
        /// </summary>
        public event UpshelfProductDelegate UpshelfProduct;

        private System.ComponentModel.Container components = null;

		public UCProductList()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
            // Must follow InitializeComponent, because the grid is placed into ContextPanel, which
            // the designer code creates.
            InitData();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.gbCondition = new System.Windows.Forms.GroupBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.llSelectCategory = new System.Windows.Forms.LinkLabel();
            this.txtCategoryName = new System.Windows.Forms.TextBox();
            this.txtKeyWord = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ContextPanel = new System.Windows.Forms.Panel();
            this.btnAttributeList = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.llNOCategory = new System.Windows.Forms.LinkLabel();
            this.gbCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCondition
            // 
            this.gbCondition.Controls.Add(this.llNOCategory);
            this.gbCondition.Controls.Add(this.btnSearch);
            this.gbCondition.Controls.Add(this.llSelectCategory);
            this.gbCondition.Controls.Add(this.txtCategoryName);
            this.gbCondition.Controls.Add(this.txtKeyWord);
            this.gbCondition.Controls.Add(this.label2);
            this.gbCondition.Controls.Add(this.label1);
            this.gbCondition.Location = new System.Drawing.Point(8, 0);
            this.gbCondition.Name = "gbCondition";
            this.gbCondition.Size = new System.Drawing.Size(776, 88);
            this.gbCondition.TabIndex = 0;
            this.gbCondition.TabStop = false;
            // 
            // btnSearch
            // 
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSearch.Location = new System.Drawing.Point(688, 56);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.TabIndex = 5;
            this.btnSearch.Text = "查询";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // llSelectCategory
            // 
            this.llSelectCategory.Location = new System.Drawing.Point(384, 61);
            this.llSelectCategory.Name = "llSelectCategory";
            this.llSelectCategory.Size = new System.Drawing.Size(56, 16);
            this.llSelectCategory.TabIndex = 4;
            this.llSelectCategory.TabStop = true;
            this.llSelectCategory.Text = "选择类目";
            this.llSelectCategory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSelectCategory_LinkClicked);
            // 
            // txtCategoryName
            // 
            this.txtCategoryName.Location = new System.Drawing.Point(120, 56);
            this.txtCategoryName.Name = "txtCategoryName";
            this.txtCategoryName.ReadOnly = true;
            this.txtCategoryName.Size = new System.Drawing.Size(256, 21);
            this.txtCategoryName.TabIndex = 3;
            this.txtCategoryName.Text = "";
            // 
            // txtKeyWord
            // 
            this.txtKeyWord.Location = new System.Drawing.Point(120, 24);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new System.Drawing.Size(352, 21);
            this.txtKeyWord.TabIndex = 2;
            this.txtKeyWord.Text = "";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.TabIndex = 1;
            this.label2.Text = "商品类目";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "关键词";
            // 
            // ContextPanel
            // 
            this.ContextPanel.Location = new System.Drawing.Point(8, 96);
            this.ContextPanel.Name = "ContextPanel";
            this.ContextPanel.Size = new System.Drawing.Size(776, 408);
            this.ContextPanel.TabIndex = 1;
            // 
            // btnAttributeList
            // 
            this.btnAttributeList.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAttributeList.Location = new System.Drawing.Point(8, 512);
            this.btnAttributeList.Name = "btnAttributeList";
            this.btnAttributeList.Size = new System.Drawing.Size(88, 23);
            this.btnAttributeList.TabIndex = 2;
            this.btnAttributeList.Text = "商品属性管理";
            this.btnAttributeList.Click += new System.EventHandler(this.btnAttributeList_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelete.Location = new System.Drawing.Point(632, 512);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "删除商品";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(712, 512);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "添加商品";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // llNOCategory
            // 
            this.llNOCategory.Location = new System.Drawing.Point(440, 61);
            this.llNOCategory.Name = "llNOCategory";
            this.llNOCategory.Size = new System.Drawing.Size(80, 19);
            this.llNOCategory.TabIndex = 6;
            this.llNOCategory.TabStop = true;
            this.llNOCategory.Text = "不考虑类目";
            this.llNOCategory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llNOCategory_LinkClicked);
            // 
            // UCProductList
            // 
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAttributeList);
            this.Controls.Add(this.ContextPanel);
            this.Controls.Add(this.gbCondition);
            this.Name = "UCProductList";
            this.Size = new System.Drawing.Size(800, 560);
            this.gbCondition.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void InitData()
        {
            // Creates and configures the grid first; the docking and adding below need
            // m_ContextGrid to be non-null.
            InitGrid();

            this.m_ContextGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContextPanel.Controls.Add(m_ContextGrid);
        }

        private void InitGrid()
        {
            // CurrentProvider is assigned through the type rather than an instance, so the XP
            // theme is a shared setting and not limited to this grid.
            DevAge.Windows.Forms.ThemePainter.CurrentProvider = new DevAge.Windows.Forms.ThemeProviderXP();
            m_ContextGrid = new LORVATECGrid();
            this.m_ContextGrid.AutoStretchColumnsToFitWidth = false;
            this.m_ContextGrid.BackColor = Color.White;
            this.m_ContextGrid.FixedRows = 1;
            this.m_ContextGrid.FixedColumns = 1;
            this.m_ContextGrid.Dock = DockStyle.Fill;
            this.ContextPanel.Controls.Add(m_ContextGrid);
            // Starts with only the header row; search results are appended below it. Row 0 and
            // column 0 are fixed, so headers and row headers stay visible while scrolling.
            this.m_ContextGrid.Redim(1, 10);

            this.m_ContextGrid[0,0] = new SourceGrid3.Cells.Real.RowHeader("");
            // The header check box acts as a select-all switch for the check box column through
            // the controller attached below.
            this.m_ContextGrid[0,1] = new SourceGrid3.Cells.Real.CheckBox();
            this.m_ContextGrid[0,2] = new SourceGrid3.Cells.Real.ColumnHeader("商品名称");
            this.m_ContextGrid[0,3] = new SourceGrid3.Cells.Real.ColumnHeader("市场价格");
            this.m_ContextGrid[0,4] = new SourceGrid3.Cells.Real.ColumnHeader("成本价格");
            this.m_ContextGrid[0,5] = new SourceGrid3.Cells.Real.ColumnHeader("销售价格");
            this.m_ContextGrid[0,6] = new SourceGrid3.Cells.Real.ColumnHeader("会员价格");
            this.m_ContextGrid[0,7] = new SourceGrid3.Cells.Real.ColumnHeader("库存");
            this.m_ContextGrid[0, 8] = new SourceGrid3.Cells.Real.ColumnHeader("上传");

            SourceGrid3.Cells.Controllers.CustomEvents checkBoxRowClickEvent = new SourceGrid3.Cells.Controllers.CustomEvents();
            checkBoxRowClickEvent.Click += new EventHandler(checkBoxClickEvent_Click);
            this.m_ContextGrid[0,1].AddController(checkBoxRowClickEvent);

            SourceGrid3.Cells.Views.CheckBox checkBoxRowView = new SourceGrid3.Cells.Views.CheckBox();
            // Gives the header check box a fill like the header cells around it, so it reads as
            // part of the header row.
            checkBoxRowView.BackColor = Color.FromArgb(236, 233, 216);
            this.m_ContextGrid[0,1].View = checkBoxRowView;

            this.m_ContextGrid.Columns.SetWidth(0,50);
            this.m_ContextGrid.Columns.SetWidth(1,50);
            this.m_ContextGrid.Columns.SetWidth(2,200);
            this.m_ContextGrid.Columns.SetWidth(3,80);
            this.m_ContextGrid.Columns.SetWidth(4,80);
            this.m_ContextGrid.Columns.SetWidth(5,80);
            this.m_ContextGrid.Columns.SetWidth(6,80);
            this.m_ContextGrid.Columns.SetWidth(7,60);
            this.m_ContextGrid.Columns.SetWidth(8, 100);
        }

        #region checkBoxClickEvent_Click
        /// <summary>
        /// Copies the header check box value down the clicked column, from the last row to row 1.
        /// Row 0 is skipped by the i &gt; 0 bound. With four rows, for example, rows 3, 2 and 1 are
        /// set.
        /// </summary>
        private void checkBoxClickEvent_Click(object sender, EventArgs e)
        {
            SourceGrid3.CellContext cellContext = (SourceGrid3.CellContext)sender;
            for (int i = m_ContextGrid.RowsCount - 1; i > 0; i--)
            {
                // The source is always [0,1] while the target column comes from the click; they
                // agree because this controller is attached only to cell [0,1].
                this.m_ContextGrid[i, cellContext.Position.Column].Value = this.m_ContextGrid[0, 1].Value;
            }
        }
        #endregion

        private void llSelectCategory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            frmSelectCategory frmSelectCategory = new frmSelectCategory();
            // Only an OK result changes the condition. Cancel keeps the previous category name and
            // code.
            if (frmSelectCategory.ShowDialog() == DialogResult.OK)
            {
                this.txtCategoryName.Text = frmSelectCategory.CategoryName;
                // The category code is kept in Tag, and the text box only shows the name.
                // GetProductCondition reads the Tag.
                this.txtCategoryName.Tag = frmSelectCategory.CategoryCode;
            }
            frmSelectCategory.Dispose();
        }
        /// <summary>
        /// 获得商品参数对象
        /// </summary>
        /// <returns></returns>
        private EShopAssistantAction.Object.O_ProductCondition GetProductCondition()
        {
            EShopAssistantAction.Object.O_ProductCondition productCondition = new O_ProductCondition();
            productCondition.KeyWord = this.txtKeyWord.Text.Trim();
            // A null Tag means no category was chosen, either at start or after the no-category
            // link, and becomes an empty code.
            productCondition.CategoryCode = this.txtCategoryName.Tag == null ? "" : this.txtCategoryName.Tag.ToString();
            return productCondition;
        }


        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            // Clears the previous results before reloading, because the loop below only appends
            // rows.
            this.m_ContextGrid.Reset();
            O_ProductCondition productCondition = GetProductCondition();
            DataTable dt = ProductList.GetProductList(productCondition);
            // A single view and single controller instances are shared by every cell created in
            // the loop instead of one per row.
            SourceGrid3.Cells.Views.Cell rightAlignedView = new SourceGrid3.Cells.Views.Cell();
            rightAlignedView.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleRight;

            SourceGrid3.Cells.Controllers.CustomEvents productNameClickEvent = new SourceGrid3.Cells.Controllers.CustomEvents();
            productNameClickEvent.Click += new EventHandler(productNameClickEvent_Click);

            SourceGrid3.Cells.Controllers.CustomEvents upshelfProductClickEvent = new SourceGrid3.Cells.Controllers.CustomEvents();
            upshelfProductClickEvent.Click += new EventHandler(upshelfProductClickEvent_Click);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Inserting at RowsCount appends, so RowsCount - 1 is the index of the new row for
                // every assignment in this pass.
                this.m_ContextGrid.Rows.Insert(m_ContextGrid.RowsCount);
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 0] = new SourceGrid3.Cells.Real.RowHeader();
                // The product ID is kept on the row header as a string. Both link handlers and the
                // delete loop read it from column 0 of the clicked or checked row.
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 0].Tag = dt.Rows[i]["ProductID"].ToString();
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 1] = new SourceGrid3.Cells.Real.CheckBox();

                //商品名称
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 2] = new SourceGrid3.Cells.Real.Link(dt.Rows[i]["ProductName"].ToString());
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 2].ToolTipText = "查看 " + dt.Rows[i]["ProductName"].ToString() + "详细信息";
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 2].AddController(productNameClickEvent);

                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 3] = new SourceGrid3.Cells.Real.Cell(dt.Rows[i]["MarketPrice"].ToString());
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 3].View = rightAlignedView;
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 4] = new SourceGrid3.Cells.Real.Cell(dt.Rows[i]["PurchasePrice"].ToString());
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 4].View = rightAlignedView;

                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 5] = new SourceGrid3.Cells.Real.Cell(dt.Rows[i]["SellPrice"].ToString());
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 5].View = rightAlignedView;
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 6] = new SourceGrid3.Cells.Real.Cell(dt.Rows[i]["VipPrice"].ToString());
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 6].View = rightAlignedView;

                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 7] = new SourceGrid3.Cells.Real.Cell(dt.Rows[i]["StockQuantity"].ToString());
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 7].View = rightAlignedView;
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 8] = new SourceGrid3.Cells.Real.Link("上传至淘宝店铺");
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 8].ToolTipText = "上传至淘宝店铺";
                this.m_ContextGrid[m_ContextGrid.RowsCount - 1, 8].AddController(upshelfProductClickEvent);
            }
        }


        #region productNameClickEvent_Click
        private void productNameClickEvent_Click(object sender, EventArgs e)
        {
            // The controller passes the cell context as sender; its row gives the product whose
            // link was clicked.
            SourceGrid3.CellContext cellContext = (SourceGrid3.CellContext)sender;
           
            string productID = this.m_ContextGrid[cellContext.Position.Row, 0].Tag.ToString();

            if (productID != null)
            {
                frmProductInfo frmProductInfo = new frmProductInfo(productID);
                // Modal, so the grid waits until the product form is closed.
                frmProductInfo.ShowDialog();
            }
        }
        #endregion

        #region upshelfProductClickEvent_Click
        private void upshelfProductClickEvent_Click(object sender, EventArgs e)
        {
            SourceGrid3.CellContext cellContext = (SourceGrid3.CellContext)sender;
            string productID = this.m_ContextGrid[cellContext.Position.Row, 0].Tag.ToString();
            if (productID != null)
            {
                // Forwards the clicked row's product ID to any subscriber of UpshelfProduct.
                OnUpshelfProduct(productID);
            }
        }
        #endregion

        private void btnAttributeList_Click(object sender, System.EventArgs e)
        {
            frmAttributeList frmAttributeList = new frmAttributeList();
            // Non-modal, so the attribute window stays open beside this control.
            frmAttributeList.Show();
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (Util.ShowMessage("确定要删除当前数据?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Starts at 1 to skip the header row. Each data row's column 1 holds a CheckBox
                // cell whose Value is cast to bool.
                for (int i = 1; i < this.m_ContextGrid.RowsCount; i++)
                {
                    if ((bool)this.m_ContextGrid[i, 1].Value)
                    {
                        EShopAssistantAction.Object.O_LocalProductInfo productInfo = new O_LocalProductInfo();
                        // Each product is deleted in its own try block. A failure is logged and
                        // reported, and the loop continues with the next checked row.
                        try
                        {
                            this.Cursor = Cursors.WaitCursor;
                            // The row-header Tag was stored as a string in btnSearch_Click, so the
                            // direct cast reads it back as the ID to delete.
                            productInfo.ProductID = (string)this.m_ContextGrid[i, 0].Tag;
                            ObjectManage op = new ObjectManage();
                            op.DeleteObject(productInfo);
                        }
                        catch (Exception ex)
                        {
                            Util.WriteLog(ex.ToString());
                            Util.ShowWarnMessage("删除失败!");
                        }
                        finally
                        {
                            // Restores the cursor whether or not the delete threw.
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
                // Reruns the search with the current keyword and category to rebuild the grid
                // without the deleted rows; the search handler does not use its arguments, so
                // nulls are passed.
                btnSearch_Click(null, null);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The parameterless constructor opens the form for a new product, unlike the name
            // link, which passes an existing ID.
            frmProductInfo frmProductInfo = new frmProductInfo();
            frmProductInfo.ShowDialog();
        }

        private void llNOCategory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            this.txtCategoryName.Text = "";
            // Clearing the Tag, not only the text, is what makes GetProductCondition send an empty
            // category code.
            this.txtCategoryName.Tag = null;
        }

        private void OnUpshelfProduct(string productID)
        {
            // Raised only when at least one handler is attached; with no subscribers the upload
            // click does nothing.
            if (UpshelfProduct != null)
            {
                UpshelfProductEventArgs args = new UpshelfProductEventArgs();
                args.ProductID = productID;
                UpshelfProduct(null, args);

            }
        }
    }

    //方法
    public delegate void UpshelfProductDelegate(object sender, UpshelfProductEventArgs e);

    //参数类
    public class UpshelfProductEventArgs : EventArgs
    {
        /// <summary>
        /// The ID read from the row-header Tag of the clicked grid row.
        /// </summary>
        public string ProductID;

        public UpshelfProductEventArgs()
            : base()
        {
        }
    }

}
