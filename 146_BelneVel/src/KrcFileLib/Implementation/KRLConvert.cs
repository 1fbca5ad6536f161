/*
 * Converts between DateTime and a time stored as two 32-bit halves of a Windows file time plus a
 * bias in minutes. It also converts between 64-bit values and such halves; the int overloads reuse
 * the same bits as unsigned values.
 */
using System;

namespace BelneVel.KrcFileLib.Implementation
{
	public sealed class KRLConvert
	{
		public static void DateTimeToKRLTime(DateTime time, out int highTime, out int lowTime, out int bias)
		{
			Int64ToHiLow(time.ToFileTime(), out highTime, out lowTime);
			TimeSpan utc = System.TimeZone.CurrentTimeZone.GetUtcOffset(time);
			// The bias is minus the local UTC offset in minutes: at UTC+2 it is -120.
			bias = - (int) utc.TotalMinutes;
		}

		public static long HiLowToInt64(int high, int low)
		{
			return HiLowToInt64((UInt32)high, (UInt32)low);
		}

		public static long HiLowToInt64(UInt32 high, UInt32 low)
		{
			// For example, high 1 and low -1 (0xFFFFFFFF) give 0x1FFFFFFFF, which is 8589934591.
			UInt64 hi = (UInt64) high << 32;
			UInt64 lo = (UInt64)low & 0x00000000ffffffff;

			long retVal = (Int64)(hi | lo);
			return retVal;
		}

		public static void Int64ToHiLow(long value, out int hiValue, out int lowValue)
		{
			Int64ToHiLow((UInt64) value, out hiValue, out lowValue);
		}

		public static void Int64ToHiLow(UInt64 value, out int hiValue, out int lowValue)
		{
			// In the default unchecked context the casts keep only the low 32 bits, so 0x1FFFFFFFF
			// splits into hi 1 and lo -1.
			hiValue = (int) (value >> 32);
			lowValue = (int) (value & 0x00000000ffffffff);
		}

		public static DateTime KRLTimeToDateTime(int highTime, int lowTime, int bias)
		{
		    var time = DateTime.FromFileTime(HiLowToInt64(highTime, lowTime));
			time = time.ToUniversalTime();
			// Subtracting the bias moves UTC to the clock of the zone that wrote it: with bias
			// -120, 10:00 UTC becomes 12:00.
			time -= new TimeSpan(0, bias, 0);
			return time;
		}
	}
}
