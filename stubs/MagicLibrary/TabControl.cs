// Stand-in for the Crownwood Magic library (MagicLibrary.dll): its TabControl and TabPage as used here,
// over the WinForms tab control.
namespace Crownwood.Magic.Controls
{
	public class TabControl : System.Windows.Forms.TabControl
	{
		public enum VisualAppearance
		{
			MultiDocument
		}

		private VisualAppearance m_Appearance = VisualAppearance.MultiDocument;

		/// <summary>MultiDocument: the document tabs along the top, as the WinForms control draws them.</summary>
		public new VisualAppearance Appearance
		{
			get { return m_Appearance; }
			set { m_Appearance = value; }
		}
	}

	public class TabPage : System.Windows.Forms.TabPage
	{
		/// <summary>The caption on the page's tab.</summary>
		public string Title
		{
			get { return this.Text; }
			set { this.Text = value; }
		}
	}
}
