using System; 
using RenveRix.Common;
using System.Windows.Forms;
using System.Web;

namespace TaobaoDataAction
{
	/// <summary>
	/// 解析页面中的 input 控件
	/// </summary>
	public class InputControl
	{
		#region 字段
		/// <summary>
		/// 存放 input 控件的字符串
		/// </summary>
		private string m_ControlTag;

		/// <summary>
		/// 存放当前 input 控件的对象
		/// </summary>
		private FormControl m_NowFormControl;
		#endregion

		#region 属性
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="controlTag">input 控件的字符串</param>
		public InputControl(string controlTag)
		{
			this.m_ControlTag = controlTag;
			this.Parse();
		}

		/// <summary>
		/// 返回当前 input 控件的对象
		/// </summary>
		public FormControl NowFormControl
		{
			get{return this.m_NowFormControl;}
			set{this.m_NowFormControl = value;}
		}
		#endregion

		#region 方法
		/// <summary>
		/// 解析控件，将其放在 m_NowFormControl 对象中
		/// </summary>
		private void Parse()
		{
			this.m_NowFormControl = new FormControl();
			// The name ends at its closing quote followed by a space, a '/' or the '>'.
			this.m_NowFormControl.Name = ParseContext.GetKeyWord(this.m_ControlTag, "name=.(?<KeyWord>.+?).[\\s/>]", "KeyWord");
			// This finds "value" anywhere in the tag, in any case. The pattern below is
			// case-sensitive and stops at the first double quote.
			if(this.m_ControlTag.ToLower().IndexOf("value") != -1)
			{
				this.m_NowFormControl.ControlValue = ParseContext.GetKeyWord(this.m_ControlTag, "value=.(?<KeyWord>.*?)\"", "KeyWord");
			}
			else
			{
				this.m_NowFormControl.ControlValue = "";
			}
			this.m_NowFormControl.Type = ParseContext.GetKeyWord(this.m_ControlTag, "type=.(?<KeyWord>.+?).[\\s/>]", "KeyWord");
			this.m_NowFormControl.Tag = this.m_ControlTag;

			// A tag containing "buynow" anywhere, even in another attribute, gets this name in
			// place of the one parsed.
			if(this.m_ControlTag.IndexOf("buynow") != -1)
			{
				this.m_NowFormControl.Name = "_fma.publi._0.m";
			}
		}

		#endregion
	}
	
}
