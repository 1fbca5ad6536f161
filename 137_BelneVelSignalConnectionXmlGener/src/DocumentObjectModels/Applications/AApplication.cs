/*
 * Base for application process-data models. Initialize turns the context's connections into the
 * segments of a ProcessData object. Subclasses decide which signal provider's connections count as
 * their own, through SignalProviderSystemName, and whether access masks are tracked, through
 * MaskSegments. It first makes one segment per owned connection. When masking, it flags segments
 * also touched by other providers. It then merges overlapping or touching segments and sorts them
 * by byte offset, numbering them from 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications
{
  internal abstract class AApplication : IConfigurationDom
  {
    protected abstract bool MaskSegments { get; }
    protected abstract string SignalProviderSystemName { get; }

    public ProcessData ProcessData { get; set; }

    protected IDictionary<IIOSignal, UInt64> StartIndices { get; private set; }


    public virtual void Initialize(IXmlGenerationContext context, object target)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      // Group connections into one big segment, optionally masking content of the segment that is not
      // owned by the application.

      var segments = new List<Segment>();
      // These ids are temporary. They are incremented before use, so the first is 2, and they are
      // replaced after merging.
      var segmentId = 1;
      foreach (var connection in context.Connections)
      {
        if (ConnectionHelper.GetSignalProviderSystemName(connection.Application) != SignalProviderSystemName) continue;
        segmentId++;
        var firstSegment = new Segment(connection, MaskSegments, segmentId);
        segments.Add(firstSegment);
      }

      if (MaskSegments)
      {
        foreach (var connection in context.Connections)
        {
          // Connections on a memory bank with this fixed name never mark a segment as mixed.
          if (connection.Fieldbus.MemoryBank.Name == "VIO-USER-BUS") continue;
          if (ConnectionHelper.GetSignalProviderSystemName(connection.Application) == SignalProviderSystemName) continue;
          Segment relatedSegment = Segment.FindSegment(segments, connection);
          if (relatedSegment == null) continue;
          // Every segment that Equals the related one is flagged. Equals compares driver, bus
          // instance, offset and size but not Direction, so segments of both directions covering
          // the same range are flagged.
          foreach (var segment in segments)
          {
            if (segment.MixedAccess) continue;
            if (!segment.Equals(relatedSegment)) continue;
            segment.MixedAccess = true;
          }
        }
      }

      // Merge segments This could be sped up by using a datastructure that holds the bytesoffsets in ascending order
      bool changed;
      // Each pass merges at most one pair, then restarts the scan because RemoveAt shifts indices.
      // The loop ends on the first pass with no merge.
      do
      {
        changed = false;

        for (var i = segments.Count - 1; i >= 0; i--)
        {
          var segment1 = segments[i];
          for (var j = segments.Count - 1; j >= 0; j--)
          {
            var segment2 = segments[j];
            if (i == j)
              continue;

            if (segment1.DriverName != segment2.DriverName)
              continue;

            if (segment1.BusInstanceName != segment2.BusInstanceName)
              continue;

            if (segment1.Direction != segment2.Direction)
              continue;

            // Touching ranges merge as well as overlapping ones. For example, offset 2 size 2 and
            // offset 4 size 1 pass both checks and become offset 2 size 3.
            if (segment1.ByteOffset + segment1.ByteSize < segment2.ByteOffset)
              continue;

            if (segment2.ByteOffset + segment2.ByteSize < segment1.ByteOffset)
              continue;

            // With masking, a mixed segment never merges with an unmixed one. The kept segment
            // therefore already has the right MixedAccess.
            if (MaskSegments && segment1.MixedAccess != segment2.MixedAccess)
              continue;

            var newByteOffset = Math.Min(segment1.ByteOffset, segment2.ByteOffset);
            var newByteSize = Math.Max(segment1.ByteOffset + segment1.ByteSize, segment2.ByteOffset + segment2.ByteSize) - newByteOffset;

            var newIndex = Math.Min(i, j); // Store in the smaller index
            var toDelete = Math.Max(i, j); // Erase from the bigger index

            var segment = segments[newIndex];
            segment.ByteOffset = newByteOffset;
            segment.ByteSize = newByteSize;

            // Append recomputes each mask's ByteNr against the smallest original segment offset in
            // the combined list.
            if (MaskSegments)
              segment.AccessMasks = AccessMask.Append(segment1.AccessMasks, segment2.AccessMasks);

            segments.RemoveAt(toDelete);
            changed = true;
            break;
          }

          if (changed)
            break;
        }
      } while (changed);

      segments.Sort((segment1, segment2)  => segment1.ByteOffset.CompareTo(segment2.ByteOffset));

      // Ids are reassigned in ascending byte-offset order, starting at 0.
      segmentId = 0;
      foreach (var segment in segments)
        segment.SegmentId = segmentId++;

      if (MaskSegments)
      {
        foreach (var segment in segments)
        {
          // Masks are kept only for mixed-access segments of this one provider, collapsed by
          // Merge. All other segments drop them and write no AccessMask elements.
          if ((SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter") && (segment.MixedAccess))
            segment.AccessMasks = AccessMask.Merge(segment.AccessMasks);
          else
            segment.AccessMasks = null;
        }
      }

      // The ids were given in offset order, so this sort leaves the order unchanged.
      segments.Sort((segment1, segment2) => segment1.SegmentId.CompareTo(segment2.SegmentId));

      ProcessData = new ProcessData(segments);
    }
  }
}
