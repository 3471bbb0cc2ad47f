/*
 * Keeps an ordered list of O_ReplaceContext rules, loads and saves them as one UTF-8 file under
 * the application's SystemData folder, and applies them to strings. The file is one run of values
 * joined by '~', three per rule: find text, replacement and regex flag. ReadSet appends without
 * clearing, so calling it twice duplicates the rules. Clear, AddContext and Save let a caller
 * rebuild the set and write it back.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using RenveRix.Common;
using System.Windows.Forms;


namespace TaobaoDataAction
{
	public class ReplaceContext
	{
		private ArrayList m_ReplaceContextList;
		private string m_FileName;
		public ReplaceContext()
		{
			m_ReplaceContextList=new ArrayList();
			m_FileName=Application.StartupPath+@"\SystemData\ReplaceContext.txt";
		}
		public ArrayList GetReplaceContextList()
		{
			return m_ReplaceContextList;
		}
		public void ReadSet()
		{
			if(File.Exists(m_FileName))
			{
				string allData=Util.GetFileContext(m_FileName,65001);
				// Values must not contain '~', or they split into extra items and shift the
				// grouping of every later rule.
				string[] itemList=allData.Split(new Char[]{'~'});
				if(itemList!=null && itemList.Length>0)
				{
					for(int i=0;i<itemList.Length;i+=3)
					{

						// A trailing group of one or two items becomes a plain-text rule with an
						// empty replacement, and any second item is dropped: a~b~0~c gives (a,b,0)
						// and (c,"","0").
						if(i+2<itemList.Length)
						{
							m_ReplaceContextList.Add(new O_ReplaceContext(itemList[i],itemList[i+1],itemList[i+2]));
						}
						else
						{
							m_ReplaceContextList.Add(new O_ReplaceContext(itemList[i],"","0"));
						}

					}

				}
			}
		}
		/// <summary>
		/// Replacements run in list order, each on the result of the one before, so an earlier one
		/// can change text a later one would match. An entry with the regex flag "1" is a pattern;
		/// the others are matched as plain text.
		/// </summary>
		public string ReplaceWord(string oldWord)
		{
			for(int i=0;i<m_ReplaceContextList.Count;i++)
			{
				O_ReplaceContext oneReplaceContext=(O_ReplaceContext)m_ReplaceContextList[i];
				// Skips rules with empty find text, including the one an empty file produces.
				if(oneReplaceContext.OldWord!="")
				{
					if(oneReplaceContext.IsRegex=="1")
					{
						// An invalid pattern makes Regex.Replace throw ArgumentException. Only
						// this branch expands $1-style references in NewWord.
						oldWord=Regex.Replace(oldWord,oneReplaceContext.OldWord,oneReplaceContext.NewWord);
					}
					else
					{
						oldWord=oldWord.Replace(oneReplaceContext.OldWord,oneReplaceContext.NewWord);
					}
				}
			}
			return oldWord;
		}
		public void Clear()
		{
			m_ReplaceContextList.Clear();
		}
		public void AddContext(string oldWord,string newWord,string isRegex)
		{
			// Empty find text is ignored rather than stored.
			if(oldWord!="")
			m_ReplaceContextList.Add(new O_ReplaceContext(oldWord,newWord,isRegex));
		}
		public void Save()
		{
			string sendContext="";
			for(int i=0;i<m_ReplaceContextList.Count;i++)
			{
				O_ReplaceContext oneReplaceContext=(O_ReplaceContext)m_ReplaceContextList[i];
				// Putting the separator before every rule after the first keeps exact triples:
				// (a,b,0) and (c,d,1) save as a~b~0~c~d~1.
				if(sendContext!="")
				{
					sendContext+="~";
				}
				sendContext+=oneReplaceContext.OldWord;
				sendContext+="~"+oneReplaceContext.NewWord;
				sendContext+="~"+oneReplaceContext.IsRegex;
			}
			// Uses the same code page, 65001, that ReadSet reads with.
			Util.WriteFileContext(m_FileName,sendContext,65001);
		}

	}
}
