// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>An event the RRS controller reports during a motion.</summary>
    public partial interface IRrsEventSpecification
    {
        int Id { get; set; }

        /// <summary>Gets or sets the time resolution the controller checks the event with.</summary>
        TimeSpan Resolution { get; set; }
    }
}
