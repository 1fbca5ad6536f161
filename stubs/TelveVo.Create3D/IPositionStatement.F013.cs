// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IPositionStatement
    {
        /// <summary>Raised by the host when one of the statement's positions is moved.</summary>
        event EventHandler<PositionFrameTransformationChangedEventArgs> PositionTransformationChanged;

        void SetExternalTcp(bool value, bool keepWorldPosition);

        /// <summary>Sets the named properties of the statement to the values at the same index.</summary>
        void SetPropertyValues(IEnumerable<string> propertyNames, IEnumerable<object> values);
    }
}
