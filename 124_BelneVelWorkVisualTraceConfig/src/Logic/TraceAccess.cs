/*
 * Loads, saves and deletes XML trace configurations of type T through XmlSerializer. Both
 * path-based Load overloads open the file and pass it to the stream overload, which can validate
 * against a schema set, then rewinds and deserializes. Problems are reported as a
 * DeserializationErrorType on the result rather than thrown, except for null arguments.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
	/// <summary>
	/// Trace config related functions
	/// </summary>
	public class TraceAccess<T> : ITraceAccess<T>
	{
		/// <summary>
		/// Validation and deserialization read the same stream, so it must be seekable. A schema
		/// mismatch is kept in ErrorType while deserialization still runs; malformed XML ends the
		/// load early with no object.
		/// </summary>
		public DeserializationResult<T> Load([NotNull] Stream stream, XmlSchemaSet schemaSet)
		{
			if (stream == null)
			{
				throw new ArgumentNullException(nameof(stream));
			}

			// Disposing this reader also disposes the caller's stream.
			using (var traceReader = new StreamReader(stream))
			{
				var result = new DeserializationResult<T>();

				if (schemaSet != null)
				{
					result.ErrorType = Validate(traceReader, schemaSet);
					if (result.ErrorType == DeserializationErrorType.DeserializationFailed)
					{
						return result;
					}
				}

				try
				{
					// Validate has already read the stream to its end. Rewinding alone is not
					// enough, because the reader would still serve its buffered characters, so
					// both steps are needed.
					stream.Position = 0;
					traceReader.DiscardBufferedData();

					var xmlSerializer = new XmlSerializer(typeof(T));
					result.DeserializedObject = (T)xmlSerializer.Deserialize(traceReader);

					if (result.DeserializedObject == null)
					{
						result.ErrorType = DeserializationErrorType.DeserializationFailed;
					}
				}
				catch (InvalidOperationException)
				{
					// XmlSerializer wraps content errors in InvalidOperationException; this
					// overwrites any earlier ValidationFailed.
					result.ErrorType = DeserializationErrorType.DeserializationFailed;
				}

				return result;
			}
		}

		public DeserializationResult<T> Load([NotNull] string fileFullPath, [NotNull] string schemaFullPath)
		{
			if (fileFullPath == null)
			{
				throw new ArgumentNullException(nameof(fileFullPath));
			}

			if (schemaFullPath == null)
			{
				throw new ArgumentNullException(nameof(schemaFullPath));
			}

			var result = new DeserializationResult<T>();

			var schemaSet = new XmlSchemaSet();
			if (File.Exists(schemaFullPath))
			{
				using (var schemaStream = File.OpenRead(schemaFullPath))
				using (var traceSchemaReader = XmlReader.Create(schemaStream))
				{
					schemaSet.Add(null, traceSchemaReader);
				}
			}
			else
			{
				schemaSet = null;
				result.ErrorType = DeserializationErrorType.SchemaFileNotFound;
			}

			using (var traceStream = File.OpenRead(fileFullPath))
			{
				return Load(traceStream, schemaSet);
			}
		}

		public DeserializationResult<T> Load([NotNull] string fileFullPath, XmlSchemaSet schemaSet)
		{
			if (fileFullPath == null)
			{
				throw new ArgumentNullException(nameof(fileFullPath));
			}

			if (!File.Exists(fileFullPath))
			{
				// Checked before opening, so a missing file yields a result with no object instead
				// of an exception.
				return new DeserializationResult<T> { ErrorType = DeserializationErrorType.TraceConfigNotFound };
			}

			using (var traceStream = File.OpenRead(fileFullPath))
			{
				return Load(traceStream, schemaSet);
			}
		}

		public void Save(T trace, Stream stream)
		{
			var xmlSerializer = new XmlSerializer(typeof(T));
			// The stream is not closed here; the caller keeps ownership of it.
			xmlSerializer.Serialize(stream, trace);
		}

		public void Save(T trace, string fileFullPath)
		{
			// FileMode.Create overwrites an existing file's content.
			using (var writer = new FileStream(fileFullPath, FileMode.Create))
			{
				Save(trace, writer);
			}
		}

		public bool Delete([NotNull] string fileFullPath)
		{
			if (fileFullPath == null)
			{
				throw new ArgumentNullException(nameof(fileFullPath));
			}

			if (!File.Exists(fileFullPath))
			{
				return false;
			}

			try
			{
				File.Delete(fileFullPath);
				return true;
			}
			catch (Exception)
			{
				// An absent file and a failed deletion both return false, so callers cannot tell
				// them apart.
				return false;
			}
		}

		private static DeserializationErrorType Validate(TextReader traceReader, XmlSchemaSet schemaSet)
		{
			var errorType = DeserializationErrorType.None;

			try
			{
				var xDocument = XDocument.Load(traceReader);
				// Any reported validation event sets ValidationFailed, but the whole document is
				// still checked.
				xDocument.Validate(schemaSet, delegate { errorType = DeserializationErrorType.ValidationFailed; });
			}
			catch (XmlException)
			{
				// Reached only for malformed XML, which makes the stream overload return before
				// deserializing.
				errorType = DeserializationErrorType.DeserializationFailed;
			}

			return errorType;
		}
	}
}
