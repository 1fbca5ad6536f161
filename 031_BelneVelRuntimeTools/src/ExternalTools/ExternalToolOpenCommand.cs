/*
 * Opens an archived external file in an external tool by copying it to the temp directory and
 * starting the tool on that copy. If the tool asks for watching, a FileSystemWatcher on the copy
 * writes each saved change back into the archive file through the object store. The watcher is
 * disposed and forgotten when the copy is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
namespace BelneVel.RuntimeTools.ExternalTools
{
	public class ExternalToolOpenCommand : Command
	{
		private readonly ExternalFileTool externalTool;
		private readonly BelneVel.Atoms.Device.IExternalFile selectedFile;
		/// <summary>
		/// Holds one watcher per external file; RemoveWatcher finds an entry by its watcher
		/// instance, not by key.
		/// </summary>
		private readonly Dictionary<BelneVel.Atoms.Device.IExternalFile, FileSystemWatcher> watchers = new Dictionary<BelneVel.Atoms.Device.IExternalFile, FileSystemWatcher>();
		public ExternalToolOpenCommand([NotNull] ExternalFileTool externalTool, IObjectStore objectStore, BelneVel.Atoms.Device.IExternalFile selectedFile)
		{
			ObjectStore = objectStore;
			// The command name comes from the tool, e.g. a tool named "Editor" gives
			// "RuntimeTools.OpenWith.Editor".
			base.OriginalName = "RuntimeTools.OpenWith." + externalTool.OriginalName;
			if (externalTool == null)
			{
				throw new ArgumentNullException("externalTool");
			}
			this.externalTool = externalTool;
			this.selectedFile = selectedFile;
		}
		public IObjectStore ObjectStore { get; set; }
		/// <summary>
		/// The only condition is the tool's availability; the context and parameters are not looked
		/// at.
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			if (!externalTool.IsAvailable)
			{
				return CommandStates.Disabled;
			}
			return CommandStates.Normal;
		}
		protected override void OnExecute(object context, params object[] parameters)
		{
			string path;
			if (TryExtractFile(selectedFile, out path))
			{
				// Checked first because Dictionary.Add throws on a duplicate key, and so that
				// Closed gets no second subscription for the same file.
				if (externalTool.WatchFile && !watchers.ContainsKey(selectedFile))
				{
					AddFileWatcher(selectedFile, path);
					externalTool.Closed += delegate(object s, EventArgs a)
					{
						RemoveWatcher(s as FileSystemWatcher);
					};
				}
				externalTool.Open(path);
			}
		}
		/// <summary>
		/// Watches only the single temp copy, since the filter is its exact file name within its
		/// own directory.
		/// </summary>
		private void AddFileWatcher(BelneVel.Atoms.Device.IExternalFile file, string path)
		{
			string directoryName = Path.GetDirectoryName(path);
			string fileName = Path.GetFileName(path);
			FileSystemWatcher fileSystemWatcher = new FileSystemWatcher(directoryName, fileName);
			fileSystemWatcher.Changed += FileChanged;
			fileSystemWatcher.Deleted += FileDeleted;
			fileSystemWatcher.EnableRaisingEvents = true;
			watchers.Add(file, fileSystemWatcher);
		}
		/// <summary>
		/// Raised on a thread-pool thread. It reads the whole temp copy as text and overwrites the
		/// archive file with it; any exception goes to the output window instead of escaping the
		/// watcher.
		/// </summary>
		private void FileChanged(object sender, FileSystemEventArgs e)
		{
			try
			{
				if (e.ChangeType == WatcherChangeTypes.Changed)
				{
					string contents = System.IO.File.ReadAllText(e.FullPath);
					using (StreamWriter streamWriter = new StreamWriter(selectedFile.GetArchiveFile(ObjectStore).OpenWrite()))
					{
						streamWriter.Write(contents);
					}
				}
			}
			catch (Exception ex)
			{
				OutputWindow.Error(ex.Message);
			}
		}
		private void FileDeleted(object sender, FileSystemEventArgs args)
		{
			FileSystemWatcher fileSystemWatcher = sender as FileSystemWatcher;
			if (fileSystemWatcher != null)
			{
				RemoveWatcher(fileSystemWatcher);
			}
		}
		private void RemoveWatcher(FileSystemWatcher fileSystemWatcher)
		{
			BelneVel.Atoms.Device.IExternalFile key = null;
			foreach (KeyValuePair<BelneVel.Atoms.Device.IExternalFile, FileSystemWatcher> watcher in watchers)
			{
				if (fileSystemWatcher == watcher.Value)
				{
					fileSystemWatcher.Changed -= FileChanged;
					fileSystemWatcher.Deleted -= FileDeleted;
					fileSystemWatcher.Dispose();
					key = watcher.Key;
				}
			}
			// The entry is removed after the loop because a Dictionary cannot be changed while it
			// is being enumerated; an unknown watcher leaves the dictionary untouched.
			if (key != null)
			{
				watchers.Remove(key);
			}
		}
		/// <summary>
		/// Returns false with a null path only for a null file. Otherwise it copies the archive
		/// file into the temp directory under its own file name, e.g. "Config/setup.xml" becomes
		/// "&lt;temp&gt;/setup.xml".
		/// </summary>
		private bool TryExtractFile(BelneVel.Atoms.Device.IExternalFile externalFile, out string path)
		{
			if (externalFile != null)
			{
				IArchiveFile archiveFile = externalFile.GetArchiveFile(ObjectStore);
				string tempPath = Path.GetTempPath();
				string fileName = Path.GetFileName(externalFile.ArchiveFolderPath);
				string tempFilePath = Path.Combine(tempPath, fileName);
				archiveFile.Copy(new FileInfo(tempFilePath), false, true);
				path = tempFilePath;
				return true;
			}
			path = null;
			return false;
		}
	}
}
