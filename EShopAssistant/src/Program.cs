using System;
using System.Windows.Forms;

namespace EShopAssistant
{
	/// <summary>
	/// The program's start: opens the main window.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new frmMain());
		}
	}
}
