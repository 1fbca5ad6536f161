using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     Represents a physical unit used for displaying a parameter.
    /// </summary>
    public class Unit : ParameterAttribute, IUnit
    {
        private string value;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Unit" /> class.
        /// </summary>
        /// <param name="value">
        ///     The value of the unit
        /// </param>
        /// <exception cref="ArgumentNullException">value</exception>
        public Unit([NotNull] string value)
        {
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>
        ///     Gets the value of the unit.
        /// </summary>        
        public string Value
        {
            get => value;
            set
            {
                if (value == this.value)
                {
                    return;
                }

                this.value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }
    }
}
