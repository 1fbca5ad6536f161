/*
 * Wraps an existing command so that it compares or merges a repository file with the matching file
 * on the active connection target. The online file is downloaded to a temporary file. The tool
 * parameters are filled in with both paths and titles, and the wrapped command is run with this
 * wrapper as the context. Enabled state is taken from the wrapped command. When the merge executor
 * reports that the tool has closed, the caller's callback runs and the temporary file is deleted.
 * Failures along the way delete the temporary file and show an error box.
 */
namespace BelneVel.WorkOnlineWorkVisual.Commands
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Windows;
	using Syritia.Components;
	using AtomsServices;
	using CoreUtil.ExtensionMethods;
	using CoreUtil.IO;
	using CoreUtil.Logging;
	using Diff.MergeTools.DataContracts;
	using Diff.MergeTools.DataContracts.Enums;
	using Diff.MergeTools.Execution;
	using KrcOnline;
	using Properties;
	using WorkOnline.Connections;
	using WorkOnline.Contracts;
	using ViewModel;
	using WorkVisualCommonUI;

	public class MergeToolCommand : Command
	{
		protected MergeToolCommand(
			WorkOnlineWorkVisualComponent component,
			string commandToWrap,
			string commandName)
		{
			this.Component = component;
			this.WrappedCommandName = commandToWrap;
			this.OriginalName = commandName;
		}

		public MergeToolCommand(WorkOnlineWorkVisualComponent component, Command originalCommand) 
			: this(component, originalCommand.OriginalName, $"WorkOnline.{originalCommand.OriginalName}")
		{
			this.OriginalCommand = originalCommand;
		}

		public WorkOnlineWorkVisualComponent Component{ get; private set; }

		public Command OriginalCommand { get; private set; }
		
		public string WrappedCommandName { get; private set; }

		public ExternalToolType ToolType { get; set; }

		/// <summary>
		/// Created lazily on first use and cached in commandLogger.
		/// </summary>
		internal IOutputWindow TraceLogger => this.commandLogger ?? (this.commandLogger = OutputWindow.GetInstance("BelneVel.WorkOnlineWorkVisual"));

		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			return this.OriginalCommand.GetCommandState(context, parameters);
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			this.OnExecuteOverride(context, parameters);
		}

		protected virtual void OnExecuteOverride(object context, params object[] parameters)
		{
			// These are declared outside the try block so that the catch handlers can report the
			// online path and delete any downloaded temporary file. While they are still empty,
			// DeleteTempFile does nothing.
			var connectionTarget = string.Empty;
			var onlinePath = string.Empty;
			var messageTitle = Properties.Resources.LoadControllerFileGenericErrorTitle;

			try
			{
				var repositoryFile = GetSelectedFile(context, parameters);

				if (repositoryFile == null)
				{
					return;
				}

				var modification = repositoryFile.Repository.GetServiceSafe<IModificationTree>()
													.GetModification(repositoryFile);

				var target = repositoryFile.Repository.GetServiceSafe<IConnectionManager>()
											.GetActiveConnectionTarget();

				onlinePath = modification.OriginalPath;

				connectionTarget = DownloadTargetFile(
					target,
					onlinePath);

				// Any ExternalToolParameter passed in is reused so that its ToolClosed callback is
				// kept. Otherwise a fresh one is created. It is stored in a field for
				// OnExternalToolClosed to use later.
				this.commandParameters = ParseCommandParameter(parameters) ?? new ExternalToolParameter();

				CompleteCommandParameters(
					this.commandParameters,
					repositoryFile,
					modification.OriginalPath,
					connectionTarget);

				// Assigning through the Executor property detaches the handler from any previous
				// executor, so at most one executor's FileMergeFinished is wired to this command.
				this.Executor = new MergeExecutor();

				this.Executor.FileMergeFinished += this.OnExternalToolClosed;

				// The wrapper itself is passed as the context, along with the completed
				// parameters.
				this.OriginalCommand.Execute(this, this.commandParameters);
			}
			catch (TargetNotReachableException exception)
			{
				this.TraceLogger.Error("ConnectionTarget not reachable.");
				this.TraceLogger.Error(exception.ToString());

				DeleteTempFile(connectionTarget);

				LandaliaMessageBox.Show(
					exception.Message,
					messageTitle,
					MessageBoxButton.OK,
					MessageBoxImage.Hand);
			}
			catch (FileNotFoundException exception)
			{
				this.TraceLogger.Error($"File '{onlinePath}' not found.");
				this.TraceLogger.Error(exception.ToString());

				DeleteTempFile(connectionTarget);

				LandaliaMessageBox.Show(
					string.Format(Properties.Resources.LoadControllerFileDoesNotExist, onlinePath),
					messageTitle,
					MessageBoxButton.OK,
					MessageBoxImage.Hand);
			}
			catch (SynchronizationException exception)
			{
				this.TraceLogger.Error("Comparing / Merging the repostiory file with the online version failed.");
				this.TraceLogger.Error(exception.ToString());

				DeleteTempFile(connectionTarget);

				LandaliaMessageBox.Show(
					Properties.Resources.LoadControllerFileGenericError,
					messageTitle,
					MessageBoxButton.OK,
					MessageBoxImage.Hand);
			}
			catch (InvalidOperationException exception)
			{
				this.TraceLogger.Error("Could not get modification for selected file.");
				this.TraceLogger.Error(exception.ToString());
			}
		}

		/// <summary>
		/// Looks for a repository path first, taken from the first string parameter. Otherwise it
		/// uses a context that provides exactly one path. A path equal to the repository root,
		/// compared without regard to case, gives null because the root is not a file. An unknown
		/// repository also gives null.
		/// </summary>
		protected IFile GetSelectedFile(object context, object[] parameters)
		{
			var repositoryPath = parameters?.OfType<string>().FirstOrDefault();

			if (repositoryPath != null)
			{
				return this.Component
					   .RepositoryManager.GetRepository(repositoryPath)?
					   .GetFile(repositoryPath);
			}

			if (context is IFilePathProvider selection &&
				selection.Path != null &&
				selection.Count == 1)
			{
				var repository = this.Component.RepositoryManager.GetRepository(selection.Path);
				if (!selection.Path.Equals(repository?.RootPath, StringComparison.InvariantCultureIgnoreCase))
				{
					return repository?.GetFile(selection.Path);
				}
			}

			return null;
		}

		protected static ExternalToolParameter ParseCommandParameter(object[] parameters)
		{
			// An empty array gives null, and the caller then substitutes a new
			// ExternalToolParameter.
			if (!parameters.Any())
			{
				return null;
			}

			return parameters.OfType<ExternalToolParameter>().FirstOrDefault();
		}

		protected T GetWrappedCommand<T>(string commandName)
			where T : Command
		{
			// The direct cast throws InvalidCastException if the registered command is not a T.
			return (T)this.Component.CommandManager.GetCommandInfo(commandName).Command;
		}
			
		private static void CompleteCommandParameters(
			ExternalToolParameter parameters,
			IFile repositoryFile,
			string originalPath,
			string targetFile)
		{
			var repositoryName = repositoryFile.Repository.Name;
			var repositoryFilePath = repositoryFile.RepositoryPath;
			var onlineFilePath = originalPath;

			// Titles take the form "[repository] - path (label)". For example, repository R1 and
			// file a.src give "[R1] - a.src (" followed by the local-file label and ")".
			var localFileFullName = $"[{repositoryName}] - {repositoryFilePath} ({Properties.Resources.ExternalToolLocalFile})";
			var onlineFileFullName = $"[{repositoryName}] - {onlineFilePath} ({Properties.Resources.ExternalToolOnlineFile})";

			var workingFileInfo = new WorkingFileInfo
			{
				OriginalFileTitle = localFileFullName,
				ComparisonFileTitle = onlineFileFullName
			};

			// The working file: The .src file in the local repository
			parameters.OriginalPath = repositoryFile.FullPath;

			// The comparison file: The copied .src file from the connection target
			parameters.ComparisonPath = targetFile;

			parameters.WorkingFileInfo = workingFileInfo;
		}

		private static void DeleteTempFile(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return;
			}

			File.Delete(path);
		}

		/// <summary>
		/// Checks availability, then existence, and throws FileNotFoundException if the file is
		/// missing. It then copies the remote stream into a new file from Path.GetTempFileName. The
		/// returned path becomes the comparison path and must be deleted later.
		/// </summary>
		private static string DownloadTargetFile(IConnectionTarget connectionTarget, string targetPath)
		{
			connectionTarget.CheckAvailability();

			if (!connectionTarget.FileExists(targetPath))
			{
				throw new FileNotFoundException($"File does not exist {targetPath}");
			}

			string targetFile;

			using (var stream = connectionTarget.OpenRead(targetPath))
			{
				targetFile = Path.GetTempFileName();
				stream.SaveStreamToFile(targetFile);
			}

			return targetFile;
		}

		/// <summary>
		/// Runs the caller's ToolClosed callback with the change flag, then removes the downloaded
		/// comparison file. Clearing Executor unsubscribes this handler.
		/// </summary>
		private void OnExternalToolClosed(
			object sender,
			FileProcessFinishedEventArgs e)
		{
			if (this.commandParameters != null)
			{
				if (this.commandParameters.ToolClosed != null)
				{
					this.commandParameters.ToolClosed(e.HasChanges, this.commandParameters);
				}

				File.Delete(this.commandParameters.ComparisonPath);
			}

			this.Executor = null;
		}

		private MergeExecutor Executor
		{
			get
			{
				return this.executor;
			}

			set
			{
				if (this.executor != null)
				{
					this.executor.FileMergeFinished -= this.OnExternalToolClosed;
				}

				this.executor = value;
			}
		}
		
		private ExternalToolParameter commandParameters;

		private IOutputWindow commandLogger;
		private MergeExecutor executor;
	}
}
