/*
 * One signal entry whose controller-side index and signal text can be edited. It also carries the
 * connected signal, the device and resource list it comes from, and the IKrcGroup it belongs to.
 */
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    public interface IEditableIndex
    {
        ISignal ConnectedSignal { get; }
        int KrcIndex { get; set; }
        string KrcSignal { get; set; }

        string FdtDeviceName { get; }
        string ResourceListName { get; }
        string SignalProviderSystemName { get; }
        string DeviceNameForUi { get; }

        void ReplaceKrcIndex(int offset);
        int CountSignalsOffset();

        IKrcGroup KrcGroup { get; set; }
    }
}
