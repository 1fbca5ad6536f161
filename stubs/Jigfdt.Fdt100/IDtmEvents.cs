// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IDtmEvents
    {
        void OnApplicationClosed(string invokeId);

        void OnErrorMessage(string systemTag, string errorMessage);

        void OnFunctionChanged(string systemTag);

        void OnInvokedFunctionFinished(string invokeId, bool success);

        void OnOnlineStateChanged(string systemTag, bool onlineState);

        void OnParameterChanged(string systemTag);

        void OnPreparedToRelease(string systemTag);

        void OnPreparedToReleaseCommunication(string systemTag);

        void OnScanResponse(string invokeId, string response);

        void OnStateChanged(string systemTag, string dtmState);
    }
}
