/*
 * Writes each message twice, to the console with a timestamp and to DebugLogger under the
 * "InspectionApi" category, at the matching severity.
 */
using BelneVel.CoreUtil.Logging;
using System;
namespace BelneVel.InspectionFunctionApi.V1_1_0
{
	public class Logger : ILogger
	{
		private const string InspectionLogCategory = "InspectionApi";
		public void WriteError(string message)
		{
			// "hh" is the 12-hour clock with no AM/PM marker and "ff" gives hundredths, so 14:05
			// prints as 02:05.
			Console.WriteLine("{0:hh:mm:ss:ff} Api log: {1}", DateTime.Now, message);
			DebugLogger.WriteError(InspectionLogCategory, message);
		}

		public void WriteInfo(string message)
		{
			Console.WriteLine("{0:hh:mm:ss:ff} Api log: {1}", DateTime.Now, message);
			DebugLogger.WriteInfo(InspectionLogCategory, message);
		}

		public void WriteWarning(string message)
		{
			Console.WriteLine("{0:hh:mm:ss:ff} Api log: {1}", DateTime.Now, message);
			DebugLogger.WriteWarning(InspectionLogCategory, message);
		}
	}
}
