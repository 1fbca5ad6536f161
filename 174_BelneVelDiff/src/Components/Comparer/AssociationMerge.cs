/*
 * Holds a comparison result together with the reflected property it relates to; both are fixed at
 * construction and exposed read-only, and ToString prints them side by side.
 */
using System.Reflection;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Components.Comparer
{
    internal class AssociationMerge
    {
        private readonly PropertyInfo propertyInfo;
        private readonly IComparisonResult result;

        public AssociationMerge(IComparisonResult result, PropertyInfo propertyInfo)
        {
            this.result = result;
            this.propertyInfo = propertyInfo;
        }

        public PropertyInfo PropertyInfo
        {
            get { return propertyInfo; }
        }

        public IComparisonResult Result
        {
            get { return result; }
        }

        public override string ToString()
        {
            return string.Format("PropertyInfo: {0}, Result: {1}", PropertyInfo, Result);
        }
    }
}
