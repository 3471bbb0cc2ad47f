using System; 
using RenveRix.Common;
using System.Windows.Forms;
using System.Collections;

namespace TaobaoDataAction
{
	/// <summary>
	/// 解析页面中的 select 控件
	/// </summary>
	public class SelectControl
	{
		#region 字段
		/// <summary>
		/// 存放 select 控件的字符串
		/// </summary>
		private string m_ControlTag;

		/// <summary>
		/// 存放当前 select 控件的对象
		/// </summary>
		private FormControl m_NowFormControl;
		#endregion

		#region 属性
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="controlTag">select 控件的字符串</param>
		public SelectControl(string controlTag)
		{
			this.m_ControlTag = controlTag;
			this.Parse();
		}

		/// <summary>
		/// 返回当前 select 控件的对象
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
			ArrayList optionAL = ParseContext.GetHandleResult(this.m_ControlTag, "<option.+?>");

			this.m_NowFormControl = new FormControl(); 
			// Unlike input and textarea, this name pattern ends at a double quote rather than a
			// following character.
			this.m_NowFormControl.Name = ParseContext.GetKeyWord(this.m_ControlTag, "name=.(?<KeyWord>.+?)\"", "KeyWord");
			// With no option marked selected, the first option's value is sent, as a browser does.
			if(optionAL.Count > 0) this.m_NowFormControl.ControlValue = ParseContext.GetKeyWord(optionAL[0].ToString(), "value=.(?<KeyWord>.*?)\"", "KeyWord");
			for(int i = 0; i < optionAL.Count; i ++)
			{
				// Takes the first option with "selected" anywhere in its text. A select without
				// options leaves ControlValue null, so PostDataAL passes null to HtmlDecode.
				if(optionAL[i].ToString().IndexOf("selected") != -1)
				{
					this.m_NowFormControl.ControlValue = ParseContext.GetKeyWord(optionAL[i].ToString(), "value=.(?<KeyWord>.*?)\"", "KeyWord");
					break;
				}
			}
			this.m_NowFormControl.Tag = this.m_ControlTag;
		}

		#endregion
	}
}
