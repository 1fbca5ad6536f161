/*
 * Stamps a fixed set of properties onto a snapper path and onto the positions of its segments, as
 * one pipeline stage. Filter first writes every entry of the property dictionary onto the path
 * under its own name. It then walks the path's filtered segments, plus the focused segment when it
 * is not among them. On each position it sets only those properties whose name appears in the
 * position map, under the mapped name. With no path, only the focused segment receives the
 * position properties. Both dictionaries are set once in the constructor and reused by every call.
 */
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class ActionPropertyAttachment : IPathFilter, IPathSnapperStage
    {
        #region Data

        /// <summary>
        /// Each key supplies the property name and value; the mapped PropertyInformation supplies
        /// the temporary and visible flags used for both path and position writes.
        /// </summary>
        private readonly Dictionary<IProperty, PropertyInformation> _pathProperties;
        /// <summary>
        /// Maps a path property name to the name it is written under on positions; property names
        /// absent from this map are never copied to positions.
        /// </summary>
        private readonly IDictionary<string,string> _positionPropertiesMap;

        #endregion

        #region Constructors

        public ActionPropertyAttachment(Dictionary<IProperty, PropertyInformation> pathProperties,                                       
                                       IDictionary<string, string> positionPropertiesMap)
        {
            // Null arguments become empty dictionaries, so Filter and CopyPropertiesToSegment need
            // no null checks; an empty map means no position is touched.
            _pathProperties = pathProperties ?? new Dictionary<IProperty, PropertyInformation>();
            _positionPropertiesMap = positionPropertiesMap ?? new Dictionary<string, string>();
        }

        #endregion
        #region Methods

        #region IPathFilter

        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            var current = snapperFocus?.FilteredFocusedSegment;
            if (path == null)
            {
                if (current != null)
                {
                    CopyPropertiesToSegment(current);
                }
                return;
            }

            _pathProperties.Keys.ToList().ForEach(t =>
            {
                PropertyInformation propInfo = _pathProperties[t];
                path.SetPropertyValue(t.Name, t.Value, propInfo.IsTemporary, propInfo.IsVisible);
            });
            List<ISnapperSegment> segments = path.FilteredSegments.ToList();
            // The focused segment is added when it is not in the filtered list, so it gets the
            // same position properties; it may be null here and is skipped by the check in the
            // loop.
            if (!path.FilteredSegments.Contains(current))
            {
                segments.Add(current);
            }
            segments.ForEach(s =>
            {
                if (s != null)
                {
                    CopyPropertiesToSegment(s);
                }
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// For example, with map {"Speed" -&gt; "PosSpeed"} and path property Speed=5, every
        /// non-null position gets PosSpeed=5 with the same temporary and visible flags.
        /// </summary>
        private void CopyPropertiesToSegment(ISnapperSegment segment)
        {
            _pathProperties.Keys.ToList().ForEach(t =>
            {
                if (_positionPropertiesMap.ContainsKey(t.Name))
                {
                    PropertyInformation propInfo = _pathProperties[t];
                    segment.Positions.ToList().ForEach(p =>
                    {
                        if (p != null)
                        {
                            p.SetPropertyValue(_positionPropertiesMap[t.Name], t.Value, propInfo.IsTemporary, propInfo.IsVisible);
                        }
                    });
                }
            });
        }

        #endregion

        #endregion
    }
}
