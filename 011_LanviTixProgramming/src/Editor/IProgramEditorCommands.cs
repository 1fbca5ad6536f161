/*
 * Gathers the commands a program editor offers: statement menu items, program tree and file
 * operations, KRL import and export, view toggles, project download and upload, and teach actions.
 * Most entries are typed as their concrete command classes. The project transfer, refresh and
 * teach entries are exposed only as IActionItem. Commands can also be fetched by a string
 * identifier, and a context menu can be built by name.
 */
using System.Collections.Generic;
using LanviTix.Programming.Commands;
using LanviTix.Programming.Grouping.Interfaces;
using LanviTix.Programming.Menu;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor
{
	public interface IProgramEditorCommands
	{
		IList<IStatementMenuItem> StatementMenuItems { get; }
      AddDirectoryCommand AddDirectoryCommand { get; }
		AddProgramCommand AddProgramCommand { get; }
		CopyCommand CopyCommand { get; }
		CutCommand CutCommand { get; }
		IActionItem DownloadActiveProgramToProjectCommand { get; }
		IActionItem DownloadSelectionToProjectCommand { get; }
		ExportKrlCommand ExportKrlCommand { get; }
      ImportKrlDirectoryCommand ImportKrlDirectoryCommand { get; }
      ImportKrlFilesCommand ImportKrlFilesCommand { get; }
		IsDataViewActiveCommand IsDataViewActiveCommand { get; }
		IsExtendedProgramsViewActiveCommand IsExtendedProgramsViewActiveCommand { get; }
		IsKrlViewActiveCommand IsKrlViewActiveCommand { get; }
		OpenProgramCommand OpenProgramCommand { get; }
		PasteCommand PasteCommand { get; }
		ProgramTreeDeleteCommand ProgramTreeDeleteCommand { get; }
		IActionItem RefreshProgramsCommand { get; }
		ShowSimulationConfigurationCommand ShowSimulationConfigurationCommand { get; }
		IActionItem UploadActiveProgramFromProjectCommand { get; }
		IActionItem UploadSelectionFromProjectCommand { get; }
		IActionItem TeachDeleteCommand { get; }
		IActionItem TeachPasteCommand { get; }
		IActionItem TeachCopyCommand { get; }
		IActionItem TeachSplitCommand { get; }
		IActionItem TeachNewPathCommand { get; }
		/// <summary>
		/// Looks a command up by its string identifier and returns it as IActionItem, without its
		/// concrete command type.
		/// </summary>
		IActionItem GetCommand(string commandIdentifier);
		/// <summary>
		/// Builds the ContextMenuItems for the menu with the given name.
		/// </summary>
		ContextMenuItems CreateContextMenu(string name);
	}
}
