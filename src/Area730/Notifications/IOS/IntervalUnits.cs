/*
 * Time units ordered smallest to largest, MINUTE = 0 through YEAR = 4.
 */
namespace Area730.Notifications.IOS
{
	public enum IntervalUnits
	{ MINUTE, HOUR, DAY, MONTH, YEAR }
}
