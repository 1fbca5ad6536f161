// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    public abstract partial class CustomStatementBase
    {
        public IEnumerable<string> PropertyNames => this.Properties.Select(p => p.Name).ToList();

        /// <summary>Creates the property with the type's default value (or returns the existing one).</summary>
        public IProperty CreateProperty(Type type, PropertyConstraintType constraint, string name)
        {
            return this.GetProperty(name) ?? this.SetPropertyValue(name, type.IsValueType ? Activator.CreateInstance(type) : null, true);
        }
    }
}
