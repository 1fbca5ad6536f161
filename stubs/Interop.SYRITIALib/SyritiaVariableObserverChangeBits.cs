// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    [System.Flags]
    public enum SyritiaVariableObserverChangeBits
    {
        SYRITIA_OBSERVE_CHANGE_ADDRESS = 1,
        SYRITIA_OBSERVE_CHANGE_DTYPE = 2,
        SYRITIA_OBSERVE_CHANGE_COMMENT = 4,
    }
}
