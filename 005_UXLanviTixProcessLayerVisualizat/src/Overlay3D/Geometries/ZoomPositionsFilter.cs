/*
 * Thins a position list by keeping the first and last positions and dropping each middle one that
 * is both near the last kept position and turned by less than ArrowSpacing degrees in every arrow
 * direction. The distance limit comes from the application's pixel scale and from ScaleFactor.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public class ZoomPositionsFilter : IPositionFilter
    {
        /// <summary>
        /// Holds the directions of the last kept position, so each candidate is compared with that
        /// position and not with its direct predecessor.
        /// </summary>
        protected IList<Vector3?> lastArrowDirections;
        protected Vector3 lastArrowPosition;
        private IApplication application;

        public double ScaleFactor { get; set; } = 1.0;

        public double ArrowSpacing { get; set; } = 20.0;

        public ZoomPositionsFilter(IArrowHandler arrowHandler)
        {
            this.ArrowHandler = arrowHandler;
        }

        public IList<IPosition> Filter(IList<IPosition> positions)
        {
            IList<IPosition> filteredPositions = new List<IPosition>();

            if (positions == null || positions.Count == 0)
            {
                return filteredPositions;
            }

            double min, scale;
            // GetPixelScale returns min and scale through out parameters, and only these two
            // numbers feed the spacing threshold below.
            this.Application.GetPixelScale(positions, this.TransformationToWorld, out min, out scale, true);

            for (int i = 0; i < positions.Count; i++)
            {
                const double minimumMaxArrowSpacing = 35.0;

                // The threshold grows with the index. For example, min 0.5, scale 0.01, i 10 and
                // ScaleFactor 1 give (0.5 + 0.1) * 35 = 21, which is doubled to 42.
                double maxPointSpacing = (min + (scale * i)) * minimumMaxArrowSpacing * this.ScaleFactor;
                maxPointSpacing *= 2;

                Vector3 position = positions[i].Position.GetP();
                IList<Vector3?> arrowDirections = this.ArrowHandler.CollectDirections(positions[i], 1);

                // Endpoints bypass the private Filter through short-circuiting. Index 0 is always
                // kept, so state left over from an earlier call is overwritten before any
                // comparison uses it.
                if (i == 0 || i == (positions.Count - 1) || !this.Filter(position, arrowDirections, maxPointSpacing, this.ArrowSpacing))
                {
                    this.lastArrowPosition = position;
                    this.lastArrowDirections = arrowDirections;

                    filteredPositions.Add(positions[i]);
                }
            }

            return filteredPositions;
        }

        public Matrix? TransformationToWorld { get; set; }

        /// <summary>
        /// Resolved from the Caliburn.Micro IoC container on first access and cached afterwards.
        /// </summary>
        public IApplication Application => this.application ??= Caliburn.Micro.IoC.Get<IApplication>();

        public IArrowHandler ArrowHandler { get; set; }

        public static double AngleBetween(Vector3 v1, Vector3 v2)
        {
            return MathHelper.ToDegrees(Vector3.AngleBetween(v1, v2));
        }

        public bool ShouldBeFiltred(Vector3 lastPoint, Vector3 currentPoint, Vector3 lastArrowDirection, Vector3 currentArrowDirection, double maxPointSpacing, double maxArrowAngle)
        {
            // A non-positive maxPointSpacing turns off the distance test. Both tests are strict,
            // so a 20 degree turn against a 20 degree limit is kept.
            if (maxPointSpacing <= 0.0 || (currentPoint - lastPoint).Length < maxPointSpacing)
            {
                if (AngleBetween(lastArrowDirection, currentArrowDirection) < maxArrowAngle)
                {
                    return true;
                }
            }

            return false;
        }

        private bool Filter(Vector3 arrowPos, IList<Vector3?> directions, double maxPointSpacing, double maxArrowSpacing)
        {
            // Returning false keeps the position. This happens when directions are missing or when
            // fewer stored directions exist than new ones. Extra stored entries beyond the new
            // count are ignored.
            if (directions == null || directions.Count == 0 || this.lastArrowDirections == null || this.lastArrowDirections.Count < directions.Count)
            {
                return false;
            }

            int i = 0;
#pragma warning disable S3267 // Loops should be simplified with "LINQ" expressions
            foreach (Vector3? row in directions)
            {
                if (!row.HasValue || !this.lastArrowDirections[i].HasValue)
                {
                    return false;
                }

                // The index advances only here, which pairs directions by position. A single
                // failing pair keeps the point.
                if (!this.ShouldBeFiltred(this.lastArrowPosition, arrowPos, this.lastArrowDirections[i++].Value, row.Value, maxPointSpacing, maxArrowSpacing))
                {
                    return false;
                }
            }
#pragma warning restore S3267 // Loops should be simplified with "LINQ" expressions
            return true;
        }
    }
}
