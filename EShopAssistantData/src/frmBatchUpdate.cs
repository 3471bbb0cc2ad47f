/*
 * A dialog where the user picks one kind of batch change from a list and applies it to the
 * products in ProductList. InitData fills the list with pairs of a label and a type name.
 * Selecting an entry creates that handler control by reflection and places it alone in
 * ContextPanel. Save passes ProductList to that control's Update and then reports success or
 * failure. Only Close sets DialogResult, to Cancel, so the result of Save is not reflected in
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EShopAssistantAction;
namespace EShopAssistantData
{
	/// <summary>
	/// FrmBatchUpdate 的摘要说明。
	/// </summary>
	public class frmBatchUpdate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbContext;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        /// 
		private System.Windows.Forms.Panel ContextPanel;
        /// <summary>
        /// Its items are O_BatchItem objects, and the selected one decides which handler control is
        /// shown in ContextPanel.
        /// </summary>
        private System.Windows.Forms.ListBox lbItemList;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        /// <summary>
        /// Product IDs to update. The caller sets this before Save, and each element's ToString is
        /// used as the ID.
        /// </summary>
        public System.Collections.ArrayList ProductList;
        private System.ComponentModel.Container components = null;
		public frmBatchUpdate()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

            // Must follow InitializeComponent, because setting SelectedIndex in InitData fires the
            // handler wired up there.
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
		/// 设计器支持所需的方法。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmBatchUpdate));
            this.lbItemList = new System.Windows.Forms.ListBox();
            this.gbContext = new System.Windows.Forms.GroupBox();
            this.ContextPanel = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbItemList
            // 
            this.lbItemList.ItemHeight = 12;
            this.lbItemList.Location = new System.Drawing.Point(8, 24);
            this.lbItemList.Name = "lbItemList";
            this.lbItemList.Size = new System.Drawing.Size(136, 352);
            this.lbItemList.TabIndex = 0;
            this.lbItemList.SelectedIndexChanged += new System.EventHandler(this.lbItemList_SelectedIndexChanged);
            // 
            // gbContext
            // 
            this.gbContext.Controls.Add(this.ContextPanel);
            this.gbContext.Location = new System.Drawing.Point(160, 16);
            this.gbContext.Name = "gbContext";
            this.gbContext.Size = new System.Drawing.Size(488, 320);
            this.gbContext.TabIndex = 1;
            this.gbContext.TabStop = false;
            // 
            // ContextPanel
            // 
            this.ContextPanel.Location = new System.Drawing.Point(8, 16);
            this.ContextPanel.Name = "ContextPanel";
            this.ContextPanel.Size = new System.Drawing.Size(472, 288);
            this.ContextPanel.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSave.Location = new System.Drawing.Point(336, 352);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(576, 352);
            this.btnClose.Name = "btnClose";
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmBatchUpdate
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(666, 384);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbContext);
            this.Controls.Add(this.lbItemList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBatchUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "批量更新";
            this.gbContext.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Each entry pairs a label with a handler type name. The type must derive from
        /// UCBatchHandle and be resolvable by Type.GetType from this assembly.
        /// </summary>
        private void InitData()
        {
            // List order sets the default. Entry 0, the product-name handler, is the one shown
            // when the dialog opens.
            lbItemList.Items.Add(new O_BatchItem("商品名称","EShopAssistantData.UCTitleBatch"));
            lbItemList.Items.Add(new O_BatchItem("价格","EShopAssistantData.UCPriceBatch"));
            lbItemList.Items.Add(new O_BatchItem("运费","EShopAssistantData.UCFeeBatch"));
            lbItemList.Items.Add(new O_BatchItem("卖家所在地", "EShopAssistantData.UCAreaBatch")); 
            lbItemList.Items.Add(new O_BatchItem("类目属性", "EShopAssistantData.UCCategoryBatch"));
            lbItemList.Items.Add(new O_BatchItem("数量", "EShopAssistantData.UCQuantityBatch"));
            lbItemList.Items.Add(new O_BatchItem("宝贝描述", "EShopAssistantData.UCRemarkBatch"));
            lbItemList.Items.Add(new O_BatchItem("运费支付", "EShopAssistantData.UCFreightPayBatch"));
            lbItemList.Items.Add(new O_BatchItem("新旧程度", "EShopAssistantData.UCProductTypeBatch"));
            lbItemList.Items.Add(new O_BatchItem("店铺类目", "EShopAssistantData.UCShopCategory"));
            lbItemList.Items.Add(new O_BatchItem("图片", "EShopAssistantData.UCImageBatch"));
            lbItemList.Items.Add(new O_BatchItem("上架时间", "EShopAssistantData.UCUpshelfTypeBatch"));
            lbItemList.Items.Add(new O_BatchItem("其它", "EShopAssistantData.UCOtherBatch"));
            lbItemList.Items.Add(new O_BatchItem("交易类型", "EShopAssistantData.UCTradeTypeBatch"));
            // Fires SelectedIndexChanged, so a handler is already in ContextPanel before Save can
            // be clicked.
            lbItemList.SelectedIndex = 0;
        }

        private void lbItemList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clearing first keeps exactly one handler in the panel, which btnSave_Click reads as
            // Controls[0]; the old handler is disposed, not just removed.
            if (ContextPanel.Controls.Count > 0) ContextPanel.Controls[0].Dispose();
            ContextPanel.Controls.Clear();
            O_BatchItem childItem = (O_BatchItem)lbItemList.Items[lbItemList.SelectedIndex];
            // Type.GetType returns null for a name it cannot resolve, and CreateInstance then
            // throws.
            UCBatchHandle ucBatchHandle = (UCBatchHandle)Activator.CreateInstance(Type.GetType(childItem.ControlTypeName));
            // The new control becomes Controls[0], which Save casts and calls. The user's inputs
            // live only in this instance, so switching entries discards them.
            ContextPanel.Controls.Add(ucBatchHandle);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before Close, so a caller that showed this form modally sees
            // Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The cast depends on the selection handler having placed a UCBatchHandle at index
                // 0. If the panel is empty, this throws, and the catch below handles it like any
                // failure in Update.
                UCBatchHandle ucBatchHandle = (UCBatchHandle)ContextPanel.Controls[0];
                // Any exception is logged and shown as a warning. Batches already written before
                // it are not undone here.
                ucBatchHandle.Update(ProductList);
                // Shown whenever Update returns normally. This includes the case where a handler
                // wrote nothing because its inputs were empty.
                Util.ShowOKMessage("保存成功!");
            }
            catch (Exception ex)
            {
                Util.WriteLog(ex.ToString());
                Util.ShowWarnMessage("保存失败!");
            }
            finally
            {
                // Restored in finally, so an exception from Update cannot leave the wait cursor
                // showing.
                this.Cursor = Cursors.Default;
            }
        }
	}
}
