/*
 * Extends ITreeItem with a Signals list of IIOSignal entries.
 */
using Syritia.SignalConnection;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public interface ITreeItemBase : ITreeItem
    {
        IList<IIOSignal> Signals { get; }
    }
}
