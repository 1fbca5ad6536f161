using System;

namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// A panel holding a display that can be asked to close.
    /// </summary>
    public interface ICloseablePanel
    {
        event EventHandler CloseRequested;

        void RequestClose();
    }
}
