namespace RenveRix.Control
{
	/// <summary>
	/// 链接标签
	/// </summary>
	public class LORVATECLinkLabel : System.Windows.Forms.LinkLabel
	{
	}
}
