using System;
using System.Windows.Forms;

namespace EShopAssistant
{
	/// <summary>
	/// The main window: a tab control holding the program's screens.
	/// </summary>
	public class frmMain : Form
	{
		public const string SoftName = "网店助手";
		public Crownwood.Magic.Controls.TabControl tabMain;

		public frmMain()
		{
			this.Text = SoftName;
			this.Width = 1000;
			this.Height = 700;
			this.tabMain = new Crownwood.Magic.Controls.TabControl();
			this.tabMain.Appearance = Crownwood.Magic.Controls.TabControl.VisualAppearance.MultiDocument;
			this.tabMain.Dock = DockStyle.Fill;
			this.Controls.Add(this.tabMain);
		}
	}
}
