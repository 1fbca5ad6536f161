using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.Components;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.Commands
{
	/// <summary>
	/// Saves active solution in a document window with a new name or location.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public partial class FileSaveAsCommand : ObjectStoreUICommand, IFileSaveAsCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileSaveAsCommand"/> class.
		/// </summary>
		/// <param name="component">The ObjectStore UI component.</param>
		public FileSaveAsCommand(ObjectStoreUIComponent component)
			: base(component)
		{
			// The command is bound to the UI framework through this name.
			OriginalName = "File.SaveAs";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileSaveAsCommand"/> class.
		/// </summary>
		/// <param name="objectStoreUI">The ObjectStore UI component.</param>
		public FileSaveAsCommand(IObjectStoreUI2 objectStoreUI)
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
			// The result of SaveAs is discarded; failures are left to SaveAs to report.
			SaveAs();
		}

		/// <summary>
		/// Gets the command state.
		/// </summary>
		/// <param name="context">If executed from a Composite Element (ContextMenu or Toolbar) it is the UIFramework.ISelectedObject that contains the Control that represents the Element.</param>
		/// <param name="parameters">No parameters are required.</param>
		/// <returns>Command state.</returns>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Save As needs an open solution but, unlike Save, is enabled for a clean one too.
			if (Solution == null || !Solution.IsOpen)
				return CommandStates.Disabled;
			return CommandStates.Enabled;
		}
	}
}
