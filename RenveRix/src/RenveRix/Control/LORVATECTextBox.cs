namespace RenveRix.Control
{
	/// <summary>
	/// 文本框，回车换到下一输入项
	/// </summary>
	public class LORVATECTextBox : LORVATECBaseTextBox
	{
	}
}
