using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
	/// <summary>
	/// Helper Class for calculating positions between Start and End on circle or line.
	/// </summary>
	public interface IAddPositionHelper
	{
		/// <summary>
		/// Getting a new position on a circle between circle start and end.
		/// </summary>
		/// <param name="start">Circle start position.</param>
		/// <param name="via">Circle via position.</param>
		/// <param name="end">Circle end position.</param>
		/// <param name="distanceFromStart">Distance from start to new position.</param>
		ISnapperPosition GetNewPositionOnCircle(IPosition start, IPosition via, IPosition end, double distanceFromStart);

		/// <summary>
		/// Getting a new position on a linear between linear start and end.
		/// </summary>
		/// <param name="start">Linear start position.</param>
		/// <param name="end">Linear end position.</param>
		/// <param name="distanceFromStart">Distance from start to new position.</param>
		ISnapperPosition GetNewPositionOnLinear(IPosition start, IPosition end, double distanceFromStart);

		/// <summary>
		/// Getting a new via position for circles after adding new positions at start or end.
		/// </summary>
		/// <param name="oldStart">Old circle start position.</param>
		/// <param name="oldVia">Old circle via position.</param>
		/// <param name="oldEnd">Old circle end position.</param>
		/// <param name="newStart">New circle start position.</param>
		/// <param name="newEnd">New circle end position.</param>
		ISnapperPosition GetNewViaPositionOnCircle(IPosition oldStart, IPosition oldVia, IPosition oldEnd, IPosition newStart, IPosition newEnd);

		/// <summary>
		/// Getting a new position on a segment's path from a given position.
		/// </summary>
		/// <param name="positions">Positions of the segment.</param>
		/// <param name="startPositionIndex">Start position index.</param>
		/// <param name="nextOrPrevPositionIndex">The next or previous position index if add or subtract reached the end or start of segment. Otherwise the <paramref name="startPositionIndex"/>.</param>
		/// <param name="intermediatePositions">Intermediate positions from start to new position.</param>
		/// <param name="distance">Distance from start position to new position.</param>
		/// <param name="tolerance">Tolerance for updating distances and directions between positions.</param>
		ISnapperPosition GetNewPositionOnPath(IList<ISnapperPosition> positions, int startPositionIndex, out int nextOrPrevPositionIndex, out IList<ISnapperPosition> intermediatePositions, double distance, double tolerance);

		/// <summary>
		/// Update the distances and directions from the start to end of the segment
		/// </summary>
		/// <param name="positions">Positions of the segment.</param>
		void UpdatePositionDistancesAndDirections(IList<ISnapperPosition> positions);

		/// <summary>
		/// Calculate the distance and direction of <paramref name="currentPosition"/> from <paramref name="previousPosition"/> and of <paramref name="previousPosition"/> from <paramref name="prePreviousPosition"/>.
		/// </summary>
		/// <param name="prePreviousPosition">Position that can be omitted.</param>
		/// <param name="previousPosition">Previous position.</param>
		/// <param name="currentPosition">Current position.</param>
		/// <param name="previousIsFirstCirc">Flag if CIRC is the first Statement (PositionStatement.Index==0 -> has no AUX_POINT).</param>
		bool CalculateDistancesAndDirections(ISnapperPosition prePreviousPosition, ISnapperPosition previousPosition, ISnapperPosition currentPosition, bool previousIsFirstCirc);
	}
}
