/*
 * Pairs a declared parameter with the value chosen for it.
 */
using JetBrains.Annotations;
using System;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    public sealed class InspectionFunctionParameterValue
    {
        private readonly InspectionFunctionParameter parameter;

        private object value;

        public InspectionFunctionParameterValue([NotNull] InspectionFunctionParameter parameter, object value)
        {
            if(parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            this.value = value;
            this.parameter = parameter;
        }

        /// <summary>
        /// Settable even inside a ReadOnlyCollection, so values in a context can be changed in
        /// place; nothing checks them against the parameter's type.
        /// </summary>
        public object Value { get => value; set => this.value = value; }

        public InspectionFunctionParameter Parameter => parameter;
    }
}
