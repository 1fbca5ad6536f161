// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IStatement : IPropertyContainer
    {
        IStatementScope ParentScope { get; }
        IRoutine Routine { get; }
        bool IsLoop { get; }

        IRobotFrame Tool { get; }

        /// <summary>Whether the host statement still exists.</summary>
        bool IsValid { get; }
    }
}
