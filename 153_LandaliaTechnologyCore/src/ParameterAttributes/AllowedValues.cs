/*
 * Restricts a parameter to a mutable list of permitted values and validates candidates against it.
 * Each mutating method raises a change notification for Values after editing the list. Validation
 * compares a candidate with each entry's Value, and the throwing variant wraps the message in an
 * exception tied to the owning Parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class AllowedValues : ParameterAttribute, IAllowedValues, IParameterAttribute, INotifyPropertyChanged, IParameterValidator
    {
        private readonly List<PossibleValue> values;

        public AllowedValues()
            : this(Enumerable.Empty<PossibleValue>())
        {
        }

        public AllowedValues([NotNull] IEnumerable<PossibleValue> values)
        {
            if (values == null) throw new ArgumentNullException("values");
            // Copying into a new list means later changes to the caller's sequence do not affect
            // this instance.
            this.values = new List<PossibleValue>(values);
        }

        /// <summary>
        /// Returns the live list, so edits made through it bypass the notifications raised by the
        /// methods below.
        /// </summary>
        public IList<PossibleValue> Values
        {
            get { return values; }
        }

        public void Clear()
        {
            values.Clear();
            RaisePropertyChanged(nameof (Values));
        }

        public void Add(PossibleValue allowedValue)
        {
            values.Add(allowedValue);
            RaisePropertyChanged(nameof (Values));
        }

        public void Remove(PossibleValue allowedValue)
        {
            // Notification is raised even when the item was not in the list and nothing was
            // removed.
            values.Remove(allowedValue);
            RaisePropertyChanged(nameof (Values));
        }

        /// <summary>
        /// Replaces the contents in place and raises a single notification after all items are
        /// added, not one per item.
        /// </summary>
        public void SetValues(IEnumerable<PossibleValue> allowedValues)
        {
            values.Clear();
            foreach (var possibleValue in allowedValues)
            {
                values.Add(possibleValue);
            }

            RaisePropertyChanged(nameof (Values));
        }

        public string Validate(object value, IParameterValidationContext context)
        {
            // Uses object.Equals, so a boxed 5 matches an allowed 5 but not 5L. An empty list
            // rejects every value; a match returns null, meaning valid.
            return !values.Any(x => object.Equals(x.Value, value)) ? string.Format("The specified value {0} is not allowed.", value) : null;
        }

        public void ValidateWithException(object value, IParameterValidationContext context)
        {
            var validate = Validate(value, context);
            if (validate != null)
                throw new ParameterValidationException(Parameter, validate);
        }
    }
}
