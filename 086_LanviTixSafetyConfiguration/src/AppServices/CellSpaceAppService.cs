/*
 * Keeps the cell-space polygon and its height limits for one controller at a time, working on the
 * space data that the injected provider returns for that controller id. The corners come from a
 * fixed pool of polygon nodes. Adding a corner switches on the first inactive node, and deleting
 * one switches it off and resets its coordinates, so the pool size never changes. Each mutator
 * writes to the model and then raises its event. Corner and height values are stored as
 * invariant-culture strings, and the validation results of the model travel in the event
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;

using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ICellSpaceAppService))]
    public class CellSpaceAppService : ICellSpaceAppService
    {
        /// <summary>
        /// Only dependency and only state; every public method fetches the space data afresh
        /// through it, so nothing is cached between calls.
        /// </summary>
        private readonly ISafetySpaceDataProv spaceModelProvider;

        [ImportingConstructor]
        public CellSpaceAppService([Import(typeof(ISafetySpaceDataProv))]
                                   ISafetySpaceDataProv spaceModelProvider)
        {
            this.spaceModelProvider = spaceModelProvider;
        }

        /// <summary>
        /// Sender conventions differ per call: setters pass the fresh DTO as sender, while
        /// DeleteCorner and the height event of ResetToDefaults pass null.
        /// </summary>
        public event EventHandler<CellSpaceEventArgs> CellSpaceHeightChanged;

        public event EventHandler<CellSpaceCornerEventArgs> CornerAdded;

        public event EventHandler<CellSpaceCornerEventArgs> CornerDeleted;

        public event EventHandler<CellSpaceCornerEventArgs> CornerPositionChanged;

        public void AddCorner(string controllerId)
        {
            // Picks the first node in pool order whose Active flag is false; with nodes 0 and 1
            // active and 2 inactive, corner 2 is added.
            var newAddedCorner = this.GetCellSpaceNodes(controllerId)
                .FirstOrDefault(pn => !pn.Active.CurrentBoolValue);
            // Every node is already active, so the pool is full; the call returns without an event
            // instead of throwing.
            if (newAddedCorner == null)
            {
                return;
            }

            newAddedCorner.Active.CurrentBoolValue = true;
            // Only the flag is set here, so the new corner keeps whatever X and Y it held, which
            // after a delete or reset are the defaults.
            this.CornerAdded?.Invoke(newAddedCorner.AsDto(),
                                     new CellSpaceCornerEventArgs((uint)newAddedCorner.Index, controllerId));
        }

        public void DeleteCorner(uint cornerId, string controllerId)
        {
            // SingleOrDefault throws InvalidOperationException if two nodes share the index; an
            // unknown index gives null.
            var cornerToDelete = this.GetCellSpaceNodes(controllerId)
                .SingleOrDefault(pn => pn.Index == cornerId);
            // Deleting an unknown or already inactive corner is a silent no-op, unlike
            // GetCornerDto and SetCornerPosition, which throw.
            if (cornerToDelete == null || !cornerToDelete.Active.CurrentBoolValue)
            {
                return;
            }

            cornerToDelete.Active.CurrentBoolValue = false;
            // Coordinates are reset so that a later AddCorner reusing this node starts from the
            // default position.
            cornerToDelete.X.ToDefault();
            cornerToDelete.Y.ToDefault();

            this.CornerDeleted?.Invoke(null,
                                       new CellSpaceCornerEventArgs((uint)cornerToDelete.Index, controllerId));
        }

        public ICellSpaceDto GetCellSpaceDto(string controllerId)
        {
            var spaceModel = this.GetSpaceModel(controllerId);
            return spaceModel.AsCellSpaceDto();
        }

        public ICellSpaceCornerDto GetCornerDto(uint cornerId, string controllerId)
        {
            // Same lookup as SetCornerPosition: missing and inactive corners raise
            // ArgumentException with different messages.
            var requiredCorner = this.GetCellSpaceNodes(controllerId)
                .SingleOrDefault(pn => pn.Index == cornerId);
            if (requiredCorner == null)
            {
                throw new ArgumentException("Required cell space corner does not exist.");
            }

            if (!requiredCorner.Active.CurrentBoolValue)
            {
                throw new ArgumentException("Cell space has no such corner.");
            }

            return requiredCorner.AsDto();
        }

        public IEnumerable<ICellSpaceCornerDto> GetCornerDtos(string controllerId)
        {
            // Deferred LINQ: the Active filter runs when the caller enumerates, so it reflects the
            // flags at that moment, not at the time of the call.
            return this.GetCellSpaceNodes(controllerId)
               .Where(pn => pn.Active.CurrentBoolValue)
               .Select(pn => pn.AsDto());
        }

        public IEnumerable<ICellSpaceCornerDto> GetCornerDtosSortedForConvexHull(string controllerId)
        {
            var spaceModel = this.GetSpaceModel(controllerId);
            // Order comes from the model's SortedCellSpacePolygonNodes and is not checked here;
            // this is the sequence IsConvexHullPossible tests.
            return spaceModel.SortedCellSpacePolygonNodes.Select(pn => pn.AsDto());
        }

        public bool IsConvexHullPossible(string controllerId)
        {
            // The set drops repeated node entries before the vertices are walked in a ring.
            var nodes = new HashSet<ISafetyPolygonNode>(
                this.GetSpaceModel(controllerId).SortedCellSpacePolygonNodes).ToArray();

            // The polygon is convex if and only if the sign of the cross product between two consecutive lines of the
            // polygon is either always positive or always negative. This algorithm loops over all line pairs of the
            // polygon and calculates the cross products.
            bool isSignPositive = false;
            bool isSignNegative = false;

            // Loop over all line pairs.
            for (var index = 0; index < nodes.Length; index++)
            {
                // A line is defined by two vertices of the polygon, so three consecutive vertices are required to define
                // two consecutive lines for the cross product.
                ISafetyPolygonNode firstNode = nodes[index % nodes.Length];
                ISafetyPolygonNode secondNode = nodes[(index + 1) % nodes.Length];
                ISafetyPolygonNode thirdNode = nodes[(index + 2) % nodes.Length];

                // Both edge vectors start at the middle vertex. For (0,0), (1,0), (1,1) the
                // vectors are (-1,0) and (0,1), giving a cross product of -1*1 - 0*0 = -1.
                double firstLineX = firstNode.X.Value - secondNode.X.Value;
                double firstLineY = firstNode.Y.Value - secondNode.Y.Value;
                double secondLineX = thirdNode.X.Value - secondNode.X.Value;
                double secondLineY = thirdNode.Y.Value - secondNode.Y.Value;

                // Calculation of the cross product. If the result
                // is positive, the pair of lines is convex.
                // The result is negative, if the pair of lines is concave.
                var crossProductResult = (firstLineX * secondLineY) - (firstLineY * secondLineX);

                // A zero result (three collinear points or repeated coordinates) sets neither
                // flag, so straight runs never make the polygon fail. With no nodes the loop is
                // skipped and true is returned.
                if (crossProductResult > 0)
                {
                    isSignPositive = true;
                }

                if (crossProductResult < 0)
                {
                    isSignNegative = true;
                }

                // If the polygon contains pairs of convex AND concave lines then it is not convex.
                if (isSignNegative & isSignPositive)
                {
                    return false;
                }
            }

            // The polygon is convex, if the sign is either ALWAYS positive or ALWAYS negative.
            return true;
        }

        public uint MaxCornerCount(string controllerId)
        {
            // Counts every node in the pool, active or not, so this is the capacity and not the
            // current corner count.
            return (uint)this.GetCellSpaceNodes(controllerId).Count();
        }

        public void SetCellSpaceZMax(double zMax, string controllerId)
        {
            var spaceModel = this.GetSpaceModel(controllerId);

            // Invariant culture keeps the decimal point fixed, so 2.5 is stored as "2.5" even
            // where the UI culture uses a comma.
            spaceModel.ZMax.CurrentValue = zMax.ToString(CultureInfo.InvariantCulture);
            // The event is raised after the write and carries the result of validating the whole
            // space model, so listeners see the state including the new height.
            this.CellSpaceHeightChanged?.Invoke(spaceModel.AsCellSpaceDto(),
                                                new CellSpaceEventArgs(controllerId, spaceModel.Validate()));
        }

        public void SetCellSpaceZMin(double zMin, string controllerId)
        {
            var spaceModel = this.GetSpaceModel(controllerId);

            spaceModel.ZMin.CurrentValue = zMin.ToString(CultureInfo.InvariantCulture);
            this.CellSpaceHeightChanged?.Invoke(spaceModel.AsCellSpaceDto(),
                                                new CellSpaceEventArgs(controllerId, spaceModel.Validate()));
        }

        public void SetCornerPosition(double x, double y, uint cornerId, string controllerId)
        {
            var requiredCorner = this.GetCellSpaceNodes(controllerId)
                .SingleOrDefault(pn => pn.Index == cornerId);
            if (requiredCorner == null)
            {
                throw new ArgumentException("Required cell space corner does not exist.");
            }

            if (!requiredCorner.Active.CurrentBoolValue)
            {
                throw new ArgumentException("Cell space has no such corner.");
            }

            // X and Y are written before validation so that requiredCorner.Validate() below checks
            // the new position.
            requiredCorner.X.CurrentValue = x.ToString(CultureInfo.InvariantCulture);
            requiredCorner.Y.CurrentValue = y.ToString(CultureInfo.InvariantCulture);

            this.CornerPositionChanged?.Invoke(requiredCorner.AsDto(),
                                               new CellSpaceCornerEventArgs(cornerId,
                                                                            controllerId, requiredCorner.Validate()));
        }

        public void ResetToDefaults(string controllerId)
        {
            // Resets a corner to default, which is invalid and therefore not active.
            foreach (var polygonNode in this.GetCellSpaceNodes(controllerId))
            {
                // Active goes back to its default along with the coordinates, so afterwards the
                // corners are treated as deleted.
                polygonNode.Active.ToDefault();
                polygonNode.X.ToDefault();
                polygonNode.Y.ToDefault();
                // Raised once per node in the pool, including nodes that were already inactive.
                this.CornerPositionChanged?.Invoke(polygonNode.AsDto(),
                                                   new CellSpaceCornerEventArgs((uint)polygonNode.Index, controllerId));
            }

            // Reset the upper and lower height as well as the flag, if the monitoring shall be active or not.
            var spaceModel = this.GetSpaceModel(controllerId);
            spaceModel.CellSpaceMonitoringEnabled.ToDefault();

            spaceModel.ZMax.ToDefault();
            spaceModel.ZMin.ToDefault();
            // Raised with a null sender and no validation result, after the monitoring flag and
            // both heights have been reset.
            this.CellSpaceHeightChanged?.Invoke(null, new CellSpaceEventArgs(controllerId));
        }

        private IEnumerable<ISafetyPolygonNode> GetCellSpaceNodes(string controllerId)
        {
            return this.GetSpaceModel(controllerId).CellSpacePolygonNodes;
        }

        private ISafetySpaceData GetSpaceModel(string controllerId)
        {
            // Resolves the controller id to its space data on each call; what happens for an
            // unknown id depends on the provider.
            return this.spaceModelProvider.GetSpaceData(controllerId);
        }
    }
}
