// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISignalMap : IBehavior
    {
        SignalMapDirection Direction { get; }

        ISimNode Node { get; }

        /// <summary>Connects the port to the port of another signal map.</summary>
        void Connect(int port, ISignalMap otherMap, int otherPort);

        /// <summary>Connects the port to a component signal.</summary>
        void Connect(int port, ISignal signal);
    }
}
