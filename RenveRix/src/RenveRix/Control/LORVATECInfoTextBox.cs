/*
 * Text box that shows InfoText as a placeholder. When the box gains focus, text equal to the
 * placeholder is cleared. When it loses focus while blank, the placeholder is put back.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenveRix.Control
{
	/// <summary>
	/// 带不可编辑回车，有提示输入框的文本框
	/// </summary>
	public class LORVATECInfoTextBox : LORVATECBaseTextBox
	{
		private System.ComponentModel.Container components = null;

		#region 变量定义
		private string m_InfoText = "";
		#endregion

		#region 控件初始化
		public LORVATECInfoTextBox()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			//这里赋值是为了调用设计器里面Text属性的hide
			base.Text = m_InfoText;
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
			this.Leave += new System.EventHandler(this.InfoTextBox_Leave);
			this.Enter += new System.EventHandler(this.InfoTextBox_Enter);
		}
		#endregion
	
		#region 事件处理
		private void InfoTextBox_Enter(object sender, System.EventArgs e)
		{
			// The text is trimmed before comparing, so " hint " also counts as the placeholder
			// "hint".
			if(base.Text.Trim() == this.m_InfoText)
			{
				base.Text = "";
			}
		}

		private void InfoTextBox_Leave(object sender, System.EventArgs e)
		{
			if(base.Text.Trim() == "")
			{
				base.Text = this.m_InfoText;
			}
		}
		#endregion
	
		#region 属性

		public string InfoText
		{
			get
			{
				return this.m_InfoText;
			}
			set
			{
				// Only a box that is showing the old placeholder switches to the new one. For
				// example, if "A" is shown and InfoText is set to "B", the box shows "B", while
				// user text such as "x" stays.
				if(base.Text.Trim() == this.m_InfoText)
				{
					base.Text = value;
				}
				this.m_InfoText = value;
			}
		}
		#endregion
	}
}
