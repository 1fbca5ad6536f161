// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IFdtCommunication
    {
        void Abort(string fieldbusFrame);

        bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame);

        bool DisconnectRequest(string invokeId, string fieldbusFrame);

        string GetSupportedProtocols();

        bool SequenceBegin(string fieldbusFrame);

        bool SequenceEnd(string fieldbusFrame);

        bool SequenceStart(string fieldbusFrame);

        bool TransactionRequest(string invokeId, string fieldbusFrame);
    }
}
