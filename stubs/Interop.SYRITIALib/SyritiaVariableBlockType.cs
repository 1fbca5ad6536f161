// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    /// <summary>The variable block (VAR, VAR_GLOBAL ...) a new variable is declared in; the callers pass it through.</summary>
    public enum SyritiaVariableBlockType
    {
    }
}
