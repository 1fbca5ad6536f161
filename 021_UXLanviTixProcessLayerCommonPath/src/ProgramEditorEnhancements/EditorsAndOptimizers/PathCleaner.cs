/*
 * Removes consecutive snapper positions whose points coincide within the EqualsThreshold
 * tolerance, both from the path's filtered segments and from a focused segment outside them.
 * Filter reads the path alignment, defaulting to EndBased, and CleanPositions hands each segment
 * to one of three strategies. The start-based and end-based strategies keep the first or the last
 * position of each run of coincident positions. The average-based strategy keeps the last position
 * of each run and merges the surface normals of the run's first and last positions into it.
 * Opposing normals trigger an error at most once per Filter call, through a flag that Filter
 * resets at its start.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using TelveVo.Create3D;
    using TelveVo.UX.PathSnapper;

    using UX.LanviTix.ProcessLayer.Common.Path.Properties;

    using Shared;
    using Shared.Enums;
    using Shared.Extensions;

    public class PathCleaner : IPathFilter, IPathSnapperStage
    {
        /// <summary>
        /// Set after the first opposing-normal message; reset in Filter so each run can report
        /// once.
        /// </summary>
        private bool messageHasAlredyBeenGiven = false;

        private PathAlignment pathAlignment;

        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            this.messageHasAlredyBeenGiven = false;

            if (path == null)
            {
                return;
            }

            var pathAlignmentProp = path.GetProperty(SnapperPropertyNames.PathAlignment);

            // The property value is unboxed directly as PathAlignment; an absent property means
            // EndBased.
            this.pathAlignment = (pathAlignmentProp != null) ? (PathAlignment)pathAlignmentProp.Value : PathAlignment.EndBased;

            foreach (ISnapperSegment segment in path.FilteredSegments)
            {
                // Each segment is cleaned on its own, so positions are never merged across segment
                // boundaries.
                this.CleanPositions(new List<ISnapperSegment> { segment });
            }

            if (snapperFocus?.FilteredFocusedSegment != null && !path.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment))
            {
                this.CleanPositions(new List<ISnapperSegment> { snapperFocus.FilteredFocusedSegment });
            }
        }

        private void CleanPositions(IList<ISnapperSegment> segments)
        {
            foreach (ISnapperSegment segment in segments)
            {
                switch (this.pathAlignment)
                {
                    case PathAlignment.EndBased:
                        this.CleanPositionsStartOrEndBased(segment, true);
                        break;
                    case PathAlignment.AverageBased:
                        this.CleanPositionsAverageBased(segment);
                        break;
                    case PathAlignment.StartBased:
                        this.CleanPositionsStartOrEndBased(segment, false);
                        break;
                    default:
                        throw new NotSupportedException(this.pathAlignment.ToString() + " was not expected in enum PathAlignment");
                }
            }
        }

        /// <summary>
        /// Example with points A, A, A, B: the scan compares index 0 with 1 and 2 (equal) and with
        /// 3 (different), pushing (0,2). The merge then writes the combined normals into index 2
        /// and removes indices 0 and 1, leaving A, B.
        /// </summary>
        private void CleanPositionsAverageBased(ISnapperSegment segment)
        {
            var indizesOfPositionsForRemoval = new Stack<Tuple<int, int>>();
            for (int positionIndexStart = 0; positionIndexStart + 1 < segment.Positions.Count; positionIndexStart++)
            {
                int positionIndexEnd = positionIndexStart;
                int availbleForDelete = -1;

                // Every later position is compared to the run's first position, not to its
                // neighbour, so a run cannot drift beyond the tolerance of its start.
                ISnapperPosition positionToCompareTo = segment.Positions[positionIndexEnd];
                while (positionIndexStart + 1 < segment.Positions.Count)
                {
                    Matrix localPosition = positionToCompareTo.Position;
                    Vector3 position = localPosition.GetP();
                    if (!position.EqualsThreshold(segment.Positions[positionIndexStart + 1].Position.GetP()))
                    {
                        break;
                    }

                    positionIndexStart++;
                    availbleForDelete = positionIndexStart;
                }

                // -1 means the start position had no coincident follower, so nothing is recorded.
                if (availbleForDelete != -1)
                {
                    Tuple<int, int> newIndizesForRemoval = new Tuple<int, int>(positionIndexEnd, availbleForDelete);
                    indizesOfPositionsForRemoval.Push(newIndizesForRemoval);
                }
            }

            // Ranges are popped last-first, so removing a later range never shifts the indices of
            // ranges still on the stack.
            while (indizesOfPositionsForRemoval.Count > 0)
            {
                Tuple<int, int> range = indizesOfPositionsForRemoval.Pop();

                ISnapperPosition pointA = segment.Positions[range.Item1];
                ISnapperPosition pointB = segment.Positions[range.Item2];

                // Only normal slots present in both positions are merged; extra normals of pointB
                // stay as they are, and the normals of positions inside the run are dropped along
                // with those positions.
                int maxSurfaceNormalCountOfPoints = Math.Min(pointA.SurfaceNormals.Count, pointB.SurfaceNormals.Count);
                for (int surfaceNormalCount = 0; surfaceNormalCount < maxSurfaceNormalCountOfPoints; surfaceNormalCount++)
                {
                    Vector3 newSurfaceNormal = pointA.SurfaceNormals[surfaceNormalCount] + pointB.SurfaceNormals[surfaceNormalCount];

                    // A zero-length sum means the two normals cancel out; pointB then keeps its
                    // own normal and the error message is raised.
                    if (newSurfaceNormal.Length > double.Epsilon)
                    {
                        newSurfaceNormal.Normalize();
                        pointB.SurfaceNormals[surfaceNormalCount] = newSurfaceNormal;
                    }
                    else
                    {
                        this.GiveMessageOfOpposingNormals();
                    }
                }

                // Removing at Item1 repeatedly deletes Item1 through Item2 − 1, so the position at
                // Item2, now carrying the merged normals, survives.
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    segment.Positions.RemoveAt(range.Item1);
                }
            }
        }

        private void CleanPositionsStartOrEndBased(ISnapperSegment segment, bool isEndBased)
        {
            // EndBased removes the earlier of a coincident pair and StartBased the later one. With
            // A1, A2, A3, end-based leaves A3 and start-based leaves A1.
            int removeIndexOffSet = isEndBased ? 0 : 1;
            int positionIndex = 0;
            while (positionIndex + 1 < segment.Positions.Count)
            {
                Matrix localPosition = segment.Positions[positionIndex].Position;
                Vector3 position = localPosition.GetP();
                // The index advances only when the pair differs, so after a removal the new
                // neighbour is checked again and whole runs collapse.
                if (position.EqualsThreshold(segment.Positions[positionIndex + 1].Position.GetP()))
                {
                    segment.Positions.RemoveAt(positionIndex + removeIndexOffSet);
                }
                else
                {
                    positionIndex++;
                }
            }
        }

        private void GiveMessageOfOpposingNormals()
        {
            if (this.messageHasAlredyBeenGiven == false)
            {
                try
                {
                    // The service is resolved on demand; an ArgumentNullException from resolution
                    // is swallowed so cleaning continues without a message.
                    Caliburn.Micro.IoC.Get<IMessageService>().AppendMessage(string.Format(CultureInfo.CurrentCulture, Resources.PathCleanerNormalsOpposingErrorMsg), MessageLevel.Error);
                }
                catch (ArgumentNullException)
                {
                    // When caliburn.micro.ioc can not be found throw nothing
                }

                // Set even when sending failed, so there is no retry within the same Filter call.
                this.messageHasAlredyBeenGiven = true;
            }
        }
    }
}
