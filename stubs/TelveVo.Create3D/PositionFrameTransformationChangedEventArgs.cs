// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>A position of a statement was moved.</summary>
    public class PositionFrameTransformationChangedEventArgs : EventArgs
    {
        public PositionFrameTransformationChangedEventArgs(IPositionFrame position)
        {
            this.Position = position;
        }

        public IPositionFrame Position { get; }
    }
}
