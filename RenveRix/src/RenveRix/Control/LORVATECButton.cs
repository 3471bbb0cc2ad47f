namespace RenveRix.Control
{
	/// <summary>
	/// 按钮
	/// </summary>
	public class LORVATECButton : System.Windows.Forms.Button
	{
	}
}
