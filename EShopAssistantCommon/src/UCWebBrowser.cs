/*
 * A thin subclass of the AxSHDocVw ActiveX web browser wrapper that adds no behaviour of its own.
 * InitializeComponent only creates the component container and wraps ISupportInitialize BeginInit
 * and EndInit. Dispose releases that container before the base class disposes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using AxSHDocVw;


namespace EShopAssistantCommon
{
	public class UCWebBrowser : AxSHDocVw.AxWebBrowser
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public UCWebBrowser()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

	}
}
