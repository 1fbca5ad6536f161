// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IRoutine : IStatementScope, IPropertyContainer
    {
        string Name { get; set; }
        IProgram Program { get; }
        IList<IStatement> Statements { get; }
        void Clear();
        IProperty CreateProperty(Type type, PropertyConstraintType constraint, string name);
        T GetPropertyValue<T>(string name, Func<T> defaultValue);
        void RemoveProperty(string name);

        bool IsValid { get; }
    }
}
