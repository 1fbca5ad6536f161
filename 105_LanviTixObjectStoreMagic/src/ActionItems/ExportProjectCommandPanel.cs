/*
 * Adapts the export action item to the command panel contract. It supplies fixed titles and button
 * texts, exposes the action item's settings object to the view model, and on apply runs the export
 * through the action item's InternalExecute.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Caliburn.Micro;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    /// <summary>
    /// A command panel action for exporting a project.
    /// </summary>
    public class ExportProjectCommandPanel : ICommandPanelAction2
    {
        private readonly ExportProjectActionItem exportProjectActionItem;

        public ExportProjectCommandPanel(ExportProjectActionItem exportProjectActionItem)
        {
            this.exportProjectActionItem = exportProjectActionItem;
            // Same text as the name of ExportProjectCommandPanelViewModel, which presents this
            // panel.
            this.AssociatedModelId = "ExportProjectCommandPanelViewModel";
            this.CanApply = this.CanCancel = true;
        }

        public string Title { get; } = global::LanviTix.ObjectStoreMagic.Properties.Resources.ExportProject;

        public string ApplyButtonText { get; } = global::LanviTix.ObjectStoreMagic.Properties.Resources.Export;

        public string CancelButtonText { get; } = global::LanviTix.ObjectStoreMagic.Properties.Resources.Cancel;

        public bool ApplyAction()
        {
            this.exportProjectActionItem.InternalExecute();

            // Reports finished and true even when the export failed, because failures reach the
            // user through the message service instead.
            this.ActionFinished = true;
            return true;
        }

        public void CancelAction()
        {
            // nothing to do
        }

        /// <summary>
        /// Same instance the action item holds, so edits made through the panel are the ones the
        /// export uses.
        /// </summary>
        public ExportProjectSettings Settings => this.exportProjectActionItem.Settings;

        public void StartAction(EventHandler<ResultCompletionEventArgs> completed = null)
        {
        }

        public string Description { get; }

        public string AssociatedModelId { get; }

        public string AssociatedSiteId { get; }

        public List<IProperty> ActionProperties { get; }

        public bool ActionFinished { get; private set; }

        public string ErrorMessage { get; }

        public string CallingCommandName { get; }

        public bool CanApply { get; }

        public bool CanCancel { get; }
    }
}
