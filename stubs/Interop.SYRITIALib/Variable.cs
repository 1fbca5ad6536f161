// Stand-in for the soft-PLC IDE's COM type library (a COM server of another program, not installed here): only the members this code calls.
namespace SYRITIALib
{
    public interface Variable
    {
        string Name { get; set; }

        string Comment { get; set; }

        string DataType { get; set; }

        bool Disabled { get; }

        Variables Parent { get; }

        /// <summary>The id the IDE gives the variable (unique in its project).</summary>
        int Id { get; }

        string IecAddress { get; set; }

        /// <summary>Whether the variable is a process data directory (PDD) variable.</summary>
        bool PDD { get; set; }

        VariableGroup Group { get; }

        void Delete();
    }
}
