using System.ComponentModel;
using System.Windows.Forms;

namespace EShopAssistantPrint
{
	/// <summary>
	/// 透明控件
	/// </summary>
	public class UCTransparent : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public UCTransparent()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserMouse, true); //自行处理鼠标
			this.SetStyle(ControlStyles.UserPaint, true); //用户绘画
			// Double buffering stays off because a buffered control would paint an opaque box over
			// the slip image.
			this.SetStyle(ControlStyles.DoubleBuffer, false); //不使用双缓存
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);  //透明
			this.SetStyle(ControlStyles.ResizeRedraw, true); //大小改变时重绘
			this.SetStyle(ControlStyles.Selectable, true); //可选择
			this.SetStyle(ControlStyles.StandardClick, true); //单击
			this.SetStyle(ControlStyles.StandardDoubleClick, true); //双击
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
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// 创建句柄
		/// </summary>
		protected override CreateParams CreateParams
		{
			get 
			{
				CreateParams cp=base.CreateParams;
				// WS_EX_TRANSPARENT makes the window paint after the controls beneath it, so the
				// scanned slip shows through this control.
				cp.ExStyle|=0x20; //WS_EX_TRANSPARENT=0x20
				return cp;
			}
		}
	}
}
