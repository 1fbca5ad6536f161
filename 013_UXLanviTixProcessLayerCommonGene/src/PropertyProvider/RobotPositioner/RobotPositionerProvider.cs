/*
 * Supplies a single action-bar property whose TouchUp button copies the current robot positioner
 * joints into the active statement, through a PositionerPosition helper.
 */
using System;
using System.Collections.Generic;
using LanviTix.Properties;
using LanviTix.Properties.Editors.ActionBar.Data;
using LanviTix.Utils.Utilities;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.RobotPositioner
{
  public class RobotPositionerProvider : IPropertyProvider
  {
    /// <summary>
    /// One helper is created per provider and used for every click.
    /// </summary>
    private readonly PositionerPosition _positionerPosition;

    private IActionItem _actionItem;

    public RobotPositionerProvider()
    {
      this._positionerPosition = new PositionerPosition();
    }

    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      ActionBarData data = new ActionBarData()
      {
        Actions = new List<IActionItem>()
        {
          this.ActionItem
        }
      };
      yield return PropertySetup.For<ActionBarData>("Robot Position", data).WithCategory<PropertyDescriptor<ActionBarData>>(Resources.RobotPositioner).UseActionBar<PropertyDescriptor<ActionBarData>>();
    }

    /// <summary>
    /// Read when the button is clicked, not when the descriptor is built, so it may be set or
    /// changed afterwards.
    /// </summary>
    public IStatement ActiveObject { get; set; }

    private IActionItem ActionItem
    {
      get
      {
        // The action item is created once and cached, so repeated GetProperties calls reuse the
        // same button and handler.
        return this._actionItem ?? (this._actionItem = new ActionItem("TouchUp", Resources.RobotPositionerFixed, PathHelper.GetIconPathAbsolute(typeof (RobotPositionerProvider), "Positioner/TouchUp.svg"), (Action) (() => this._positionerPosition.ApplyCurrentRobotPositionerJointsToStatement(this.ActiveObject)), "Button", true, true));
      }
    }
  }
}
