/*
 * Compares ExternalModifiedFile objects by value: two match when their path, modification type,
 * history flag and external file archive folder path all agree.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles
{
    public class ExternalModifiedFileEqualityComparer : IEqualityComparer<ExternalModifiedFile>
    {
        bool IEqualityComparer<ExternalModifiedFile>.Equals(ExternalModifiedFile x, ExternalModifiedFile y)
        {
            // The same reference, including both null, counts as equal.
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return string.Equals(x.Path, y.Path)
                   && x.ModificationType == y.ModificationType
                   && x.IsHistoryAvailable == y.IsHistoryAvailable
                   && x.OptionExternalFile.ArchiveFolderPath.Equals(y.OptionExternalFile.ArchiveFolderPath);
        }

        int IEqualityComparer<ExternalModifiedFile>.GetHashCode(ExternalModifiedFile obj)
        {
            // Joins the four compared fields with '#', so files equal under Equals give the same
            // string and hash.
            return string.Format("{0}#{1}#{2}#{3}", obj.ModificationType, obj.Path, obj.IsHistoryAvailable, obj.OptionExternalFile.ArchiveFolderPath).GetHashCode();
        }
    }
}
