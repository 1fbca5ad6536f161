/*
 * Holds a warm-up parameter's value and comparison value, with a difference check chosen by the
 * runtime type of Value.
 */
using System;

using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class WarmupParametersMergeViewModel
    {
        public object CompareValue { get; set; }
        public string DisplayName { get; set; }
        public PropertyDescriptionViewModel PropertyDescriptionViewModel { get; set; }
        public object Value { get; set; }

        /// <summary>
        /// A double differs only by more than 0.5: 10.0 against 10.4 gives false, and 10.0 against
        /// 10.6 gives true. An int or bool must match exactly, and any other type counts as
        /// different. A CompareValue whose type does not match throws InvalidCastException.
        /// </summary>
        public bool ValueDifferent
        {
            get
            {
                if (Value is double doubleValue)
                {
                    return Math.Abs(doubleValue - (double)CompareValue) > 0.5;
                }

                if (Value is int int32Value)
                {
                    return int32Value != (int)CompareValue;
                }

                return !(Value is bool boolValue) || boolValue != (bool)CompareValue;
            }
        }
    }
}
