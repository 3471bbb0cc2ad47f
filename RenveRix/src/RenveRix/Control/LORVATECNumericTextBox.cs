using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenveRix.Control
{
	/// <summary>
	/// 可设置位数的数字型文本输入框控件
	/// </summary>
	public class LORVATECNumericTextBox : LORVATECBaseTextBox
	{
		//常量定义
		//默认的长度
		private const int DEFAULTINTEGERLEN = 12;
		//匹配字符
		private const string INTERGERMATCHPATTERN = "[0-9]";
		//数字型的定义
		private const string NUMERICMATCHPATTERN = "[0-9\\.]";
		private const string INTEGERLENERROR = "数字型文本输入控件的整型部分长度必须大于0！";
		private const string DECIMALLENERROR = "数字型文本输入控件的小数部分长度不能小于0！";

		//变量定义
		private int m_IntegerLen;
		private int m_DecimalLen; 
		private string m_OldData;
		private System.ComponentModel.Container components = null;

		#region 控件初始化
		public LORVATECNumericTextBox()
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

		/// <summary>
		/// 控件自动生成代码
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			//加载事件处理
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LORVATECNumericTextBox_KeyPress);
			this.TextChanged += new System.EventHandler(this.LORVATECNumericTextBox_TextChanged);
		}
		#endregion

		#region 属性
		/// <summary>
		/// 整数部分的长度
		/// </summary>
		[Description("整数部分的长度"),DefaultValue(DEFAULTINTEGERLEN)]
		public int IntegerLen
		{
			get 
			{
				return m_IntegerLen;
			}
			set
			{
				// Zero is accepted here even though the message says the length must be greater
				// than zero.
				if(value < 0)
				{
					throw new Exception(INTEGERLENERROR);
				}
				m_IntegerLen = value;

				SetMaxInputLen();
			}
		}

		/// <summary>
		/// 小数部分的长度
		/// </summary>
		[Description("小数部分的长度"),DefaultValue(0)]
		public int DecimalLen
		{
			get
			{
				return m_DecimalLen;
			}
			set
			{
				if(value < 0)
				{
					throw new Exception(DECIMALLENERROR);
				}
				m_DecimalLen = value;

				SetMaxInputLen();
			}
		}

		/// <summary>
		/// 默认设置的显示
		/// </summary>
		public override string Text
		{
			set
			{
				// An empty value clears the box; any other value that does not contain at least one
				// allowed character is ignored without an error, and the old text stays.
				if(string.IsNullOrEmpty(value) || System.Text.RegularExpressions.Regex.IsMatch(value,this.GetMatchPattern()))
				{
					base.Text = value;
				}
			}
			get
			{
				return base.Text;
			}
		}
		#endregion

		#region 事件处理

		/// <summary>
		/// 初始化控件数据
		/// </summary>
		private void InitData()
		{
			m_IntegerLen = DEFAULTINTEGERLEN;
			m_DecimalLen = 0;

			SetMaxInputLen();

			// Clearing the text here goes through the pattern check above.
			this.Text = "";
		}

		/// <summary>
		/// 获取数字匹配的型式
		/// </summary>
		/// <returns></returns>
		private string GetMatchPattern()
		{
			// The decimal point is accepted as a key only when decimal places are allowed.
			if(m_DecimalLen > 0)
			{
				//一般能够输入数字和小数点
				return NUMERICMATCHPATTERN;
			}
			else
			{
				return INTERGERMATCHPATTERN;
			}
		}
		
		/// <summary>
		/// 设置最大的输入长度
		/// </summary>
		private void SetMaxInputLen()
		{
			// For example, 12 whole digits and 2 decimals give a maximum length of 15, with one
			// extra character for the decimal point; with no decimals the limit is 12.
			this.MaxLength = m_IntegerLen + m_DecimalLen;
			if(m_DecimalLen > 0)
			{
				this.MaxLength += 1;
			}
		}

		/// <summary>
		/// 按键事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LORVATECNumericTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			string _textOld;
			string _textMiddle;
			string _textNew;

		
			#region 判断是否是要求的数据
			//是否按下功能键
			if(!e.KeyChar.ToString().Equals(Keys.Back.ToString()))
			{
				if(!e.KeyChar.ToString().Equals(Keys.Left.ToString()))
				{
					if(!e.KeyChar.ToString().Equals(Keys.Right.ToString()))
					{
						if(!e.KeyChar.ToString().Equals(Keys.Home.ToString()))
						{
							if(!e.KeyChar.ToString().Equals(Keys.End.ToString()))
							{
								//小数点不允许录入多个
								if(e.KeyChar.ToString().Equals(Keys.Decimal.ToString()))
								{
									return;
								}

								//是否是可打印字符
								if(!char.IsControl(e.KeyChar))
								{
									//先判断内容是否正确
									if(!System.Text.RegularExpressions.Regex.IsMatch(e.KeyChar.ToString(),this.GetMatchPattern()))
									{
										e.Handled = true;
										return;
									}

									//获取按键后的位置
									_textOld = this.Text.Substring(0, base.SelectionStart);
									_textMiddle = this.Text.Substring(base.SelectionStart + base.SelectionLength, this.Text.Length - base.SelectionStart - base.SelectionLength);
									// The new text is built as if the key replaced the selection
									// at the caret, then parsed; if it does not parse as a number,
									// the key is rejected.
									_textNew = _textOld + e.KeyChar.ToString() + _textMiddle;

									//处理小数位数和方式
									try
									{
										double.Parse(_textNew);

										//多余的小数位
										if(m_DecimalLen > 0)
										{
											if(System.Text.RegularExpressions.Regex.IsMatch(_textNew,"\\..{" + m_DecimalLen.ToString() + ",}"))
											{
												// A key is rejected only when the result would have
												// more digits after the point than DecimalLen; for
												// example, with 2 decimals "1.23" is allowed and
												// "1.234" is not.
												if(System.Text.RegularExpressions.Regex.IsMatch(_textNew,"\\..{" + (m_DecimalLen + 1).ToString() + ",}"))
												{
													e.Handled = true;
												}
											}
										}
									}
									catch(System.Exception)
									{
										e.Handled = true;
									}
								}
							}
						}
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// 发生变化时，将保存以前的数为当前值
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LORVATECNumericTextBox_TextChanged(object sender, System.EventArgs e)
		{
			#region 判断是否是数字，如果不是数字恢复原样
			if(this.Text.Length > 0)
			{
				// Any change that leaves non-digit text, such as a paste, is undone by restoring
				// the last accepted value.
				if(this.m_DecimalLen == 0 && !System.Text.RegularExpressions.Regex.IsMatch(this.Text,"^\\d+$"))
				{
					base.Text = m_OldData;
					return;
				}

				// With decimals, whole numbers and numbers with up to DecimalLen digits after
				// the point are kept; anything else is rolled back with the caret position kept.
				if(this.m_DecimalLen > 0.0 && !System.Text.RegularExpressions.Regex.IsMatch(this.Text,"^\\d+$") && !System.Text.RegularExpressions.Regex.IsMatch(this.Text,"^\\d+\\.\\d{0," + m_DecimalLen.ToString() + "}$"))
				{
					int _selectionStart = this.SelectionStart;
					base.Text = m_OldData;
					this.SelectionStart = _selectionStart;
					return;
				}
			}
			#endregion
			// Only text that passed the checks becomes the value restored on the next rejected
			// change.
			m_OldData = this.Text;
			base.OnTextAlignChanged(e);
		}

		#endregion
	}
}
