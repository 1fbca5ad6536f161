using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;
using System.Windows.Data;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters
{
    /// <summary>
    /// The view-model adapter for a InspectionStep.
    /// </summary>
    public class InspectionStepAdapter : AdapterBase
    {
        /// <summary>
        /// Parameters are shown ordered by their definition identifier, independent of the order in
        /// MappedParameters.
        /// </summary>
        private readonly SortDescription parameterIdentifierSortDescription = new SortDescription("ParameterDefinition.Identifier", ListSortDirection.Ascending);

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionStepAdapter" /> class.
        /// </summary>
        /// <param name="inspectionStep">The inspection step.</param>
        /// <param name="inspectionPlanAdapter">Parent.</param>
        /// <param name="isInspectionFunctionInstalled">if set to <c>true</c> [is inspection function installed].</param>
        /// <exception cref="ArgumentNullException">inspectionStep.is null.</exception>
        public InspectionStepAdapter(
            [NotNull] InspectionStep inspectionStep,
            [NotNull] InspectionPlanAdapter inspectionPlanAdapter,
            bool isInspectionFunctionInstalled)
            : base(inspectionPlanAdapter)
        {
            if (inspectionStep == null)
            {
                throw new ArgumentNullException("inspectionStep");
            }

            if (inspectionPlanAdapter == null)
            {
                throw new ArgumentNullException("inspectionPlanAdapter");
            }

            // Comment, SeverityType and the fallback properties dereference the configuration
            // without checks, so a null configuration is rejected up front.
            if (inspectionStep.InspectionStepConfiguration == null)
            {
                throw new ArgumentNullException("inspectionStep.InspectionStepConfiguration");
            }

            InspectionStep = inspectionStep;
            IsInstalled = isInspectionFunctionInstalled;

            ParameterAdapters = new ObservableCollection<ParameterAdapter>();

            // Adapters are built once here; parameters added to the step later are not reflected
            // in ParameterAdapters.
            foreach (var mappedParameter in inspectionStep.MappedParameters)
            {
                ParameterAdapters.Add(new ParameterAdapter(mappedParameter, this));
            }

            // GetDefaultView returns the view shared by every binding to this collection, so the
            // sort description applies wherever ParameterAdapters is bound.
            ParameterAdaptersCollectionView = CollectionViewSource.GetDefaultView(ParameterAdapters);
            ParameterAdaptersCollectionView.SortDescriptions.Add(parameterIdentifierSortDescription);
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment
        {
            get
            {
                return InspectionStep.InspectionStepConfiguration.Comment;
            }
            set
            {
                if (InspectionStep.InspectionStepConfiguration.Comment == value)
                {
                    return;
                }
                InspectionStep.InspectionStepConfiguration.Comment = value;
                IsDirty = true;
                FirePropertyChanged(() => Comment);
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                var inspectionFunction = InspectionStep.InspectionFunction;
                return inspectionFunction == null ? string.Empty : inspectionFunction.Description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has parameters.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has parameters; otherwise, <c>false</c>.
        /// </value>
        public bool HasParameters
        {
            get
            {
                return InspectionStep.MappedParameters.Count > 0;
            }
        }

        /// <summary>
        /// Gets the inspection function identifier.
        /// </summary>
        /// <value>The inspection function identifier.</value>
        public Guid InspectionFunctionIdentifier
        {
            get
            {
                var inspectionFunction = InspectionStep.InspectionFunction;
                // When the inspection function is not resolved, the identifier, name and version
                // stored in the step configuration are shown instead.
                return inspectionFunction == null ? 
                    InspectionStep.InspectionStepConfiguration.InspectionFunctionIdentifier : 
                    inspectionFunction.Identifier;
            }
        }

        /// <summary>
        /// Gets the name of the inspection function.
        /// </summary>
        /// <value>The name of the inspection function.</value>
        public string InspectionFunctionName
        {
            get
            {
                var inspectionFunction = InspectionStep.InspectionFunction;
                return inspectionFunction == null ?
                    InspectionStep.InspectionStepConfiguration.InspectionFunctionName :
                    inspectionFunction.Name;
            }
        }

        /// <summary>
        /// Gets the encapsulated inspection step.
        /// </summary>
        /// <value>The inspection step.</value>
        public InspectionStep InspectionStep { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is installed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is installed; otherwise, <c>false</c>.
        /// </value>
        public bool IsInstalled { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                // Without a plan adapter as parent the step is reported as disabled; project plans
                // are never editable.
                var parentSafe = Parent as InspectionPlanAdapter;
                if (parentSafe == null)
                {
                    return false;
                }
                return IsInstalled && !parentSafe.IsProjectInspectionPlan;
            }
        }

        /// <summary>
        /// Gets the parameter adapters collection view.
        /// </summary>
        public ICollectionView ParameterAdaptersCollectionView { get; }

        /// <summary>
        /// Gets the parameter adapters.
        /// </summary>
        /// <value>The parameter adapters.</value>
        public ObservableCollection<ParameterAdapter> ParameterAdapters { get; }

        /// <summary>
        /// Gets the severity type.
        /// </summary>
        /// <value>The severity type.</value>
        public SeverityType SeverityType
        {
            get
            {
                return InspectionStep.InspectionStepConfiguration.SeverityType;
            }
            set
            {
                var configuration = InspectionStep.InspectionStepConfiguration;
                if (configuration.SeverityType == value)
                {
                    return;
                }
                configuration.SeverityType = value;
                IsDirty = true;
                FirePropertyChanged(() => SeverityType);
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get
            {
                var inspectionFunction = InspectionStep.InspectionFunction;
                // Versions are normalized and cut to three components, so both sources display in
                // the same major.minor.build form.
                return inspectionFunction == null ? InspectionStep.InspectionStepConfiguration.InspectionFunctionVersion.NormalizeVersion().ToString(3) : inspectionFunction.Version.NormalizeVersion().ToString(3);
            }
        }

        /// <summary>
        /// Resets the is dirty flag (recursively).
        /// </summary>
        internal void ResetIsDirty()
        {
            IsDirty = false;
            // Parameter adapters are cleared along with the step, so a saved step reports no dirty
            // children.
            ParameterAdapters.ForEach(parameterAdapter =>
            {
                parameterAdapter.IsDirty = false;
            });
        }
    }
}
