/*
 * Lets a user pick one of their shop's categories and assign it to a batch of stock products. When
 * the panel loads, a background thread fetches the category list for the logged-in user's shop and
 * fills the combo box on the UI thread, keeping the fetched list alongside it. Update then finds
 * the given products in the M_StockProductList table in batches and writes the category ID derived
 * from the selected entry's link into each matching row.
 */
using EShopAssistantAction;
using EShopAssistantCommon.Object;
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using TaobaoDataAction;
using RenveRix.DB;
using EShopAssistantCommon;
using RenveRix.Common;

namespace EShopAssistantData
{
	public class UCShopCategory : UCBatchHandle
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbCategory;
		/// <summary>
		/// Holds the fetched O_CategoryInfo entries in the same order as the combo items, so the
		/// combo's SelectedIndex indexes straight into this list.
		/// </summary>
		private System.Collections.ArrayList  m_CategoryList;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public UCShopCategory()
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cmbCategory = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "店铺类目";
			// 
			// cmbCategory
			// 
			this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCategory.Location = new System.Drawing.Point(80, 26);
			this.cmbCategory.Name = "cmbCategory";
			this.cmbCategory.Size = new System.Drawing.Size(312, 20);
			this.cmbCategory.TabIndex = 1;
			// 
			// UCShopCategory
			// 
			this.Controls.Add(this.cmbCategory);
			this.Controls.Add(this.label1);
			this.Name = "UCShopCategory";
			this.Load += new System.EventHandler(this.UCShopCategory_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 初始化店铺类目
		/// </summary>
		private void InitShopCategory()
		{
			try
			{
                // With no logged-in user the combo stays empty, so Update later does nothing
                // because SelectedIndex stays -1.
                if (EShopAssistantCommon.Global.NowUserLogin == null) return;

                string url = "http://store.taobao.com/shop/view_shop.htm?asker=wangwang&shop_nick=[WangWangTemplate]";

                // The placeholder is replaced with the current user's name after it is passed
                // through HtmlPage.GetFormatCodeText.
                url = url.Replace("[WangWangTemplate]", RenveRix.Common.HtmlPage.GetFormatCodeText(EShopAssistantCommon.Global.NowUserLogin.Name, 54936));

                System.Collections.ArrayList categoryList = TaobaoStoreCategory.GetTaoBaoCategoryByUrl(url);

				// The list is fetched on this background thread; the combo is filled on the
				// panel's own thread. A panel closed while the fetch ran is left alone.
				if (this.IsDisposed) return;
				this.Invoke(new MethodInvoker(delegate
				{
				cmbCategory.Items.Clear();

				for(int i = 0; i < categoryList.Count; i++)
				{
					cmbCategory.Items.Add(((O_CategoryInfo)categoryList[i]).CategoryText);
				}

				this.m_CategoryList = categoryList;
				if(this.cmbCategory.Items.Count > 0)
				{
					this.cmbCategory.SelectedIndex = 0;
				}
				}));
			}
			catch(System.Exception e)
			{
				// Any failure in the fetch or the UI update is logged and reported as a network
				// problem, leaving the combo as it was.
				EShopAssistantAction.Util.WriteLog(e.ToString());
				MessageBox.Show("网络连接故障,请检查!", EShopAssistantAction.Global.SoftName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public override void Update(System.Collections.ArrayList productList)
		{
			if(this.cmbCategory.SelectedIndex != -1)
			{
				// Entries whose link contains "javascript" in any case are refused with a warning,
				// and nothing is written.
				if(((O_CategoryInfo)m_CategoryList[this.cmbCategory.SelectedIndex]).Url.ToLower().IndexOf("javascript") == -1)
				{
					string query = "select ProductID,ShopCategoryID from M_StockProductList where ";

					string sql = "";


					// An empty productList runs no iterations, so nothing is queried or written.
					for(int i = 0; i < productList.Count; i++)
					{
						if(i == 0)
						{
							sql = query;
						}

						if(sql != query)
						{
							sql += " or ";
						}
						sql += " ProductID = " + RenveRix.DB.Util.FormatSqlParamter(productList[i].ToString());
						// A batch is sent when i reaches a positive multiple of 200 or the last
						// index; for 450 products it sends IDs 0–200, then 201–400, then 401–449.
						if((i > 0 && i%200 == 0) || i == productList.Count - 1)
						{
							DataTable dt = EShopAssistantAction.Global.GetProductListDBOperator().Query(sql).Tables[0];
							for(int j = 0; j < dt.Rows.Count; j++)
							{
								O_CategoryInfo category = (O_CategoryInfo)m_CategoryList[this.cmbCategory.SelectedIndex];
								// Every fetched row receives the same ID, derived from the
								// selected entry's link.
								dt.Rows[j]["ShopCategoryID"] = new TaobaoProduct().GetCategoryID(category.Url);
							}

							EShopAssistantAction.Global.GetProductListDBOperator().BatchUpdateExec(
								dt,
								"update M_StockProductList set ProductID = @ProductID ,ShopCategoryID = @ShopCategoryID where ProductID = @ProductID");

							// Resetting sql to the bare query means the next ID is appended
							// without a leading " or ".
							sql = query;
						}
					}
				}
				else
				{
					MessageBox.Show("不能选择店铺大类目,请选择该类目下面的小分类!", EShopAssistantAction.Global.SoftName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void UCShopCategory_Load(object sender, System.EventArgs e)
		{
			// The fetch runs on a background thread so loading the panel does not block the UI.
			Thread th = new Thread(new ThreadStart(this.InitShopCategory));
			th.IsBackground = true;
			th.Start();
		}
	}
}
