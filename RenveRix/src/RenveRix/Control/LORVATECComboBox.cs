namespace RenveRix.Control
{
	/// <summary>
	/// 下拉框
	/// </summary>
	public class LORVATECComboBox : System.Windows.Forms.ComboBox
	{
	}
}
