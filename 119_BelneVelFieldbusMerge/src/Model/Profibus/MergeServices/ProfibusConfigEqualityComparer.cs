/*
 * Compares Profibus configs by their variables, internal topology and master-slave bus list. The
 * same reference counts as equal, and null or a different runtime type counts as unequal.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Hashing;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices
{
    internal sealed class ProfibusConfigEqualityComparer : IEqualityComparer<ProfibusConfig>
    {
        public bool Equals(ProfibusConfig x, ProfibusConfig y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null)
            {
                return false;
            }

            if (y == null)
            {
                return false;
            }

            if (x.GetType() != y.GetType())
            {
                return false;
            }

            return Equals(x.DtmVariables, y.DtmVariables) && Equals(x.InternalTopology, y.InternalTopology) &&
                EnumerableExtensions.EnumerableEqual(x.MasterSlaveBus, y.MasterSlaveBus);
        }
        /// <summary>
        /// Hashes the same three parts that Equals compares, so equal configs get equal hashes; a
        /// null argument fails on the first property read.
        /// </summary>
        public int GetHashCode(ProfibusConfig obj) => (int)HashCodeBuilder.With(HashCode.Init, obj.DtmVariables)
               .With(obj.InternalTopology)
               .WithMany(obj.MasterSlaveBus);
    }
}
