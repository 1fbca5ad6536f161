/*
 * Orders controller selection list items by cell name, for use where a non-generic IComparer is
 * needed.
 */
using System;
using System.Collections;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels;

namespace BelneVel.RuntimeTools.RobotExchange
{
    internal class DeviceControllerSort : IComparer
    {
        #region IComparer Members

        public int Compare(object x, object y)
        {
            // Both arguments must be ControllerSelectionListItemViewModel, or the cast throws
            // InvalidCastException. yName holds x's name, so items sort ascending by cell name,
            // ignoring case.
            string yName = ((ControllerSelectionListItemViewModel) x).FullDeviceInfo.CellName;
            string xName = ((ControllerSelectionListItemViewModel) y).FullDeviceInfo.CellName;

            return string.Compare(yName, xName, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }
}
