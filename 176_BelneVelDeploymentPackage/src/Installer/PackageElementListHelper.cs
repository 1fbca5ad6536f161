/*
 * Set operations over package element lists that compare elements by action and target, and a
 * merge that turns elements of an older package into compensation steps. AddCompensationActions
 * changes the Action of manifests in both input lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.DeploymentPackage.Installer {

    public class PackageElementListHelper {

        /// <summary>
        /// Two elements are equal when both Action and ActionParameter match ignoring case;
        /// container and index are ignored. Both manifests must have non-null Action and
        /// ActionParameter.
        /// </summary>
        public class PackageElementInfoComparer : EqualityComparer<PackageElementInfo> {
            public override bool Equals(PackageElementInfo x, PackageElementInfo y) => x.Manifest.Action.Equals(y.Manifest.Action, System.StringComparison.OrdinalIgnoreCase) && x.Manifest.ActionParameter.Equals(y.Manifest.ActionParameter, System.StringComparison.OrdinalIgnoreCase);

            public override int GetHashCode(PackageElementInfo obj) {
                if (obj != null) {
                    return obj.Manifest.Action.ToLowerInvariant().GetHashCode() ^ obj.Manifest.ActionParameter.ToLowerInvariant().GetHashCode();
                }
                return 0;
            }
        }

        /// <summary>
        /// Each old Copy element without an equal new element is handled in one of two ways. If the
        /// new list holds the same parameter with action None, that new element becomes Copy again;
        /// otherwise the old element becomes Delete and is queued. Example: old {Copy a, Copy b},
        /// new {Copy a}; the result is [Delete b, Copy a]. Deletes come first, followed by all new
        /// elements in their original order.
        /// </summary>
        internal static IList<PackageElementInfo> AddCompensationActions(IEnumerable<PackageElementInfo> oldElementInfos,
                                                                IEnumerable<PackageElementInfo> newElementInfos,
                                                                InstallerStrategyConfiguration strategy) {
            var tmpList = new List<PackageElementInfo>();

            var newPackageElementInfos = newElementInfos.ToArray();

            // Except yields distinct elements, so duplicate old entries are handled once. When
            // IgnoreExternalFiles is set, only an AdditionType equal to ExternalFile is skipped.
            foreach(var packageElementInfo in Except(oldElementInfos, newPackageElementInfos)
                .Where(pei => (!strategy.IgnoreExternalFiles || pei.Manifest.AdditionType != BelneVel.Atoms.Device.ExternalFileAdditionType.ExternalFile) && pei.Manifest.Action.Equals("Copy", System.StringComparison.OrdinalIgnoreCase))) {

                var pei = newPackageElementInfos.FirstOrDefault(ne => (ne.Manifest.ActionParameter.Equals(packageElementInfo.Manifest.ActionParameter, System.StringComparison.OrdinalIgnoreCase) 
                                                                        && ne.Manifest.Action.Equals("None", System.StringComparison.OrdinalIgnoreCase)));

                if(pei != null) {
                    pei.Manifest.Action = "Copy";
                }
                else {
                    packageElementInfo.Manifest.Action = "Delete";
                    tmpList.Add(packageElementInfo);
                }
            }

            tmpList.AddRange(newPackageElementInfos);

            return tmpList;
        }

        internal static IList<PackageElementInfo> Except(IEnumerable<PackageElementInfo> first, IEnumerable<PackageElementInfo> second) => first.Except<PackageElementInfo>(second, new PackageElementInfoComparer()).ToList();

        internal static IList<PackageElementInfo> Union(IEnumerable<PackageElementInfo> a, IEnumerable<PackageElementInfo> b) => a.Union(b, new PackageElementInfoComparer()).ToList();
    }
}
