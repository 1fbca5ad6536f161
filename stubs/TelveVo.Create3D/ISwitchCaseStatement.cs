// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A switch statement of the host's program model with its case branches.</summary>
    public interface ISwitchCaseStatement : IStatement
    {
        event EventHandler<CaseAddedEventArgs> CaseAdded;

        event EventHandler<CaseMovedEventArgs> CaseMoved;

        event EventHandler<CaseRemovedEventArgs> CaseRemoved;

        IList<ICaseScope> Cases { get; }
    }
}
