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

        void Delete();
    }
}
