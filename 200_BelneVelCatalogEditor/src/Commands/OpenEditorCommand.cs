/*
 * A command that only reports a state derived from the component's Infos flags; executing it
 * changes nothing. The state is Disabled without a loaded solution, Checked while the editor is
 * visible, and Enabled otherwise.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CatalogEditor.Gui;
using BelneVel.CatalogEditor.ViewModel;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.WorkVisual;
using BelneVel.AFApplicationCore;
using BelneVel.CatalogEditor.Gui.SetProperties;
using BelneVel.AtomsServices;

namespace BelneVel.CatalogEditor.Commands
{
    public class OpenEditorCommand : Command
    {
        private readonly ElementEditorComponent component;
        private const string name = "CatalogEditor.OpenEditorCommand";

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenEditorCommand"/> class.
        /// </summary>
        /// <param name="component">ElementEditorComponent instance holding the the component</param>
        public OpenEditorCommand(ElementEditorComponent component)
        {
            // The component is stored without a null check, so a null here surfaces as an
            // exception on the first GetCommandState call.
            this.component = component;
            this.OriginalName = OpenEditorCommand.name;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            //do nothing
        }

        public override CommandStates GetCommandState(
            object context,
            params object[] parameters)
        {
            // The solution check comes first, so a visible editor still reports Disabled when no
            // solution is loaded.
            if (!this.component.Infos.SolutionLoaded)
            {
                return CommandStates.Disabled;
            }

            return this.component.Infos.EditorVisible
                ? CommandStates.Checked
                : CommandStates.Enabled;
        }
    }
}
