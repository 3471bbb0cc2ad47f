/*
 * One replacement rule: find text, replacement text and a flag string; ReplaceContext treats flag
 * "1" as a regex and any other value as plain text.
 */
namespace TaobaoDataAction
{
	public class O_ReplaceContext
	{
		private string m_OldWord;
		private string m_NewWord;
		//0 正常
		//1 正则表达式方式
		private string m_IsRegex;
		public O_ReplaceContext(string oldWord,string newWord,string isRegex)
		{
			m_NewWord=newWord;
			m_OldWord=oldWord;
			m_IsRegex=isRegex;
		}
		public string OldWord
		{
			get{return m_OldWord;}
			set{m_OldWord=value;}
		}
		public string NewWord
		{
			get{return m_NewWord;}
			set{m_NewWord=value;}
		}
		public string IsRegex
		{
			get{return m_IsRegex;}
			set{m_IsRegex=value;}
		}




	}
}
