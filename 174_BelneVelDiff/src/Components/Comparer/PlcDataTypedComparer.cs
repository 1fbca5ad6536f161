/*
 * Compares two PLC nodes, each wrapping a device controller, by splitting them into a project part
 * and a configuration part. Each pair is handed back to the shared compare service, so the parent
 * result ends up holding those two sub-results. Merging a changed node walks its sub-results and
 * merges each one through the same service into a single new merge result. The static recursive
 * checksum walk matches the helper class's version but has no null check, so a null folder throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    public class PlcDataTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Kept so that sub-objects can be compared and merged through the same service the base
        /// class receives.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        public PlcDataTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
        }

        public override Type Type
        {
            get { return typeof (PlcData); }
        }

        internal static IList<byte> BuildChesckSumOnFiles(IArchiveFolder rootFolder)
        {
            List<byte> checkSumBytes = new List<byte>();
            IEnumerable<IArchiveFile> sortedFiles =
                rootFolder.Files.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase);
            
            foreach (IArchiveFile archiveFile in sortedFiles)
            {
                checkSumBytes.AddRange(archiveFile.ComputeCheckSum());
            }

            IEnumerable<IArchiveFolder> sortedSubFolder = rootFolder.Folders.OrderBy(f => f.Name, StringComparer.InvariantCultureIgnoreCase);
            foreach (IArchiveFolder archiveFolder in sortedSubFolder)
            {
                checkSumBytes.AddRange(BuildChesckSumOnFiles(archiveFolder));
            }
            return checkSumBytes;
        }

        /// <summary>
        /// Both arguments must be PlcData or the casts throw. The display name is read from a
        /// resource string through the actual controller's resource service. The project comparison
        /// runs before the configuration comparison, so the sub-results keep that order.
        /// </summary>
        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            PlcData actualPlcData = (PlcData)actual;
            PlcData comparePlcData = (PlcData)compare;

            string resultDisplayName = actualPlcData.Controller.GetService<Syritia.Components.ICommonResourceService2>().GetString("MPToolName@BelneVel.TreeViews.Resources");

            ComparisonResult comparisonResult = new ComparisonResult(actualPlcData, comparePlcData, parentResult)
                                               {
                                                   DisplayName = resultDisplayName
                                               };
            CompareProjectFile(actualPlcData, comparePlcData, comparisonResult);
            CompareSettingsFile(actualPlcData, comparePlcData, comparisonResult);
            return comparisonResult;
        }

        /// <summary>
        /// Merges each sub-result, in sub-result order, under the new merge result, so the project
        /// and configuration parts are each merged by whatever the service picks for their type.
        /// </summary>
        protected override MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            MergeResult tagTableMergeResult = comparisonResult.CreateMergeResult(parentResult);
            foreach (IComparisonResult subResult in comparisonResult.SubResults)
            {
                compareServiceLogic.Merge(subResult, tagTableMergeResult);
            }
            return tagTableMergeResult;
        }

        private void CompareProjectFile(PlcData actualPlcData, PlcData comparePlcData, ComparisonResult parentResult)
        {
            // Fresh PlcProject wrappers start with no checksum. PlcProjectTypedComparer declares
            // PlcProject as its type and fills in CheckSum while comparing.
            PlcProject actualPlcProject = new PlcProject(actualPlcData.Controller);
            PlcProject comparePlcProject = new PlcProject(comparePlcData.Controller);

            compareServiceLogic.Compare(actualPlcProject, comparePlcProject, parentResult, actualPlcProject.DisplayName);
        }

        private void CompareSettingsFile(PlcData actualPlcData, PlcData comparePlcData, ComparisonResult parentResult)
        {
            // The configuration pair is compared under the same parent, after the project pair.
            PlcConfiguration actualPlcProject = new PlcConfiguration(actualPlcData.Controller);
            PlcConfiguration comparePlcProject = new PlcConfiguration(comparePlcData.Controller);

            compareServiceLogic.Compare(actualPlcProject, comparePlcProject, parentResult, actualPlcProject.DisplayName);
        }
    }
}
