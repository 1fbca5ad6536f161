// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>A python script behavior of a node.</summary>
    public partial interface IPythonScript : IBehavior, IDisposable
    {
        string Script { get; set; }

        void Compile();
    }
}
