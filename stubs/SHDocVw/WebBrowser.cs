// Stand-in for the Internet Explorer web browser control (the AxSHDocVw wrapper and the mshtml document
// interfaces). A plain stand-in: it renders no page. It keeps the URL it is sent to and a document for it;
// nothing can be selected in a page that is not shown, so the selection is always "None".
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class DWebBrowserEvents2_NewWindow2Event
	{
		public object ppDisp;
		public bool cancel;
	}

	public delegate void DWebBrowserEvents2_NewWindow2EventHandler(object sender, DWebBrowserEvents2_NewWindow2Event e);

	public class AxWebBrowser : Control, ISupportInitialize
	{
		private mshtml.HTMLDocument m_Document = new mshtml.HTMLDocument("about:blank");

		public event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;

		/// <summary>The document of the page last navigated to (an mshtml.IHTMLDocument2).</summary>
		public object Document
		{
			get { return m_Document; }
		}

		/// <summary>Goes to the URL; a "_blank" target asks for a new window first (NewWindow2), which may cancel it.</summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			if ("_blank".Equals(TargetFrameName) && NewWindow2 != null)
			{
				DWebBrowserEvents2_NewWindow2Event e = new DWebBrowserEvents2_NewWindow2Event();
				NewWindow2(this, e);
				if (e.cancel) return;
			}
			m_Document = new mshtml.HTMLDocument(URL);
			Invalidate();
		}

		public void BeginInit() { }
		public void EndInit() { }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(m_Document.url, Font, SystemBrushes.ControlText, 4, 4);
		}
	}
}

namespace mshtml
{
	public interface IHTMLDocument2
	{
		string url { get; }
		IHTMLSelectionObject selection { get; }
		IHTMLFramesCollection2 frames { get; }
	}

	public interface IHTMLSelectionObject
	{
		string type { get; }
		object createRange();
	}

	public interface IHTMLTxtRange
	{
		string text { get; }
		string htmlText { get; }
	}

	public interface IHTMLFramesCollection2
	{
		int length { get; }
		object item(ref object pvarIndex);
	}

	public interface IHTMLWindow2
	{
		IHTMLDocument2 document { get; }
	}

	/// <summary>The document of one address: no frames, and an empty selection.</summary>
	public class HTMLDocument : IHTMLDocument2, IHTMLSelectionObject, IHTMLTxtRange, IHTMLFramesCollection2
	{
		private readonly string m_Url;

		public HTMLDocument(string url)
		{
			m_Url = url;
		}

		public string url { get { return m_Url; } }
		public IHTMLSelectionObject selection { get { return this; } }
		public IHTMLFramesCollection2 frames { get { return this; } }

		string IHTMLSelectionObject.type { get { return "None"; } }
		object IHTMLSelectionObject.createRange() { return this; }
		string IHTMLTxtRange.text { get { return ""; } }
		string IHTMLTxtRange.htmlText { get { return ""; } }
		int IHTMLFramesCollection2.length { get { return 0; } }
		object IHTMLFramesCollection2.item(ref object pvarIndex) { throw new ArgumentOutOfRangeException("pvarIndex"); }
	}
}
