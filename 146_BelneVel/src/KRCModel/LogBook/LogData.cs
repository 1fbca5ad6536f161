/*
 * Abstract read-only view of one logbook entry, together with the enums for its class, level and
 * type. LogClasses and LogTypes use distinct powers of two, and Unknown is 0 in both. LogDataImpl
 * rejects Unknown when it builds a new entry.
 */
namespace BelneVel.KRCModel.LogBook
{
	using System;

	public abstract class LogData
	{
		/// <summary>
		/// Loggingklassifizierungen.
		/// </summary>
		public enum LogClasses
		{
			Unknown=0,
			Info=1,
			Warning=2,
			Error=4,
		}
		/// <summary>
		/// Levelstufen.
		/// </summary>
		public enum LogLevels
		{
			/// <summary>
			/// Levels are spaced by 10; higher values mean more detail, up to Debug.
			/// </summary>
			Off=0,
			Normal=10,
			Advanced=20,
			Debug=30,
		}
		/// <summary>
		/// Typen der Loggingeinträge.
		/// </summary>
		public enum LogTypes
		{
			Unknown =0,
			Boot = 256,
			UserAction = 512,
			System = 1024,
			Process = 2048,
			Installation = 4096,
		}

		public abstract LogClasses Class{ get;}
		public abstract System.DateTime DateTime { get;}
		public abstract string DBKey { get;}
		public abstract string DBModuleName { get;}
		public abstract bool[] DBParameters { get;}
		public abstract string DBShortKey { get;}
		public abstract string Instance { get;}
		public abstract LogLevels Level{get;}
		public abstract long LogNo{ get;}
		public abstract long MessageNo{ get;}
		public abstract string Optional { get;}
		public abstract string[] Parameters { get;}
		public abstract string Source { get;}
		public abstract LogTypes Type { get;}
	}
}
