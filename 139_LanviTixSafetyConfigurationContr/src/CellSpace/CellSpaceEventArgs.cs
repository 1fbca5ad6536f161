/*
 * Event data for a cell space change on one controller; ValidationInfo stays null when the
 * one-argument constructor is used.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public class CellSpaceEventArgs : EventArgs
    {
        public CellSpaceEventArgs(string controllerId)
        {
            ControllerId = controllerId;
        }

        public CellSpaceEventArgs(string controllerId, ICellSpaceValidationInfo validationInfo)
        {
            ControllerId = controllerId;
            ValidationInfo = validationInfo;
        }

        public string ControllerId { get; }

        public ICellSpaceValidationInfo ValidationInfo { get; }
    }
}
