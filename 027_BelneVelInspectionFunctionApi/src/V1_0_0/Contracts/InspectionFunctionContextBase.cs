/*
 * Carries what an inspection function works with during a run: a data provider built over the
 * given dependency container and the parameter values for the run. Both are fixed at construction
 * and exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    public class InspectionFunctionContextBase
    {
        private readonly IInspectionFunctionDataProvider inspectionFunctionDataProvider;

        private readonly ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues;

        /// <summary>
        /// Used when a function has no parameters; ParameterValues is then an empty collection.
        /// </summary>
        public InspectionFunctionContextBase([NotNull] IContainer container)
            : this(container, new ReadOnlyCollection<InspectionFunctionParameterValue>(new List<InspectionFunctionParameterValue>()))
        {
        }
 
        public InspectionFunctionContextBase(
            [NotNull] IContainer container, ReadOnlyCollection<InspectionFunctionParameterValue> parameterValues)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Each context makes its own data provider over the container, so two contexts sharing
            // a container do not share a provider instance.
            this.inspectionFunctionDataProvider = new InspectionFunctionDataProvider(container);
            // A null collection is replaced by an empty one, so ParameterValues is never null.
            this.parameterValues = parameterValues
                                   ?? new ReadOnlyCollection<InspectionFunctionParameterValue>(
                                       new List<InspectionFunctionParameterValue>());
        }

        public IInspectionFunctionDataProvider InspectionFunctionDataProvider
        {
            get
            {
                return this.inspectionFunctionDataProvider;
            }
        }

        public ReadOnlyCollection<InspectionFunctionParameterValue> ParameterValues
        {
            get
            {
                return this.parameterValues;
            }
        }
    }
}
