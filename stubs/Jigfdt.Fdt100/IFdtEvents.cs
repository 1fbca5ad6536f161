// Stand-in for the FDT 1.x COM interop interfaces (the vendor interop assembly is not available here): only the members this code calls.
namespace Jigfdt.Fdt100
{
    public interface IFdtEvents
    {
        void OnChildParameterChanged(string systemTag);

        void OnLockDataSet(string systemTag, string userName);

        void OnParameterChanged(string systemTag, string parameter);

        bool OnUnlockDataSet(string systemTag, string userName);
    }
}
