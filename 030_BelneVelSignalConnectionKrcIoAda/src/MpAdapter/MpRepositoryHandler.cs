/*
 * Stores a controller's Multiprog project and libraries in an archive folder named "MP" under that
 * controller's root path in the object store, and restores them from there. Each save runs inside
 * an object-store transaction that is rolled back, with the exception rethrown, on failure. A save
 * also records the folder's path in the controller's "MP" property, which ContainsProject checks.
 * Library state is compared through a ".info" directory snapshot kept beside each library's
 * ".zip". Packed projects are unpacked into a fresh temp folder, and every archive entry is
 * checked to stay inside its target folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.IO.Comparison;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Libraries;
using BelneVel.Atoms.Device;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter {
	internal class MpRepositoryHandler {
		public const string RepositoryName = "MP";

		private readonly IObjectStore objectStore;

		public MpRepositoryHandler(IObjectStore objectStore) {
			this.objectStore = objectStore;
		}

		/// <summary>
		/// Does nothing without an open solution. The earlier project (first .mwt plus its
		/// same-named folder) is removed first. For "C:\P\Cell.mwt" the file and the folder
		/// "C:\P\Cell" are stored; for any other path the whole containing directory is copied
		/// recursively.
		/// </summary>
		public void SaveProjectInRepository(IDeviceController controller, string mpFullPath) {
			if (objectStore.Solution.State == SolutionStates.NoSolution) {
				return;
			}

			// The flag from StartTransactionIf goes unchanged to CommitTransaction or
			// RollbackTransaction, so both calls pair with this start.
			bool externallyStarted = objectStore.CurrentTransactionDomain.StartTransactionIf("SaveCurrentMultiprogProjectInRepository");
			try {
				IArchiveFolder repository = RecreateRepository(controller);
				DeleteMultiprogProject(repository);
				if (mpFullPath.EndsWith("mwt")) {
					FileInfo filemwt = new FileInfo(mpFullPath);
					DirectoryInfo foldermwt = new DirectoryInfo(Path.GetDirectoryName(mpFullPath)+"\\"+Path.GetFileNameWithoutExtension(mpFullPath));
					repository.Add(filemwt);
					repository.Add(foldermwt);

				}
				else {
					AddAllFilesInDirectoryToRepo(Path.GetDirectoryName(mpFullPath), repository);
				}

				objectStore.CurrentTransactionDomain.CommitTransaction(externallyStarted);
			} catch {
				objectStore.CurrentTransactionDomain.RollbackTransaction(externallyStarted);
				throw;
			}
		}

		/// <summary>
		/// Wraps each path in an MpLibrary, saves the wrappers through the overload below, then
		/// disposes each one.
		/// </summary>
		public void SaveLibrariesInRepository(IDeviceController deviceController, IList<string> libraryPathes) {
			List<MpLibrary> libraries = new List<MpLibrary>(libraryPathes.Count);
			libraries.AddRange(libraryPathes.Select((libraryPath) => new MpLibrary(libraryPath)));

			SaveLibrariesInRepository(deviceController, libraries);

			foreach (MpLibrary library in libraries) {
				library.Dispose();
			}
		}

		/// <summary>
		/// Selects only NotExists and OnlyOnMachine entries, so Differ and Equal libraries keep
		/// their stored copy. A NotExists library fails the Exists check below, so only
		/// OnlyOnMachine libraries are actually packed. When nothing is selected, no transaction is
		/// started and no folder is created.
		/// </summary>
		public void SaveLibrariesInRepository(IDeviceController controller, IEnumerable<MpLibrary> projectLibraries) {
			if (objectStore.Solution.State == SolutionStates.NoSolution) {
				return;
			}

			IList<MpLibraryDifferState> states = GetLibraryDifferences(controller, projectLibraries).Where(d => d.Type == MpLibraryDifferType.NotExists || d.Type == MpLibraryDifferType.OnlyOnMachine).ToList();
			if (states.Count == 0) {
				return;
			}

			bool externallyStarted = objectStore.CurrentTransactionDomain.StartTransactionIf("SaveCurrentMultiprogLibrariesInRepository");
			try {
				IArchiveFolder repository = RecreateRepository(controller);

				// Save libraries in repository
				foreach (MpLibraryDifferState diffs in states) {
					if (diffs.Library.Exists) {
						// Packs to "<Name>.zip" in the temp directory and removes any stored file
						// of that name before adding the new one.
						string zipFilename = Path.Combine(Path.GetTempPath(), diffs.Library.Name + ".zip");
						diffs.Library.Pack(zipFilename);

						if (repository.FileExists(diffs.Library.Name + ".zip")) {
							repository.GetFile(diffs.Library.Name + ".zip").Remove();
						}
						repository.Add(new FileInfo(zipFilename));

						if (repository.FileExists(diffs.Library.Name + ".info")) {
							repository.GetFile(diffs.Library.Name + ".info").Remove();
						}
						// GetLibraryDifferences compares against this ".info" snapshot, and
						// LibraryExistsInRepository tests for it.
						using (Stream s = repository.CreateFile(diffs.Library.Name + ".info").OpenWrite()) {
							DirectoryComparer.SaveData(diffs.Library.ComparableDirectory, s, false);
						}
					}
				}

				objectStore.CurrentTransactionDomain.CommitTransaction(externallyStarted);
			} catch {
				objectStore.CurrentTransactionDomain.RollbackTransaction(externallyStarted);
				throw;
			}
		}

		/// <summary>
		/// Classifies each library. Missing locally but with a stored ".info" gives
		/// OnlyInRepository; missing in both gives NotExists; local only gives OnlyOnMachine.
		/// Present in both compares the stored snapshot with the current directory and gives Differ
		/// or Equal. Without a repository folder, no library counts as stored.
		/// </summary>
		public IList<MpLibraryDifferState> GetLibraryDifferences(IDeviceController controller, IEnumerable<MpLibrary> projectLibraries) {
			IArchiveFolder repository = GetRepositoryFolder(controller, false);

			// Get library differences
			IList<MpLibraryDifferState> states = new List<MpLibraryDifferState>(10);
			foreach (MpLibrary projectLibrary in projectLibraries) {
				if (!projectLibrary.Exists) {
					if (LibraryExistsInRepository(repository, projectLibrary)) {
						states.Add(new MpLibraryDifferState(MpLibraryDifferType.OnlyInRepository, projectLibrary));
					}
					else {
						states.Add(new MpLibraryDifferState(MpLibraryDifferType.NotExists, projectLibrary));
					}
				}
				else if (!LibraryExistsInRepository(repository, projectLibrary)) {
					states.Add(new MpLibraryDifferState(MpLibraryDifferType.OnlyOnMachine, projectLibrary));
				}
				else {
					IComparableDirectory repositoryDirectory;
					using (Stream infoFile = repository.GetFile(projectLibrary.Name + ".info").OpenRead()) {
						repositoryDirectory = DirectoryComparer.LoadData(infoFile);
					}

					if (!DirectoryComparer.AreEqual(repositoryDirectory, projectLibrary.ComparableDirectory, false)) {
						states.Add(new MpLibraryDifferState(MpLibraryDifferType.Differ, projectLibrary));
					}
					else {
						states.Add(new MpLibraryDifferState(MpLibraryDifferType.Equal, projectLibrary));
					}
				}
			}

			return states;
		}

		#region Restore
		public string ExtractProjectFromRepository(IDomainObject controller) {
			return ExtractProjectFromRepository(controller, GetProjectTempDirectory(controller));
		}

		/// <summary>
		/// Returns null when there is no repository folder or it holds no .mwt. Otherwise it copies
		/// the first .mwt to "&lt;directory&gt;\&lt;name&gt;.mwt" and the stored same-named folder
		/// to "&lt;directory&gt;\&lt;name&gt;", then returns the .mwt path.
		/// </summary>
		public string ExtractProjectFromRepository(IDomainObject controller, string directory) {
			IArchiveFolder repository = GetRepositoryFolder(controller, false);
			if (repository == null) {
				return null;
			}

			IArchiveFile projectFile;
			IArchiveFolder projectFolder;
			string projectName;
			GetMultiprogProject(repository, out projectFile, out projectFolder, out projectName);
			if (projectFile == null) {
				return null;
			}

			// Extract project file
			string projectFullPath = Path.Combine(directory, projectName + ".mwt");
			projectFile.Copy(new FileInfo(projectFullPath), false, true);

			// Extract project directory
			if (projectFolder != null) {
				projectFolder.Copy(new DirectoryInfo(Path.Combine(directory, projectName)), false, true);
			}

			return projectFullPath;
		}

		/// <summary>
		/// An existing local library is backed up before the stored zip is copied to the temp
		/// directory and unpacked over it. Expects the repository folder and "&lt;Name&gt;.zip" to
		/// be present.
		/// </summary>
		public void ExtractLibraryFromRepository(IDeviceController controller, MpLibrary library) {
			if (library.Exists) {
				library.Backup();
			}

			IArchiveFolder repository = GetRepositoryFolder(controller, false);
			IArchiveFile zipFile = repository.GetFile(library.Name + ".zip");

			string zipFilename = Path.Combine(Path.GetTempPath(), library.Name + ".zip");
			zipFile.Copy(new FileInfo(zipFilename), false, true);
			library.ReplaceWithPacked(zipFilename);
		}

		/// <summary>
		/// Builds "&lt;controller name&gt; - &lt;long time&gt;", or "WorkVisualMP - &lt;long
		/// time&gt;" without a controller, and turns invalid path characters and ':', ';', '.', ','
		/// into '-'. For controller "Cell1" at 10:15:30 this gives "Cell1 - 10-15-30" in the temp
		/// directory. An existing directory of that name is deleted first, as a best effort.
		/// </summary>
		public string GetProjectTempDirectory(IDomainObject controller) {
			// Generate temporary directory for MP project
			string dirName = controller != null ? controller.Name + " - " + DateTime.Now.ToLongTimeString() : "WorkVisualMP - " + DateTime.Now.ToLongTimeString();
			foreach (char invalidChar in Path.GetInvalidPathChars()) {
				dirName = dirName.Replace(invalidChar, '-');
			}
			foreach (char invalidChar in new char[] { ':', ';', '.', ':', ',' }) {
				dirName = dirName.Replace(invalidChar, '-');
			}

			string fullDirName = Path.Combine(Path.GetTempPath(), dirName);
			if (Directory.Exists(fullDirName)) {
				SafeDirectoryDelete(fullDirName);
			}

			Directory.CreateDirectory(fullDirName);

			return fullDirName;
		}

		/// <summary>
		/// Unpacks into a new temp folder with Project, FirmwareLibraries and UserLibraries
		/// subfolders, choosing by entry extension and ignoring case. ".zwp" sets projectPath, and
		/// a later one replaces an earlier one. ".zfw" and ".zwl" paths are added to libraries.
		/// Entries with other or no extensions are skipped. projectPath stays null without a
		/// ".zwp".
		/// </summary>
		public string ExtractPackedProjectToTempFolder(string fileName, out string projectPath, out IList<string> libraries) {
			projectPath = null;
			libraries = new List<string>();

			// Generate temporary directory for MP project
			string fullDirName = GetProjectTempDirectory(null);
			string projectDir = Path.Combine(fullDirName, "Project");

			Directory.CreateDirectory(projectDir);
			string firmwareLibDir = Path.Combine(fullDirName, "FirmwareLibraries");
			Directory.CreateDirectory(firmwareLibDir);
			string userLibDir = Path.Combine(fullDirName, "UserLibraries");
			Directory.CreateDirectory(userLibDir);

			using (ZipFile zip = new ZipFile(fileName)) {
				foreach (ZipEntry entry in zip.Entries) {
					string extension = Path.GetExtension(entry.FileName);
					if (string.IsNullOrEmpty(extension)) {
						continue;
					}

					switch (extension.ToUpperInvariant()) {
						case ".ZWP":
							projectPath = ExtractZippedProject(entry, projectDir);
							break;
						case ".ZFW":
							libraries.Add(ExtractZippedFirmwareLibrary(entry, firmwareLibDir));
							break;
						case ".ZWL":
							libraries.Add(ExtractZippedProject(entry, userLibDir));
							break;
					}
				}
			}
			return fullDirName;
		}

		/// <summary>
		/// Swallows every exception, so a locked tree may remain partly deleted; a null or missing
		/// path does nothing.
		/// </summary>
		public void SafeDirectoryDelete(string dir) {
			try {
				if (dir != null && Directory.Exists(dir)) {
					Directory.Delete(dir, true);
				}
			} catch {
				// Ignore
			}
		}
		#endregion

		#region State
		/// <summary>
		/// Tests only the controller property written by RecreateRepository, not whether the
		/// archive folder still exists.
		/// </summary>
		public bool ContainsProject(IDeviceController controller) {
			return controller != null && controller.ContainsProperty(RepositoryName);
		}

		/// <summary>
		/// Takes the project name from the first .mwt, which must exist because First throws on
		/// none. It then searches that project's folder depth first for BootFile.pro and returns
		/// its whole content, read in 32 KB chunks. Returns null without a repository or boot file.
		/// </summary>
		public byte[] GetBootFileFromRepository(IDeviceController controller) {
			IArchiveFolder repository = GetRepositoryFolder(controller, false);
			if (repository == null) {
				return null;
			}
			string projectName = Path.GetFileNameWithoutExtension(repository.GetFiles("*.mwt").First().Name);
			IArchiveFile bootFile = SearchBootFile(repository.GetFolder(projectName));
			if (bootFile == null) {
				return null;
			}

			using (Stream inputStream = bootFile.OpenRead()) {
				using (MemoryStream outputStream = new MemoryStream()) {
					byte[] buffer = new byte[1024 * 32];
					int readCount;
					while ((readCount = inputStream.Read(buffer, 0, buffer.Length)) > 0) {
						outputStream.Write(buffer, 0, readCount);
					}
					return outputStream.ToArray();
				}
			}
		}

		/// <summary>
		/// Removes the folder if present, then the "MP" property, so ContainsProject turns false.
		/// The controller must not be null.
		/// </summary>
		public void DeleteRepository(IDomainObject controller) {
			IArchiveFolder repository = GetRepositoryFolder(controller, false);
			if (repository != null) {
				repository.Remove();
			}
			if (controller.ContainsProperty(RepositoryName)) {
				controller.DeleteProperty(RepositoryName);
			}
		}
		#endregion

		#region Helper
		/// <summary>
		/// A BootFile.pro directly in the folder wins. Otherwise subfolders are searched
		/// recursively in GetFolders order, and the first hit is returned.
		/// </summary>
		private static IArchiveFile SearchBootFile(IArchiveFolder folder) {
			if (folder.FileExists("BootFile.pro")) {
				return folder.GetFile("BootFile.pro");
			}

			foreach (IArchiveFolder childFolder in folder.GetFolders("*")) {
				IArchiveFile file = SearchBootFile(childFolder);
				if (file != null) {
					return file;
				}
			}

			return null;
		}

		/// <summary>
		/// The project is the first .mwt file. Its folder has the same name without the extension
		/// and is optional, so projectFolder may be null while projectFile is set. All outputs stay
		/// null without a .mwt.
		/// </summary>
		private static void GetMultiprogProject(IArchiveFolder repo, out IArchiveFile projectFile, out IArchiveFolder projectFolder, out string projectName) {
			projectFolder = null;
			projectName = null;

			projectFile = repo.GetFiles("*.mwt").FirstOrDefault();
			if (projectFile == null) {
				return;
			}
			projectName = Path.GetFileNameWithoutExtension(projectFile.Name);
			if (repo.FolderExists(projectName)) {
				projectFolder = repo.GetFolder(projectName);
			}
		}

		private static void DeleteMultiprogProject(IArchiveFolder repo) {
			IArchiveFile projectFile;
			IArchiveFolder projectFolder;
			string projectName;
			GetMultiprogProject(repo, out projectFile, out projectFolder, out projectName);
			if (projectFile != null) {
				projectFile.Remove();
			}
			if (projectFolder != null) {
				projectFolder.Remove();
			}
		}

		private static bool LibraryExistsInRepository(IArchiveFolder repo, MpLibrary library) {
			if (repo == null) {
				return false;
			}
			return repo.FileExists(library.Name + ".info");
		}

		/// <summary>
		/// The entry is itself a zip. It is written to destination and unpacked into a GUID-named
		/// folder, so equally named contents of several entries cannot collide. It is then
		/// rearranged so that "&lt;name&gt;.mwt" sits in destination beside the folder
		/// "&lt;name&gt;", and the nested zip is deleted. Directory.Move throws if "&lt;name&gt;"
		/// already exists there.
		/// </summary>
		private static string ExtractZippedProject(ZipEntry entry, string destination) {
			EnsureEntryInsideFolder(destination, entry.FileName);
			entry.Extract(destination);
			string file = Path.Combine(destination, entry.FileName);

			// Every directory is extracted with the same name.. We should set a GUID to avoid this
			string tempDir = Guid.NewGuid().ToString();
			string tempDirFullPath = Path.Combine(destination, tempDir);
			Directory.CreateDirectory(tempDirFullPath);
			using (ZipFile zip = new ZipFile(file)) {
				foreach (ZipEntry innerEntry in zip.Entries) {
					EnsureEntryInsideFolder(tempDirFullPath, innerEntry.FileName);
				}
				zip.ExtractAll(tempDirFullPath);
			}

			string tempProjectFileFullPath = Directory.GetFiles(tempDirFullPath, "*.mwt", SearchOption.TopDirectoryOnly).First();
			string projectName = Path.GetFileNameWithoutExtension(tempProjectFileFullPath);
			string projectFileFullPath = Path.Combine(destination, projectName + ".mwt");
			File.Move(tempProjectFileFullPath, projectFileFullPath);
			Directory.Move(tempDirFullPath, Path.Combine(destination, projectName));

			File.Delete(file);

			return projectFileFullPath;
		}

		/// <summary>
		/// Unpacks like ExtractZippedProject, but the ".fwl" stays inside the renamed folder, so
		/// library "Lib" yields "&lt;destination&gt;\Lib\Lib.fwl".
		/// </summary>
		private static string ExtractZippedFirmwareLibrary(ZipEntry entry, string destination) {
			EnsureEntryInsideFolder(destination, entry.FileName);
			entry.Extract(destination);
			string file = Path.Combine(destination, entry.FileName);

			// Every directory is extracted with the same name.. We should set a GUID to avoid this
			string tempDir = Guid.NewGuid().ToString();
			string tempDirFullPath = Path.Combine(destination, tempDir);
			Directory.CreateDirectory(tempDirFullPath);
			using (ZipFile zip = new ZipFile(file)) {
				foreach (ZipEntry innerEntry in zip.Entries) {
					EnsureEntryInsideFolder(tempDirFullPath, innerEntry.FileName);
				}
				zip.ExtractAll(tempDirFullPath);
			}

			string tempLibraryFileFullPath = Directory.GetFiles(tempDirFullPath, "*.fwl", SearchOption.TopDirectoryOnly).First();
			string libraryName = Path.GetFileNameWithoutExtension(tempLibraryFileFullPath);
			Directory.Move(tempDirFullPath, Path.Combine(destination, libraryName));

			File.Delete(file);

			return Path.Combine(destination, libraryName) + "\\" + libraryName + ".fwl";
		}

		/// <summary>
		/// Rejects entries whose full path leaves the folder, using a prefix match that ignores
		/// case. The appended separator makes folder "C:\T\P" reject "C:\T\P2\x" as well as "..\x",
		/// which resolves to "C:\T\x".
		/// </summary>
		private static void EnsureEntryInsideFolder(string folder, string entryName) {
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string target = Path.GetFullPath(Path.Combine(folder, entryName));
			if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase)) {
				throw new InvalidDataException("Archive entry '" + entryName + "' lies outside of the extraction folder.");
			}
		}

		#region RepositoryHandling
		/// <summary>
		/// Mirrors the directory tree into repo and recurses into each subfolder. Files whose full
		/// path contains "mwt_events.lua" or ".LOG" (case-sensitive) are left out.
		/// </summary>
		private void AddAllFilesInDirectoryToRepo(string directorypath, IArchiveFolder repo) {
			foreach (string item in Directory.GetFiles(directorypath)) {
				if (!item.Contains("mwt_events.lua") && !item.Contains(".LOG")) {
					repo.Add(new FileInfo(item));
				}

			}
			foreach (string directory in Directory.GetDirectories(directorypath)) {
				// The folder is stored under its full name, so a folder "a.b" is stored as "a.b".
				string folderName = Path.GetFileName(directory);
				IArchiveFolder workingfolder = repo.CreateFolder(folderName);
				AddAllFilesInDirectoryToRepo(directory, workingfolder);
			}
		}
		/// <summary>
		/// The object store itself serves as the archive root, and the repository lives at
		/// "&lt;controller root path&gt;\MP". A missing folder yields null unless createIfNotExist
		/// is set.
		/// </summary>
		private IArchiveFolder GetRepositoryFolder(IDomainObject controller, bool createIfNotExist) {
			IArchiveFolder root = (IArchiveFolder)objectStore;
			string repofolderpath = ExternalFilesUtilities.GetRootPath(controller) + "\\" + RepositoryName;
			if (root.FolderExists(repofolderpath)) {
				return root.GetFolder(repofolderpath);
			}
			if (createIfNotExist) {
				return root.CreateFolder(repofolderpath);
			}
			return null;
		}

		/// <summary>
		/// Ensures the folder exists and records its full name in the controller's "MP" property
		/// only if that property is missing. An existing folder keeps its contents.
		/// </summary>
		private IArchiveFolder RecreateRepository(IDomainObject controller) {
			var repository = GetRepositoryFolder(controller, true);
			if (!controller.ContainsProperty(RepositoryName)) {
				controller.CreateProperty<string>(RepositoryName, repository.FullName);
			}
			return repository;
		}
		#endregion
		#endregion
	}
}
