/*
 * Wraps the ActiveX web browser control so that the selected text or HTML can be read from the
 * main document or from any of its frames, and so that pop-up windows are blocked. SelectDocument
 * finds the document that holds the selection. SelectText, SelectHtmlText and SelectedURL each
 * build on SelectDocument and return an empty string when no document has a selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using mshtml;
using RenveRix.Common;

namespace DraraRia.Control
{
	public class LORVATECWebBrowser : AxSHDocVw.AxWebBrowser
	{
		private System.ComponentModel.Container components = null;

		public LORVATECWebBrowser()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            this.NewWindow2 += new AxSHDocVw.DWebBrowserEvents2_NewWindow2EventHandler(this.WebBrowser_NewWindow2);

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		#endregion

		/// <summary>
		/// 获取有选中文本的文档
		/// </summary>
		public IHTMLDocument2 SelectDocument
		{
			get
			{
				//获取主文档
				IHTMLDocument2 _doc = (IHTMLDocument2)this.Document;

				//如果主文档有选中内容,则返回
				if(_doc.selection.type.ToLower()!="none")
				{
					return _doc;
				}

				//检查所有的文档
				for(int i=0;i<_doc.frames.length;i++)
				{
					// The frames collection takes its index by reference as an object, so the loop
					// counter is boxed into this local.
					object _oIndex = i;
					try
					{
						IHTMLDocument2 _itemDoc = ((IHTMLWindow2)_doc.frames.item(ref _oIndex)).document;
						
						//如果此文档有选中内容,则返回
						if(_itemDoc.selection.type.ToLower()!="none")
						{
							return _itemDoc;
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
				}

				// Null means that neither the main document nor any frame has a selection, and the
				// properties below test for it.
				return null;
			}
		}

		/// <summary>
		/// 文档中被选中的文本
		/// </summary>
		public string SelectText
		{
			get
			{
				IHTMLDocument2 _doc = this.SelectDocument;
				if(_doc != null)
				{
					return ((IHTMLTxtRange)_doc.selection.createRange()).text;
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// 文档中被选中的HTML文本
		/// </summary>
		public string SelectHtmlText
		{
			get
			{
				IHTMLDocument2 _doc = this.SelectDocument;
				if(_doc!=null)
				{
					return ((IHTMLTxtRange)_doc.selection.createRange()).htmlText;
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// 文档中被选中的HTML文本的url集合（逗号分隔）
		/// </summary>
		public string SelectedURL
		{
			get
			{
				IHTMLDocument2 doc = (IHTMLDocument2)this.Document;

				IHTMLDocument2 curDoc = this.SelectDocument;
				if(curDoc!=null)
				{
					UrlPath _absolutepath = new UrlPath();
					
					// The main document's URL is the reference path, and the URL of the document
					// holding the selection is passed to GetCompletePath.
					_absolutepath.ReferencePath = doc.url;
					return _absolutepath.GetCompletePath(curDoc.url);
				}
				else
				{
					return "";
				}
			}
		}


		/// <summary>
		/// 打开WEB页
		/// </summary>
		/// <param name="urlText"></param>
		public void OpenNewUrl(string urlText)
		{
			object flags = null;

			// The same null variable is passed by reference for the flags, target frame, post data
			// and headers arguments.
			this.Navigate(urlText, ref flags, ref flags, ref flags, ref flags);
		}

		private void WebBrowser_NewWindow2(object sender, AxSHDocVw.DWebBrowserEvents2_NewWindow2Event e)
		{
			// Setting cancel stops every new browser window from opening, so links that target a
			// new window do not open one.
			e.cancel=true;
		}

	}
}
