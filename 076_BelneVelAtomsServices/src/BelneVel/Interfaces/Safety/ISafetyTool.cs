/*
 * Safety tool identified by ToolNumber, with an activation setting, an editable name, a TCP offset
 * and a read-only list of spheres. IsDefaultTool marks the default entry, and
 * ClearToolParameterChangedEntry clears the tool's parameter-changed entry.
 */
using System.Collections.ObjectModel;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyTool
    {
        IEnumValueData Activation { get; }
        bool IsDefaultTool { get; }
        string Name { get; }
        ITypedValueData<string> NameValue { get; }
        ReadOnlyCollection<ISafetyToolSphere> Spheres { get; }
        IDoubleValueData TcpX { get; }
        IDoubleValueData TcpY { get; }
        IDoubleValueData TcpZ { get; }
        uint ToolNumber { get; }

        void ClearToolParameterChangedEntry();
    }
}
