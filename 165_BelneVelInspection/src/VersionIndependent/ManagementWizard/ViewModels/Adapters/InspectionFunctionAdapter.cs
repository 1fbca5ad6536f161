using System;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters
{
    /// <summary>
    /// Read-only view of an inspection function. It has no parent, so dirty state never propagates
    /// from it.
    /// </summary>
    public class InspectionFunctionAdapter : AdapterBase
    {
        /// <summary>
        /// Initializes a new instance of the InspectionFunctionAdapter class.
        /// </summary>
        public InspectionFunctionAdapter(InspectionFunction inspectionFunction)
            : base(null)
        {
            // No null check is done; every property below dereferences InspectionFunction and
            // throws if it is null.
            this.InspectionFunction = inspectionFunction;
        }

        /// <summary>
        /// Gets the api version of the underlying inspection function
        /// </summary>
        public Version ApiVersion => this.InspectionFunction.ApiVersion;

        /// <summary>
        ///     Gets the default severity of the <see cref="InspectionFunction" />.
        /// </summary>
        public SeverityType DefaultSeverity => this.InspectionFunction.DefaultSeverity;

        /// <summary>
        ///     Gets the description.
        /// </summary>
        public string Description => this.InspectionFunction.Description;

        /// <summary>
        /// Gets the identifier of the underlying inspection function
        /// </summary>
        public Guid Identifier => this.InspectionFunction.Identifier;

        /// <summary>
        ///     Gets the <see cref="InspectionFunction" />.
        /// </summary>
        public InspectionFunction InspectionFunction { get; private set; }

        /// <summary>
        /// Gets the name of the underlying inspection function
        /// </summary>
        public string Name => this.InspectionFunction.Name;

        /// <summary>
        /// Gets the version of the underlying inspection function
        /// </summary>
        public string Version => this.InspectionFunction.Version.NormalizeVersion().ToString(3);
    }
}
