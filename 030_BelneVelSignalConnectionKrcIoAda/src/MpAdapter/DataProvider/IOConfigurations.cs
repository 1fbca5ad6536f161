/*
 * Holds the input and output configuration lists and compares two sets by value. Both lists must
 * match element by element and in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider
{
    /// <summary>
    /// Only the IEquatable overload is defined. Equals(object) and GetHashCode keep their inherited
    /// behaviour.
    /// </summary>
    public class IOConfigurations : IMpIOConfigurations, IEquatable<IMpIOConfigurations>
    {
        public IOConfigurations(IList<IMpIOConfiguration> inputConfigurations, IList<IMpIOConfiguration> outputConfigurations)
        {
            InputConfigurations = inputConfigurations;
            OutputConfigurations = outputConfigurations;
        }

        public IList<IMpIOConfiguration> InputConfigurations { get; private set; }

        public IList<IMpIOConfiguration> OutputConfigurations { get; private set; }

        public override string ToString()
        {
            // Prints counts only, e.g. "InputConfigurations: 2, OutputConfigurations: 3". It needs
            // both lists to be non-null.
            return string.Format("InputConfigurations: {0}, OutputConfigurations: {1}", InputConfigurations.Count,
                OutputConfigurations.Count);
        }

        public bool Equals(IMpIOConfigurations other)
        {
            if (other == null)
                return false;

            // Inputs are checked first, and outputs are compared only if the inputs match.
            if (!CompareIOConfigurationsList(InputConfigurations, other.InputConfigurations))
                return false;

            return CompareIOConfigurationsList(OutputConfigurations, other.OutputConfigurations);
        }

        private static bool CompareIOConfigurationsList(IList<IMpIOConfiguration> list1, IList<IMpIOConfiguration> list2)
        {
            // Two null lists count as equal, while a null list and a non-null list do not.
            if (list1 == null && list2 == null)
                return true;

            if (list1 == null || list2 == null)
                return false;

            if (list1.Count != list2.Count)
                return false;

            // Compares by index using each item's own Equals, so [A, B] against [B, A] is unequal
            // even with the same items.
            if (list1.Where((t, i) => !t.Equals(list2[i])).Any())
                return false;

            return true;
        }
    }
}
