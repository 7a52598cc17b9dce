/*
 * Four click error cases, implicitly numbered 0 through 3 in declaration order.
 */
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
