// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System;

namespace TelveVo.Create3D
{
    /// <summary>A statement with a path of positions created from a schema.</summary>
    public partial interface IPathStatement : IPositionStatement
    {
        IList<IPositionFrame> SchemaPositions { get; }

        /// <summary>Raised when the path's positions (its database) change.</summary>
        event EventHandler DatabaseChanged;

        /// <summary>The reference positions the path is made from.</summary>
        IList<IPositionFrame> ReferenceFrames { get; }

        int ReferenceFramesCount { get; }

        /// <summary>The number of positions the schema makes.</summary>
        int SchemaItemCount { get; }

        /// <summary>The positions between the start positions and the end, to select them together.</summary>
        IEnumerable<IPositionFrame> ExtendSelection(IPositionFrame end, IEnumerable<IPositionFrame> start, bool includeStart, bool includeEnd);

        /// <summary>Gets the frame of the path at the index.</summary>
        void GetFrame(int index, ref IPositionFrame frame);
    }
}
