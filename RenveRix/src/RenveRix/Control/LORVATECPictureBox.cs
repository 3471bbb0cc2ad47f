namespace RenveRix.Control
{
	/// <summary>
	/// 图片框
	/// </summary>
	public class LORVATECPictureBox : System.Windows.Forms.PictureBox
	{
	}
}
