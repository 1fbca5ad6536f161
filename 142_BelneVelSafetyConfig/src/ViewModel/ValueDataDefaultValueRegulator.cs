using System;

using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// Supplies defaults by reading the parameter's value, as a double, through the parameter
    /// access given at construction.
    /// </summary>
    public class ValueDataDefaultValueRegulator : IDefaultValueRegulator
    {
        #region Fields

        private readonly IParameterAccess parameterAccess;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueDataDefaultValueRegulator"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// parameterAccess
        /// </exception>
        public ValueDataDefaultValueRegulator(IParameterAccess parameterAccess)
        {
            if (parameterAccess == null)
            {
                throw new ArgumentNullException(nameof(parameterAccess));
            }

            this.parameterAccess = parameterAccess;
        }

        #endregion Constructors

        #region IDefaultValueRegulator Members

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <param name="safeGridParamId">The safe grid param id.</param>
        public double GetDefaultValue(string safeGridParamId)
        {
            // Whatever parameterAccess returns for this SafeGrid id is used as the default,
            // converted by GetParameterValue<double>.
            return this.parameterAccess.GetParameterValue<double>(safeGridParamId);
        }

        #endregion IDefaultValueRegulator Members
    }
}
