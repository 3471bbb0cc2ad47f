namespace Crownwood.Magic.Controls { public class TabControl : System.Windows.Forms.TabControl { public enum VisualAppearance { MultiDocument } public VisualAppearance Appearance; } }
