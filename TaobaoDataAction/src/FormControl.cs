using System; 

namespace TaobaoDataAction
{
	/// <summary>
	/// 控件类，用来存放插件的基本属性
	/// </summary>
	public class FormControl
	{
		#region 字段
		/// <summary>
		/// Only the setters fill these fields. The parameterless constructor leaves them null, and
		/// Type stays null for select and textarea controls.
		/// </summary>
		private string m_Name;
		private string m_ControlValue;
		private string m_Type;
		private string m_Tag;
		#endregion

		#region 属性

		/// <summary>
		/// 构造函数
		/// </summary>
		public FormControl()
		{}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="name">控件名字</param>
		/// <param name="controlValue">控件值</param>
		public FormControl(string name, string controlValue)
		{
			this.m_Name = name;
			this.m_ControlValue = controlValue;
		}


		/// <summary>
		/// 控件名字
		/// </summary>
		public string Name
		{
			get{return this.m_Name;}
			set{this.m_Name = value;}
		}

		/// <summary>
		/// 控件值
		/// </summary>
		public string ControlValue
		{
			get{return this.m_ControlValue;}
			set{this.m_ControlValue = value;}
		}

		/// <summary>
		/// 控件类型
		/// </summary>
		public string Type
		{
			get{return this.m_Type;}
			set{this.m_Type = value;}
		}

		/// <summary>
		/// 控件字符串
		/// </summary>
		public string Tag
		{
			get{return this.m_Tag;}
			set{this.m_Tag = value;}
		}
		#endregion

	}


	/// <summary>
	/// 页面控件名值类
	/// </summary>
	public class NameValue
	{
		#region 字段
		private string m_Name;
		private string m_Value;
		#endregion

		#region 属性
		/// <summary>
		/// 构造函数
		/// </summary>
		public NameValue()
		{}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="name">控件名</param>
		/// <param name="value">控件值</param>
		public NameValue(string name, string value)
		{
			this.m_Name = name;
			this.m_Value = value;
		}

		/// <summary>
		/// 控件名
		/// </summary>
		public string Name
		{
			get{return this.m_Name;}
			set{this.m_Name = value;}
		}

		/// <summary>
		/// 控件值
		/// </summary>
		public string Value
		{
			get{return this.m_Value;}
			set{this.m_Value = value;}
		}
		#endregion
	}


}
