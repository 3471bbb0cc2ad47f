namespace RenveRix.Control
{
	/// <summary>
	/// 标签
	/// </summary>
	public class LORVATECLabel : System.Windows.Forms.Label
	{
	}
}
