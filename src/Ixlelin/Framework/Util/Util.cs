/*
 * Wraps string.IsNullOrEmpty as a static helper.
 */
namespace Ixlelin.Framework.Util
{
	public class Util
	{
		public static bool IsNullOrEmpty(string cText)
		{
			return string.IsNullOrEmpty(cText);
		}
	}
}
