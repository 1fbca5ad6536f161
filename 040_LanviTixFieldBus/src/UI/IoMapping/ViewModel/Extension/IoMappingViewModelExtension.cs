/*
 * Chooses the component filter for one IO tree panel from the controllers selected in the left and
 * right panels. The checks run in a fixed order: no controller on the panel's own side gives None,
 * either robot case gives WoV, and anything else gives Sim. Because it is an extension on the left
 * controller, it can be called when that controller is null.
 */
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Extension
{
    internal static class IoMappingViewModelExtension
    {
        public static ComponentFilter GetComponentFilter(
            this IControllerViewModel selectedControllerLeft,
            IControllerViewModel selectedControllerRight, 
            PanelPositionType panelPositionType)
        {
            if (ParseComponentFilterNone(
                    selectedControllerLeft, 
                    selectedControllerRight, 
                    panelPositionType,
                    out var filterNone))
            {
                return filterNone;
            }

            if (ParseComponentFilterWoV(
                    selectedControllerLeft, 
                    selectedControllerRight, 
                    panelPositionType,
                    out var filterWoV))
            {
                return filterWoV;
            }
            
            // Example: the right panel, with a robot on the left and a different non-robot
            // controller on the right, reaches here and gets Sim.
            return ComponentFilter.Sim;
        }

        private static bool ParseComponentFilterNone(
            IControllerViewModel selectedControllerLeft, 
            IControllerViewModel selectedControllerRight,
            PanelPositionType panelPositionType,
            out ComponentFilter componentFilter)
        {
            componentFilter = ComponentFilter.None;
            // Only the asking panel's own side counts. For example, the right panel with no left
            // controller but a right one does not return None here.
            if ((selectedControllerLeft == null && panelPositionType == PanelPositionType.LeftPanel)
                 || (selectedControllerRight == null && panelPositionType == PanelPositionType.RightPanel))
            {
                componentFilter = ComponentFilter.None;
                return true;
            }

            return false;
        }

        private static bool ParseComponentFilterWoV(
            IControllerViewModel selectedControllerLeft, 
            IControllerViewModel selectedControllerRight,
            PanelPositionType panelPositionType,
            out ComponentFilter componentFilter)
        {
            componentFilter = ComponentFilter.None;
            // First WoV case: a robot selected on the left, for the left panel only.
            if (selectedControllerLeft != null && selectedControllerLeft.IsRobot &&
                panelPositionType == PanelPositionType.LeftPanel)
            {
                componentFilter = ComponentFilter.WoV;
                return true;
            }

            // Second WoV case, for either panel: the same controller, compared by Key, is selected
            // on both sides and the right one is a robot. Example: for the right panel, both sides
            // with key K and the right a robot gives WoV; with different keys it falls through to
            // Sim.
            if (selectedControllerLeft != null && selectedControllerRight != null &&
                     selectedControllerRight.IsRobot && 
                     selectedControllerLeft.Key == selectedControllerRight.Key)
            {
                componentFilter = ComponentFilter.WoV;
                return true;
            }

            return false;
        }
    }
}
