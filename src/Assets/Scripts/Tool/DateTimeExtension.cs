/*
 * Converts a DateTime to whole milliseconds elapsed since midnight 1970-01-01, dropping any
 * fraction.
 */
using System;

public static class DateTimeExtension 
{
	public static long currenttimemillis(this DateTime dt)
	{
		return (long)(dt - new DateTime(1970, 1, 1)).TotalMilliseconds;
	}
}
