/*
 * Nine education levels, implicitly 0 through 8: other is 0, none is 1.
 */
namespace FyberPlugin
{
	public enum UserEducation
	{
		other,
		none,
		high_school,
		in_college,
		some_college,
		associates,
		bachelors,
		masters,
		doctorate
	}
}
