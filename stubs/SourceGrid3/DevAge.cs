// Stand-in for the DevAge library that comes with SourceGrid3 (namespaces DevAge…): the alignment enum and the
// theme classes this program uses. The theme gives the header cells their colour.
using System.Drawing;

namespace DevAge.Drawing
{
	/// <summary>Same values as System.Drawing.ContentAlignment.</summary>
	public enum ContentAlignment
	{
		MiddleLeft = 16,
		MiddleCenter = 32,
		MiddleRight = 64
	}
}

namespace DevAge.Windows.Forms
{
	public class ThemeProviderBase
	{
		public virtual Color HeaderBackColor { get { return SystemColors.Control; } }
	}

	public class ThemeProviderXP : ThemeProviderBase
	{
		public override Color HeaderBackColor { get { return Color.FromArgb(236, 233, 216); } }
	}

	/// <summary>The theme every grid paints with; one setting for the whole program.</summary>
	public static class ThemePainter
	{
		private static ThemeProviderBase s_CurrentProvider = new ThemeProviderBase();

		public static ThemeProviderBase CurrentProvider
		{
			get { return s_CurrentProvider; }
			set { s_CurrentProvider = value; }
		}
	}
}
