/*
 * Runs the structure view's context-menu "Add ..." command: it shows a filter dialog for the
 * selected tree node and adds what the user picks under that node. GetCommandState enables the
 * command only when the view's structure provider is an IAddFilter that returns a filter list for
 * the single selected object. DoExecute checks this again, shows the shared dialog, and sorts the
 * picked objects by type into domain objects, machine references and templates. Domain objects and
 * machine references are added to the node as drag data. Templates are copied into an archive
 * folder. Each add runs inside its own object-store transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Templates;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.DocumentsView2;

namespace BelneVel.TreeViews.EditCommands
{
    //
    //  This command controls the structure view context menu <Add ...>
    internal class AddWithFilterCommand : EditBaseCommand
    {
        /// <summary>
        /// Created on first use and reused by later invocations, so DoExecute clears its selection
        /// once it is done.
        /// </summary>
        private AddFilterForm addForm;

        public AddWithFilterCommand(ISite site, string originalCommandName)
            : base(site, originalCommandName)
        {
        }

        private AddFilterForm AddForm
        {
            // The form is created once, with the command's Site as its service provider.
            get { return addForm ?? (addForm = new AddFilterForm { ServiceProvider = Site }); }
        }

        /// <summary>
        /// Returns Disabled when there is no structure view, when the provider is not an
        /// IAddFilter, or when the provider gives a null filter list for the current single
        /// selection.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var singleSelectedObject = UIFramework2.GetSingleSelectedObject();
            if (StructureViewControl == null)
            {
                return CommandStates.Disabled;
            }

            var addFilter = StructureViewControl.StructureProvider as IAddFilter;
            if (addFilter == null || addFilter.GetFilterList(singleSelectedObject) == null)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        protected override void DoExecute(object context, params object[] parameters)
        {
            var singleSelectedObject = UIFramework2.GetSingleSelectedObject();
            var addFilter = StructureViewControl.StructureProvider as IAddFilter;

            // Repeats the GetCommandState test, because the selection or the provider can change
            // between the state query and the execution.
            if (addFilter?.GetFilterList(singleSelectedObject) == null)
            {
                return;
            }

            var landaliaTreeBaseNode = GetSelectedLandaliaTreeBaseNode();
            if (landaliaTreeBaseNode == null)
            {
                return;
            }

            if (ShowAddForm(landaliaTreeBaseNode, addFilter) != DialogResult.OK)
            {
                return;
            }

            if (AddForm.SelectedObjects.Count == 0)
            {
                return;
            }

            // OfType matches by interface, so an object that implements more than one of these
            // types is added by each matching step.
            var selectedDomainObjects = AddForm.SelectedObjects.OfType<IDomainObject>().ToList();
            AddDomainObjectsToSolution(landaliaTreeBaseNode, selectedDomainObjects);

            var selectedMachineReferences = AddForm.SelectedObjects.OfType<IKinematicMachineReference>().ToList();
            AddMachineReferencesToSolution(landaliaTreeBaseNode, selectedMachineReferences);

            var selectedTemplates = AddForm.SelectedObjects.OfType<ITemplate>().ToList();
            AddTemplateToSolution(landaliaTreeBaseNode, selectedTemplates);

            // Resets the reused form so that the next invocation opens with nothing selected.
            AddForm.SelectedObjects.Clear();
            AddForm.SelectedObject = null;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            DoExecute(context, parameters);
        }

        private void AddDomainObjectsToSolution(LandaliaTreeBaseNode landaliaTreeNode, List<IDomainObject> selectedDomainObjects)
        {
            // All selected domain objects are packed into one drag-data object from the clipboard
            // manager.
            var dataObjects = new List<IDataObject>
            {
                ObjectStore.ClipboardManager.GetDragData(selectedDomainObjects.ToArray())
            };

            AddDragDataToTreeNode(landaliaTreeNode, dataObjects);
        }

        /// <summary>
        /// Adds each data object at index -1 inside a transaction started under the command's name.
        /// Controller-limit and localizable errors are logged and rolled back, and the node is
        /// still refreshed. Any other error is rolled back and rethrown.
        /// </summary>
        private void AddDragDataToTreeNode(LandaliaTreeBaseNode landaliaTreeNode, List<IDataObject> dataObjects)
        {
            if (!dataObjects.Any())
            {
                return;
            }

            var startTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf(OriginalName);
            landaliaTreeNode.Expand();

            try
            {
                foreach (var dataObject in dataObjects)
                {
                    landaliaTreeNode.Add(dataObject, -1);
                }

                ObjectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);
            }
            catch (TooManyControllersException e)
            {
                TraceLogger.Error(e.ToString());
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
            }
            catch (LocalizableException le)
            {
                MessageLogger.Write("General", le);
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
            }
            catch
            {
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
                throw;
            }

            // Runs after a commit and also after a handled rollback, so the node shows its current
            // contents and becomes the selected object.
            landaliaTreeNode.DoPostProcessing();
            landaliaTreeNode.RefreshNode(true);
            UIFramework2.SelectedObject = landaliaTreeNode;
        }

        private void AddMachineReferencesToSolution(LandaliaTreeBaseNode landaliaTreeNode, List<IKinematicMachineReference> selectedMachineReferences)
        {
            // Each reference is wrapped under its own data format, so the node's Add can tell it
            // apart from domain-object drag data.
            var dataObjects = selectedMachineReferences.Select<IKinematicMachineReference, IDataObject>(machineRef => new DataObject("BelneVel.KinematicMachineReference", machineRef)).ToList();
            AddDragDataToTreeNode(landaliaTreeNode, dataObjects);
        }

        /// <summary>
        /// Templates are copied after the destination archive folder node inside one transaction.
        /// Any failure rolls back and rethrows. Unlike drag-data adds, no post-processing or
        /// refresh follows.
        /// </summary>
        private void AddTemplateToSolution(LandaliaTreeBaseNode landaliaTreeNode, List<ITemplate> selectedTemplates)
        {
            if (!selectedTemplates.Any())
            {
                return;
            }

            var destinationNode = GetFolderNode(landaliaTreeNode);
            if (destinationNode == null)
            {
                return;
            }

            var startTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf(OriginalName);
            destinationNode.Expand();

            try
            {
                foreach (var template in selectedTemplates)
                {
                    var dataObject = new DataObject("BelneVel.Template", template);
                    destinationNode.Provider.Copy(dataObject, destinationNode, InsertMode.After);
                }

                ObjectStore.CurrentTransactionDomain.CommitTransaction(startTransaction);
            }
            catch
            {
                ObjectStore.CurrentTransactionDomain.RollbackTransaction(startTransaction);
                throw;
            }
        }

        /// <summary>
        /// Returns the node itself when it is a folder, or its parent when it is a file whose
        /// parent is a folder; otherwise null, and no templates are added.
        /// </summary>
        private ArchiveFolderNode GetFolderNode(LandaliaTreeBaseNode landaliaTreeNode)
        {
            var archiveFolderNode = landaliaTreeNode as ArchiveFolderNode;
            if (archiveFolderNode != null)
            {
                return archiveFolderNode;
            }

            var archiveFileNode = landaliaTreeNode as ArchiveFileNode;
            return archiveFileNode?.Parent as ArchiveFolderNode;
        }

        private DialogResult ShowAddForm(NodeObject node, IAddFilter addFilter)
        {
            AddForm.FilterProvider = addFilter;
            // The icon is null when the node image is not an Icon.
            AddForm.Icon = node.Image as System.Drawing.Icon;
            AddForm.ContextName = node.DisplayName;
            AddForm.SelectedObject = node.Object;
            var position = Control.MousePosition;
            // When the mouse is more than 300 pixels from the left edge, the dialog is centred on
            // its parent; otherwise it opens at the mouse.
            if (position.X > 300)
            {
                AddForm.StartPosition = FormStartPosition.CenterParent;
            }
            else
            {
                AddForm.StartPosition = FormStartPosition.Manual;
                // Y is clamped so the form's bottom stays on the primary screen: with Y=1000, a
                // screen height of 1080 and a form height of 400, it opens at Y=680.
                AddForm.Location = new System.Drawing.Point(position.X, Math.Min(position.Y, Screen.PrimaryScreen.Bounds.Height - AddForm.Height));
            }

            AddForm.Site = Site;
            return AddForm.ShowDialog(EditCommandsComponent.GetMainUIParent(UIFramework2));
        }
    }
}
