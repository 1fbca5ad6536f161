using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.Utils.Utilities;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.WorkpiecePositioner
{
    /// <summary>
    /// Offers one action bar with preset positioner poses. Each button applies its joints to
    /// whatever ActiveObject holds when it is clicked.
    /// </summary>
    public class WorkpiecePositionerProvider : IPropertyProvider
    {
        private List<IActionItem> _actionList;

        /// <summary>
        /// A single PositionerPosition is shared by all buttons of this provider.
        /// </summary>
        private readonly PositionerPosition _positionerPosition;

        public WorkpiecePositionerProvider()
        {
            _positionerPosition = new PositionerPosition();
        }

        /// <summary>
        /// Gets the property descriptors for the workpiece positioner provider.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // DownHandPositions - property to insert a p-to-p with joint values for the downhand position.
            // it must be assured that a motion type of p-to-p is inserted. classic / spline uses the type set in HeadRest UI.
            var actionBarData = new ActionBarData() { Actions = ActionItemList };
            // The caption and value are placeholders. Only the action items are shown to the user.
            yield return PropertyDescriptorMetadata.UseActionBar(PropertySetup.For("Workpiece Position", actionBarData).WithCategory(Resources.WorkpiecePositioner)); // The caption and value doesn't matter
        }

        /// <summary>
        /// Gets the active variable, which is normally set by the bound statement (e. g. used in EditorsAndOptimizerShared.dll/PositionerAttachmentStatement.cs/IDW_EditPositionerProvider). (interface implementation)
        /// For the positioner provider versions specifically it's important that this property gets a value at the end of <see cref="GetProperties"/> has completed its result.
        /// Within this property, saving to the property of the position scope occurs.
        /// </summary>
        public IStatement ActiveObject { get; set; }

        /// <summary>
        /// Gets the action item list for the workpiece positioner provider.
        /// </summary>
        protected IList<IActionItem> ActionItemList
        {
            get
            {
                // The list is built once and reused. The button lambdas read ActiveObject at click
                // time, so they follow later reassignments of ActiveObject.
                _actionList = _actionList ?? new List<IActionItem>()
                {
                    new ActionItem("DownhandPosition",
                        Resources.WorkpiecePositionerDownhandPosition,
                        PathHelper.GetIconPathAbsolute(typeof(WorkpiecePositionerProvider),
                            "Positioner/DownhandPosition.svg"),
                        () =>
                        {
                            // ActiveObject may still be unset if clicked before the binding
                            // assigns it. How null is handled is left to PositionerPosition.
                            _positionerPosition.ApplyDownhandPositionWorkpiecePositionerJointsToStatement(ActiveObject);
                        },
                        "Button",
                        centerDisplay: true,
                        enabled: true),
                    new ActionItem("LeftSideDown",
                        Resources.WorkpiecePositionerLeftSideDown,
                        PathHelper.GetIconPathAbsolute(typeof(WorkpiecePositionerProvider),
                            "Positioner/LeftSideDown.svg"),
                        () =>
                        {
                            _positionerPosition.ApplyLeftSideDownWorkpiecePositionerJointsToStatement(ActiveObject);
                        },
                        "Button",
                        centerDisplay: true,
                        enabled: true),
                    new ActionItem("RightSideDown",
                        Resources.WorkpiecePositionerRightSideDown,
                        PathHelper.GetIconPathAbsolute(typeof(WorkpiecePositionerProvider),
                            "Positioner/RightSideDown.svg"),
                        () =>
                        {
                            _positionerPosition.ApplyRightSideDownWorkpiecePositionerJointsToStatement(ActiveObject);
                        },
                        "Button",
                        centerDisplay: true,
                        enabled: true),
                    new ActionItem("ToolDown",
                        Resources.WorkpiecePositionerToolDown,
                        PathHelper.GetIconPathAbsolute(typeof(WorkpiecePositionerProvider),
                            "Positioner/ToolDown.svg"),
                        () =>
                        {
                            _positionerPosition.ApplyToolDownWorkpiecePositionerJointsToStatement(ActiveObject);
                        },
                        "Button",
                        centerDisplay: true,
                        enabled: true),
                    new ActionItem("TouchUp",
                        Resources.WorkpiecePositionerFixed,
                        PathHelper.GetIconPathAbsolute(typeof(WorkpiecePositionerProvider),
                            "Positioner/TouchUp.svg"),
                        () =>
                        {
                            // TouchUp applies the current positioner joints instead of a preset
                            // pose.
                            _positionerPosition.ApplyCurrentWorkpiecePositionerJointsToStatement(ActiveObject);
                        },
                        "Button",
                        centerDisplay: true,
                        enabled: true)
                };

                return _actionList;
            }
        }
    }
}
