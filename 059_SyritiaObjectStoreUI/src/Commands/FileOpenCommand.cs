using System;
using System.IO;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Opens a solution.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public class FileOpenCommand : ObjectStoreUICommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileOpenCommand"/> class.
		/// </summary>
		/// <param name="component">The ObjectStore UI Component.</param>
		public FileOpenCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name.
			OriginalName = "File.Open";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileOpenCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">The ObjectStore UI Component.</param>
		public FileOpenCommand(IObjectStoreUI2 objectStoreUI)
			: this((ObjectStoreUIComponent)objectStoreUI)
		{
		}

		/// <summary>
		/// Opens the specified solution of the file.
		/// </summary>
		/// <param name="fileName">Name of the solution that should be opened.</param>
		/// <returns><c>true</c> if opening was successfull, otherwise <c>false</c>.</returns>
		public bool Open(string fileName)
		{
			try
			{
				// Close old solution before openening a new one.
				if (Solution.IsOpen)
					if (!Component.CloseSolution())
						return false;
				// If the old solution cannot be closed, the open is abandoned and false is
				// returned.
				Solution.Open(fileName); // Must be executed.
				return true;
			}
			catch (SolutionVersionException exc)
			{
				// Old files are upgraded and then opened again; if the upgraded file still reports
				// an old version, this repeats for as long as Upgrade reports success.
				if (Component.Upgrade(exc.SolutionVersion, fileName))
				{
					WriteInfo(Properties.Resources.SuccessfullyUpgraded, exc.SolutionName, exc.PlatformVersion);
					return Open(fileName);
				}
				else
				{
					WriteError(Properties.Resources.UpgradeFailed, exc.SolutionName, exc.SolutionVersion, exc.PlatformVersion);
					return false;
				}
			}
			catch (FileNotFoundException exc)
			{
				WriteError(exc.Message);
				// A missing file is dropped from the recent file list so it is not offered again.
				Component.RemoveRecentFile(fileName);
				return false;
			}
			catch (Exception)
			{
				WriteError(Properties.Resources.OpenSolutionFailed, fileName);
				return false;
			}
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">The current selected composite element (MainWindow).Actually because of composements this class will be executed directly from the UIFramework and not from such a context.</param>
		/// <param name="parameters">If at least one parameter is specified it is a solution */.ob that must be be opened.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{
			// If a parameter is specified try to open a solution.
			if (parameters != null && parameters.Length != 0)
			{
				// A non-empty string in the first parameter opens that file directly with no
				// dialog; anything else falls through to the dialog.
				string name = parameters[0] as string;
				if (!string.IsNullOrEmpty(name))
				{
					Open(name);
					return;
				}
			}
			if (Solution.IsOpen)
			{
				bool onSaving = false;
				// OnSaving runs up front only for a clean solution, so a dirty one has it called
				// at most once before saving.
				if (!Solution.IsDirty) // Because we should save only ones OnSaving().
				{
					if (!Solution.OnSaving())
						return;
					onSaving = true;
				}
				// Checked again because OnSaving may have left the solution clean.
				if (Solution.IsDirty) // Because OnSaving() may sets IsDirty to false.
				{
					string text;
					if (Solution.SolutionType == SolutionType.Solution)
						text = Properties.Resources.QST_SaveSolution;
					else if (Solution.SolutionType == SolutionType.Catalog)
						text = Properties.Resources.QST_SaveCatalog;
					else if (Solution.SolutionType == SolutionType.Clipboard)
						text = Properties.Resources.QST_SaveCatalog;
					else
						text = Properties.Resources.QST_SaveLexicon;
					DialogResult result = MessageBox.Show(context as Control,
						text,
						Properties.Resources.TI_Close,
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question);
					if (result == DialogResult.Yes)
					{
						if (!onSaving && Solution.OnSaving() == false)
							return;
						FileSaveCommand save = new FileSaveCommand(Component);
						// A failed or cancelled save aborts opening so unsaved changes are kept.
						if (!save.Save(false))
							return;
					}
					else if (result == DialogResult.Cancel)
					{
						return;
					}
				}
			}

			OpenFileDialog openFileDialog = new OpenFileDialog();
			// The dialog filter, extension and folder follow the configured solution type, not the
			// type of the open solution.
			switch (Component.Configuration.SolutionType)
			{
			case SolutionType.Solution:
				openFileDialog.Filter = FileTypes.FilterAllTypesProject;
				openFileDialog.DefaultExt = FileTypes.Project;
				openFileDialog.InitialDirectory = GetRootedPath(Component.Configuration.DefaultSolutionDirectory);
				break;
			case SolutionType.Catalog:
			case SolutionType.Clipboard:
				openFileDialog.Filter = FileTypes.FilterAllTypesCatalog;
				openFileDialog.DefaultExt = FileTypes.Catalog;
				openFileDialog.InitialDirectory = GetRootedPath(Component.Configuration.DefaultCatalogDirectory);
				break;
			case SolutionType.Lexicon:
				openFileDialog.Filter = FileTypes.FilterAllTypesLexicon;
				openFileDialog.DefaultExt = FileTypes.Lexicon;
				openFileDialog.InitialDirectory = GetRootedPath(Component.Configuration.DefaultCatalogDirectory);
				break;
			default:
				openFileDialog.Filter = FileTypes.Filter;
				openFileDialog.DefaultExt = null;
				openFileDialog.InitialDirectory = GetRootedPath(Component.Configuration.DefaultSolutionDirectory);
				break;
			}
			
			// Cancelling the dialog leaves the current solution open.
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Close old solution before opening a new one.
				try
				{
					// The user has already answered the save question, so the old solution is
					// closed here without asking again.
					if (Solution.IsOpen)
						Solution.Close();
					Solution.Open(openFileDialog.FileName); // Must be executed.
				}
				catch (SolutionVersionException exc)
				{
					if (Component.Upgrade(exc.SolutionVersion, openFileDialog.FileName))
					{
						WriteInfo(Properties.Resources.SuccessfullyUpgraded, exc.SolutionName, exc.PlatformVersion);
						// After an upgrade the file is opened through Open, which handles any
						// further version or file errors itself.
						Open(openFileDialog.FileName);
					}
					else
						WriteError(Properties.Resources.UpgradeFailed, exc.SolutionName, exc.SolutionVersion, exc.PlatformVersion);
				}
				catch (InvalidDataException exc)
				{
					WriteError(exc.Message);
				}
				catch (FileNotFoundException exc)
				{
					WriteError(exc.Message);
				}
				catch (Exception)
				{
					WriteError(Properties.Resources.OpenSolutionFailed, openFileDialog.FileName);
				}
			}
		}
	}
}
