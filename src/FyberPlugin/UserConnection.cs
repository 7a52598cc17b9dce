/*
 * Two connection kinds, implicitly 0 and 1 in declaration order.
 */
namespace FyberPlugin
{
	public enum UserConnection
	{
		wifi,
		three_g
	}
}
