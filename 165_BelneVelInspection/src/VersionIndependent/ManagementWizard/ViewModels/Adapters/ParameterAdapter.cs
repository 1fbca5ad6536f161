/*
 * Wraps one mapped parameter for editing in the wizard and reports edits up the adapter tree.
 * Reads and writes of Value go straight to the wrapped parameter's configuration, so the adapter
 * keeps no copy of the value. A changed value marks the adapter dirty, which AdapterBase passes on
 * to the parent step adapter. IsValid is a separate flag kept only here, starting as true.
 */
using System;
using System.Linq.Expressions;

using JetBrains.Annotations;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Inspection.VersionIndependent.WizardCommon.ViewModels;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters
{
    public class ParameterAdapter : AdapterBase
    {
        #region Fields

        private readonly BelneVel.InspectionCore.VersionIndependent.Contracts.Data.MappedParameter parameter;

        private bool isValid;

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the ParameterAdapter class.
        /// </summary>
        public ParameterAdapter([NotNull] BelneVel.InspectionCore.VersionIndependent.Contracts.Data.MappedParameter parameter, [NotNull] InspectionStepAdapter parentAdapter)
            : base(parentAdapter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (parentAdapter == null)
            {
                throw new ArgumentNullException("parentAdapter");
            }

            // Value dereferences ParameterConfiguration on every read and write, so an adapter
            // without one is refused here rather than failing later inside a binding.
            if (parameter.ParameterConfiguration == null)
            {
                throw new ArgumentNullException("parameter.ParameterConfiguration");
            }

            this.parameter = parameter;
            this.isValid = true;
        }

        #region Properties

        /// <summary>
        ///     Gets the definition of the parameter.
        /// </summary>
        public ParameterDefinition ParameterDefinition
        {
            get
            {
                return this.parameter.ParameterDefinition;
            }
        }

        /// <summary>
        ///     Gets or sets the configured value of the parameter.
        /// </summary>
        public object Value
        {
            get
            {
                return this.parameter.ParameterConfiguration.Value;
            }

            set
            {
                // The == here compares object references, so a write is skipped only when the same
                // instance, or null over null, is assigned; an equal value held in a different
                // boxed object counts as a change.
                if (this.parameter.ParameterConfiguration.Value == value)
                {
                    return;
                }

                this.parameter.ParameterConfiguration.Value = value;
                // Setting IsDirty adds this adapter to the parent's set of dirty children and
                // makes the parent report dirty too; this happens before the Value notification is
                // raised.
                this.IsDirty = true;
                this.FirePropertyChanged(() => this.Value);
            }
        }

        /// <summary>
        /// Gets or sets if the parameter is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }

            set
            {
                if (this.isValid == value)
                {
                    return;
                }

                this.isValid = value;
                this.FirePropertyChanged(() => this.IsValid);
            }
        }

        #endregion Properties
    }
}
