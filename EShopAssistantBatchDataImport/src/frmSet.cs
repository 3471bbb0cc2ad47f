/*
 * The file-list page of the batch upload: the user adds CSV paths and ticks shop categories. The
 * categories are loaded from the logged-in store's shop page by frmSet_Load. That handler runs
 * both on form load and from the read button, so they can be fetched after a late login. The
 * caller reads FileList and StoreCategory when it starts the upload.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using EShopAssistantCommon;
using EShopAssistantCommon.Object;

namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// 文件列表: the listing files to upload and the shop categories the items go into.
	/// </summary>
	public class frmSet : frmBaseFrame
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox lstFile;
		private System.Windows.Forms.Button btnAddFile;
		private System.Windows.Forms.Button btnDeleteFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox clbStoreCategory;
		private System.Windows.Forms.Button btnStoreCategory;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSet()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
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

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lstFile = new System.Windows.Forms.ListBox();
			this.btnAddFile = new System.Windows.Forms.Button();
			this.btnDeleteFile = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.clbStoreCategory = new System.Windows.Forms.CheckedListBox();
			this.btnStoreCategory = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "需要上传的Csv文件";
			// 
			// lstFile
			// 
			this.lstFile.HorizontalScrollbar = true;
			this.lstFile.ItemHeight = 12;
			this.lstFile.Location = new System.Drawing.Point(24, 40);
			this.lstFile.Name = "lstFile";
			this.lstFile.Size = new System.Drawing.Size(600, 184);
			this.lstFile.TabIndex = 1;
			// 
			// btnAddFile
			// 
			this.btnAddFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAddFile.Location = new System.Drawing.Point(640, 40);
			this.btnAddFile.Name = "btnAddFile";
			this.btnAddFile.TabIndex = 2;
			this.btnAddFile.Text = "添加文件";
			this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
			// 
			// btnDeleteFile
			// 
			this.btnDeleteFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDeleteFile.Location = new System.Drawing.Point(640, 72);
			this.btnDeleteFile.Name = "btnDeleteFile";
			this.btnDeleteFile.TabIndex = 3;
			this.btnDeleteFile.Text = "删除文件";
			this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 240);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(200, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "店铺类目";
			// 
			// clbStoreCategory
			// 
			this.clbStoreCategory.CheckOnClick = true;
			this.clbStoreCategory.Location = new System.Drawing.Point(24, 264);
			this.clbStoreCategory.Name = "clbStoreCategory";
			this.clbStoreCategory.Size = new System.Drawing.Size(600, 196);
			this.clbStoreCategory.TabIndex = 5;
			// 
			// btnStoreCategory
			// 
			this.btnStoreCategory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStoreCategory.Location = new System.Drawing.Point(640, 264);
			this.btnStoreCategory.Name = "btnStoreCategory";
			this.btnStoreCategory.Size = new System.Drawing.Size(96, 23);
			this.btnStoreCategory.TabIndex = 6;
			this.btnStoreCategory.Text = "读取店铺类目";
			this.btnStoreCategory.Click += new System.EventHandler(this.frmSet_Load);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Csv文件|*.csv|所有文件|*.*";
			this.openFileDialog.Multiselect = true;
			// 
			// frmSet
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(760, 480);
			this.Controls.Add(this.btnStoreCategory);
			this.Controls.Add(this.clbStoreCategory);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnDeleteFile);
			this.Controls.Add(this.btnAddFile);
			this.Controls.Add(this.lstFile);
			this.Controls.Add(this.label1);
			this.Name = "frmSet";
			this.Text = "frmSet";
			this.Load += new System.EventHandler(this.frmSet_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 上传文件列表
		/// </summary>
		public ArrayList FileList
		{
			get
			{
				// Returns a copy, so changes the caller makes to the list do not reach the list
				// box.
				return new ArrayList(lstFile.Items);
			}
		}

		/// <summary>
		/// 店铺类目ID, the checked ones joined by ","
		/// </summary>
		public string StoreCategory
		{
			get
			{
				string ret = "";
				foreach (O_CategoryInfo _CategoryInfo in clbStoreCategory.CheckedItems)
				{
					// Each checked item must be an O_CategoryInfo or the foreach cast throws. For
					// example, IDs 11 and 22 give "11,22"; with nothing checked the result is "".
					ret = ret + (ret == "" ? "" : ",") + TaobaoStoreCategory.GetStoreCategoryID(_CategoryInfo.Url);
				}
				return ret;
			}
		}

		private void btnAddFile_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Multiselect lets several full paths arrive at once; a path already in the list
				// is added again.
				lstFile.Items.AddRange(openFileDialog.FileNames);
			}
		}

		private void btnDeleteFile_Click(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and the box allows only one selection,
			// so at most one file is removed per click.
			if (lstFile.SelectedIndex != -1)
			{
				lstFile.Items.RemoveAt(lstFile.SelectedIndex);
			}
		}

		/// <summary>
		/// 读取店铺类目: the categories shown on the logged-in store's shop page, on load and on
		/// the button (the login may come after the load).
		/// </summary>
		private void frmSet_Load(object sender, EventArgs e)
		{
			// Before any login this does nothing, which leaves the read button to load the
			// categories later.
			if (NowUserLogin == null) return;
			try
			{
				// Clearing first keeps repeated clicks from duplicating the categories, and leaves
				// the list empty if the fetch below fails.
				clbStoreCategory.Items.Clear();
				// The store name is encoded by the helper before it goes into the query string.
				string url = "http://store.taobao.com/shop/view_shop.htm?asker=wangwang&shop_nick=" + RenveRix.Common.HtmlPage.GetFormatCodeText(NowUserLogin.Name, 54936);
				clbStoreCategory.Items.AddRange(TaobaoStoreCategory.GetTaoBaoCategoryByUrl(url).ToArray());
			}
			catch (Exception ex)
			{
				// A failure is only logged; the user sees an empty category list.
				EShopAssistantAction.Util.WriteLog(ex.ToString());
			}
		}
	}
}
