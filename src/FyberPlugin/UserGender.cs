/*
 * Three values numbered 0 to 2, with other at 2.
 */
namespace FyberPlugin
{
	public enum UserGender
	{
		male,
		female,
		other
	}
}
