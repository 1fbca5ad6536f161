/*
 * Sets IsVisible on each cell node and on its controller children according to a CellsFilter. A
 * cell is visible only when the text filter is non-empty and occurs in its display name. A
 * controller is visible when it passes all three filters (controller type, version and text), or
 * whenever its parent cell matched the text filter. A filter that is empty, or that equals the
 * localized show-all text, lets every controller pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
    public class CellsFilterExecutor : ICellsFilterExecutor
    {
        public void Filter([NotNull] IList<CellNode> cellNodes, [NotNull] CellsFilter cellsFilter)
        {
            if (cellNodes == null)
            {
                throw new ArgumentNullException(nameof(cellNodes));
            }

            if (cellsFilter == null)
            {
                throw new ArgumentNullException(nameof(cellsFilter));
            }

            if (!cellNodes.Any())
            {
                return;
            }

            // Null entries in the list are skipped rather than rejected.
            foreach (CellNode cell in cellNodes.Where(node => node != null))
            {
                bool isCellVisbleByTextFilter = IsVisibleByTextFilter(cellsFilter.TextFilter, cell);
                cell.IsVisible = isCellVisbleByTextFilter;
                if (cell.CheckableChildren != null)
                {
                    foreach (ControllerNode controller in cell.CheckableChildren.OfType<ControllerNode>())
                    {
                        // The && chain stops at the first filter that hides the controller, so the
                        // later checks are not evaluated for it.
                        bool isControllerVisible = !this.IsFilteredByControllerType(cellsFilter.ControllerTypeFilter, cellsFilter.LocalizedShowAllText, controller) &&
                        !this.IsFilteredByVersion(cellsFilter.VersionText, cellsFilter.LocalizedShowAllText, controller) &&
                        !this.IsFilteredByTextFilter(cellsFilter.TextFilter, controller);

                        controller.IsVisible = isControllerVisible;
                        // A controller hidden by its own filters is still shown when its cell name
                        // matched the text. For example, text "Cell" matches cell "Cell1", which
                        // keeps all of that cell's controllers visible.
                        if (!controller.IsVisible)
                        {
                            controller.IsVisible = isCellVisbleByTextFilter;
                        }
                    }
                }
            }
        }

        private bool IsVisibleByTextFilter(string textFilter, CellNode cellNode)
        {
            // Empty text hides the cell here, while the controller text check below treats empty
            // text as no filter.
            if (string.IsNullOrEmpty(textFilter))
            {
                return false;
            }

            if (string.IsNullOrEmpty(cellNode.DisplayName))
            {
                return false;
            }

            // string.Contains is ordinal and case-sensitive, so "cell" does not match "Cell1".
            return cellNode.DisplayName.Contains(textFilter);
        }

        private bool IsFilteredByTextFilter(string textFilter, ControllerNode controllerNode)
        {
            if (string.IsNullOrEmpty(textFilter))
            {
                return false;
            }

            // With a text filter set, a controller without a display name is always hidden.
            if (string.IsNullOrEmpty(controllerNode.DisplayName))
            {
                return true;
            }

            bool isContainingFilter = controllerNode.DisplayName.Contains(textFilter);
            if (isContainingFilter)
            {
                return false;
            }

            // Without a source or device info, only the plain display name is matched.
            if (controllerNode.ConfigurationSource != null && controllerNode.ConfigurationSource.DeviceInfo != null)
            {
                string controllerType = controllerNode.ConfigurationSource.DeviceInfo.Type ?? string.Empty;
                string version = controllerNode.ConfigurationSource.DeviceInfo.Version ?? string.Empty;
                // Both spellings of the label are tried. For example, name "R1", type "T" and
                // version "1.2" give "R1(T 1.2)" and "R1 (T 1.2)", so the filter "R1 (T" matches.
                string withoutSeparatorChar = "{0}({1} {2})".FormatInvariant(controllerNode.DisplayName, controllerType, version);
                string withSeparatorChar = "{0} ({1} {2})".FormatInvariant(controllerNode.DisplayName, controllerType, version);
                isContainingFilter = withoutSeparatorChar.Contains(textFilter) || withSeparatorChar.Contains(textFilter);
            }

            return !isContainingFilter;
        }

        private bool IsFilteredByVersion(string versionFilter, string localizedShowAllText, ControllerNode controllerNode)
        {
            if (string.IsNullOrEmpty(versionFilter))
            {
                // version filter not set
                return false;
            }

            if (versionFilter.Equals(localizedShowAllText, StringComparison.CurrentCulture))
            {
                return false;
            }

            string convertedFirmwareVersion;
            // Unlike the text filter, this reads ConfigurationSource.DeviceInfo without a null
            // check, so both must be set. The Try result is ignored, and a null output hides the
            // controller below.
            VersionHandlingHelper.TryParseThreeDigitsFromFirmwareVersion(
                controllerNode.ConfigurationSource.DeviceInfo.FirmwareVersion, out convertedFirmwareVersion);
            // After trimming, every 'v' or 'V' is removed, so " V1.2 " becomes "1.2" and matches
            // firmware "1.2.0" by prefix; it also matches "1.20.0".
            versionFilter = versionFilter.Trim().Replace("v", string.Empty).Replace("V", string.Empty);
            if (convertedFirmwareVersion == null)
            {
                return true;
            }

            return !convertedFirmwareVersion.StartsWith(versionFilter, StringComparison.OrdinalIgnoreCase);
        }

        private bool IsFilteredByControllerType(string controllerTypeFilter, string localizedShowAllText, ControllerNode controllerNode)
        {
            // This is read before the filter check, so ConfigurationSource and DeviceInfo must be
            // non-null even when no type filter is set.
            string controllerType = controllerNode.ConfigurationSource.DeviceInfo.Type;

            if (string.IsNullOrEmpty(controllerTypeFilter))
            {
                // controller type filter not set
                return false;
            }

            controllerTypeFilter = controllerTypeFilter.Trim();
            // A null type becomes empty, so it never equals a non-empty filter.
            controllerType = controllerType == null ? string.Empty : controllerType.Trim();

            if (controllerTypeFilter.Equals(localizedShowAllText, StringComparison.CurrentCulture))
            {
                return false;
            }
            
            // The comparison is exact apart from trimming and culture-sensitive, so a partial type
            // name hides the controller.
            return !controllerType.Equals(controllerTypeFilter, StringComparison.CurrentCulture);
        }
    }
}
