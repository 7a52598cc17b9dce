/*
 * Four values, implicitly 0 through 3, with unknown last at 3.
 */
namespace FyberPlugin
{
	public enum UserSexualOrientation
	{
		straight,
		bisexual,
		gay,
		unknown
	}
}
