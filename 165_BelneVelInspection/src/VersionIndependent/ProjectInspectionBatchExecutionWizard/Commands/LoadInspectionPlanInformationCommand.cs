namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Commands
{
    using System;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;

    /// <summary>
    /// The command to load the inspection plan information.
    /// </summary>
    public class LoadInspectionPlanInformationCommand : ParameterlessCommandBase
    {
        /// <summary>
        /// The batch configuration view model.
        /// </summary>
        private readonly Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy;

        /// <summary>
        /// The inspection plan provider.
        /// </summary>
        private readonly IInspectionPlanProvider inspectionPlanProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadInspectionPlanInformationCommand"/> class.
        /// </summary>
        /// <param name="batchExecutionConfigurationViewModelLazy"> The batch configuration view model. </param>
        /// <param name="inspectionPlanProvider"> The inspection plan provider. </param>
        public LoadInspectionPlanInformationCommand(
            [NotNull] Lazy<IBatchExecutionConfigurationViewModel> batchExecutionConfigurationViewModelLazy,
            [NotNull] IInspectionPlanProvider inspectionPlanProvider)
        {
            if (batchExecutionConfigurationViewModelLazy == null)
            {
                throw new ArgumentNullException(nameof(batchExecutionConfigurationViewModelLazy));
            }
            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }
            this.batchExecutionConfigurationViewModelLazy = batchExecutionConfigurationViewModelLazy;
            this.inspectionPlanProvider = inspectionPlanProvider;
        }

        /// <summary>
        /// This method determines whether the command can execute.
        /// </summary>
        /// <returns> True if the form can execute. </returns>
        public override bool CanExecute()
        {
            // Enabled only once the configuration view model exists, because Execute writes into
            // it without a null check.
            return this.batchExecutionConfigurationViewModelLazy.Value != null;
        }

        /// <summary>
        /// The execute method.
        /// </summary>
        public override void Execute()
        {
            var configurationViewModel = this.batchExecutionConfigurationViewModelLazy.Value;
            // Plans are sorted by display name, so the list order and the first-item fallback
            // below follow name order, not file order.
            var inspectionPlans = this.inspectionPlanProvider.LoadInspectionPlans(Constants.InspectionPlansDirectoryPath).InspectionPlans.OrderBy(x => x.Name);
            foreach (var inspectionPlan in inspectionPlans)
            {
                // The stored path joins the plans directory with the plan's file name, for example
                // the file "A.xml" becomes the plans directory path plus "\A.xml".
                var planPath = Path.Combine(Constants.InspectionPlansDirectoryPath, inspectionPlan.FileName);
                var planInfo = new InspectionPlanInformation(inspectionPlan.Name, planPath);
                // Plans are appended without clearing the list first, so running this twice lists
                // every plan twice.
                configurationViewModel.InspectionPlanInformation.Add(planInfo);
            }

            // With nothing selected the first plan by name is chosen; with no plans loaded the
            // selection stays null.
            if (configurationViewModel.SelectedInspectionPlanInformation == null)
            {
                configurationViewModel.SelectedInspectionPlanInformation = configurationViewModel.InspectionPlanInformation.FirstOrDefault();
            }
            else
            {
                // A selection is kept by plan name, not by reference, so a plan reloaded under the
                // same name stays selected; if that name is gone the first plan is taken.
                var defaultInspectionPlan = configurationViewModel.InspectionPlanInformation.FirstOrDefault(x => x.InspectionPlanName == configurationViewModel.SelectedInspectionPlanInformation.InspectionPlanName);

                configurationViewModel.SelectedInspectionPlanInformation = defaultInspectionPlan ?? configurationViewModel.InspectionPlanInformation.FirstOrDefault();
            }
        }
    }
}
