using System;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Inspection.Checksum;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters
{
    /// <summary>
    /// An adapter class that wraps an Inspection Plan (via its contract-class because of version-independent access)
    /// and offers bindable properties for the WPF-UI.
    /// </summary>
    public class InspectionPlanAdapter : AdapterBase
    {
        private readonly IChecksumProvider checksumProvider;
        private bool areAllStepsInstalled;
        private bool hasInvalidName;
        private bool isRunning;
        private bool preventDeployment;
        private bool runAfterCodeGeneration;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionPlanAdapter"/> class.
        /// </summary>
        /// <param name="inspectionPlan">The encapsulated inspection plan.</param>
        public InspectionPlanAdapter(InspectionPlan inspectionPlan)
            : this(inspectionPlan, new ChecksumProvider())
        {
            // The chained constructor has already set these members, so these assignments run a
            // second time and replace the adapter collection and checksum provider with fresh
            // instances.
            InspectionPlan = inspectionPlan;
            InspectionStepAdapters = new ObservableCollection<InspectionStepAdapter>();
            checksumProvider = new ChecksumProvider();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionPlanAdapter"/> class.
        /// (constructor for unittests only)
        /// </summary>
        /// <param name="inspectionPlan">The encapsulated inspection plan.</param>
        /// <param name="checksumProvider">checksum provider to be used to generate checksums</param>
        public InspectionPlanAdapter(InspectionPlan inspectionPlan, IChecksumProvider checksumProvider)
            : base(null)
        {
            InspectionPlan = inspectionPlan;
            InspectionStepAdapters = new ObservableCollection<InspectionStepAdapter>();
            // A null provider falls back to the default implementation, so the getter of Checksum
            // never dereferences null.
            this.checksumProvider = checksumProvider ?? new ChecksumProvider();
        }

        /// <summary>
        /// Gets or sets a value indicating whether all inspection steps are installed.
        /// </summary>
        /// <value><c>true</c> if all investingings steps are installed; otherwise, <c>false</c>.</value>
        public bool AreAllStepsInstalled
        {
            get
            {
                return areAllStepsInstalled;
            }
            set
            {
                if (areAllStepsInstalled == value)
                {
                    return;
                }
                areAllStepsInstalled = value;
                FirePropertyChanged(() => AreAllStepsInstalled);
            }
        }

        /// <summary>
        /// Gets or sets the checksum.
        /// </summary>
        /// <value>The checksum.</value>
        public string Checksum
        {
            get
            {
                // Reading the checksum recomputes it from the current plan configuration and
                // writes it back into the plan, so every read has a side effect on
                // InspectionPlan.Checksum.
                InspectionPlan.Checksum = checksumProvider.GenerateChecksum(InspectionPlanProvider.CreateInspectionPlanConfiguration(InspectionPlan));
                return InspectionPlan.Checksum;
            }
            set
            {
                InspectionPlan.Checksum = value;
                // Unlike the other setters, this one has no equality guard, so assigning the same
                // value still marks the adapter dirty and raises the notification.
                IsDirty = true;
                FirePropertyChanged("Checksum");
            }
        }

        /// <summary>
        /// Gets or sets a description that should be registered on safe-side if the user runs this
        /// inspection plan on another robot (engineering).
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return InspectionPlan.Description;
            }
            set
            {
                if (InspectionPlan.Description == value)
                {
                    return;
                }
                InspectionPlan.Description = value;
                IsDirty = true;
                FirePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has invalid name.
        /// </summary>
        /// <value><c>true</c> if this instance has invalid name; otherwise, <c>false</c>.</value>
        public bool HasInvalidName
        {
            get
            {
                return hasInvalidName;
            }
            set
            {
                if (hasInvalidName == value)
                {
                    return;
                }
                hasInvalidName = value;
                // IsValid depends on this flag, so both notifications are raised with a command
                // requery to refresh the enabled state of commands bound to validity.
                FirePropertyChangedWithCommandRequery(() => HasInvalidName);
                FirePropertyChangedWithCommandRequery(() => IsValid);
            }
        }

        /// <summary>
        /// Gets the immutable identifier.
        /// </summary>
        public Guid Identifier
        {
            get
            {
                return InspectionPlan.Identifier;
            }
        }

        /// <summary>
        /// Gets the inspection plan.
        /// </summary>
        /// <value>The inspection plan.</value>
        public InspectionPlan InspectionPlan { get; }

        /// <summary>
        /// Gets the inspection step adapters.
        /// </summary>
        /// <value>The inspection step adapters.</value>
        public ObservableCollection<InspectionStepAdapter> InspectionStepAdapters { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has been added newly.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been added newly; otherwise, <c>false</c>.
        /// </value>
        public bool IsAddedNewly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this plan is checked in into a KRC Project.
        /// </summary>
        /// <value><c>true</c> if this instance is a project inspection plan; otherwise, <c>false</c>.</value>
        public bool IsProjectInspectionPlan { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                if (isRunning == value)
                {
                    return;
                }
                isRunning = value;
                FirePropertyChangedWithCommandRequery(() => IsRunning);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance all parameters are valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                if (HasInvalidName)
                {
                    return false;
                }
                // Steps without mapped parameters contribute nothing; with no steps or no
                // parameters, All returns true and only the name decides validity.
                var parametersWithoutParameterInheritance = InspectionStepAdapters
                    .Where(step => step.HasParameters)
                    .SelectMany(step => step.ParameterAdapters);

                return parametersWithoutParameterInheritance.All(parameter => parameter.IsValid);
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return InspectionPlan.Name;
            }
            set
            {
                if (InspectionPlan.Name == value)
                {
                    return;
                }
                InspectionPlan.Name = value;
                IsDirty = true;
                FirePropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this plan can be deployed to the robot.
        /// </summary>
        /// <value><c>true</c> if deployment should be prevented; otherwise, <c>false</c>.</value>
        public bool PreventDeployment
        {
            get
            {
                return preventDeployment;
            }
            set
            {
                if (preventDeployment == value)
                {
                    return;
                }
                preventDeployment = value;
                FirePropertyChanged(() => PreventDeployment);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance shold be run after code generation.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance should be run after code generation; otherwise, <c>false</c>.
        /// </value>
        public bool RunAfterCodeGeneration
        {
            get
            {
                return runAfterCodeGeneration;
            }
            set
            {
                if (runAfterCodeGeneration == value)
                {
                    return;
                }
                runAfterCodeGeneration = value;
                FirePropertyChanged(() => RunAfterCodeGeneration);
            }
        }

        /// <summary>
        /// Updates the AreAllStepsInstalled property.
        /// </summary>
        public void UpdateAreAllStepsInstalled()
        {
            // All already returns true for an empty collection, so the Any check only restates
            // that a plan without steps counts as fully installed.
            AreAllStepsInstalled = InspectionStepAdapters.All(isa => isa.IsInstalled) || !InspectionStepAdapters.Any();
        }
    }
}
