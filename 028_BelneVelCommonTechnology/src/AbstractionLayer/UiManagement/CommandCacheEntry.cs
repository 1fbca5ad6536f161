/*
 * Records which command a soft-key bar holds at which index, so SoftKeyBarManager can later
 * refresh each key's enabled state.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using System;

namespace BelneVel.Common.Technology.AbstractionLayer.UiManagement
{
    public class CommandCacheEntry
    {
        public int Index { get; set; }
        public string SoftKeyBar { get; set; }
        public ISoftKeyCommand SoftKeyCommand { get; set; }
    }
}
