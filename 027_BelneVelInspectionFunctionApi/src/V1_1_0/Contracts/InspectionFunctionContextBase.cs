namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.InspectionFunctionApi.V1_1_0.Logic;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Provides access to the inspection function data that is available during execution of the inspection function.
    /// </summary>
    public class InspectionFunctionContextBase
    {
        private readonly IInspectionFunctionDataProvider inspectionFunctionDataProvider;

        private readonly ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionContextBase" /> class.
        /// </summary>
        /// <param name="container"> The dependency injection container. </param>
        public InspectionFunctionContextBase(
            [NotNull] IContainer container)
            : this(container, new ReadOnlyCollection<InspectionFunctionParameterValue>(new InspectionFunctionParameterValue[] { }))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionContextBase"/> class.
        /// </summary>
        /// <param name="container"> The dependency injection container. </param>
        /// <param name="parameterValues"> A readonly collection of parameter values available during the execution of the inspection function. </param>
        public InspectionFunctionContextBase(
            [NotNull] IContainer container,
            ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // A new data provider is created for each context from the container, so the provider
            // is never null.
            this.inspectionFunctionDataProvider = new InspectionFunctionDataProvider(container);
            // A null collection becomes an empty one, so ParameterValues is never null.
            this.parameterValues = parameterValues ?? new ReadOnlyCollection<InspectionFunctionParameterValue>(new InspectionFunctionParameterValue[] { });
        }

        /// <summary>
        /// Gets the inspection function data provider.
        /// </summary>
        public IInspectionFunctionDataProvider InspectionFunctionDataProvider => this.inspectionFunctionDataProvider;

        /// <summary>
        /// Gets the parameter values that are available during the execution and for validateion of an InspectionFunction.
        /// </summary>
        public ReadOnlyCollection<InspectionFunctionParameterValue> ParameterValues => this.parameterValues;
    }
}
