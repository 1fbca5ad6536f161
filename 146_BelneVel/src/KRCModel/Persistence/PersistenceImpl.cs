/*
 * Persists objects as XML files placed next to the assembly of the object that owns them.
 * Deserialize and Serialize build the same file name from the sender's assembly location, its
 * string Name property and the data type name, so for the same sender and type a written value is
 * found again. Reading falls back to a fresh default instance when the file is missing or
 * unreadable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace BelneVel.KRCModel.Persistence
{
	/// <summary>
	/// Summary description for PersistenceImpl.
	/// </summary>
	public class PersistenceImpl : ModelElementImpl, IPersistence
	{
		enum  SenderErrorDBKey
		{
			MissingNameProperty,
			InvalidNameProperty,
			EmptyNameProperty,
			NullNameProperty
		}
		public PersistenceImpl(ModelElementImpl Parent) : base(Parent)
		{
		}

		public  object Deserialize(object sender, Type dataType)
		{
			object result = DeserializeFromFile(GenerateFileName(sender, dataType), dataType);

			if (result == null)
				return dataType.Assembly.CreateInstance(dataType.FullName);

			return result;
		}

		public  void Serialize(object sender, object o)
		{
			checkArgumentNull(o);
			string filename = GenerateFileName(sender, o.GetType());
			SerializeToFile(filename, o);
        }

		private void checkArgumentNull(object argument)
		{
			if (argument == null)
				throw new ArgumentNullException();
		}

		private object DeserializeFromFile(string name, Type dataType)
		{
			//Add try catch to avoid crash of KrcService.exe
			try
			{
				// Opens read-only; any error other than a missing file, such as a missing
				// directory or malformed XML, is traced and yields null.
				using (FileStream s = new FileStream(name, FileMode.Open, FileAccess.Read))
				{
					XmlSerializer ser = new XmlSerializer(dataType);
					return ser.Deserialize(s);
				}
			}
			catch (FileNotFoundException)
			{ // no configuration file exist
				return null; // generate one
			}
			catch (Exception e)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Attempted to deserialize an object of type \"{0}\" from file \"{1}\":",
					dataType.FullName, name);
				sb.AppendLine();
				sb.Append(e.ToString());

				Trace.TraceError(sb.ToString());
			}
			return null;
		}

		private string GenerateFileName(object sender, Type DataType)
		{
			// For example, an assembly at Lib.dll with Name " Arm1 " and type Settings gives
			// "Lib.dll.Arm1.Settings.cfg" in the same folder.
			string path = sender.GetType().Assembly.Location;
			return string.Format("{0}.{1}.{2}.cfg", path, ReadNameProperty(sender), DataType.Name);
		}

		private string ReadNameProperty(object sender)
		{
			string paramName = "sender";
			// Only a public property named Name whose type is string is found; each exception
			// message is the matching SenderErrorDBKey name.
			PropertyInfo pr = sender.GetType().GetProperty("Name", typeof (string));
			if (pr == null)
				throw new ArgumentException(SenderErrorDBKey.MissingNameProperty.ToString(), paramName);
			if (!pr.CanRead)
				throw new ArgumentException(SenderErrorDBKey.InvalidNameProperty.ToString(), paramName);

			string name = (string) pr.GetValue(sender, null);
			if (name == null)
				throw new ArgumentException(SenderErrorDBKey.NullNameProperty.ToString(), paramName);

			// Surrounding whitespace is removed, so a name made only of spaces is rejected as
			// empty.
			string trimmedName = name.Trim();
			if (trimmedName.Length == 0)
				throw new ArgumentException(SenderErrorDBKey.EmptyNameProperty.ToString(), paramName);

			return trimmedName;
		}

		/// <summary>
		/// The object is serialized into memory first and the file is written only on success, so a
		/// failure to write the file propagates while serialization errors are only traced.
		/// </summary>
		private void SerializeToFile(string name, object o)
		{
			MemoryStream buffer = new MemoryStream();
			using (TextWriter s = new StreamWriter(buffer))
			{
				try
				{
					XmlSerializer ser = new XmlSerializer(o.GetType());
					ser.Serialize(s, o);
				}
				catch (Exception e)
				{
					StringBuilder sb = new StringBuilder();
					sb.AppendFormat("Attempted to serialize an object of type \"{0}\" to file \"{1}\":",
						o.GetType().FullName, name);
					sb.AppendLine();
					sb.Append(e.ToString());

					Trace.TraceError(sb.ToString());
					return;
				}
			}
			// Runs after the using block so the writer has been flushed into the buffer;
			// MemoryStream.ToArray still works after the stream is closed.
			File.WriteAllBytes(name, buffer.ToArray());
		}
	}
}
