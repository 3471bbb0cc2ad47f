/*
 * Makes forms into borderless child windows that can be placed inside other controls. The
 * constructor lays out the form first and then turns off TopLevel.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantBatchDataImport
{
	/// <summary>
	/// frmBaseFrame 的摘要说明。
	/// </summary>
	public class frmBaseFrame : System.Windows.Forms.Form
	{
		/// <summary>
		/// Login session assigned by the owner before use; the upload form reads its HTTP request
		/// and its Name from here.
		/// </summary>
		public TaobaoDataAction.UserLogin NowUserLogin;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmBaseFrame()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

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

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			//
			// frmBaseFrame
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(760, 502);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmBaseFrame";
			this.Text = "frmBaseFrame";
		}
		#endregion

		private void InitData()
		{
			// A Form must stop being top-level before it can be added to another control's
			// Controls collection, which is how the tab pages host these forms.
			this.TopLevel=false;
		}
	}
}
