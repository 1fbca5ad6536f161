/*
 * Binds a referenced variable parameter and a name pattern to a parameter, and both are required.
 * The constructor rejects a pattern that is not a valid format string or whose formatted result
 * starts with a digit.
 */
using System;
using System.Linq;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class UniqueVariableNameBehaviourAttribute : ParameterAttribute, IUniqueVariableNameBehaviour
    {
        private string namePattern;

        public UniqueVariableNameBehaviourAttribute(IVariableCommandParameter referencedParameter, string pattern)
        {
            ReferencedParameter = referencedParameter ?? throw new ArgumentNullException(nameof(referencedParameter));
            NamePattern = pattern ?? throw new ArgumentNullException(nameof(pattern));
            ValidatePattern(pattern);
        }

        private void ValidatePattern(string pattern)
        {
            try
            {
                // Formats the pattern with 1 in the placeholder, so "Var{0}" gives "Var1" and
                // passes, while "{0}Var" gives "1Var" and is rejected. An empty result makes First
                // throw InvalidOperationException, which is not caught here.
                if (char.IsDigit(string.Format(pattern, 1).First()))
                {
                    throw new ArgumentException("Invalid name pattern " + pattern, nameof(pattern));
                }
            }
            catch (FormatException ex)
            {
                throw new ArgumentException("Invalid name pattern " + pattern, nameof(pattern), ex);
            }
        }

        /// <summary>
        ///     Gets or sets the name pattern.
        /// </summary>
        public string NamePattern
        {
            get => namePattern;
            set
            {
                if (Equals(namePattern, value))
                {
                    return;
                }

                namePattern = value;
                RaisePropertyChanged(nameof(NamePattern));
            }
        }

        /// <summary>
        ///     Gets the referenced parameter for generating the new name.
        /// </summary>
        public IVariableCommandParameter ReferencedParameter { get; }
    }
}
