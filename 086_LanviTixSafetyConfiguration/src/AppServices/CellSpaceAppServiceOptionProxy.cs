/*
 * Wraps the core cell-space service and lets most operations through only when the SafeOperation
 * option package is installed for the given controller. Reading the cell-space DTO and subscribing
 * to events are not gated. Event accessors forward to the core service, so handlers attach to the
 * core directly. The proxy also listens for option changes on the provider. When an option is not
 * an update it re-raises the event and then either clears the cell space (option missing) or
 * writes a fixed default square and height range (option present).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ICellSpaceAppServiceOptionProxy))]
    public class CellSpaceAppServiceOptionProxy : ICellSpaceAppServiceOptionProxy
    {
        /// <summary>
        /// The wrapped implementation; the private handler calls it directly, bypassing the option
        /// checks in this class.
        /// </summary>
        private readonly ICellSpaceAppService coreService;

        private readonly ISafetyOptionProvider optionManager;

        [ImportingConstructor]
        public CellSpaceAppServiceOptionProxy([Import(typeof(ISafetyOptionProvider))]
                                              ISafetyOptionProvider optionManager,
                                              [Import(typeof(ICellSpaceAppService))]
                                              ICellSpaceAppService coreService)
        {
            this.optionManager = optionManager;
            this.coreService = coreService;
            // Subscribed once at construction, so the proxy reacts to option changes whether or
            // not anyone has subscribed to its own SafetyOptionsChanged.
            this.optionManager.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
        }

        /// <summary>
        /// Forwarding accessors store the handler on the core service, so events arrive with the
        /// sender and arguments the core supplies, not this proxy as sender.
        /// </summary>
        public event EventHandler<CellSpaceEventArgs> CellSpaceHeightChanged
        {
            add => this.coreService.CellSpaceHeightChanged += value;
            remove => this.coreService.CellSpaceHeightChanged -= value;
        }

        public event EventHandler<CellSpaceCornerEventArgs> CornerAdded
        {
            add => this.coreService.CornerAdded += value;
            remove => this.coreService.CornerAdded -= value;
        }

        public event EventHandler<CellSpaceCornerEventArgs> CornerDeleted
        {
            add => this.coreService.CornerDeleted += value;
            remove => this.coreService.CornerDeleted -= value;
        }

        public event EventHandler<CellSpaceCornerEventArgs> CornerPositionChanged
        {
            add => this.coreService.CornerPositionChanged += value;
            remove => this.coreService.CornerPositionChanged -= value;
        }

        /// <summary>
        /// Raised by OnSafetyOptionsChanged before this class adjusts the cell space, passing the
        /// provider's original sender and arguments.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        public bool EvaluateOption(string controllerId)
        {
            // Checked on every call without caching, so installing or removing the package takes
            // effect on the next call.
            return this.optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeOperation, controllerId);
        }

        public void AddCorner(string controllerId)
        {
            // The same gate is repeated in every gated member; it throws before the core is
            // touched, so a rejected call changes no data and raises no event.
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            this.coreService.AddCorner(controllerId);
        }

        public void DeleteCorner(uint cornerId, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            this.coreService.DeleteCorner(cornerId, controllerId);
        }

        public ICellSpaceDto GetCellSpaceDto(string controllerId)
        {
            // Deliberately ungated: the whole-space DTO stays readable without the option package.
            return this.coreService.GetCellSpaceDto(controllerId);
        }

        public ICellSpaceCornerDto GetCornerDto(uint cornerId, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            return this.coreService.GetCornerDto(cornerId, controllerId);
        }

        public IEnumerable<ICellSpaceCornerDto> GetCornerDtos(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            return this.coreService.GetCornerDtos(controllerId);
        }

        public IEnumerable<ICellSpaceCornerDto> GetCornerDtosSortedForConvexHull(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            return this.coreService.GetCornerDtosSortedForConvexHull(controllerId);
        }

        public bool IsConvexHullPossible(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            return this.coreService.IsConvexHullPossible(controllerId);
        }

        public uint MaxCornerCount(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            return this.coreService.MaxCornerCount(controllerId);
        }

        public void ResetToDefaults(string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            this.coreService.ResetToDefaults(controllerId);
        }

        public void SetCellSpaceZMax(double zMax, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            this.coreService.SetCellSpaceZMax(zMax, controllerId);
        }

        public void SetCellSpaceZMin(double zMin, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            this.coreService.SetCellSpaceZMin(zMin, controllerId);
        }

        public void SetCornerPosition(double x, double y, uint cornerId, string controllerId)
        {
            if (!this.EvaluateOption(controllerId))
            {
                throw new NotSupportedByOptionException(
                    "This cell space feature is only supported by the SafeOperation option package");
            }

            this.coreService.SetCornerPosition(x, y, cornerId, controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e)
        {
            // Events flagged as updates are ignored completely; neither subscribers nor the cell
            // space hear about them.
            if (e.IsUpdate)
            {
                return;
            }

            // Subscribers are notified before the reset or default overwrite below, so they run
            // while the old cell-space values are still in place.
            this.SafetyOptionsChanged?.Invoke(sender, e);

            var controllerId = e.ControllerId;
            if (!this.EvaluateOption(controllerId))
            {
                // Calls the core directly, because the gated ResetToDefaults would throw
                // NotSupportedByOptionException once the option is missing.
                this.coreService.ResetToDefaults(controllerId);
                return;
            }

            this.OverrideDefaultValues(controllerId);
        }

        /// <summary>
        /// Writes a square centred on the origin, 10000 units per side, with corners 0 to 3 listed
        /// counterclockwise, and a height range of 0 to 5000. The core throws ArgumentException if
        /// any of corners 0 to 3 is missing or inactive, so this relies on those corners being
        /// active at this point.
        /// </summary>
        private void OverrideDefaultValues(string controllerId)
        {
            // Hard coded defaults are known to be sufficient so no need to load anything from DB first.
            this.coreService.SetCornerPosition(5000, 5000, 0, controllerId);
            this.coreService.SetCornerPosition(-5000, 5000, 1, controllerId);
            this.coreService.SetCornerPosition(-5000, -5000, 2, controllerId);
            this.coreService.SetCornerPosition(5000, -5000, 3, controllerId);

            // ZMax is set before ZMin; each call raises its own CellSpaceHeightChanged with the
            // validation result at that moment.
            this.coreService.SetCellSpaceZMax(5000, controllerId);
            this.coreService.SetCellSpaceZMin(0, controllerId);
        }
    }
}
