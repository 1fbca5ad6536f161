// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IJoint
    {
        /// <summary>Raised when the joint value changes.</summary>
        event EventHandler ValueChanged;




        double SoftMinValue { get; }

        double SoftMaxValue { get; }
    }
}
