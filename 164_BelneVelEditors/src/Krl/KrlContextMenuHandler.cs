/*
 * Adds KRL commands to the base context menu handler: the constructor binds five commands to the
 * editor's text area, and ProvideMenuItems yields the base menu items followed by one item for
 * each of those commands. Binding happens once, at construction, while menu items are built again
 * on each enumeration.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl.Commands;

namespace BelneVel.Editors.Krl
{
	public class KrlContextMenuHandler : DefaultContextMenuHandler
	{
		public KrlContextMenuHandler(KrlEditor krlEditor)
			: base(krlEditor)
		{
			// Binding in the constructor means each command offered by ProvideMenuItems already
			// has its execute and can-execute handlers on the editor.
			this.AttachCommandBindings();
		}

		public override IEnumerable<MenuItem> ProvideMenuItems()
		{
			// This is a lazy iterator, so the base items come first and items are only created
			// when the sequence is enumerated.
			foreach (MenuItem item in base.ProvideMenuItems())
			{
				yield return item;
			}

			yield return this.CreateMenuItemFromCommand(GoToDefinition.Command);
			yield return this.CreateMenuItemFromCommand(KrlEditorCommands.Rename);
			yield return this.CreateMenuItemFromCommand(KrlEditorCommands.FindUsages);
			yield return this.CreateMenuItemFromCommand(KrlEditorCommands.Clean);
			yield return this.CreateMenuItemFromCommand(SwitchView.Command);
		}
		
		private void AttachCommandBindings()
		{
			// The bindings are added to the editing input handler's collection, so the commands
			// are handled through the editor's text area.
			ICollection<CommandBinding> commandBindings = this.Editor.TextArea.DefaultInputHandler.Editing.CommandBindings;

			commandBindings.Add(new CommandBinding(GoToDefinition.Command, GoToDefinition.GoToDefinitionExecute, GoToDefinition.CanGoToDefinition));
			commandBindings.Add(new CommandBinding(KrlEditorCommands.Rename, KrlEditorCommands.RenameExecute, KrlEditorCommands.CanRename));
			commandBindings.Add(new CommandBinding(KrlEditorCommands.FindUsages, KrlEditorCommands.FindUsagesExecute, KrlEditorCommands.CanFindUsages));
			commandBindings.Add(new CommandBinding(KrlEditorCommands.Clean, KrlEditorCommands.CleanExecute, KrlEditorCommands.CanClean));
			commandBindings.Add(new CommandBinding(SwitchView.Command, SwitchView.SwitchViewExecute, SwitchView.SwitchViewCanExecute));
		}
	}
}
