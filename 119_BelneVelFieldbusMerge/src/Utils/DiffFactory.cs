/*
 * Builds difference records for the comparison helpers. It turns each localized name attribute
 * into display text through the shared resource collector, then wraps that text with the two
 * compared values, with a group of child differences, or with one value and its difference kind.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.FieldbusMerge.Utils
{
    internal class DiffFactory : IDiffFactory<IDifferenceInformation>
    {
        private readonly ResourceCollector resourceCollector;

        public DiffFactory(ResourceCollector resourceCollector)
        {
            this.resourceCollector = resourceCollector;
        }

        public IDifferenceInformation CreateDiff(LocalizedNameAttribute name, object value1, object value2)
        {
            return new DifferenceInformation(resourceCollector.GetVariableLocalizedName(name), value1, value2);
        }

        /// <summary>
        /// A group of nested differences is always marked Changed, whatever kinds its children
        /// carry.
        /// </summary>
        public IDifferenceInformation CreateDiff(LocalizedNameAttribute name, IEnumerable<IDifferenceInformation> diffs)
        {
            return new DifferenceInformation(resourceCollector.GetVariableLocalizedName(name), diffs, DifferenceInformationType.Changed);
        }

        public IDifferenceInformation CreateDiff(LocalizedNameAttribute name, object value, DifferenceInformationType diffType)
        {
            return new DifferenceInformation(resourceCollector.GetVariableLocalizedName(name), value, diffType);
        }
    }
}
