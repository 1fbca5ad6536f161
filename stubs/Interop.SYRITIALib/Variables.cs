// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface Variables : System.Collections.IEnumerable
    {
        string LogicalName { get; }

        int Count { get; }

        object Parent { get; }

        VariableGroups Groups { get; }

        Variable Item(object index);

        Variable Add(string name, string dataType);

        Variable Create(string name, string dataType, SyritiaVariableBlockType blockType, string description, string initialValue,
            string address, bool retain);
    }
}
