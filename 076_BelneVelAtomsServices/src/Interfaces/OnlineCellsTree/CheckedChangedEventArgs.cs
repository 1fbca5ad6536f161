/*
 * Event data naming an online tree item whose checked state changed and the kind of change;
 * handlers can reset the change type, but not the item.
 */
using System;

namespace BelneVel.AtomsServices.Interfaces.OnlineCellsTree
{
    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(IOnlineTreeItem changedItem, CheckedChangedType changedType)
        {
            ChangedType = changedType;
            Item = changedItem;
        }

        public CheckedChangedType ChangedType { get; set; }

        public IOnlineTreeItem Item { get; private set; }
    }

}
