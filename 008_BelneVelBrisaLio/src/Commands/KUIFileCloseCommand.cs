/*
 * Closes the open solution after offering to save it. Close closes the solution only when Closing
 * returns true. False means OnSaving vetoed, saving failed or the user cancelled, and the solution
 * stays open. Before saving or discarding, Closing closes open FDT UI controls, and it prunes
 * unused clipboard option catalogs. The command is enabled only while a solution is open and the
 * WorkspaceProgramming workspace is active.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.BrisaLio.Commands
{
    /// <summary>
    /// Aktive Solution/Package schließen
    /// </summary>
    public class KUIFileCloseCommand : Command, IFileCloseCommand
    {
        private readonly IObjectStore service;
        private readonly IObjectStoreUI2 serviceUI;
        private readonly IWorkspaceManagement workspaceManager;

        public KUIFileCloseCommand(string commandName, IObjectStore service, IWorkspaceManagement workspaceManager)
        {
            this.service = service;
            this.workspaceManager = workspaceManager;
            this.serviceUI = service.GetService<IObjectStoreUI2>();
            OriginalName = commandName;
        }

        /// <summary>
        /// A solution that is already closed counts as a successful close, so this returns true.
        /// </summary>
        public bool Close()
        {
            if (!service.Solution.IsOpen)
            {
                return true;
            }
            if (!Closing())
            {
                return false;
            }
            service.Solution.Close();
            return true;
        }

        public bool Closing()
        {
            if (!service.Solution.IsOpen)
            {
                return true;
            }
            // Records that OnSaving already ran on the clean path, so the Yes branch does not call
            // it a second time.
            bool saved = false;
            // A clean solution still has its UI controls closed and OnSaving called. If OnSaving
            // returns false, closing is aborted.
            if (!service.Solution.IsDirty)
            {
                CloseAllUiControls();
                if (!service.Solution.OnSaving())
                {
                    return false;
                }
                saved = true;
            }
            // IsDirty is read again after Validate instead of reusing the first check, so the
            // prompt reflects the state after validation.
            service.Validate(true);
            if (service.Solution.IsDirty)
            {
                // For a connection string ending in Cell1.xml, the prompt shows Cell1.
                var fileName = Path.GetFileNameWithoutExtension(service.Solution.ConnectionString);
                var question = string.Format(Properties.Resources.QuestionSaveProject, fileName);
                var rslt = System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Form.ActiveForm,
                                           question, Properties.Resources.TxtCaptionProjectManager,
                                           System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                // Yes saves and then prunes catalogs, No closes the UI controls and leaves the
                // changes unsaved, and Cancel aborts the close.
                switch (rslt)
                {
                    case System.Windows.Forms.DialogResult.Yes:
                        CloseAllUiControls();
                        if (!saved && !service.Solution.OnSaving())
                        {
                            return false;
                        }
                        if (!serviceUI.SaveSolution(true))
                        {
                            return false;
                        }
                        RemoveUnusedOptionCatalogs(service.Solution);
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        CloseAllUiControls();
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        return false;
                }
            }
            else
            {
                // On the clean path catalogs are pruned without a prompt, and this may itself save
                // the solution.
                RemoveUnusedOptionCatalogs(service.Solution);
            }
            return true;
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return service.Solution.IsOpen && workspaceManager.ActiveWorkspace != null && workspaceManager.ActiveWorkspace.SystemName == "WorkspaceProgramming" ?
                         CommandStates.Enabled : CommandStates.Disabled;
        }

        /// <summary>
        /// entfernt alle Optionskataloge, die in der Solution nicht benutzt werden.
        /// </summary>
        /// <param name="solution">Die Solution, welche überprüft werden soll.</param>
        internal static void RemoveUnusedOptionCatalogs(ISolution solution)
        {
            // Gathers the original catalog names of every option description and active device
            // under the device controllers of the working project's cells. Distinct drops
            // duplicates.
            var catalogs = solution.Catalogs;
            var catalogNames = solution.WorkingProject.Children.OfType<ICell>().SelectMany(c => c.Children()).
                OfType<IDeviceController>().SelectMany(d => d.Children()).Where(d => d is IOptionDescription || d is IActiveDevice).Select(o => o.GetOriginalCatalogName()).Distinct();

            // Only clipboard catalogs are candidates, and the ones named clpcat and prjcat are
            // always kept. catalogNames is a deferred query, evaluated again for each catalog
            // tested.
            foreach (var cat in catalogs.Values.Where(v => v.IsClipboardObject && v.Name != "clpcat" && v.Name != "prjcat" && !catalogNames.Contains(v.Name)))
            {
                solution.RemoveCatalog(cat);
            }

            // Removing catalogs can leave the solution dirty, and in that case it is saved at
            // once.
            if (solution.IsDirty)
            {
                solution.Save();
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Does nothing unless the same conditions as GetCommandState hold. The result of Close
            // is ignored.
            if (GetCommandState(context, parameters) == CommandStates.Enabled)
            {
                Close();
            }
        }

        private void CloseAllUiControls()
        {
            var container = service.GetService<ISyritiaFdtContainer>();
            if (container != null && container.Project != null)
            {
                container.CloseAllUiControls();
            }
        }
    }
}
