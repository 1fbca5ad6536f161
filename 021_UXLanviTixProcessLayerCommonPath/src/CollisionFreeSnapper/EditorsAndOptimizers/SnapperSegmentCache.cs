/*
 * Holds a snapshot of snapper path segments and makes it serializable through a data contract. The
 * live SnapperSegments are not data members, so serialization goes through OriginalSegments. Its
 * getter converts the segments to OriginalSegment objects, and its setter rebuilds them.
 * SetSegments takes a snapshot by cloning positions and properties. RestoreSegments writes cloned
 * positions back into a path, matched by segment index. Nested caches are kept in
 * SnapperSegmentCacheChildren.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers
{
  [KnownType(typeof(IOriginalSegment))]
  [DataContract]
  public class SnapperSegmentCache
  {
    private static readonly ILogger Logger = LoggerFactory.GetLogger<SnapperSegmentCache>();

    const string PositionMatrixPropertyName = "PositionMatrix";

    public IList<ISnapperSegment> SnapperSegments { get; private set; }

    [DataMember]
    public IList<IOriginalSegment> OriginalSegments
    {
      get
      {
        // Any exception is logged and the segments converted so far are returned, so a failed save
        // yields a shorter list rather than an error.
        IList<IOriginalSegment> result = [];
        try
        {
          var segments = SnapperSegments;
          if (segments != null)
          {
            ForEachHelper.ForEach(segments, (ISnapperSegment segment) =>
              {
                OriginalSegment original = new();
                ForEachHelper.ForEach(segment.Positions, p =>
                {
                  ISnapperProperty property = p.Properties.FirstOrDefault(pr => pr.Name == PositionMatrixPropertyName);
                  if (property == null)
                  {
                    // Before extraction, each position gets a PositionMatrix property holding its
                    // current pose, so the matrix travels with the serialized properties. This
                    // adds to the live positions' own property lists.
                    property = new OriginalSnapperProperty() { Name = PositionMatrixPropertyName, Value = p.Position };
                    p.Properties.Add(property);
                  }

                  property.Value = p.Position;
                });

                original.Extract(segment);
                result.Add(original);
              });
          }
        }
        catch (Exception e)
        {
          Logger.Error(() => $"Saving failed! {e}");
        }

        return result;
      }

      set
      {
        try
        {
          // A null value leaves the current segments untouched. Otherwise they are replaced, and
          // all rebuilt segments share one new SnapperPath.
          if (value is { } segments)
          {
            ISnapperPath path = new SnapperPath();
            this.SnapperSegments = [];
            ForEachHelper.ForEach(segments, (IOriginalSegment x) =>
            {
              this.SnapperSegments.Add(x.ToSnapperSegment(path));
              var lastSegment = this.SnapperSegments.LastOrDefault();
              if (lastSegment == null)
              {
                return;
              }

              ForEachHelper.ForEach(lastSegment.Positions, pos =>
              {
                var property = pos.Properties.FirstOrDefault(m => m.Name == PositionMatrixPropertyName)?.Value;
                // The saved matrix replaces the pose the conversion produced, and the detected
                // segment type is reset to None on every position.
                if (property is Matrix m)
                {
                  pos.Position = m;
                }

                pos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.None, true);
              });
            });
          }
        }
        catch (Exception e)
        {
          // An exception partway through leaves only the segments rebuilt so far.
          Logger.Error(() => $"Restoring failed! {e}");
        }
      }
    }
    [DataMember]
    public IList<SnapperSegmentCache> SnapperSegmentCacheChildren { get; private set; } = [];

    public void RestoreSegments(IList<ISnapperSegment> pathSegments)
    {
      // Segment i of the cache overwrites the positions of pathSegments[i], so pathSegments needs
      // at least as many entries as the cache. Any further entries are left as they are, and an
      // empty cache changes nothing.
      var index = 0;

      if (SnapperSegments == null)
      {
        return;
      }

      ForEachHelper.ForEach(SnapperSegments, segment =>
      {
        var positions = pathSegments[index].Positions;
        // The positions are added as clones, so later edits to the path do not change the cache.
        positions.Clear();
        ForEachHelper.ForEach(segment.Positions, position => positions.Add(position.Clone()));
        index++;
      });
    }

    public void SetSegments(IList<ISnapperSegment> segments)
    {
      // Each copy gets its own new SnapperPath. The clones keep later edits of the source segments
      // out of the cache.
      this.SnapperSegments = [];

      ForEachHelper.ForEach(segments, segment =>
      {
        var snapperSegment = new SnapperSegment(new SnapperPath());
        ForEachHelper.ForEach(segment.Positions, position => snapperSegment.Positions.Add(position.Clone()));
        ForEachHelper.ForEach(segment.Properties, property => snapperSegment.Properties.Add(property.Clone()));

        this.SnapperSegments.Add(snapperSegment);
      });
    }
  }
}
