namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    #region

    using JetBrains.Annotations;
    using System;

    #endregion

    /// <summary>
    ///     Contains value and the reference to the parameter definition
    /// </summary>
    public sealed class InspectionFunctionParameterValue
    {
        #region fields

        /// <summary>
        /// The parameter reference is fixed at construction and never null; only the value can
        /// change.
        /// </summary>
        private readonly InspectionFunctionParameter parameter;
        private object value;
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionParameterValue"/> class.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">parameter</exception>
        public InspectionFunctionParameterValue([NotNull] InspectionFunctionParameter parameter, object value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The value is not checked against Parameter.ParameterType and may be null.
            this.value = value;
            this.parameter = parameter;
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <value>
        /// The parameter.
        /// </value>
        public InspectionFunctionParameter Parameter => this.parameter;
        #endregion
    }
}
