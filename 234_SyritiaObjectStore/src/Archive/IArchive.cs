/*
 * Defines a whole archive: a disposable root folder with operations to create, open, reopen,
 * close, compact, copy, rename, delete, clear, export and import its data source. BeginUpdate,
 * EndUpdate and AbortUpdate form a group of update calls. The Reload and StateChanged events and
 * the cancelable Recover event report changes to the archive. CreateSubArchive returns a given
 * folder as an archive of its own, which IsSubArchive reports.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Syritia.Archive
{
	/// <summary>
	/// A store of folders and files (the project file itself).
	/// </summary>
	public interface IArchive : IArchiveFolder, IDisposable
	{
		event CancelEventHandler Recover;
		event EventHandler Reload;
		event EventHandler StateChanged;

		bool IsSubArchive { get; }
		bool IsOpen { get; }
		bool Changed { get; }
		bool ReadOnly { get; }
		string DataSource { get; }
		bool SupportsCompression { get; }
		int Count { get; }

		void BeginUpdate();
		void EndUpdate();
		void AbortUpdate();
		void Create(string dataSource);
		void Open(string dataSource, FileAccess access);
		void Reopen(string dataSource);
		void Close();
		void Compact(string dataSource);
		void Copy(IArchive destination);
		void Rename(string dataSource, string newName);
		void Delete();
		void Delete(string dataSource);
		void Clear();
		void Export(string fileName);
		void Import(string fileName);
		IArchive CreateSubArchive(IArchiveFolder root);
	}
}
