// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IDtm
    {
        bool Config(string userInfo);

        bool Environment(string systemTag, IFdtContainer container);

        string GetFunctions(string operationState);

        bool InitNew(string deviceType);

        bool InvokeFunctionRequest(string invokeId, string functionCall);

        bool PrepareToDelete();

        bool PrepareToRelease();

        bool PrepareToReleaseCommunication();

        bool PrivateDialogEnabled(bool enabled);

        bool ReleaseCommunication();

        bool SetCommunication(IFdtCommunication communication);

        bool SetLanguage(int languageId);
    }
}
