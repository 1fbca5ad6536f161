/*
 * Implements a document tree view that lets users copy, move, drag in and create files inside
 * archive folder nodes. The Can* checks decide whether a clipboard or drag payload may land on a
 * folder node. Copy and Move then route the payload to one of three paths: templates are written
 * out through the add-file command, Windows file drops are imported from disk, and external files
 * already in the archive are copied. Copying and moving run between archive BeginUpdate/EndUpdate
 * and transaction calls, then save the solution. The provider also follows file-jump requests by
 * walking the tree to the named file, and suspends refreshing while code generation, option
 * package addition or project merging is running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.Templates;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.DocumentsView2;
using BelneVel.WorkVisualCommonUI;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using Action = BelneVel.DeploymentPackage.Action;
using Clipboard = System.Windows.Forms.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;
using IDataObject = System.Windows.Forms.IDataObject;

namespace BelneVel.TreeViews.StructureProviders
{
	/// <summary>
	/// Tree-view structure provider whose root is a DocumentsViewRootNode and whose paste targets
	/// are ArchiveFolderNode instances backed by an IArchiveFolder.
	/// </summary>
	class DocumentViewProvider : LandaliaTreeBaseViewProvider
	{
		#region Members

		/// <summary>
		/// Fallback archive sub-path, used when no folder path can be derived from the tree or when
		/// a file is recognised as a KRL element type.
		/// </summary>
		internal const string DefaultKRCProgramsDir = @"KRC:\R1\";

		/// <summary>
		/// One-shot flag set by Cut; the next Copy call clears it and performs a Move instead.
		/// </summary>
		bool cut = false;

		#endregion

		#region StructureProvider protected methods

		/// <summary>
		/// Accepts only a folder node backed by an IArchiveFolder. Templates and Windows file drops
		/// are always allowed. External files are refused if the payload is empty or if any file's
		/// archive file already sits in the target folder.
		/// </summary>
		public override bool CanCopy(IDataObject dataObject, NodeObject target, InsertMode mode)
		{
			var targetFolderNode = target as ArchiveFolderNode;
			if (targetFolderNode == null)
				return false;

			var targetFolder = targetFolderNode.ArchiveObject as IArchiveFolder;
			if (targetFolder == null)
				return false;

			if (ClipboardContainsTemplate(dataObject))
				return true;

			// Windows File Drag & Drop
			if (dataObject.GetDataPresent(DataFormats.FileDrop))
				return true;

			// ToList materialises the payload once, so the count test and the loop below read the
			// same items.
			var clipboardData = GetClipboardData<IExternalFile>(dataObject).ToList();
			if (clipboardData.Count <= 0)
				return false;

			foreach (var clipboardDataItem in clipboardData)
			{
				if (TargetFolderContains(targetFolder, clipboardDataItem))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Linking is never offered by this view.
		/// </summary>
		public override bool CanLink(IDataObject dataObject, NodeObject target, InsertMode mode)
		{
			return false;
		}

		/// <summary>
		/// Stricter than CanCopy: templates are refused and file drops are not accepted.
		/// </summary>
		public override bool CanMove(IDataObject dataObject, NodeObject target, InsertMode mode)
		{
			// The User can Move, Copy, Paste only within the "ExternalFiles".
            var targetFolderNode = target as ArchiveFolderNode;
			if (targetFolderNode == null)
				return false;

			var targetFolder = targetFolderNode.ArchiveObject as IArchiveFolder;
			if (targetFolder == null)
				return false;

			if (ClipboardContainsTemplate(dataObject))
				return false;

			var clipboardData = GetClipboardData<IExternalFile>(dataObject).ToList();
			if (clipboardData.Count <= 0)
				return false;

			// Every moved file must have the target node's ExternalFiles context as its parent, so
			// moves stay within that context.
			var clipboardContext = targetFolderNode.ExternalFiles.Context;
			foreach (var clipboardDataItem in clipboardData)
			{
				if (TargetFolderContains(targetFolder, clipboardDataItem))
					return false;

				if (clipboardDataItem.Parent != clipboardContext)
					return false;
			}

			return true;
		}


		/// <summary>
		/// Only checks the format of the system clipboard, not what it holds. Clipboard access can
		/// throw while another process holds the clipboard, and any exception is reported as
		/// nothing to paste.
		/// </summary>
		public override bool CanPaste()
		{
			try
			{
				if (Clipboard.ContainsData(ObjectDescriptor.DataFormatName))
					return true;

				if (Clipboard.ContainsFileDropList())
					return true;

				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Dispatch order matters: a pending cut wins, then templates, then Windows file drops, and
		/// only then archive external files. A payload with both a template and a file drop is
		/// treated as a template.
		/// </summary>
		public override bool Copy(IDataObject dataObject, NodeObject target, InsertMode mode)
		{
			// The flag is reset before Move runs, so a failing Move does not leave the next paste
			// in cut mode.
			if (cut)
			{
				cut = false;
                return Move(dataObject, target, mode);
			}

            var targetNode = target as ArchiveFolderNode;
			if (targetNode == null)
				return false;

            if (!(targetNode.ArchiveObject is IArchiveFolder))
				return false;

			if (ClipboardContainsTemplate(dataObject))
				return InsertTemplate(dataObject, targetNode);

			// Windows File Drag & Drop
			if (dataObject.GetDataPresent(DataFormats.FileDrop))
				return InsertFileInfo(dataObject, targetNode);

			var filesToCopy = GetClipboardData<IExternalFile>(dataObject).ToList();
			if (filesToCopy.Count <= 0)
				return false;

			// EnsureOverrideAllowed returns true when the user declines to replace existing names,
			// so true here aborts the copy.
			if (EnsureOverrideAllowed(filesToCopy.Select(f => f.DefaultName()), targetNode))
				return false;

			// The flag from StartTransactionIf is passed to Commit and Rollback. An exception is
			// rethrown only when this call set the flag; otherwise it is logged and Copy returns
			// false.
			var transactionStarted = ObjectStore.CurrentTransactionDomain.StartTransactionIf("CopyingExternalFile");
            try
			{
				CopyExternalFiles(filesToCopy, targetNode);
                ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
				targetNode.RefreshNode(true);
				targetNode.Expand();

				// Transactions are cleared before saving the solution.
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
				// Persist changes
				ObjectStore.Solution.Save();
				return true;
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
				if (transactionStarted)
					throw;
			}

			return false;
		}

		public override void Cut()
		{
			cut = true;
		}

		/// <summary>
		/// Same guards and transaction handling as Copy, without the template or file-drop paths.
		/// The result is whatever MoveExternalFiles reported, and stays false if an exception is
		/// swallowed.
		/// </summary>
		public override bool Move(IDataObject dataObject, NodeObject target, InsertMode mode)
		{
            var targetNode = target as ArchiveFolderNode;
			if (targetNode == null)
				return false;

            if (!(targetNode.ArchiveObject is IArchiveFolder))
				return false;

			var filesToMove = GetClipboardData<IExternalFile>(dataObject).ToList();
			if (filesToMove.Count <= 0)
				return false;

			if (EnsureOverrideAllowed(filesToMove.Select(f => f.DefaultName()), targetNode))
				return false;

			var isExecute = false;
			var transactionStarted = ObjectStore.CurrentTransactionDomain.StartTransactionIf("MovingExternalFiles");
            try
			{
				// Move  == Copy & Remove
				isExecute = MoveExternalFiles(filesToMove, targetNode);
                ObjectStore.CurrentTransactionDomain.CommitTransaction(transactionStarted);
				targetNode.RefreshNode(true);
				targetNode.Expand();

                ObjectStore.CurrentTransactionDomain.ClearTransactions();
				// Persist changes
				ObjectStore.Solution.Save();
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				ObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionStarted);
				if (transactionStarted)
					throw;
			}

			return isExecute;
		}

        #endregion

		#region DocumentViewProvider internal methods

		// KRCScreen needs access to the method.
		internal IExternalFile AddExternalFile(IExternalFile fileToAdd, object parentObject, string selectedName, string archiveSubPath)
		{
			// Builds a manifest from a clone of the source manifest and overwrites existing files.
			// The archive file is looked up in the source root's CustomFileArchive by the source's
			// ArchiveFolderPath.
			var manifest = CreateManifest(fileToAdd, selectedName, archiveSubPath);
			var archiveFolderPath = fileToAdd.Root().CustomFileArchive.GetFile(fileToAdd.ArchiveFolderPath);
            return AddExternalFile(parentObject, manifest, true, fileToAdd.Description, archiveFolderPath);
		}

		/// <summary>
		/// Imports a file from disk. An empty sub-path defaults by file type, the manifest uses
		/// COPY as the pre-action, and a successful import becomes the UI selection.
		/// </summary>
		internal IExternalFile AddExternalFile(FileInfo externalFileInfo, IDomainObject context, string archiveSubPath, IEnumerable<string> existingNames)
		{
			if (string.IsNullOrEmpty(archiveSubPath))
			{
				// KRL element types go to DefaultKRCProgramsDir and every other type goes to the
				// fixed Roboter directory.
				archiveSubPath = KrcTargetHelper.IsKrlElementType(externalFileInfo.Name) ? DefaultKRCProgramsDir : @"C:\KRC\Roboter\";
			}

			var template = KrcTargetHelper.GetElementManifest(KrcTargetHelper.GetElementType(archiveSubPath, externalFileInfo.Name), archiveSubPath + externalFileInfo.Name,
			                                                  Action.COPY, Action.NONE, Action.NONE, ExternalFileAdditionType.USER);
			var addedObject = AddExternalFile(context, template, true, null, externalFileInfo);
			if (addedObject != null)
			{
				UIFramework.SelectedObject = new SelectionObject(addedObject);
			}

			return addedObject;
		}

		internal void AddExternalFiles(IDataObject dataObject, object parentObject, string archiveSubPath, IEnumerable<string> existingNames)
		{
			AddExternalFiles(dataObject, parentObject, archiveSubPath, existingNames, true);
		}

		/// <summary>
		/// Handles drops from the object store clipboard. If the store has no drop data, the
		/// template path is used instead. When askUser is true, each item first asks for a name,
		/// and cancelling the dialog ends the loop; items added before that stay added.
		/// </summary>
		internal void AddExternalFiles(IDataObject dataObject, object parentObject, string archiveSubPath, IEnumerable<string> existingNames, bool askUser)
		{
			// Without an IArchiveFolder store there is nowhere to BeginUpdate, so nothing is
			// added.
			IArchiveFolder archiveFolder = ObjectStore as IArchiveFolder;

			if (archiveFolder == null)
				return;

			var names = existingNames.ToList();

			var clipboardData = ObjectStore.ClipboardManager.GetDropData(dataObject); // Copying from outside archive.
			if (clipboardData == null)
			{
				AddExternalFilesFromTemplate(dataObject, parentObject, archiveSubPath, names);
				return;
			}

			IExternalFile addedObject = null;
			try
			{
				archiveFolder.Archive.BeginUpdate();

				foreach (var item in clipboardData)
				{
					var clipboardItem = ObjectStore.ClipboardManager.GetObject(item);
					IExternalFile extFileDescription = clipboardItem as IExternalFile;
					if (extFileDescription != null)
					{
						// copy from screenprogram or so
						string selectName = Path.GetFileName(extFileDescription.ArchiveFolderPath);
						if (askUser &&
						    GetObjectNameFromUser(extFileDescription.DisplayName, "*", DefaultImageAttribute.GetValue(extFileDescription) as Icon, names, out selectName) != DialogResult.OK)
							break;
						addedObject = AddExternalFile(extFileDescription, parentObject, selectName, archiveSubPath);
					}
					else
					{
						// check for template
						var template = clipboardItem as ITemplateDescription;
						if (template != null)
						{
							var name = template.DisplayName;
							if (askUser && GetObjectNameFromUser(template.DisplayName, template.Manifest.NameMask, DefaultImageAttribute.GetValue(template) as Icon, names, out name) != DialogResult.OK)
							{
								break;
							}

							// Every file of a template is added under the one chosen name;
							// CreateManifest later restores each file's own extension.
							foreach (IExternalFile templateSubItem in template.Files)	
							{
								addedObject = AddExternalFile(templateSubItem, parentObject, name, archiveSubPath);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
			}
			finally
			{
				// EndUpdate and clearing the transactions always run, even after a failure, so
				// the archive is never left in update mode.
				archiveFolder.Archive.EndUpdate();
				// Transactions are cleared whether or not the loop failed.
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
			}

			// Only the last successfully added file is selected.
			if (addedObject != null)
				UIFramework.SelectedObject = new SelectionObject(addedObject);
		}

		/// <summary>
		/// Writes each template file to the temp directory as UTF-8, imports it through the
		/// add-file command and then deletes the temp copy. Files are forced to element type "Krl"
		/// with no pre- or post-action. Cancelling the name dialog adds nothing.
		/// </summary>
		internal void AddExternalFilesFromTemplate(IDataObject dataObject, object parentObject, string archiveSubPath, IEnumerable<string> existingNames)
		{
			var template = dataObject.GetData(TemplateDescriptorName) as ITemplate;

			if (template == null)
				return;

			var name = template.DisplayName;

			if (GetObjectNameFromUser(name, "*", GetTemplateIcon(template), existingNames, out name) != DialogResult.OK)
			{
				return;
			}

			var addExternalFileCommand = ObjectStore.GetService<ICommandProvider>().GetCommand<IAddExternalFileCommand>(ObjectStore);

			foreach (var templateFile in template.GetFiles())
			{
				var fileName = templateFile.GetFileName(name);
				var newContent = templateFile.GetContent(name);
				// The temp path uses the generated file name, so two template files that produce
				// the same name reuse one temp path in turn.
				var tempPath = Path.Combine(Path.GetTempPath(), fileName);

				File.WriteAllText(tempPath, newContent, Encoding.UTF8);

				var manifest = ExternalFilesUtilities.CreateManifest(archiveSubPath, fileName, ExternalFileAdditionType.USER);
				manifest.ElementType = "Krl";
				manifest.PostAction = "None";
				manifest.PreAction = "None";
				manifest.ActionParameter = Path.Combine(archiveSubPath, fileName);

				addExternalFileCommand.Execute(parentObject as IDomainObject, manifest, tempPath, Path.Combine(archiveSubPath, fileName));

				File.Delete(tempPath);
			}
		}

		/// <summary>
		/// Copies the current selection to the object store clipboard inside an OsTrans. Both
		/// clipboards are emptied first, so an empty selection still leaves the clipboard cleared.
		/// </summary>
		internal void CopySelectedFilesToClipboard(string transactionName)
		{
			var selectionObject = UIFramework.SelectedObject as SelectionObject;
			if (selectionObject == null || !ObjectStore.Solution.IsOpen)
				return;

			ClearClipboard();

			using (var sessionTransaction = new OsTrans(ObjectStore, transactionName))
			{
				try
				{
					// A null SelectedObjects means single selection. Returning early skips
					// EndUpdate, but the using block still disposes the transaction.
					if (selectionObject.SelectedObjects == null)
					{
						// single object seems to be selected (not using the multiselect
						if (selectionObject.SelectedObject == null)
							return;

						ObjectStore.ClipboardManager.Copy(selectionObject.SelectedObject);											
					}
					else
					{
						// Cast throws if a selected item is not an IObject; the catch below logs
						// and rethrows it.
						IEnumerable<IObject> objects = selectionObject.SelectedObjects.Cast<IObject>().ToArray();
						if (!objects.Any())
							return;

						ObjectStore.ClipboardManager.Copy(objects.ToArray());																						
					}

					sessionTransaction.EndUpdate();
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError(ex);
					throw;
				}
			}
		}

		#endregion
		
		internal override LandaliaTreeBaseRootNode CreateRootNode(IProject project)
        {
            return new DocumentsViewRootNode(this, project);
        }

		/// <summary>
		/// MOVE
		/// Currently tightly coupled to drag-and-drop inside the structuretreeview for moving stuff.
		/// </summary>
		/// <param name="filesToMove">the originals we planning to move</param>
		/// <param name="destinationNode">the destination archive folder specifying the parent folder of our prospective copy.</param>
		/// <returns>True if files were copied and the originals deleted.</returns>
		internal bool MoveExternalFiles(IList<IExternalFile> filesToMove, ArchiveFolderNode destinationNode)
		{
			try
			{
				// The list returned by CopyExternalFiles holds the sources that were copied
				// successfully, so only those sources are passed to the delete command. If no file
				// was copied, nothing is deleted and the result is false.
				var filesMoved = CopyExternalFiles(filesToMove, destinationNode);
				if (filesMoved.Any())
				{
					var deletecommand = new AtomsDeleteUICommand.AtomsDelete(ObjectStore, UIFramework, AtomsServices, Progress) { Objects = filesMoved.Cast<IObject>().ToArray() };

					deletecommand.Execute();
					return true;
				}
				return false;	
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				return false;
			}
		}

		#region Initialize
		/// <summary>
		/// Subscribes to solution saves and file-jump requests after base initialisation. The save
		/// handler refreshes only when the "BelneVel.SaveSolutionAs" context holds a boxed true.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();			

			ObjectStore.Solution.SolutionSaved +=  (s, e) => {
				object context = UIFramework.GetContext("BelneVel.SaveSolutionAs").Value;
				// Reload the document view in case we did a save as.
				if (context is bool && (bool)context)
					RootNode.RefreshNode(true);
			};

			RegisterForFileJumpEvent();
		}

		/// <summary>
		/// Refreshing is suspended while progress is below 100; at 100 it resumes with one full
		/// refresh of the root.
		/// </summary>
		protected override void OnCodeGenerationProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			base.OnCodeGenerationProgressChanged(sender, e);
			RefreshSuspended = e.ProgressPercentage < 100;
			if (!RefreshSuspended)
				RootNode.RefreshNode(true);
		}

		protected override void OnOptionPackagedAdded(object sender, ContextValueChangedEventArgs e)
		{
			// Only the exact values "start" and "done" change the suspension state; every other
			// value is ignored.
			if (string.CompareOrdinal("start", e.NewValue as string) == 0)
				this.SuspendNode(true);
			if (string.CompareOrdinal("done", e.NewValue as string) == 0)
				this.SuspendNode(false);
		}

		protected override void OnProjectMerged(object sender, ContextValueChangedEventArgs e)
		{
			if (string.CompareOrdinal("start", e.NewValue as string) == 0)
				this.SuspendNode(true);
			if (string.CompareOrdinal("done", e.NewValue as string) == 0)
				this.SuspendNode(false);
		}

		#endregion
		
		#region Private methods
		/// <summary>
		/// Example: source "...\prog.src", selectedName "mine" and sub-path "X\" give
		/// ActionParameter "X\mine.src". The element type is derived from that sub-path and name,
		/// and the addition type becomes USER.
		/// </summary>
		private static ExternalFileManifest CreateManifest(IExternalFile originalFile, string selectedName, string archiveSubPath)
		{
			var toAddManifest = (ExternalFileManifest)originalFile.Manifest.Clone();

			if (string.IsNullOrEmpty(archiveSubPath))
			{
				archiveSubPath = KrcTargetHelper.IsKrlElementType(originalFile.ArchiveFolderPath) ? DefaultKRCProgramsDir : @"C:\KRC\Roboter\";
			}

			var extension = Path.GetExtension(originalFile.ArchiveFolderPath);
			// Path.GetExtension returns "" when there is no extension, and the length test skips
			// that case as well as a lone ".".
			if (extension != null && extension.Length > 1) //we don't want to remove the extension dot (".")
			{
				selectedName = Path.ChangeExtension(selectedName, extension);
			}

			toAddManifest.ElementType = KrcTargetHelper.GetElementType(archiveSubPath, selectedName).ToString();
			toAddManifest.ActionParameter = archiveSubPath + selectedName;
			toAddManifest.AdditionType = ExternalFileAdditionType.USER;
			return toAddManifest;
		}

		/// <summary>
		/// Only a BitmapImage whose UriSource resolves to an application resource becomes an Icon.
		/// Any other icon type or a load failure returns null, so the name dialog shows no icon.
		/// </summary>
		private static Icon GetTemplateIcon(ITemplate template)
		{
			var templateIcon = template.Icon as System.Windows.Media.Imaging.BitmapImage;
			if (templateIcon == null)
				return null;

			try
			{
				var logo = System.Windows.Application.GetResourceStream(templateIcon.UriSource);

				if (logo != null)
				{
					using (var stream = logo.Stream)
					{
						return new Icon(stream); 
					}
				}
			}
			catch (Exception)
			{ }

			return null;
		}

		/// <summary>
		/// Runs the add-file command from a disk file, using the last segment of the manifest's
		/// ActionParameter as the display name. Failures are logged with the file path and return
		/// null, so callers treat null as not added. Only InvalidOperationException adds the
		/// exception message to the logged error.
		/// </summary>
		private IExternalFile AddExternalFile(object parentObject, ExternalFileManifest manifest, bool overwriteExisting, string description, [NotNull] FileInfo fileInfo)
		{
			if(fileInfo == null)
				throw new ArgumentNullException("fileInfo");

			var commandProvider = ObjectStore.GetService<ICommandProvider>();
			var addExternalFileCmd = commandProvider.GetCommand<IAddExternalFileCommand>(ObjectStore);

			try
			{
				addExternalFileCmd.OverwriteExisting = overwriteExisting;
				addExternalFileCmd.DisplayName = Path.GetFileName(manifest.ActionParameter);
				addExternalFileCmd.Description = description;
				addExternalFileCmd.Execute(parentObject as IDomainObject, manifest, fileInfo, manifest.ActionParameter);
			}
			catch (OutOfMemoryException ex)
			{
				DebugLogger.WriteError(ex);
				Logger.AddError("ErrorImportingFile", fileInfo.FullName);
				return null;
			}
			catch (InvalidOperationException ex)
			{
				DebugLogger.WriteError(ex);
				Logger.AddError("ErrorImportingFileWithReason", fileInfo.FullName, ex.Message);
				return null;
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				Logger.AddError("ErrorImportingFile", fileInfo.FullName);
				return null;
			}

			return addExternalFileCmd.CreatedFile;
		}

		/// <summary>
		/// Same as the FileInfo overload, but the source is a file already in an archive.
		/// </summary>
		private IExternalFile AddExternalFile(object parentObject, ExternalFileManifest manifest, bool overwriteExisting, string description, [NotNull] IArchiveFile archiveFileInfo)
		{
			if(archiveFileInfo == null)
				throw new ArgumentNullException("archiveFileInfo");

			var commandProvider = ObjectStore.GetService<ICommandProvider>();
			var addExternalFileCmd = commandProvider.GetCommand<IAddExternalFileCommand>(ObjectStore);

			try
			{
				addExternalFileCmd.OverwriteExisting = overwriteExisting;
				addExternalFileCmd.DisplayName = Path.GetFileName(manifest.ActionParameter);
				addExternalFileCmd.Description = description;
				addExternalFileCmd.Execute(parentObject as IDomainObject, manifest, archiveFileInfo, manifest.ActionParameter);
			}
			catch (OutOfMemoryException ex)
			{
				DebugLogger.WriteError(ex);
				Logger.AddError("ErrorImportingFile", archiveFileInfo.FullName);
				return null;
			}
			catch (InvalidOperationException ex)
			{
				DebugLogger.WriteError(ex);
				Logger.AddError("ErrorImportingFileWithReason", archiveFileInfo.FullName, ex.Message);
				return null;
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				Logger.AddError("ErrorImportingFile", archiveFileInfo.FullName);
				return null;
			}

			return addExternalFileCmd.CreatedFile;
		}

		/// <summary>
		/// Like the internal template overload, but it takes the sub-path and existing names from
		/// the target node and validates the entered name with ValidateUserName. It refreshes the
		/// node after adding.
		/// </summary>
		private void AddExternalFilesFromTemplate(ITemplate template, ArchiveFolderNode parentNode)
		{
			var name = template.DisplayName;

			var archiveSubPath = GetArchiveSubPath(parentNode);

			if (GetObjectNameFromUser(name, "*", GetTemplateIcon(template), parentNode.GetNames(), out name, n => ValidateUserName(template, n)) != DialogResult.OK)
				return;
			
			var addExternalFileCommand = ObjectStore.GetService<ICommandProvider>().GetCommand<IAddExternalFileCommand>(ObjectStore);

			foreach (var templateFile in template.GetFiles())
			{
				var fileName = templateFile.GetFileName(name);
				var newContent = templateFile.GetContent(name);
				var tempPath = Path.Combine(Path.GetTempPath(), fileName);

				File.WriteAllText(tempPath, newContent, Encoding.UTF8);

				var manifest = ExternalFilesUtilities.CreateManifest(archiveSubPath, fileName, ExternalFileAdditionType.USER);
				manifest.AdditionType = ExternalFileAdditionType.USER;
				manifest.ElementType = "Krl";
				manifest.PostAction = "None";
				manifest.PreAction = "None";
				manifest.ActionParameter = Path.Combine(archiveSubPath, fileName);

				addExternalFileCommand.Execute(parentNode.ExternalFiles.Context, manifest, tempPath, Path.Combine(archiveSubPath, fileName));

				File.Delete(tempPath);
			}

			parentNode.RefreshNode(true);
		}

		/// <summary>
		/// Keeps only the path after the first "ExternalFiles\" and splits it on backslashes. For
		/// example "...\ExternalFiles\Folder\prog.src" gives the queue Folder, prog.src. No match,
		/// or a match at index 0, gives an empty queue.
		/// </summary>
		Queue<string> BuildNameQueue(string archiveFolderPath)
		{
			int firstIndexOfDirName = archiveFolderPath.IndexOf(@"ExternalFiles\", StringComparison.Ordinal);
			if(firstIndexOfDirName <= 0)
				return new Queue<string>(new string[0]);

			firstIndexOfDirName += @"ExternalFiles\".Length;
			var pathWithoutFileArchiveRoot = archiveFolderPath.Remove(0, firstIndexOfDirName);
			return new Queue<string>(pathWithoutFileArchiveRoot.Split('\\'));
		}

		/// <summary>
		/// Also empties the custom file archive of the "clpcat" catalog, if the solution has that
		/// catalog and it is an IDomainRoot.
		/// </summary>
		private void ClearClipboard()
		{
			ObjectStore.ClipboardManager.ClearClipboard();
			ICatalog clicat;
			if (!ObjectStore.Solution.Catalogs.TryGetValue("clpcat", out clicat))
				return;

			var clpcat = clicat as IDomainRoot;
			if (clpcat != null)
				clpcat.CustomFileArchive.Clear();
		}

		private bool ClipboardContainsTemplate(IDataObject dataObject)
		{
			return dataObject.GetDataPresent(TemplateDescriptorName);
		}

		/// <summary>
		/// Switches the selected-solution context to this view and finds the controller node that
		/// owns the file. It then expands one child per path segment and selects the file node. It
		/// stops silently if any step finds nothing.
		/// </summary>
		private void ComponentOnJumpRequested(object sender, FileJumpEventArgs e)
		{
			var selectedSolutionContext = UIFramework.GetContext("Syritia.ObjectStore.SelectedSolution");
			if (selectedSolutionContext != null)
				selectedSolutionContext.Value = typeof(DocumentViewProvider).FullName;

			RootNode.Expand();
			//find the controller on which the code was built.
			var controllerNode = FindControllerNode(e.Uri);
			if (controllerNode == null)
				return;

			var fileUrlAsString = e.Uri.ToString().Replace(@"fileJump://", string.Empty);
			var namesOfNodes = BuildNameQueue(fileUrlAsString);

			//find and expand the node containing the file.
			var node = ExpandChildNodes(controllerNode, namesOfNodes);

			if (node != null)
				UIFramework.SelectedObject = new SelectionObject(node.Object);
		}

		/// <summary>
		/// COPY
		/// </summary>
		/// <param name="filesToCopy">the original files we planning to copy / move</param>
		/// <param name="destinationNode">the destination archive folder specifying the parent folder of our prospective copy.</param>
		/// <returns>File objects of the copied/added archive files.</returns>
		private IList<IExternalFile> CopyExternalFiles(IEnumerable<IExternalFile> filesToCopy, ArchiveFolderNode destinationNode)
		{
			IList<IExternalFile> createdFiles = new List<IExternalFile>();
			IArchiveFolder archiveFolder = ObjectStore as IArchiveFolder;
			if (archiveFolder == null)
				return createdFiles;

			try
			{
				archiveFolder.Archive.BeginUpdate();

				foreach (var originalFile in filesToCopy)
				{
					// Sources that cannot be resolved come back as null and are skipped.
					var fileToCopy = GetFileToCopy(originalFile);
					if (fileToCopy != null)
					{
						string prefilled = Path.GetFileName(fileToCopy.ArchiveFolderPath);
						// The original or resolved source is recorded only when AddExternalFile
						// created a copy, and that list is what a move later deletes.
						var addedFile = AddExternalFile(fileToCopy, destinationNode.ExternalFiles.Context, prefilled, GetArchiveSubPath(destinationNode));	
						if (addedFile != null)
							createdFiles.Add(fileToCopy);
					}
				}
				
				return createdFiles;
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				return createdFiles;
			}
			finally
			{
				// EndUpdate and clearing the transactions always run, even after a failure or
				// early return.
				archiveFolder.Archive.EndUpdate();
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
			}
		}

		/// <summary>
		/// Returns true when the operation must stop: the user cancelled the replace prompt, or an
		/// exception occurred. Names are matched without regard to case. Duplicate target names
		/// that differ only in case make ToDictionary throw, which also returns true.
		/// </summary>
		private bool EnsureOverrideAllowed(IEnumerable<string> filesToCopy, ArchiveFolderNode targetFolder)
		{
			try
			{
				var existingElements = new List<string>();
				var existingNames = targetFolder.GetNames().ToDictionary(n => n.ToLowerInvariant(), n => n);

				// A target that already holds "Prog.src" matches an incoming "PROG.SRC", and the
				// message shows the stored spelling "Prog.src".
				foreach (var fileToCopy in filesToCopy.Select(f => f.ToLowerInvariant()))
				{
					if (existingNames.ContainsKey(fileToCopy))
					{
						existingElements.Add(existingNames[fileToCopy]);
					}
				}
				
				// Replace single item?
				if (existingElements.Count == 1)
				{
					var doReplace = LandaliaMessageBox.Show(string.Format(Resources.WarningFileExists, existingElements[0]), TheApplication.ProductName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
					if (doReplace == MessageBoxResult.OK)
						return false;
					return true;
				}
					// Replace multiple items?
				else if (existingElements.Count > 1)
				{
					var doReplace = LandaliaMessageBox.Show(string.Format(Resources.WarningFilesExists, ToNewlineSeparated(existingElements)), TheApplication.ProductName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
					if (doReplace == MessageBoxResult.OK)
						return false;
					return true;
				}

				return false;
			}
			catch
			{
				return true;
			}
		}

		/// <summary>
		/// Expands the child node based upon the names given in the queue.
		/// </summary>
		/// <param name="startNode"> parent where the expansion shall take place.</param>
		/// <param name="names">Names in a queue which will expanded.</param>
		/// <returns>Returns the file object related to the expanded node.</returns>
		private ArchiveFileNode ExpandChildNodes(LandaliaTreeBaseNode startNode, Queue<string> names)
		{
			var node = startNode;
			while (names.Count > 0)
			{
				var nameOfNode = names.Dequeue();
				node = FindAndExpandChild(node, nameOfNode);
				if (node == null)
					return null;
			}
			return node as ArchiveFileNode;
		}

		/// <summary>
		/// Matches DisplayName exactly and with case, expanding the first match so that its
		/// children are loaded for the next step.
		/// </summary>
		private LandaliaTreeBaseNode FindAndExpandChild(LandaliaTreeBaseNode parentNode, string nameOfTheNodeToFind)
		{
			LandaliaTreeBaseNode retNode = null;
			foreach (var node in parentNode.Children.OfType<LandaliaTreeBaseNode>())
			{
				if (nameOfTheNodeToFind.Equals(node.DisplayName))
				{
					retNode = node;
					retNode.Expand();
					break;
				}
			}
			return retNode;
		}

		/// <summary>
		/// Resolves the controller that owns the file URI and finds it among the root's direct
		/// children only.
		/// </summary>
		private LandaliaTreeBaseNode FindControllerNode(Uri archiveFileUri)
		{
			var controller = ExternalFilesUtilities.GetArchiveFileParent(AtomsServices, archiveFileUri);
			if(controller == null)
				return null;

			foreach (var childNode in RootNode.Children.OfType<LandaliaTreeBaseNode>())
			{
				if (controller.Equals(childNode.Object))
				{
					childNode.Expand();
					return childNode;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds the path by prepending names while walking up toward the ArchiveRootNode. For
		/// Root→A→B→C, starting at folder C the steps are "C\", then "B\C\", then "A:\B\C\". The
		/// child of the root gets ":\" and other folders get "\". The root itself, or a chain
		/// without a root, gives DefaultKRCProgramsDir.
		/// </summary>
		private string GetArchiveSubPath(ArchiveObjectNode startNode)
		{
			if (!(startNode is ArchiveRootNode))
			{
				string currentPath = string.Empty;

				for (var node = startNode; node != null; node = node.ParentNode as ArchiveObjectNode)
				{
					if (node is ArchiveRootNode)
						return currentPath;

					currentPath = currentPath.Insert(0, node.ArchiveObject.Name +
					                                    (node.ParentNode is ArchiveRootNode ? @":\"
					                                     : node is ArchiveFolderNode ? @"\"
					                                     : string.Empty));
				}
			}

			return DefaultKRCProgramsDir;
		}
		
		/// <summary>
		/// If the source's archive file no longer exists, the source is looked up again through a
		/// URI built from its ArchiveFolderPath; that lookup may return null.
		/// </summary>
		private IExternalFile GetFileToCopy(IExternalFile externalFile)
		{
			var fileToCopy = externalFile.GetArchiveFile();
			if (!fileToCopy.Exists)
			{
				//File not found. Get the handle from KRC\R1\ExternalFiles<archiveFolderPath>
				return ExternalFilesUtilities.GetExternalFile(AtomsServices, ExternalFilesUtilities.CreateArchiveFileUri(externalFile.ArchiveFolderPath));
			}
			return externalFile;
		}

		private DialogResult GetObjectNameFromUser(string nameHint, string editMask, Icon icon, IEnumerable<string> existingNames, out string text)
		{
			return GetObjectNameFromUser(nameHint, editMask, icon, existingNames, out text, null);
		}

		/// <summary>
		/// Shows the name dialog modally over the main UI window. The out text is the chosen name
		/// only on OK, and null otherwise.
		/// </summary>
		private DialogResult GetObjectNameFromUser(string nameHint, string editMask, Icon icon, IEnumerable<string> existingNames, out string text, Func<string, string> validateFunction)
		{
			GetObjectNameForm getObjectNameForm = new GetObjectNameForm
			{
				SelectedName = nameHint,
				EditMask = editMask,
				ExistingNames = existingNames,
				Logger = Logger,
				Icon = icon,
				NameValidationFunction = validateFunction
			};
			
			var result = getObjectNameForm.ShowDialog(EditCommandsComponent.GetMainUIParent(UIFramework));
			text = result == DialogResult.OK ? getObjectNameForm.SelectedName : null;
			
			return result;
		}

		/// <summary>
		/// Imports dropped disk paths that exist as files, so directories and missing paths are
		/// skipped. The finally block refreshes, clears transactions and saves even when the
		/// replace prompt is cancelled.
		/// </summary>
		private bool InsertFileInfo(IDataObject dataObject, ArchiveFolderNode targetNode)
		{
			var fileDropData = dataObject.GetData(DataFormats.FileDrop) as string[];
			if (fileDropData == null || fileDropData.Length == 0)
				return false;

			var archiveSubPath = GetArchiveSubPath(targetNode);

			try
			{
				if (EnsureOverrideAllowed(fileDropData.Select(Path.GetFileName), targetNode))
					return false;
				
				foreach (var fileName in fileDropData)
				{
					var fileInfo = new FileInfo(fileName);
					if (fileInfo.Exists)
					{
						AddExternalFile(fileInfo, targetNode.ExternalFiles.Context, archiveSubPath, targetNode.GetNames().ToArray());
					}
				}
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
				return false;
			}
			finally
			{
				targetNode.RefreshNode(true);
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
				ObjectStore.Solution.Save();
			}

			return true;
		}

		/// <summary>
		/// Runs the template insertion in an "AddingTemplate" session transaction. It reports true
		/// even when the user cancels the name dialog.
		/// </summary>
		private bool InsertTemplate(IDataObject dataObject, ArchiveFolderNode targetNode)
		{
			var template = dataObject.GetData(TemplateDescriptorName) as ITemplate;
			if (template == null)
				return false;

			using (OsTrans sessionTransaction = new OsTrans(ObjectStore, "AddingTemplate"))
			{
				AddExternalFilesFromTemplate(template, targetNode);
				sessionTransaction.EndUpdate();
				ObjectStore.CurrentTransactionDomain.ClearTransactions();
				return true;
			}
		}

		/// <summary>
		/// When you press f1 on an sps / krl screen this event will be triggered.
		/// </summary>
		private void RegisterForFileJumpEvent()
		{
			try
			{
				if (ComponentFramework.IsComponentAvailable(typeof(FileJumpResolver).FullName))
				{
					var component = ComponentFramework.GetComponent(typeof(FileJumpResolver).FullName) as FileJumpResolver;
					if (component != null)
						component.JumpRequested += ComponentOnJumpRequested;
				}
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
			}
		}

		/// <summary>
		/// Resuming triggers a full root refresh; suspending only sets the flag.
		/// </summary>
		private void SuspendNode(bool suspend)
		{
			try
			{
				if (suspend)
				{
					RefreshSuspended = true;
				}
				else
				{
					RefreshSuspended = false;
					RootNode.RefreshNode(true);
				}
			}
			catch (Exception ex)
			{
				DebugLogger.WriteError(ex);
			}
		}

		/// <summary>
		/// Compares the file's parent folder and the target by full name, ignoring case. A file
		/// without an archive file or parent counts as not contained.
		/// </summary>
		private bool TargetFolderContains(IArchiveFolder archiveFolder, IExternalFile externalFile)
		{
			var archiveFile = externalFile.GetArchiveFile();
			if (archiveFile == null || archiveFile.Parent == null)
				return false;

			return string.Equals(archiveFile.Parent.FullName, archiveFolder.FullName, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// For ["a","b"] this gives "- a", a newline, then "- b", with the trailing newline
		/// trimmed.
		/// </summary>
		private string ToNewlineSeparated(IEnumerable<string> values)
		{
			var stringBuilder = new StringBuilder();
			foreach (var value in values)
			{
				stringBuilder.AppendFormat("- {0}", value);
				stringBuilder.AppendLine();
			}

			return stringBuilder.ToString().TrimEnd(Environment.NewLine.ToCharArray());
		}

		/// <summary>
		/// Returns a resource key for the error, or null when the name is accepted. Templates that
		/// have any .dat, .src or .sub file use the module-name error key, and all others use the
		/// file-name error key.
		/// </summary>
		private string ValidateUserName(ITemplate template, string name)
		{
			var platformExtensions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase){ ".dat", ".src", ".sub" };
			var extensions = template.GetFiles().Select(x => x.Extension).ToList();
			var extensionIsPlatformType = extensions.Any(x => platformExtensions.Contains(x));

			string errorMessage;
			if (extensionIsPlatformType)
			{
				if (!template.IsUserNameValid(InsertionContext.Empty, name, out errorMessage))
					return "ErrorInvalidModuleName";
				return null;
			}
			
			if (!template.IsUserNameValid(InsertionContext.Empty, name, out errorMessage))
				return "ErrorInvalidFileName";

			return null;
		}
		#endregion
	}
}
