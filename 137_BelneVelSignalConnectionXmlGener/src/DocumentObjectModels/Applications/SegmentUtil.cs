/*
 * Collapses a list of segments into one segment per group of segments sharing direction,
 * mixed-access flag, driver name and bus instance name. GroupByProperties builds the groups in
 * order of first appearance, UnionSegments turns each group into a segment starting at byte offset
 * 0 that spans the furthest byte end and carries the merged access masks, and
 * TransformToSingleSegments renumbers the results.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Contains operations with segments
    /// </summary>
    public static class SegmentUtil
    {
        /// <summary>
        /// Compresses multiple segments into a united one, keep AccessMasks as defined by config
        /// </summary>
        /// <param name="segmentsToTransform">List of segments to transform into single segments</param>
        /// <returns>Compressed list of segments</returns>
        internal static List<Segment> TransformToSingleSegments(this IList<Segment> segmentsToTransform)
        {
            List<Segment> result = new List<Segment>();
            // Result ids run 0, 1, 2… in group order, replacing the ids of the input segments.
            int newSegmentId = 0;
            foreach (IList<Segment> segSort in GroupByProperties(segmentsToTransform))
            {
                // Each group holds at least one segment, so UnionSegments never returns null here.
                Segment compressedSegment = UnionSegments(segSort);
                compressedSegment.SegmentId = newSegmentId++;
                result.Add(compressedSegment);
            }

            return result;
        }

        private static void AddToExistingList(IEnumerable<IList<Segment>> allSegments, Segment segmentToAdd)
        {
            foreach (var list in allSegments)
            {
                // Because CanUnion compares the same four properties for equality, checking only
                // the first member of a list is enough to tell whether the segment belongs there.
                if (list.Any() && CanUnion(list.First(), segmentToAdd))
                {
                    list.Add(segmentToAdd);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the largest ByteOffset + ByteSize, or 0 for no segments; for example, segments
        /// (offset 0, size 4) and (offset 8, size 2) give 10.
        /// </summary>
        private static int CalculateNewByteSize(IEnumerable<Segment> segments)
        {
            int newByteSize = 0;
            foreach (var segment in segments)
            {
                int currentLength = segment.ByteOffset + segment.ByteSize;
                if (currentLength > newByteSize)
                {
                    newByteSize = currentLength;
                }
            }

            return newByteSize;
        }

        private static bool CanUnion(Segment a, Segment b)
        {
            // Direction uses the static Equals, so two null directions count as equal.
            return Equals(a.Direction, b.Direction) && a.MixedAccess.Equals(b.MixedAccess) && a.DriverName.Equals(b.DriverName) && a.BusInstanceName.Equals(b.BusInstanceName);
        }

        private static bool ContainsList(IEnumerable<IEnumerable<Segment>> allSegments, Segment segmentToCheck)
        {
            return allSegments.Any(segmentList => segmentList.Any(segment => CanUnion(segment, segmentToCheck)));
        }

        private static IEnumerable<IList<Segment>> GroupByProperties(IEnumerable<Segment> segments)
        {
            var orderedSegments = new List<IList<Segment>>();
            foreach (Segment segment in segments)
            {
                // When a match exists, AddToExistingList adds the segment to the first matching
                // list; otherwise the segment starts a new group.
                if (ContainsList(orderedSegments, segment))
                {
                    AddToExistingList(orderedSegments, segment);
                }
                else
                {
                    List<Segment> newList = new List<Segment> { segment };
                    orderedSegments.Add(newList);
                }
            }

            return orderedSegments;
        }

        private static Segment UnionSegments(IList<Segment> segments)
        {
            if (!segments.Any())
            {
                return null;
            }

            Segment uniteSegment = new Segment()
            {
                Direction = segments.First().Direction,
                DriverName = segments.First().DriverName,
                SegmentId = 0,
                ByteOffset = 0,
                ByteSize = CalculateNewByteSize(segments),
                AccessMasks = new List<AccessMask>(),
                MixedAccess = segments.First().MixedAccess,
                BusInstanceName = segments.First().BusInstanceName
            };

            // Segments with null AccessMasks add nothing, and each merge assigns a new list.
            foreach (Segment segment in segments)
            {
                if (segment.AccessMasks != null)
                {
                    uniteSegment.AccessMasks = AccessMask.MergeIntoNewList(segment.AccessMasks, uniteSegment.AccessMasks);
                }
            }

            return uniteSegment;
        }
    }
}
