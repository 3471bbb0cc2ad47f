/*
 * Turns an HTML form fragment into name/value pairs ready to post, and also declares
 * LoginFailureException, a parameterless exception type. The constructor finds the input, select
 * and textarea tags by regex, and each tag's control class parses it into a FormControl.
 * PostDataAL lists all inputs first, then selects, then textareas, each group in the order it was
 * matched, with HTML entities decoded in every value.
 */
using System; 
using RenveRix.Common;
using System.Windows.Forms;
using System.Collections;
namespace TaobaoDataAction
{
	/// <summary>
	/// Holds no message and no inner exception, so callers can tell it apart only by its type.
	/// </summary>
	public class LoginFailureException: Exception
	{
		public LoginFailureException():base()
		{}
	}

	/// <summary>
	/// 用于解析页面表单的类
	/// </summary>
	public class PageFormInfo
	{
		#region 字段
		private string m_FormContext;
		private ArrayList m_InputAL;
		private ArrayList m_SelectAL;
		private ArrayList m_TextareaAL;
		#endregion


		#region 属性
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="formContext">formContext</param>
		public PageFormInfo(string formContext)
		{
			this.m_FormContext = formContext;
			// InitData must run first, since the three Collection methods add to the lists it
			// creates.
			this.InitData();
			this.CollectionInput();
			this.CollectionSelect();
			this.CollectionTextarea();
		}

		/// <summary>
		/// 给字段分配空间
		/// </summary>
		private void InitData()
		{
			this.m_InputAL = new ArrayList();
			this.m_SelectAL = new ArrayList();
			this.m_TextareaAL = new ArrayList();
		}


		/// <summary>
		/// 获取表单中所有的控件（返回值为排好序的控件集合）
		/// </summary>
		public ArrayList PostDataAL
		{
			// Builds a new list on every read. An input named a with value "x&amp;y" becomes
			// NameValue("a", "x&y").
			get
			{
				ArrayList nVAL = new ArrayList();	
				for(int i = 0; i < this.m_InputAL.Count; i ++)
				{
					FormControl tfc = (FormControl)this.m_InputAL[i];
					NameValue nV = new NameValue(tfc.Name, System.Web.HttpUtility.HtmlDecode(tfc.ControlValue));
					nVAL.Add(nV);
				}
				for(int i = 0; i < this.m_SelectAL.Count; i ++)
				{
					FormControl tfc = (FormControl)this.m_SelectAL[i];
					NameValue nV = new NameValue(tfc.Name, System.Web.HttpUtility.HtmlDecode(tfc.ControlValue));
					nVAL.Add(nV);
				}
				for(int i = 0; i < this.m_TextareaAL.Count; i ++)
				{
					FormControl tfc = (FormControl)this.m_TextareaAL[i];
					NameValue nV = new NameValue(tfc.Name, System.Web.HttpUtility.HtmlDecode(tfc.ControlValue));
					nVAL.Add(nV);
				}
				return nVAL;
			}
		}
		#endregion


		#region 方法
		/// <summary>
		/// 从表单中解析出 input 
		/// </summary>
		private void CollectionInput()
		{
			// Each match runs from "<input" to the nearest '>' and is passed whole to
			// InputControl.
			string inputPattern = "<input.+?>";
			ArrayList resultAL = ParseContext.GetHandleResult(this.m_FormContext, inputPattern);

			for(int i = 0 ; i < resultAL.Count ; i ++)
			{
				FormControl tfc = new InputControl(resultAL[i].ToString()).NowFormControl;
				// Controls with exactly this name are left out of the post data.
				if(tfc.Name == "_fma.publi._0.p") continue;
				// The type comparisons ignore case. File, button and submit inputs are never
				// included.
				if(tfc.Type.ToLower() == "file" 
					|| tfc.Type.ToLower() == "button" 
					|| tfc.Type.ToLower() == "submit")continue;
				// Radio buttons and checkboxes are kept only when their tag text contains
				// "checked". This test is case-sensitive.
				if(tfc.Type.ToLower() == "radio")
				{
					if(tfc.Tag.IndexOf("checked") == -1) continue;
				}
				if(tfc.Type.ToLower() == "checkbox")
				{
					if(tfc.Tag.IndexOf("checked") == -1) continue;
				}
				this.m_InputAL.Add(tfc);	
			}
		}

		/// <summary>
		/// 从表单中解析出 select 
		/// </summary>
		private void CollectionSelect()
		{
			string selectPattern = "<select.+?>.+?</select>";
			ArrayList resultAL = ParseContext.GetHandleResult(this.m_FormContext, selectPattern);

			for(int i = 0 ; i < resultAL.Count ; i ++)
			{
				FormControl tfc = new SelectControl(resultAL[i].ToString()).NowFormControl;
				this.m_SelectAL.Add(tfc);	
			}
		}

		/// <summary>
		/// 从表单中解析出 textarea 
		/// </summary>
		private void CollectionTextarea()
		{
			// Uses ".*?" for the content, so an empty textarea still matches and is posted with an
			// empty value.
			string textareaPattern = "<textarea.+?>.*?</textarea>";
			ArrayList resultAL = ParseContext.GetHandleResult(this.m_FormContext, textareaPattern);

			for(int i = 0 ; i < resultAL.Count ; i ++)
			{
				FormControl tfc = new TextareaControl(resultAL[i].ToString()).NowFormControl;
				this.m_TextareaAL.Add(tfc);	
			}
		}
		#endregion

	}
}
