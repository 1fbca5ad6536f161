/*
 * Sets and reads the log file name of a native kit DLL by calling two of its exported functions
 * through DynamicDllInvoker. SetLogPath checks its input and returns early when the DLL already
 * reports the same name. Otherwise it creates the log's directory and calls LogCreate with mode 1.
 * GetLogPath reads the current name into a fixed 255-byte buffer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution
{
	public class XchgLogger
	{
		private const string LogCreateEntryPoint = "LogCreate";
		private const string LogGetNameEntryPoint = "LogGetName";

		public static void SetLogPath(string fileName, string kitDllLocation)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException(nameof(fileName));
			}
			if (!Path.HasExtension(fileName))
			{
				throw new InvalidOperationException("The file name must have an extension.");
			}

			if (!File.Exists(kitDllLocation))
			{
				throw new InvalidOperationException("{0} does not exists.".FormatInvariant(kitDllLocation));
			}

			// The comparison ignores case, so "C:\Log\A.txt" and "c:\log\a.txt" count as already
			// set and LogCreate is not called again.
			if (fileName.Equals(GetLogPath(kitDllLocation), StringComparison.InvariantCultureIgnoreCase))
			{
				return;
			}

			var dir = Path.GetDirectoryName(fileName);

			if (dir != null)
			{
				// The directory chain is created before the DLL is asked to write the log there.
				Directory.CreateDirectory(dir);
			}

			var xchgLogCreate = DynamicDllInvoker.CreateDynamicDllInvoke<LogCreate>(LogCreateEntryPoint, kitDllLocation, null);
			xchgLogCreate(fileName, 1);
		}

		public static string GetLogPath(string kitDllLocation)
		{
			try
			{
				var bArray = new byte[255];
				bArray.Initialize(); //workaround for 'unused variable' warning. we need to pass this variable to be able to read from the kit dll
				var xchgLogGet = DynamicDllInvoker.CreateDynamicDllInvoke<LogGetName>(LogGetNameEntryPoint, kitDllLocation, null);
				xchgLogGet(bArray);
				// The DLL fills the buffer; it is decoded as UTF-8 and trailing NUL padding
				// removed. Any failure yields an empty string, which never equals a valid file
				// name, so SetLogPath then goes on to create.
				return Encoding.UTF8.GetString(bArray).TrimEnd('\0');
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		private delegate void LogCreate(
			string FileName,
			int Mode
			);

		/// <summary>
		/// The array is marshalled as a pointer so the native function can write the name into it.
		/// </summary>
		private delegate void LogGetName([MarshalAs(UnmanagedType.LPArray)] byte[] FileName);
	}
}
