using System;

/// <summary>
/// Times as seconds since 1 January 1970 (UTC).
/// </summary>
public class ConvertTime
{
	public static double convert_seconds(DateTime time)
	{
		return (time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
