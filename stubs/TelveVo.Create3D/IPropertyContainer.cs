// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System;

namespace TelveVo.Create3D
{
    /// <summary>A host object holding simulation properties.</summary>
    public partial interface IPropertyContainer
    {
        IEnumerable<IProperty> Properties { get; }

        event EventHandler<PropertyContainerChangedEventArgs> PropertyContainerChanged;
        IEnumerable<string> PropertyNames { get; }
        IEnumerable<Tuple<string, object>> PropertyNamesAndValues { get; }
        IProperty GetProperty(string name);
        IProperty CreateProperty(Type type, PropertyConstraintType constraintType, string name);
        void DeleteProperty(IProperty property);
    }
}
