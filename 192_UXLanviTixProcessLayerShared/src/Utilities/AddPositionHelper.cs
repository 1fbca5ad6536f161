/*
 * Exposes path-position geometry operations as static methods that each forward to a swappable
 * IAddPositionHelper instance. Implementation starts out as an AddPositionHelperImplementation
 * created once per process. Every call reads the property at call time, so assigning a different
 * object redirects all later calls from every caller. Nothing here computes a result itself;
 * arguments and out values pass through unchanged.
 */
using System.Collections.Generic;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    public static class AddPositionHelper
    {
        /// <summary>
        /// Declared before Implementation, so the starting instance exists by the time the property
        /// initializer reads it.
        /// </summary>
        private static IAddPositionHelper DefaultImplementation = new AddPositionHelperImplementation();

        /// <summary>
        /// The setter accepts null, after which every forwarding call throws
        /// NullReferenceException.
        /// </summary>
        public static IAddPositionHelper Implementation { get; set; } = DefaultImplementation;

        public static void UpdatePositionDistancesAndDirections(IList<ISnapperPosition> positions)
        {
            Implementation.UpdatePositionDistancesAndDirections(positions);
        }

        public static ISnapperPosition GetNewPositionOnCircle(IPosition start, IPosition via, IPosition end,
            double distanceFromStart)
        {
            return Implementation.GetNewPositionOnCircle(start, via, end, distanceFromStart);
        }

        public static ISnapperPosition GetNewPositionOnLinear(IPosition start, IPosition end,
            double distanceFromStart)
        {
            return Implementation.GetNewPositionOnLinear(start, end, distanceFromStart);
        }

        public static bool CalculateDistancesAndDirections(ISnapperPosition prePreviousPosition,
            ISnapperPosition previousPosition, ISnapperPosition currentPosition, bool previousIsFirstCirc)
        {
            return Implementation.CalculateDistancesAndDirections(prePreviousPosition, previousPosition, 
                currentPosition, previousIsFirstCirc);
        }

        public static ISnapperPosition GetNewViaPositionOnCircle(IPosition oldStart, IPosition oldVia,
            IPosition oldEnd, IPosition newStart, IPosition newEnd)
        {
            return Implementation.GetNewViaPositionOnCircle(oldStart, oldVia, oldEnd, newStart, newEnd);
        }

        /// <summary>
        /// Both out parameters are filled by the implementation; this wrapper only passes them on
        /// to the caller.
        /// </summary>
        public static ISnapperPosition GetNewPositionOnPath(IList<ISnapperPosition> positions,
            int startPositionIndex, out int nextOrPrevPositionIndex,
            out IList<ISnapperPosition> intermediatePositions,
            double distance, double tolerance)
        {
            return Implementation.GetNewPositionOnPath(positions, startPositionIndex, out nextOrPrevPositionIndex,
                out intermediatePositions,
                distance, tolerance);
        }
    }
}
