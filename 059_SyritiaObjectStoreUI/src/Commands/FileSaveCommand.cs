using System.ComponentModel;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.Components;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Saves active solution in a document window.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public partial class FileSaveCommand : ObjectStoreUICommand, IFileSaveCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileSaveCommand"/> class.
		/// </summary>
		/// <param name="component">The ObjectStore UI Component.</param>
		public FileSaveCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name.
			OriginalName = "File.Save";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileSaveCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">The ObjectStore UI component.</param>
		public FileSaveCommand(IObjectStoreUI2 objectStoreUI)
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
			// False because a menu save is not part of closing the application.
			Save(false);
		}

		/// <summary>
		/// Gets the command state.
		/// </summary>
		/// <param name="context">If executed from a Composite Element (ContextMenu or Toolbar) it is the UIFramework.ISelectedObject that contains the Control that represents the Element.</param>
		/// <param name="parameters">No parameters are required.</param>
		/// <returns>Command state.</returns>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Enabled only when an open solution has unsaved changes.
			if (Solution == null || !Solution.IsOpen || !Solution.IsDirty)
				return CommandStates.Disabled;
			return CommandStates.Enabled;
		}
	}
}
