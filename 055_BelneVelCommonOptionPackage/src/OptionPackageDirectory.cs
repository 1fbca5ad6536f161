/*
 * Mirrors a folder on disk as an in-memory tree of directory and file objects, and keeps the disk
 * and the tree in step as entries are added, renamed, deleted or write-protected. Constructing a
 * directory creates the folder if it is missing and recursively wraps each existing subfolder and
 * file, giving each child a reference to its parent. Edits act on disk first and then update the
 * owning list. A rename moves the folder and then recomputes the stored disk paths of the whole
 * subtree through Refresh and RefreshChildren. Importing an external folder walks it recursively
 * and gathers problems into an error collection instead of throwing, while lookups by relative
 * path descend one segment per level and throw when a segment has no match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Helper;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.Common.OptionPackage
{
	public class OptionPackageDirectory : IOptionPackageDirectory
	{
		/// <summary>
		/// The Directories and Files properties hand out these same list instances, so children
		/// remove themselves from them directly when deleted.
		/// </summary>
		private readonly List<IOptionPackageDirectory> directories;

		private readonly List<IOptionPackageFile> files;

		private bool canBeUninstalled;
		private string name;

		public OptionPackageDirectory(string absolutePath)
			: this(absolutePath, null)
		{
		}

		/// <summary>
		/// Building a directory reads its whole subtree from disk at once, so a deep folder is
		/// fully loaded before the constructor returns.
		/// </summary>
		public OptionPackageDirectory(string absolutePath, OptionPackageDirectory parent)
		{
			Parent = parent;
			PathOnDisk = absolutePath;

			if (!Directory.Exists(PathOnDisk))
			{
				Directory.CreateDirectory(PathOnDisk);
			}

			name = Path.GetFileName(PathOnDisk);

			directories = new List<IOptionPackageDirectory>();
			foreach (string path in Directory.GetDirectories(PathOnDisk))
			{
				var directory = new OptionPackageDirectory(path, this);
				directories.Add(directory);
			}

			files = new List<IOptionPackageFile>();
			foreach (string path in Directory.GetFiles(PathOnDisk))
			{
				var file = new OptionPackageFile(path, this);
				files.Add(file);
			}
		}

		/// <summary>
		/// This is only a stored flag; changing it has no effect on disk.
		/// </summary>
		public bool CanBeUninstalled
		{
			get
			{
				return canBeUninstalled;
			}
			set
			{
				if (canBeUninstalled == value)
				{
					return;
				}

				canBeUninstalled = value;
			}
		}

		public List<IOptionPackageDirectory> Directories
		{
			get
			{
				return directories;
			}
		}

		public List<IOptionPackageFile> Files
		{
			get
			{
				return files;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name == value)
				{
					return;
				}

				// The folder is moved before any field changes, so if the move throws, Name and
				// PathOnDisk keep their old values.
				var newPathOnDisk = Path.Combine(DirectoryExtended.GetDirectoryName(PathOnDisk), value);
				DirectoryExtended.Move(PathOnDisk, newPathOnDisk);
				PathOnDisk = newPathOnDisk;
				name = value;

				// Children store absolute disk paths, and files also cache their tree path, so
				// both must be recomputed after the move.
				RefreshChildren();
			}
		}

		public IOptionPackageDirectory Parent { get; private set; }

		/// <summary>
		/// Computed on each call by walking up the parents; a root named "Pkg" with a child "V1"
		/// yields "Pkg\V1" on Windows.
		/// </summary>
		public string PathInKop
		{
			get
			{
				if (Parent == null)
				{
					return name;
				}

				return Path.Combine(Parent.PathInKop, name ?? string.Empty);
			}
		}

		public string PathOnDisk { get; private set; }

		public bool WriteProtected
		{
			// True if any file in this directory or in any nested directory is read-only; an empty
			// tree reports false, and the folder's own attribute is never consulted.
			get
			{
				foreach (var file in files.OfType<OptionPackageFile>().Where(file => file.WriteProtected))
				{
					return true;
				}

				foreach (var directory in Directories.OfType<OptionPackageDirectory>().Where(directory => directory.WriteProtected))
				{
					return true;
				}

				return false;
			}

			// Pushes the value down to every file in the subtree.
			set
			{
				foreach (var directory in Directories.OfType<OptionPackageDirectory>())
				{
					directory.WriteProtected = value;
				}

				foreach (var file in files.OfType<OptionPackageFile>())
				{
					file.WriteProtected = value;
				}
			}
		}

		public bool TryAddExistingDirectory(string sourceDir, ICollection<ErrorMessage> errors, out IOptionPackageDirectory optionPackageDirectory)
		{
			int progressStep = 0;
			return TryAddExistingDirectory(sourceDir, null, ref progressStep, errors, out optionPackageDirectory);
		}

		public bool TryAddExistingDirectory(string sourceDir, IProgress progress, ref int progressStep, ICollection<ErrorMessage> errors, out IOptionPackageDirectory optionPackageDirectory)
		{
			string nameOfNewDirectory = new DirectoryInfo(sourceDir).Name;

			// Rejects names that the helper does not classify as a version node and names that
			// start with a reserved keyword, ignoring case.
			if (DependencyVersionNodeHelper.GetDependencyNodeType(nameOfNewDirectory) != DependencyNodeType.VersionNode || OptionPackageFolderNames.ReservedKeywordsFolderNames.Any(keyword => nameOfNewDirectory.StartsWith(keyword, StringComparison.OrdinalIgnoreCase)))
			{
				errors.Add(new ErrorMessage("BelneVel.OptionPackageEditor.Common", "AddExistingDirectoryVersionNodeNotImported", nameOfNewDirectory, string.Join(", ", OptionPackageFolderNames.ReservedKeywordsFolderNames.ToArray())));
				optionPackageDirectory = null;
				return false;
			}

			if (!Directory.Exists(sourceDir))
			{
				errors.Add(new ErrorMessage("BelneVel.OptionPackageEditor.Common", "DirectoryNotExistingException", sourceDir));
				optionPackageDirectory = null;
				return !errors.Any();
			}

			string[] subDirectories = Directory.GetDirectories(sourceDir);
			// CreateSubDirectory returns an existing child with the same name, ignoring case, so
			// importing into a folder that already has that child merges into it.
			optionPackageDirectory = CreateSubDirectory(nameOfNewDirectory);

			// Subdirectories are imported before files; progressStep is passed by ref so the count
			// keeps rising across the whole recursion, by one per folder and per file.
			HandleAddDirectories(sourceDir, progress, ref progressStep, errors, optionPackageDirectory, subDirectories);

			HandleAddFiles(sourceDir, progress, ref progressStep, errors, optionPackageDirectory);

			// The result checks the whole collection, so errors the caller added before the call
			// also make it false.
			return !errors.Any();
		}

		public IOptionPackageFile AddExistingFile(string filePath)
		{
			filePath = Path.GetFullPath(filePath);
			if (!File.Exists(filePath))
			{
				throw new FileNotFoundException("File not found", filePath);
			}

			string fileName = Path.GetFileName(filePath);
			string newFilePath = Path.Combine(PathOnDisk, fileName);

			// The existing model entry is deleted first; if the file is on disk but has no entry
			// in the tree, GetFileByPathOnDisk throws FileNotFoundException.
			if (File.Exists(newFilePath))
			{
				// if the file already exists in this directory, delete it first
				GetFileByPathOnDisk(fileName).Delete();
			}

			var progressFileCopier = new ProgressFileCopier(filePath, newFilePath);
			progressFileCopier.Copy();

			if (!progressFileCopier.Success)
			{
				// By this point any earlier file of the same name has already been deleted.
				return null;
			}

			var file = new OptionPackageFile(newFilePath, this);
			files.Add(file);
			return file;
		}

		public void AddFile()
		{
			string newFileName = Resources.NewFile;
			// Uniqueness is checked against the full names of existing files before the extension
			// is changed to "txt".
			newFileName = files.Select(x => x.Name).GetUniqueName(newFileName, true, false, false);

			var file = new OptionPackageFile(Path.ChangeExtension(Path.Combine(PathOnDisk, newFileName), "txt"), this);
			files.Add(file);
		}

		/// <summary>
		/// Iterates over copies because each Delete removes the child from these lists. Write
		/// protection is cleared first so that read-only files can be removed. The folder itself is
		/// kept.
		/// </summary>
		public void Clear()
		{
			foreach (IOptionPackageDirectory directory in Directories.ToList())
			{
				directory.WriteProtected = false;
				directory.Delete();
			}

			foreach (IOptionPackageFile file in Files.ToList())
			{
				file.WriteProtected = false;
				file.Delete();
			}
		}

		public IOptionPackageDirectory CreateSubDirectory()
		{
			return SubDirectory(Resources.NewDirectory);
		}

		public IOptionPackageDirectory CreateTemplateDirectory()
		{
			return SubDirectory(Resources.NewTemplate);
		}

		/// <summary>
		/// Returns the existing child whose name matches ignoring case; otherwise the constructor
		/// creates the folder on disk.
		/// </summary>
		public IOptionPackageDirectory CreateSubDirectory(string newDirectoryName)
		{
			string path = Path.Combine(PathOnDisk, newDirectoryName);

			foreach (IOptionPackageDirectory directory in this.directories)
			{
				if (directory.Name.Equals(newDirectoryName, StringComparison.InvariantCultureIgnoreCase))
				{
					return directory;
				}
			}

			var dictionary = new OptionPackageDirectory(path, this);
			this.directories.Add(dictionary);
			return dictionary;
		}

		/// <summary>
		/// Deletes the subtree depth first and tries every child even after a failure. If anything
		/// failed, it throws one IOException with all messages, and this folder stays on disk and
		/// in its parent.
		/// </summary>
		public void Delete()
		{
			string errorString = string.Empty;

			foreach (IOptionPackageDirectory directory in this.Directories.ToList())
			{
				try
				{
					directory.Delete();
					this.directories.Remove(directory);
				}
				catch (Exception e)
				{
					errorString += e.Message;
				}
			}

			foreach (IOptionPackageFile file in this.Files.ToList())
			{
				try
				{
					file.Delete();
				}
				catch (UnauthorizedAccessException)
				{
					errorString += string.Format("The file \"{0}\" could not be deleted because it is write-protected.\n", file.Name);
				}
				catch (Exception)
				{
					errorString += string.Format("The file \"{0}\" could not be deleted.\n", file.Name);
				}
			}

			if (!string.IsNullOrEmpty(errorString))
			{
				throw new IOException(errorString);
			}

			// The delete is not recursive, so the folder must already be empty from the steps
			// above.
			Directory.Delete(PathOnDisk);

			if (Parent != null)
			{
				Parent.Directories.Remove(this);
			}
		}

		/// <summary>
		/// Pre-order listing of descendants: each directory is followed by its own subtree, and
		/// this directory is not included.
		/// </summary>
		public IEnumerable<IOptionPackageDirectory> GetAllDirectories()
		{
			var list = new List<IOptionPackageDirectory>();
			foreach (IOptionPackageDirectory directory in this.Directories)
			{
				list.Add(directory);
				var recDirectory = directory.GetAllDirectories().ToList();
				list.AddRange(recDirectory);
			}

			return list;
		}

		/// <summary>
		///     Resolves the files in the directory or an subdirectory. The directory of the file has to exists before calling this method.
		///     It does not look for file to existing files on disk. Its is using the pathOfFile to search the one corresponding
		///     entry in the object model.
		/// </summary>
		/// <param name="relativePath">The path of the file or directory. Could contain several sub directories and a filename.</param>
		/// <returns>The OptionPackageFile corresponding to a file of the OptionPackageDirectory or the directory.</returns>
		public IOptionPackageFile GetFileByPathOnDisk(string relativePath)
		{
			// A single segment is matched against this directory's file names. Otherwise the first
			// segment selects a subdirectory and the lookup recurses. A missing file throws
			// FileNotFoundException, and a missing folder throws DirectoryNotFoundException.
			string[] subPath = PathExtended.NormalizePath(relativePath).Split(Path.DirectorySeparatorChar);

			if (subPath.Length < 1)
			{
				ThrowFileNotFound(relativePath);
			}

			if (subPath.Length < 2)
			{
				foreach (IOptionPackageFile file in Files)
				{
					if (PathExtended.Equals(FileExtended.GetName(file.PathOnDisk), subPath[0]))
					{
						return file;
					}
				}

				ThrowFileNotFound(relativePath);
			}

			foreach (IOptionPackageDirectory directory in this.Directories)
			{
				if (PathExtended.Equals(directory.Name, subPath[0]))
				{
					// Recurses into the matching child with a path derived from the child's folder
					// name and the original path.
					return ((OptionPackageDirectory)directory).GetFileByPathOnDisk(PathExtended.GetRelativePath(directory.PathOnDisk.Split(Path.DirectorySeparatorChar).Last(), relativePath));
				}
			}

			throw new DirectoryNotFoundException(string.Format("Could not find '{0}' in directory OptionPackageDirectory '{1}'", relativePath, PathOnDisk));
		}

		public IOptionPackageDirectory GetFolderByRelativePath(string relativePath)
		{
			var subPath = PathExtended.NormalizePath(relativePath).Split(Path.DirectorySeparatorChar).ToList();
			return GetFolderByRelativePath(subPath);
		}

		/// <summary>
		/// Only DirectoryNotFoundException maps to false; any other exception propagates.
		/// </summary>
		public bool RelativeFolderPathExists(string relativePath)
		{
			try
			{
				GetFolderByRelativePath(relativePath);
			}
			catch (DirectoryNotFoundException)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rebuilds the disk path from the parent's current path plus this name; a root keeps its
		/// existing parent folder. Called top-down, so the parent has already been updated.
		/// </summary>
		public void Refresh()
		{
			string parentPath;
			if (Parent == null)
			{
				parentPath = Directory.GetParent(PathOnDisk).FullName;
			}
			else
			{
				parentPath = Parent.PathOnDisk;
			}

			PathOnDisk = Path.Combine(parentPath, Name);

			RefreshChildren();
		}

		public override string ToString()
		{
			return "{OptionPackageDirectory} " + this.PathOnDisk;
		}

		/// <summary>
		/// One SystemException stops the remaining files in this folder and adds a single error;
		/// files copied before it stay. Source files that are read-only are marked read-only after
		/// the copy.
		/// </summary>
		private static void HandleAddFiles(string sourceDir, IProgress progress, ref int progressStep, ICollection<ErrorMessage> errors, IOptionPackageDirectory optionPackageDirectory)
		{
			try
			{
				foreach (string file in Directory.GetFiles(sourceDir))
				{
					progress?.Progress(progressStep++);

					IOptionPackageFile optionPackageFile = optionPackageDirectory.AddExistingFile(file);
					if ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						optionPackageFile.WriteProtected = true;
					}
				}
			}
			catch (SystemException)
			{
				errors.Add(new ErrorMessage("BelneVel.OptionPackageEditor.Common", "AddExistingDirectorySystemExceptionFilesList", sourceDir));
			}
		}

		/// <summary>
		/// Each subdirectory is imported recursively into the new directory, and nested errors land
		/// in the same collection; an exception stops the remaining siblings.
		/// </summary>
		private static void HandleAddDirectories(string sourceDir, IProgress progress, ref int progressStep, ICollection<ErrorMessage> errors, IOptionPackageDirectory optionPackageDirectory, IEnumerable<string> subDirectories)
		{
			try
			{
				foreach (string subDirectory in subDirectories)
				{
					progress?.Progress(progressStep++);
					optionPackageDirectory.TryAddExistingDirectory(subDirectory, progress, ref progressStep, errors, out _);
				}
			}
			catch (SystemException)
			{
				errors.Add(new ErrorMessage("BelneVel.OptionPackageEditor.Common", "AddExistingDirectorySystemExceptionDirectoriesList", sourceDir));
			}
		}

		/// <summary>
		/// Picks a name not yet used by any subfolder, comparing against the folder names in their
		/// disk paths.
		/// </summary>
		private IOptionPackageDirectory SubDirectory(string directoryName)
		{
			string uniqueDirectoryName =
				directories.Select(x => FileExtended.GetName(x.PathOnDisk)).GetUniqueName(directoryName, true, false, false);
			return CreateSubDirectory(uniqueDirectoryName);
		}

		/// <summary>
		/// Consumes one segment per level and returns the directory matched by the last segment; a
		/// null or empty list throws.
		/// </summary>
		private IOptionPackageDirectory GetFolderByRelativePath(ICollection<string> relativePath)
		{
			if (relativePath == null || !relativePath.Any())
			{
				throw new DirectoryNotFoundException("Could not find directory");
			}

			foreach (IOptionPackageDirectory subDirectory in Directories)
			{
				if (PathExtended.Equals(subDirectory.Name, relativePath.First()))
				{
					if (relativePath.Count == 1)
					{
						return subDirectory;
					}

					return ((OptionPackageDirectory)subDirectory).GetFolderByRelativePath(relativePath.Skip(1).ToList());
				}
			}

			throw new DirectoryNotFoundException("Could not find directory");
		}

		/// <summary>
		/// Directories compute PathInKop on demand, while files cache it, so files need it
		/// recomputed here along with their disk path.
		/// </summary>
		private void RefreshChildren()
		{
			foreach (var directory in directories)
			{
				((OptionPackageDirectory)directory).Refresh();
			}

			foreach (OptionPackageFile file in files)
			{
				file.Refresh(PathOnDisk);

				file.RefreshPathInKop();
			}
		}

		/// <summary>
		/// Always throws, so code after a call to this method is not reached on that path.
		/// </summary>
		private void ThrowFileNotFound(string pathName)
		{
			throw new FileNotFoundException(string.Format("Could not find '{0}' in directory OptionPackageDirectory '{1}'", pathName, PathOnDisk));
		}
	}
}
