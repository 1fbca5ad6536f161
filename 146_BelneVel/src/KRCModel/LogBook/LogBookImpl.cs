/*
 * Implements ILogBook as a write-only front end to the KrcEventLog library. CreateLog builds
 * LogDataImpl entries, whose constructor validates the arguments. Add translates an entry's
 * LogTypes and LogClasses into the library's LogCategory and LogType, then passes every field to
 * Log.Write. MaxEntries, reading, export and printing throw NotSupportedException.
 */
namespace BelneVel.KRCModel.LogBook
{
	using System;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using BelneVel.KrcEventLog;

	public class LogBookImpl : ModelElementImpl, ILogBook
	{
		public LogBookImpl(ModelElementImpl Parent) : base(Parent)
		{}

		int ILogBook.MaxEntries
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		void ILogBook.Add(LogData log)
		{
			LogCategory category;
			LogType type;

			// Each known type maps to the category of the same name; Unknown and any unrecognized
			// value map to LogCategory.Unknown.
			switch(log.Type)
			{
				case LogData.LogTypes.Boot:
					category = BelneVel.KrcEventLog.LogCategory.Boot;
					break;
				case LogData.LogTypes.Process:
					category = BelneVel.KrcEventLog.LogCategory.Process;
					break;
				case LogData.LogTypes.UserAction:
					category = BelneVel.KrcEventLog.LogCategory.UserAction;
					break;
				case LogData.LogTypes.Installation:
					category = BelneVel.KrcEventLog.LogCategory.Installation;
					break;
				case LogData.LogTypes.System:
					category = BelneVel.KrcEventLog.LogCategory.System;
					break;
				default:
					category = BelneVel.KrcEventLog.LogCategory.Unknown;
					break;
			}

			switch(log.Class)
			{
				case LogData.LogClasses.Error:
					type = BelneVel.KrcEventLog.LogType.Error;
					break;
				case LogData.LogClasses.Warning:
					type = BelneVel.KrcEventLog.LogType.Warning;
					break;
				case LogData.LogClasses.Info:
					type = BelneVel.KrcEventLog.LogType.Info;
					break;
				default:
					// Unknown or any unrecognized class becomes the LogType value 0, because the
					// enum has no named fallback here.
					type = 0;
					break;
			}
			
			// MessageNo is a long in LogData and is cast to int for the library call.
			BelneVel.KrcEventLog.Log.Write(
				log.Source, type, category, log.DateTime,(int)log.MessageNo, 
				log.DBModuleName, log.DBKey, log.DBShortKey, log.Parameters,
				log.DBParameters, log.Optional);
		}

		LogData ILogBook.CreateLog(BelneVel.KRCModel.LogBook.LogData.LogClasses logClass, BelneVel.KRCModel.LogBook.LogData.LogTypes logType, 
			string source, uint messageNo, string dBModuleName, string dBKey, string dBShortKey,
			string[] parameters, bool[] dbParameters, string optional, string instance, 
			System.DateTime time)
		{
			return new LogDataImpl(
				logClass,
				logType,
				source,
				messageNo,
				dBModuleName, 
				dBKey,
				dBShortKey,
				parameters,
				dbParameters,
				optional,
				instance,
				time);
		}

		/// <summary>
		/// In this overload the short key is derived from dBKey, so "Err12" gives "Err12Short".
		/// Optional and instance are empty, and the time is the current local time.
		/// </summary>
		LogData ILogBook.CreateLog(LogData.LogClasses logClass, LogData.LogTypes logType, 
			string source, uint messageNo, string dBModuleName, string dBKey, 
			params string[] parameters)
		{
			// A false flag for every parameter marks all of them as literal text. The equal length
			// satisfies the length check in LogDataImpl.
			bool[] dbParameters = new bool[parameters.Length];
			return new LogDataImpl(
				logClass,
				logType,
				source,
				messageNo,
				dBModuleName, 
				dBKey,
				dBKey + "Short",
				parameters,
				dbParameters,
				String.Empty,
				String.Empty,
				DateTime.Now);
		}

		void ILogBook.Export( string fileName, ExportFormats exportFormat, LogFilters filter)
		{
			throw new NotSupportedException();
		}

		ILogEnumerator ILogBook.GetLogEnumerator(LogFilters filter)
		{
			// Reading entries is left to the KrcEventLogReader class, as the message says.
			throw new NotSupportedException("Please use KrcEventLogReader class from KrcEventLog library!");
		}

		void ILogBook.Print(LogFilters filter)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
