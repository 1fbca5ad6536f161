/*
 * Wraps an interop TKLog record as LogData. One constructor adopts a record received from the
 * controller. The other validates its arguments and fills the record field by field. Every
 * property reads straight from the record: stored ints are cast back to enums, the variant arrays
 * are cast to string[] or bool[], and the three timestamp parts are turned back into a DateTime by
 * MessageConvert.
 */
namespace BelneVel.KRCModel.LogBook
{
	using System;
	using BelneVel.KRCModel.Messages;
	using Impl = PrimaryInterOp.Cross3Krc;

	internal class LogDataImpl : LogData
	{
		/// <summary>
		/// All entry data lives in this record, and no copy is kept elsewhere.
		/// </summary>
		internal Impl.TKLog tkLog;

		/// <summary>
		/// Von einem Kernprozess verwendet, der Logbucheinträge hinzufügt.
		/// </summary>
		/// <param name="krcLog"></param>
		public LogDataImpl(Impl.TKLog krcLog)
		{
			this.tkLog = krcLog;
		}

		/// <summary>
		/// Aufgerufen, wenn ein Prozess dynamisch Einträge in die Datenbank aufnehmen möchte.
		/// </summary>
		public LogDataImpl(LogClasses logClass, LogTypes logType, string source, uint messageNo, 
			string dBModuleName, string dBKey, string dBShortKey, string[] parameters, bool[] dbParameters, 
			string optional, string instance, System.DateTime time)
		{
			// check parameter
			if(source == String.Empty)
				throw new ArgumentException("No Source", "source");
			// These checks compare against String.Empty, so they reject only empty strings.
			if(dBModuleName == String.Empty)
				throw new ArgumentException("No ModuleName", "dBModuleName");
			if(dBKey == String.Empty)
				throw new ArgumentException("No Key", "dBKey");
			if(dBShortKey == String.Empty)
				throw new ArgumentException("No Key", "dBShortKey");
			// MessageNo is unsigned, so 0 is the only value rejected here. It is later cast to
			// int, and values up to int.MaxValue keep their value.
			if(messageNo == 0)
				throw new ArgumentOutOfRangeException("number", "Log Number == 0");
			if(logClass == LogClasses.Unknown)
				throw new ArgumentOutOfRangeException("logClass", "Log Class == Unknown");
			if(logType == LogTypes.Unknown)
				throw new ArgumentOutOfRangeException("logType", logType, "Log Type == Unknown");
			if(parameters == null)
				throw new ArgumentNullException("parameters", "Array parameter must not be NULL");
			if(dbParameters == null)
				throw new ArgumentNullException("dbParameters", "Array parameter must not be NULL");
			// Each parameter needs exactly one flag saying whether it is a database key, so
			// {"a","b"} needs a two-element bool array.
			if(parameters.Length != dbParameters.Length)
				throw new System.ArgumentException("Parameters and dbParameters must have same length", "parameters, dbParameters");
		
			this.tkLog.bstrSource = source;
			this.tkLog.bstrInstance = instance;
			this.tkLog.nMessage = (int)messageNo;
			this.tkLog.bstrDBModule = dBModuleName;
			this.tkLog.bstrDBKey = dBKey;
			this.tkLog.bstrDBShortKey = dBShortKey;
			this.tkLog.varParams = parameters;
			this.tkLog.varDBParams = dbParameters;
			this.tkLog.bstrOptional = optional;
			this.tkLog.nLogClass = (int)logClass;
			this.tkLog.nLogType = (int)logType;
			// MessageConvert splits the time into high, low and bias parts, written directly into
			// the record's fields; the DateTime property uses the reverse overload.
			MessageConvert.MessageTime(time, out tkLog.nHighTimeStamp, out tkLog.nLowTimeStamp, out tkLog.nBiasTimeStamp);
		}

		public override LogClasses Class
		{
			get
			{
				return (LogClasses)tkLog.nLogClass;
			}
		}

		public override System.DateTime DateTime
		{
			get
			{
				return MessageConvert.MessageTime(tkLog.nHighTimeStamp, tkLog.nLowTimeStamp, tkLog.nBiasTimeStamp);
			}
		}

		public override string DBKey
		{
			get
			{
				return tkLog.bstrDBKey;
			}
		}

		public override string DBModuleName
		{
			get
			{
				return tkLog.bstrDBModule;
			}
		}

		public override bool[] DBParameters
		{
			get
			{
				return (bool[])tkLog.varDBParams;
			}
		}

		public override string DBShortKey
		{
			get
			{
				return tkLog.bstrDBShortKey;
			}
		}

		public override string Instance
		{
			get
			{
				return tkLog.bstrInstance;
			}
		}

		public override LogLevels Level
		{
			get
			{
				// The validating constructor never assigns eLogLevel or nLogNumber, so for entries
				// built there Level and LogNo read the record's initial values.
				return (LogLevels)tkLog.eLogLevel;
			}
		}

		public override long LogNo
		{
			get
			{
				return tkLog.nLogNumber;
			}
		}

		public override long MessageNo
		{
			get
			{
				return tkLog.nMessage;
			}
		}

		public override string Optional
		{
			get
			{
				return tkLog.bstrOptional;
			}
		}

		public override string[] Parameters
		{
			get
			{
				// The cast throws InvalidCastException if the variant holds any other array type.
				return (string[])tkLog.varParams;
			}
		}

		public override string Source
		{
			get
			{
				return tkLog.bstrSource;
			}
		}

		public override LogTypes Type
		{
			get
			{
				return (LogTypes)tkLog.nLogType;
			}
		}
	}
}
