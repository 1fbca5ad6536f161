/*
 * Flattens a routine's statement tree into path view segments that hold only its position
 * statements, in depth-first order. CreateFromRoutine and CreateFromStatement each produce one
 * segment. CreatePartialSegments cuts a window of neighbouring statements around one position
 * statement out of its routine's segment. Failures derived from SystemException are logged at
 * debug level and give an empty result.
 */
using System;
using System.Collections.Generic;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    public class PathSegmentsExtractor : IPathSegmentsExtractor
    {
        /// <summary>
        /// Creates <see cref="IPathViewSegment" />s by routine.
        /// </summary>
        /// <param name="routine"></param>
        /// <returns></returns>
        public IList<IPathViewSegment> CreateFromRoutine(IStatementScope routine)
        {
            if (routine == null)
            {
                return Array.Empty<IPathViewSegment>();
            }
            var segmentList = new List<IPathViewSegment>();
            try
            {
                // All statements of the routine go into this single segment.
                IPathViewSegment segment = new DefaultPathViewSegment();
                foreach (var item in routine.Statements)
                {
                    CreateFromStatement(item, segment);
                }
                // Added only after the whole walk succeeds, so a failure part way through returns
                // an empty list rather than a partial segment.
                segmentList.Add(segment);
            }
            catch (SystemException e)
            {
                log.Debug(e.Message, e);
            }
            return segmentList;
        }

        /// <summary>
        /// Creates <see cref="IPathViewSegment" /> by statement.
        /// </summary>
        /// <param name="item"><see cref="IStatement"/></param>
        /// <returns></returns>
        public IList<IPathViewSegment> CreateFromStatement(IStatement item)
        {
            try
            {
                IPathViewSegment segment = new DefaultPathViewSegment();
                CreateFromStatement(item, segment);
                return new List<IPathViewSegment> { segment };
            }
            catch (SystemException e)
            {
                log.Debug(e.Message, e);
                return Array.Empty<IPathViewSegment>();
            }
        }

        /// <summary>
        /// Creates <see cref="IPathViewSegment" />s by statement.
        /// </summary>
        /// <param name="item"><see cref="IPositionStatement"/></param>
        /// <returns></returns>
        public IList<IPathViewSegment> CreatePartialSegments(IPositionStatement item)
        {
            if (item == null)
            {
                return Array.Empty<IPathViewSegment>();
            }
            // This indexes element 0 of the routine's segments; a null routine or a logged failure
            // gives an empty list here, which yields no segments.
            var allElements = CreateFromRoutine(item.Routine);
            if (allElements.Count == 0)
            {
                return Array.Empty<IPathViewSegment>();
            }
            // If the item is not found and IndexOf gives -1, the window becomes -5..3 and the
            // first four statements are returned.
            var currentStatementIndex = allElements[0].PositionStatements.IndexOf(item);
            IPathViewSegment segment = new DefaultPathViewSegment();

            // Takes up to nine statements: four before the item, the item itself and four after,
            // clipped to the list; for example, index 2 of 10 gives indices 0 to 6.
            var segmentOffsetForward = 4;
            var segmentOffsetBackward = 4;
            var start = currentStatementIndex - segmentOffsetBackward;
            var end = currentStatementIndex + segmentOffsetForward;
            var count = allElements[0].PositionStatements.Count;
            for (var i = start; i <= end; i++)
            {
                if (i >= 0 && i < count)
                {
                    segment.Add(allElements[0].PositionStatements[i]);
                }
            }
            return new List<IPathViewSegment> { segment };
        }

        /// <summary>
        /// Recurses into scopes so nested position statements keep their order, and skips other
        /// statement kinds. A statement that is both a scope and a position statement is treated as
        /// a scope, since that case is tested first.
        /// </summary>
        protected void CreateFromStatement(IStatement item, IPathViewSegment segment)
        {
            if (segment == null)
            {
                return;
            }
            switch (item)
            {
                case IStatementScope _:
                    var itemsStatementScope = (item as IStatementScope)?.Statements;
                    foreach (var itemStatementScope in itemsStatementScope)
                    {
                        CreateFromStatement(itemStatementScope, segment);
                    }
                    return;
                case IPositionStatement _:
                    var itemsPositionStatement = item as IPositionStatement;
                    segment.Add(itemsPositionStatement);
                    return;
            }
        }
        private static readonly ILogger log = LoggerFactory.GetLogger<PathSegmentsExtractor>();
    }

    /// <summary>
    /// Position wrapper whose RcsPosition can only be set from within this assembly.
    /// </summary>
    public class PathViewPosition : IPosition
    {
        public Matrix Position { get; set; }
        public global::LanviTix.MotionSimulationInterface.RrsMotion.IRrsInterpolationPosition RcsPosition { get; internal set; }
    }
}
