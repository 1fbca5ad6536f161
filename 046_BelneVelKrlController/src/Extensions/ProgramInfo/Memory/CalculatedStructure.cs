using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    /// <summary>
    /// A structure where the values of the components are calculated at runtime.
    /// </summary>
    internal class CalculatedStructure : CalculatedStructureBase
    {
        /// <summary>
        /// Arguments are the component name and the original's value or null. A null result makes
        /// the component read as uninitialized.
        /// </summary>
        private readonly Func<string, object, object> calculate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatedStructure"/> class.
        /// </summary>
        /// <param name="originalStructure">The original structure.</param>
        /// <param name="calculate">A method which is used to calculate the component values.
        /// Parameters: name of the component, value which was configured in the original structure or null.
        /// Return value: The value which should be returned to the caller. If null is returned, the component behaves
        /// like not initialized.</param>
        /// <exception cref="ArgumentNullException">calculateComponentValue is null.</exception>
        public CalculatedStructure(IStructure originalStructure, Func<string, object, object> calculate)
            : base(originalStructure)
        {
            this.calculate = calculate ?? throw new ArgumentNullException("calculate");
        }

        /// <summary>
        /// Calculates the value of the specified component.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="defaultValue">The default value
        /// which would be returned if this structure would not have been wrapped.</param>
        /// <returns>
        /// The calculated value or <c>null</c> if the value should behave like it is not initialized.
        /// </returns>
        protected override object CalculateValue(string componentName, object defaultValue)
        {
            // Called on every component read, with no caching.
            return calculate(componentName, defaultValue);
        }
    }
}
