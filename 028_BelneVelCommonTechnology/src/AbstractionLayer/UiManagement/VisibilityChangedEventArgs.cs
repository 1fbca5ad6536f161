/*
 * Event arguments that carry the visibility value passed to UiUpdated handlers.
 */
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.UiManagement
{
    public class VisibilityChangedEventArgs : EventArgs 
    {
        public bool Visible { get; set; }
    }
}
