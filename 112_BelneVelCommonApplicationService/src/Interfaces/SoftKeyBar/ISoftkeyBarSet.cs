/*
 * A group of soft key bars keyed by bar ID. The bars share one string resolver and raise a single
 * SoftkeyClicked event for their keys. A bar can be created with the default number of buttons or
 * with an explicit count.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar
{
    public interface ISoftkeyBarSet
    {
        String SetID { get; }
        IResourceAccessor StringResolver { get; }

        ISoftkeyBar CreateSoftkeyBar(String barID);
        ISoftkeyBar CreateSoftkeyBar(String barID, Int32 numButtons);
          
        ISoftkeyBar GetSoftkeyBar(String barID);

        Boolean ContainsSoftkeyBar(String barID);

        void RemoveSoftkeyBar(String barID);
        
        Boolean IsDisposed { get; }
       
        IEnumerable<ISoftkeyBar> SoftkeyBars { get; }
        /// <summary>
        /// Hides every bar in this set in one call.
        /// </summary>
        void HideAllBars();

        event EventHandler<SoftkeyClickedEventArgs> SoftkeyClicked;
    }
}
