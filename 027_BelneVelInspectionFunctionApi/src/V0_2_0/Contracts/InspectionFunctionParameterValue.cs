using JetBrains.Annotations;
using System;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// Pairs a declared parameter with a value. The parameter is fixed for life, while the value
    /// can be replaced and may be null.
    /// </summary>
    public sealed class InspectionFunctionParameterValue
    {
        #region Private Fields

        private readonly InspectionFunctionParameter parameter;
        private object value;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionParameterValue" /> class.
        /// </summary>
        /// <param name="parameter">The inspection function parameter.</param>
        /// <param name="value">The value of the inspection function parameter.</param>
        /// <exception cref="ArgumentNullException">Thrown if on or more arguments are null.</exception>
        public InspectionFunctionParameterValue([NotNull] InspectionFunctionParameter parameter, object value)
        {
            // Only the parameter is checked. A null value is allowed here but fails validation
            // later.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            this.value = value;
            this.parameter = parameter;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the value of the inspection function parameter.
        /// </summary>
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

        public InspectionFunctionParameter Parameter
        {
            get
            {
                return this.parameter;
            }
        }
        #endregion
    }
}
