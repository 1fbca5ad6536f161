using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Closes active solution in a document window.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public class FileCloseCommand : ObjectStoreUICommand, IFileCloseCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileCloseCommand"/> class.
		/// </summary>
		/// <param name="component">The ObjectStore UI component.</param>
		public FileCloseCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name.
			OriginalName = "File.Close";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileCloseCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">The ObjectStore UI component.</param>
		public FileCloseCommand(IObjectStoreUI2 objectStoreUI)
			: this((ObjectStoreUIComponent)objectStoreUI)
		{
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">If executed from a Composite Element (ContextMenu or Toolbar) it is the UIFramework.ISelectedObject that contains the Control that represents the Element.</param>
		/// <param name="parameters">No parameters are required.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{
			try
			{
				Close();
			}
			catch (Exception exc)
			{
				WriteError(exc.Message);
			}
		}

		/// <summary>
		/// Closes the current solution.
		/// </summary>
		/// <returns>True if closed successfully, otherwise false.</returns>
		public bool Close()
		{
			// Closing an already closed solution counts as success, so callers can go on to open
			// or create another.
			if (Solution.IsOpen)
			{
				if (Closing())
				{
					Solution.Close();
					return true;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prepares closing the current active solution and asks whether to save it.
		/// </summary>
		/// <returns>True if the solution may be closed, otherwise false.</returns>
		public bool Closing()
		{
			if (Solution.IsOpen)
			{
				bool onSaving = false;
				// OnSaving runs up front only for a clean solution, so a dirty one has it called
				// at most once, just before saving.
				if (!Solution.IsDirty) // Because we should save only ones OnSaving().
				{
					// OnSaving returning false vetoes the close.
					if (!Solution.OnSaving())
						return false;
					onSaving = true;
				}
				// Checked again because OnSaving may have left the solution clean, in which case
				// no question is asked.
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
					DialogResult result = MessageBox.Show(null,
						text,
						Properties.Resources.TI_Close,
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question);
					// No closes without saving; Cancel keeps the solution open.
					if (result == DialogResult.Yes)
					{
						if (!onSaving && !Solution.OnSaving())
							return false;
						// A failed or cancelled save aborts the close so unsaved changes are kept.
						if (!Component.SaveSolution(true))
							return false;
					}
					else if (result == DialogResult.Cancel)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the command state.
		/// </summary>
		/// <param name="context">If executed from a Composite Element (ContextMenu or Toolbar) it is the UIFramework.ISelectedObject that contains the Control that represents the Element.</param>
		/// <param name="parameters">No parameters are required.</param>
		/// <returns>Command state.</returns>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Close is offered only while a solution is open.
			if (Solution == null || !Solution.IsOpen)
				return CommandStates.Disabled;
			return CommandStates.Enabled;
		}
	}
}
