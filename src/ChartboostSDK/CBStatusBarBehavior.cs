/*
 * Three status bar behaviours, implicitly numbered 0 to 2, with Ignore first.
 */
namespace ChartboostSDK
{
	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
