/*
 * Holds the static code string that BaseClass compares on construction.
 */
namespace TaobaoDataAction
{
	public class Global
	{
		public static string ValidCode;
		public Global()
		{
		}
	}
}
