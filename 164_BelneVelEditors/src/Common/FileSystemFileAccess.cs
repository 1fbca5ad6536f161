using System;
using System.IO;
using System.Security;
using System.Text;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Editors.Common
{
	/// <summary>
	/// Implementation of <see cref="IFileAccess"/>.
	/// Handles editors hosted in <see cref="IEditorEnvironment"/>
	/// </summary>
	public class FileSystemFileAccess : IFileAccess
	{
		/// <summary>
		/// In every member, an editor open for the path takes precedence over the file on disk.
		/// </summary>
		public FileSystemFileAccess(IEditorEnvironment editorEnvironment)
		{
			EditorEnvironment = editorEnvironment;
		}

		#region Implementation of IFileAccess

		/// <summary>
		/// Checks whether a file exists on the physical file system.
		/// </summary>
		public bool FileExists(string filePath)
		{
			return File.Exists(filePath);
		}

		/// <summary>
		/// Gets the text for a specific file.
		/// If the file is opened in an editor, this editor text is returned.
		/// If the file is not opened, it tries to return the file from the file system.
		/// Null if file could not be read.
		/// </summary>
		public string GetText(string filePath)
		{
			var editor = EditorEnvironment.GetEditor(filePath);
			if (editor != null)
			{
				return editor.Text;
			}

			if (File.Exists(filePath) == false)
			{
				// Missing files that are OPERATE modules are read from the module model, and any
				// other missing file gives null.
				if (SystemModule.IsOperate(filePath))
				{
					// handle virtual OPERATE files
					return ReadOperate(filePath);
				}

				return null;
			}

			return ReadFile(filePath);
		}

		/// <summary>
		/// Gets one line (without line terminator) of the text for a specific file.
		/// If the file is opened in an editor, this editor text is returned.
		/// If the file is not opened, it tries to return the line of the file from the file system.
		/// Null if file could not be read.
		/// </summary>
		public string GetText(string filePath, int line)
		{
			var editor = EditorEnvironment.GetEditor(filePath);
			if (editor != null)
			{
				// Line numbers are 1-based. For an open editor, an out-of-range line throws, while
				// the disk path returns null.
				var documentLine = editor.Document.GetLineByNumber(line);
				return editor.Document.GetText(documentLine);
			}

			if (File.Exists(filePath) == false)
			{
				if (SystemModule.IsOperate(filePath))
				{
					// handle virtual OPERATE files
					return ReadOperateLine(filePath, line);
				}

				return null;
			}

			// Read errors are logged and end as a null result.
			string[] fileLines = null;
			try
			{
				fileLines = File.ReadAllLines(filePath);
			}
			catch (SecurityException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (NotSupportedException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (FileNotFoundException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (UnauthorizedAccessException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (IOException exception)
			{
				LogInfoFileRead(filePath, exception);
			}

			if (fileLines != null && line > 0 && fileLines.Length >= line)
			{
				return fileLines[line - 1];
			}

			return null;
		}

		/// <summary>
		/// Sets the text for the specified file.
		/// It handles all editors / files and tries to save to the file system.
		/// Exceptions are not handled here.
		/// </summary>
		public void SetText(string path, string text)
		{
			var editor = EditorEnvironment.GetEditor(path);
			if(editor != null)
			{
				editor.Text = text;
				return;
			}

			Encoding encoding;
			// The encoding is detected from the existing file so the rewrite keeps it. The file
			// must exist, and exceptions reach the caller.
			using(var stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				encoding = EncodedStreamReader.GetEncoding(stream);
			}
			File.WriteAllText(path, text, encoding);
		}

		public Stream OpenRead(string filePath)
		{
			var editor = EditorEnvironment.GetEditor(filePath);
			if(editor != null)
			{
				// Not really very efficient
				return new MemoryStream(Encoding.UTF8.GetBytes(editor.Text));
			}

			if (File.Exists(filePath) == false)
			{
				// handle virtual OPERATE files
				if (SystemModule.IsOperate(filePath))
				{
					return null;
				}
			}
			return OpenReadFile(filePath);
		}

		/// <summary>
		/// Checks, whether the spezified file is readonly
		/// </summary>
		public bool IsReadonly(string filePath)
		{
			var editor = EditorEnvironment.GetEditor(filePath);
			if(editor != null)
			{
				return editor.IsReadOnly;
			}

			// A missing file counts as writable.
			var fileInfo = new FileInfo(filePath);
			if (fileInfo.Exists == false)
				return false;
			return (fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
		}

		#endregion

		public IEditorEnvironment EditorEnvironment { get; private set; }

		private static void LogInfoFileRead(string filePath, Exception exception)
		{
			DebugLogger.WriteInfo("BelneVel.Editors", string.Format("Error reading file {0} while getting text: {1}{2}", filePath, Environment.NewLine, exception.Message), 0);
		}

		private static void LogInfoFileWrite(string filePath, Exception exception)
		{
			DebugLogger.WriteInfo("BelneVel.Editors", string.Format("Error writting file {0} to set text: {1}{2}", filePath, Environment.NewLine, exception.Message), 0);
		}

		private static Stream OpenReadFile(string filePath)
		{
			return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}

		/// <summary>
		/// The encoding is detected by EncodedStreamReader, and read errors are logged and give
		/// null.
		/// </summary>
		private static string ReadFile(string filePath)
		{
			FileStream stream = null;
			string result = null;

			try
			{
				stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				Encoding encoding;
				result = EncodedStreamReader.ReadAll(stream, out encoding);
			}
			catch (NotSupportedException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (FileNotFoundException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (IOException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (SecurityException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			catch (UnauthorizedAccessException exception)
			{
				LogInfoFileRead(filePath, exception);
			}
			finally
			{
				if (stream != null)
				{
					stream.Dispose();
				}
			}

			return result;
		}

		private string ReadOperate(string filePath)
		{
			var module = EditorEnvironment.KrlModelManager.GetModule(filePath);
			if (module != null && module.SystemModule != null)
			{
				using (var reader = new StreamReader(module.SystemModule.OpenRead()))
				{
					return reader.ReadToEnd();
				}
			}
			return null;
		}

		private string ReadOperateLine(string filePath, int line)
		{
			var module = EditorEnvironment.KrlModelManager.GetModule(filePath);
			if (module != null && module.SystemModule != null)
			{
				using (var reader = new StreamReader(module.SystemModule.OpenRead()))
				{
					string result = null;
					int linesRead = 0;
					while (line != linesRead || result == null)
					{
						linesRead++;
						result = reader.ReadLine();
						if (result == null)
						{
							break;
						}
					}
					return result;
				}
			}
			return null;
		}
	}
}
