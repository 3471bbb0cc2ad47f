using RenveRix.Common;
using System.Windows.Forms;

namespace TaobaoDataAction
{
	/// <summary>
	/// 解析页面中的 textarea 控件
	/// </summary>
	public class TextareaControl
	{
		#region 字段
		/// <summary>
		/// 存放 textarea 控件的字符串
		/// </summary>
		private string m_ControlTag;

		/// <summary>
		/// 存放当前 textarea 控件的对象
		/// </summary>
		private FormControl m_NowFormControl;
		#endregion

		#region 属性
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="controlTag">textarea 控件的字符串</param>
		public TextareaControl(string controlTag)
		{
			this.m_ControlTag = controlTag;
			this.Parse();
		}

		/// <summary>
		/// 返回当前 textarea 控件的对象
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
			this.m_NowFormControl.Name = ParseContext.GetKeyWord(this.m_ControlTag, "name=.(?<KeyWord>.+?).[\\s/>]", "KeyWord");
			// The value is the raw text between the tags. It is HTML-decoded later in
			// PageFormInfo.PostDataAL.
			this.m_NowFormControl.ControlValue = ParseContext.GetKeyWord(this.m_ControlTag, "<textarea.+?>(?<KeyWord>.*?)<.textarea>", "KeyWord");
			this.m_NowFormControl.Tag = this.m_ControlTag;
		}
		#endregion

	}
}
