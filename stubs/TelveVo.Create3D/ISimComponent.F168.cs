// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimComponent : IPropertyContainer, IVisualObject
    {
        /// <summary>Identifier of the component in the layout.</summary>
        string VCID { get; }


        IEnumerable<Tuple<string, object>> PropertyNamesAndValues { get; }

        IBehavior FindBehavior(string name);
    }
}
