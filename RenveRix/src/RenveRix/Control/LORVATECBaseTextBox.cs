using System.ComponentModel;
using System.Windows.Forms;

namespace RenveRix.Control
{
	/// <summary>
	/// 基本的文本框，增加回车换行输入方式
	/// </summary>
	public class LORVATECBaseTextBox : System.Windows.Forms.TextBox
	{
		private bool m_RequireEnterEvent;
		private System.ComponentModel.Container components = null;

		#region 控件初始化
		public LORVATECBaseTextBox()
		{
			InitializeComponent();

			InitData();
		}

		// 释放资源
		protected override void Dispose(bool disposing )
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

		// 控件自动生成代码
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region 属性

		/// <summary>
		/// 是否响应回车事件
		/// </summary>
		public bool RequireEnterEvent
		{
			get
			{
				return m_RequireEnterEvent;
			}
			set
			{
				m_RequireEnterEvent = value;
			}
		}


		#endregion

		#region 处理事件
		/// <summary>
		/// 初始化控件数据
		/// </summary>
		private void InitData()
		{
			// Enter-to-next-field is on by default for every derived box.
			m_RequireEnterEvent = true;
		}

		/// <summary>
		/// 响应回车
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			// Multiline boxes keep Enter as a line break, and setting RequireEnterEvent false
			// turns off the Down-arrow behaviour entirely.
			if( m_RequireEnterEvent &&
				!this.Multiline &&
				e.KeyCode == Keys.Enter)
			{
				if(e.KeyCode == Keys.Enter)
				{
					// Enter is turned into a Down-arrow keystroke sent to the focused control, and
					// Down moves the focus to the next field.
					System.Windows.Forms.SendKeys.Send("{DOWN}");
				}
			}
			else if( m_RequireEnterEvent && !this.Multiline && e.KeyCode == Keys.Down && this.Parent != null)
			{
				this.Parent.SelectNextControl(this, true, true, true, true);
			}
		}

		#endregion
	}
}
