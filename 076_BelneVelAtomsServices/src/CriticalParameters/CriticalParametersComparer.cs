using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.Contracts.CriticalParameters;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

namespace BelneVel.AtomsServices.CriticalParameters
{
    using CriticalParameters = BelneVel.Contracts.CriticalParameters.CriticalParameters;

    /// <summary>
    /// Provide methods to compare two CRC3 tree
    /// </summary>
    public class CriticalParametersComparer : ICriticalParametersComparer
    {
        /// <summary>
        /// Returns the changes to the CriC3 (CriticalParameters) (changed or deleted and new added in one array)
        /// </summary>
        /// <param name="current">the current CritParam</param>
        /// <param name="comperative">the new CritParam</param>
        public IEnumerable<NamedChecksum> GetChanges(CriticalParameters current, CriticalParameters comperative)
        {
            // The result is a flat list: removed entries, then added entries, then entries whose
            // checksum differs. Master nodes are never compared, only their leaf descendants.
            var changedCrc3Codes = new List<NamedChecksum>();

            var currentChilds = GetChildren(current.MasterNamedChecksum).ToList();
            var comperativeChilds = GetChildren(comperative.MasterNamedChecksum).ToList();

            changedCrc3Codes.AddRange(
                    currentChilds.Except(comperativeChilds, NamedChecksumComparer.GetComparer(false)));
            changedCrc3Codes.AddRange(
                    comperativeChilds.Except(currentChilds, NamedChecksumComparer.GetComparer(false)));

            // Intersect returns the elements from comperativeChilds, so each item holds the new
            // checksum and is compared with the old one.
            var sharedKeys = comperativeChilds.Intersect(currentChilds, NamedChecksumComparer.GetComparer(false));

            changedCrc3Codes.AddRange(
                    sharedKeys.Where(
                            item =>
                                    item.Checksum
                                            != currentChilds.First(originalItem => originalItem.Name == item.Name)
                                                    .Checksum));

            return changedCrc3Codes;
        }

        private static IEnumerable<NamedChecksum> GetChildren(MasterNamedChecksum master)
        {
            var crcs = new List<NamedChecksum>();
            if (master == null)
            {
                return crcs;
            }

            crcs.AddRange(master.ChecksumChildren);

            foreach (var child in master.MasterChecksumChildren)
            {
                crcs.AddRange(GetChildren(child));
            }

            return crcs;
        }

        /// <summary>
        /// Compares two <see cref="NamedChecksum" /> (if flag compareCheck == true, checksum is compared, too)
        /// </summary>
        private class NamedChecksumComparer : IEqualityComparer<NamedChecksum>
        {
            private readonly bool compareChecksum;

            private NamedChecksumComparer(bool compareChecksum)
            {
                this.compareChecksum = compareChecksum;
            }

            /// <summary>
            /// If flag compareCheck (=> ChecksumComparer) is set, only Objects with equal name and checksum are returned true.
            /// </summary>
            /// <returns>
            /// true if the specified objects are equal; otherwise, false.
            /// </returns>
            /// <param name="x">NamedChecksum to compare.</param>
            /// <param name="y">NamedChecksum to compare.</param>
            public bool Equals(NamedChecksum x, NamedChecksum y)
            {
                // Equality is ordinal and case-sensitive, unlike the lookup in the manager. A null
                // Name or Checksum throws.
                return x.Name.Equals(y.Name) && (!this.compareChecksum || x.Checksum.Equals(y.Checksum));
            }

            /// <summary>
            /// Returns a hash code for the specified object.
            /// </summary>
            /// <returns>
            /// A hash code for the specified object.
            /// </returns>
            /// <param name="obj">The <see cref="NamedChecksum" /> for which a hash code is to be returned.</param>
            public int GetHashCode(NamedChecksum obj)
            {
                // The hash must agree with Equals, so the checksum only contributes when it is
                // being compared.
                var sb = new StringBuilder(obj.Name.GetHashCode().ToString());

                if (this.compareChecksum)
                {
                    sb.Append(obj.Checksum.GetHashCode());
                }

                return sb.ToString().GetHashCode();
            }

            public static NamedChecksumComparer GetComparer(bool compareChecksum)
            {
                return new NamedChecksumComparer(compareChecksum);
            }
        }
    }
}
