namespace RenveRix.Control
{
	/// <summary>
	/// 提示标签（如必填项的 * 号）
	/// </summary>
	public class LORVATECInfoLabel : LORVATECLabel
	{
	}
}
