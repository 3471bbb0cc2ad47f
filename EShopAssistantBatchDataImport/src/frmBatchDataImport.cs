/*
 * Gathers listing settings from the file-list tab and the three template tabs into one
 * O_SellProductInfo, validates them, and then uploads each CSV row as a new product on a
 * background thread. The click handler fills the shared object and starts UpshelfProduct. That
 * thread overwrites the per-row fields on the same object and calls
 * TaobaoOnlineProduct.NewProduct. It logs each row's result to the log tab and stores failed rows
 * locally. The button's Tag holds "0" when idle and "1" while running, and decides whether a click
 * starts an upload or stops it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Text;
using System.Threading;

using EShopAssistantAction;
using EShopAssistantCommon;
using TaobaoDataAction;
using TaobaoDataAction.Object;
using RenveRix.Common;
using RenveRix.Common.CsvLib;
using RenveRix.DB;
using Crownwood.Magic.Controls;
using RenveRix.Control;
using Global = EShopAssistantAction.Global;
namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// frmBatchDataImport 的摘要说明。
	/// </summary>
	public class frmBatchDataImport : frmBaseFrame
	{
		/// <summary>
		/// Shared by the click handler, which writes the settings, and the upload thread, which
		/// writes title, price, remark, image and ProductID; a failed row is saved from this same
		/// object, so it carries that row's values.
		/// </summary>
		private O_SellProductInfo m_SellProductInfo;
		/// <summary>
		/// Replaced from m_frmSet.FileList each time an upload starts; CheckData refuses to start
		/// if it is null or empty.
		/// </summary>
		private ArrayList m_FileList;
		/// <summary>
		/// Kept so the stop branch of the click handler can abort the running upload.
		/// </summary>
		private System.Threading.Thread m_MainThread;

		private Crownwood.Magic.Controls.TabControl m_TabControl;	
		private frmProductInfo1 m_frmProductInfo1;
		private frmProductInfo2 m_frmProductInfo2;
		private frmProductInfo3 m_frmProductInfo3;
		private frmSet m_frmSet;
		private frmLog m_frmLog;
		private System.Windows.Forms.Panel ContextPanel;
		private System.Windows.Forms.Button btnUpshelf;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region 构造
		public frmBatchDataImport()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			InitData();
		}
		#endregion
		#region 清理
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
		#endregion
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.ContextPanel = new System.Windows.Forms.Panel();
			this.btnUpshelf = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ContextPanel
			// 
			this.ContextPanel.Location = new System.Drawing.Point(8, 8);
			this.ContextPanel.Name = "ContextPanel";
			this.ContextPanel.Size = new System.Drawing.Size(784, 480);
			this.ContextPanel.TabIndex = 0;
			// 
			// btnUpshelf
			// 
			this.btnUpshelf.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUpshelf.Location = new System.Drawing.Point(304, 496);
			this.btnUpshelf.Name = "btnUpshelf";
			this.btnUpshelf.Size = new System.Drawing.Size(136, 23);
			this.btnUpshelf.TabIndex = 1;
			this.btnUpshelf.Tag = "0";
			this.btnUpshelf.Text = "上传商品";
			this.btnUpshelf.Click += new System.EventHandler(this.btnUpshelf_Click);
			// 
			// frmBatchDataImport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(840, 536);
			this.Controls.Add(this.btnUpshelf);
			this.Controls.Add(this.ContextPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBatchDataImport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmBatchDataImport";
			this.Load += new System.EventHandler(this.frmBatchDataImport_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#region 初始化
		private void InitData()
		{
			m_SellProductInfo=new O_SellProductInfo();
		}
		/// <summary>
		/// The tab order here is what CheckData's SelectedIndex values rely on: 0 file list, 1
		/// basic info, 2 trade info, 3 other info, 4 log.
		/// </summary>
		private void InitTabList()
		{
			//TabControl
			this.m_TabControl=new Crownwood.Magic.Controls.TabControl();
			this.m_TabControl.SuspendLayout();
			this.m_TabControl.Dock=DockStyle.Fill;
			this.m_TabControl.Appearance=Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;

			
			m_frmSet=new frmSet();
			// The reference is copied when the form loads, so NowUserLogin must be set on this
			// form before Load for frmSet to receive it.
			m_frmSet.NowUserLogin=this.NowUserLogin;
			this.AddTabPage(new ChildTabPage(m_frmSet,"文件列表"));
			
			m_frmProductInfo1=new frmProductInfo1();
			this.AddTabPage(new ChildTabPage(m_frmProductInfo1,"CSV模板--基本信息"));

			m_frmProductInfo2=new frmProductInfo2();
			this.AddTabPage(new ChildTabPage(m_frmProductInfo2,"CSV模板--交易信息"));

			m_frmProductInfo3=new frmProductInfo3();
			this.AddTabPage(new ChildTabPage(m_frmProductInfo3,"CSV模板--其它信息"));			

			m_frmLog=new frmLog();
			this.AddTabPage(new ChildTabPage(m_frmLog,"上架日志"));

			//添加页面
			this.ContextPanel.Controls.Add(m_TabControl);
			//载入Dock
			this.m_TabControl.ResumeLayout();
			//默认选项卡
			m_TabControl.SelectedIndex = 0;
		}
		private void AddTabPage(EShopAssistantCommon.ChildTabPage _ChildTabPage)
		{
			m_TabControl.TabPages.Add(_ChildTabPage);
		}
		#endregion
		#region 方法
		#region CheckData
		/// <summary>
		/// Checks in a fixed order and stops at the first missing item, showing a warning and
		/// switching to the tab that holds it; an empty string counts as missing.
		/// </summary>
		private bool CheckData()
		{
			if(m_FileList==null || m_FileList.Count ==0)
			{
				MessageBox.Show("请选择需要上传的Csv文件!",Global.SoftName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				m_TabControl.SelectedIndex = 0;
				return false;
			}
			if(m_SellProductInfo.WebsiteCategory=="")
			{
				MessageBox.Show("请选择商品的淘宝类目!",Global.SoftName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				m_TabControl.SelectedIndex = 1;
				return false;
			}
			if(m_SellProductInfo.Quantity=="")
			{
				MessageBox.Show("请输入商品数量!",Global.SoftName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				m_TabControl.SelectedIndex = 1;
				return false;
			}
			if(m_SellProductInfo.Province=="")
			{
				MessageBox.Show("请输入卖家所在地(省份)!",Global.SoftName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				m_TabControl.SelectedIndex = 2;
				return false;
			}
			if(m_SellProductInfo.City =="")
			{
				MessageBox.Show("请输入卖家所在地(城市)!",Global.SoftName,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				m_TabControl.SelectedIndex = 2;
				return false;
			}
			return true;
		}
		#endregion
		#region UpshelfProduct
		/// <summary>
		/// Runs on the background thread; a failing file is logged and the loop moves to the next
		/// one. The button and the log are changed on the window's thread (Invoke).
		/// </summary>
		private void UpshelfProduct()
		{
			try
			{
				this.Invoke(new MethodInvoker(delegate { btnUpshelf.Text="上传商品中..."; }));
				TaobaoDataAction.TaobaoOnlineProduct _TaobaoOnlineProduct=new TaobaoDataAction.TaobaoOnlineProduct();

				string strRet="";
				int Count=0;
				// FlagNum picks the NewProduct overload: 1 calls it without the user name, 2
				// passes NowUserLogin.Name; the value carries over across rows and files.
				int FlagNum=1;
				_TaobaoOnlineProduct.NowHttpRequest=NowUserLogin.NowHttpRequest;
				for(int i=0;i<m_FileList.Count;i++)
				{
					try
					{
						string FileName=m_FileList[i].ToString();
						CsvStreamReader _CsvStreamReader=new CsvStreamReader();
						_CsvStreamReader.FileEncoding=Encoding.GetEncoding("utf-16");
						_CsvStreamReader.SplitChar='\t';
						_CsvStreamReader.FileName=FileName;
						// The file is read as UTF-16 text with tab-separated columns.
						DataTable dtRow=_CsvStreamReader[2,-1,1,-1];
						if(dtRow!=null)
						{
							for(int j=0;j<dtRow.Rows.Count;j++)
							{
								// Columns used: 0 is the title cut by GetPartWord to 60, 7 is both
								// the price and the old price, 24 is the remark, and 25 is the
								// image path.
								m_SellProductInfo.Title=RenveRix.Common.Util.GetPartWord(dtRow.Rows[j][0].ToString(),60);
								m_SellProductInfo.Price=dtRow.Rows[j][7].ToString();
								m_SellProductInfo.OldPrice=dtRow.Rows[j][7].ToString();
								m_SellProductInfo.Remark=dtRow.Rows[j][24].ToString();
								// If the path does not exist on disk, including an empty cell, the
								// row falls back to NOImage.jpg under Global.SystemDataPath.
								if (System.IO.File.Exists(dtRow.Rows[j][25].ToString()))
									m_SellProductInfo.ImageFileName=dtRow.Rows[j][25].ToString();
								else
									m_SellProductInfo.ImageFileName = Global.SystemDataPath +"\\NOImage.jpg";
								try
								{
									if(FlagNum==1)
									{
										_TaobaoOnlineProduct.NewProduct(m_SellProductInfo,out strRet);
									}
									else
									{
										_TaobaoOnlineProduct.NewProduct(m_SellProductInfo,NowUserLogin.Name ,out strRet);
									}
								}
								catch(Exception exp)
								{
									// The error is the row's result (not the previous row's), so
									// it is logged as a failure and kept locally.
									strRet=exp.Message;
									// When the message contains "内部服务器", the row is sent once more
									// through the other overload and FlagNum flips, so later rows
									// keep that overload; if this retry throws, the per-file catch
									// logs it and the file's remaining rows are skipped.
									if(exp.ToString().IndexOf("内部服务器")!=-1)
									{
										if(FlagNum == 2)
										{
											_TaobaoOnlineProduct.NewProduct(m_SellProductInfo ,out strRet);
											FlagNum = 1;
										}
										else
										{
											_TaobaoOnlineProduct.NewProduct(m_SellProductInfo ,NowUserLogin.Name ,out strRet);
											FlagNum = 2;
										}
									}
								}
								// "OK" means success and is turned into an empty string, so after
								// DeleteOtherContext an empty strRet marks success and anything
								// else marks a failure.
								if(strRet=="OK")
								{
									strRet="";
								}

								strRet=EShopAssistantCommon.Util.DeleteOtherContext( strRet);
								m_frmLog.AddUpshelfInfo(m_SellProductInfo,strRet);
								if(strRet!="")
								{
									// Each failed row gets a fresh primary key so it is stored as
									// a separate local product.
									m_SellProductInfo.ProductID=RenveRix.DB.Util.GetPrimaryKey();
									StockProductList _StockProductList=new StockProductList();
									_StockProductList.SaveProduct(m_SellProductInfo);
								}
								Count=Count+1;
								//每上传200个商品暂停3秒
								if(Count % 200 == 0)
								{
									// Joining the current thread with a timeout simply waits 3000
									// ms; Count spans all files, so across 450 rows the pause
									// comes after rows 200 and 400.
									Thread.CurrentThread.Join(1000*3);
								}
							}
							// Written only when the reader returned a table; a null table skips
							// the file without any log line.
							this.Invoke(new MethodInvoker(delegate { m_frmLog.AddLog(FileName+"已完成"); }));
						}// end if(dtRow!=null)
					}//end try
					catch(Exception exp)
					{
						this.Invoke(new MethodInvoker(delegate { m_frmLog.AddLog(exp.ToString()); }));
					}
					//测试版本，暂时限制只是上传前两个文件
					if(i == 1)
					{
						// Leaving after index 1 means at most the first two files of the list are
						// processed in one run.
						break;
					}
				}
			}
			catch(Exception exp)
			{
				EShopAssistantAction.Util.WriteLog(exp.ToString());
			}
			finally
			{
				// Runs however the loop ends, returning the button to its idle text and Tag "0" on
				// the window's thread.
				this.Invoke(new MethodInvoker(delegate
				{
				btnUpshelf.Text="上传商品";
				btnUpshelf.Tag="0";
				}));
			}
		}
		#endregion
		#endregion

		private void btnUpshelf_Click(object sender, System.EventArgs e)
		{
			// Tag "0" starts an upload; any other value offers to stop the running one.
			if(btnUpshelf.Tag.ToString()=="0")
			{
				if(MessageBox.Show("确定要进行上传商品?",Global.SoftName,MessageBoxButtons.OKCancel ,MessageBoxIcon.Question)==DialogResult.OK)
				{
					MessageBox.Show("亲爱的朋友,要开通此项服务,请联系旺旺shopsupport01\r\n未开通服务的版本,存在功能上的限制,一次只能上传两份数据文件", Global.SoftName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
					//未开通服务的软件，一次只能上传2份数据文件
					if(m_FileList!=null)
					{
						// Removes entries from the end down to index 2, so for example five files
						// become indices 0 and 1.
						for(int i=m_FileList.Count-1;i>=2;i--)
						{
							m_FileList.RemoveAt(i);
						}
					}
				
					//基本信息
					m_SellProductInfo.TradeType=m_frmProductInfo1.TradeType;
					m_SellProductInfo.WebsiteCategory=m_frmProductInfo1.WebsiteCategory;
					m_SellProductInfo.ProductAttribute=m_frmProductInfo1.ProductAttribute;
					m_SellProductInfo.ProductType=m_frmProductInfo1.ProductType;
					m_SellProductInfo.Quantity=m_frmProductInfo1.Quantity;
					//交易信息
					m_SellProductInfo.DiscountType=m_frmProductInfo2.DiscountType;
					m_SellProductInfo.Province=m_frmProductInfo2.Province;
					m_SellProductInfo.City=m_frmProductInfo2.City;
					m_SellProductInfo.Warranty=m_frmProductInfo2.Warranty;
					m_SellProductInfo.Invoice=m_frmProductInfo2.Invoice;
					m_SellProductInfo.FreightPay=m_frmProductInfo2.FreightPay;
					// Only FreightPay "2" uses the freight template.
					if(m_SellProductInfo.FreightPay=="2")
					{
						m_SellProductInfo.FreightTemplate="true";
					}
					else
					{
						m_SellProductInfo.FreightTemplate="false";
					}
					m_SellProductInfo.PostFreight=m_frmProductInfo2.PostFreight;
					m_SellProductInfo.ExpressFreight=m_frmProductInfo2.ExpressFreight;
					m_SellProductInfo.EMSFreight=m_frmProductInfo2.EMSFreight ;
					//其它信息
					m_SellProductInfo.ValidPeriod=m_frmProductInfo3.ValidPeriod;
					m_SellProductInfo.UpShelfType=m_frmProductInfo3.UpShelfType;
					m_SellProductInfo.AutoUpShelf=m_frmProductInfo3.AutoUpShelf;
					m_SellProductInfo.Story=m_frmProductInfo3.Story;
					// Wraps the store category in commas, for example "12" becomes ",12,".
					m_SellProductInfo.StoreCategory=","+m_frmSet.StoreCategory+",";
					m_FileList=m_frmSet.FileList;
					// On failure the Tag stays "0" and no thread starts, so the next click begins
					// again from the confirmation prompt.
					if(!CheckData())
					{
						return;
					}
					// Tag switches to "1" only after validation passes, before the thread starts (and
					// the log is cleared) so a short run cannot finish first.
					btnUpshelf.Tag="1";
					m_frmLog.Clear();
					m_MainThread=new Thread(new ThreadStart(UpshelfProduct));
					m_MainThread.IsBackground=true;
					m_MainThread.Start();

				}//end if(MessageBox.Show("确定要进行上传商品?",
			}
			else
			{
				if(MessageBox.Show("确定要停止商品上传?",Global.SoftName,MessageBoxButtons.OKCancel ,MessageBoxIcon.Question)==DialogResult.OK)
				{
					// Abort raises ThreadAbortException in the upload thread, whose finally block
					// also resets the button through Invoke.
					m_MainThread.Abort();
					btnUpshelf.Tag="0";
					btnUpshelf.Text="上传商品";
				}
			}
		}


		private void frmBatchDataImport_Load(object sender, System.EventArgs e)
		{
			// The tab forms are created here, so the click handler's use of m_frmProductInfo1,
			// m_frmSet and m_frmLog depends on Load having run.
			InitTabList();
		}

	}
}
