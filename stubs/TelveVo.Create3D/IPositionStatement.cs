// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IPositionStatement : IStatement
    {
        string Name { get; }
        IList<IPositionFrame> Positions { get; }
        IRobotFrame Tool { get; set; }
        event EventHandler<PositionFrameAddedEventArgs> PositionAdded;
        event EventHandler<PositionFrameRemovingEventArgs> PositionRemoving;

        /// <summary>Adds a position of the program (not a copy) to the statement.</summary>
        void AddPositionFromProgram(IPositionFrame position);

        /// <summary>Raised by the host when one of the statement's positions is moved.</summary>
        event EventHandler<PositionFrameTransformationChangedEventArgs> PositionTransformationChanged;

        void SetExternalTcp(bool value, bool keepWorldPosition);

        /// <summary>Sets the named properties of the statement to the values at the same index.</summary>
        void SetPropertyValues(IEnumerable<string> propertyNames, IEnumerable<object> values);

        /// <summary>The base frame the positions are taught in.</summary>
        IRobotFrame Base { get; set; }

        /// <summary>Whether the statement moves with an external (fixed) tool point.</summary>
        bool ExternalTcp { get; set; }
    }
}
