// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelveVo.Create3D
{
    /// <summary>A simulation property of a host object.</summary>
    public partial interface IProperty : INotifyPropertyChanged
    {
        string Name { get; set; }

        string Category { get; }

        string Description { get; set; }

        bool IsReadOnly { get; set; }

        bool IsVisible { get; set; }

        Type PropertyType { get; }

        object Value { get; set; }

        IUnit Unit { get; }

        IList<IAllowedValue> AllowedValues { get; }

        IComparable AllowedMaximum { get; set; }

        IComparable AllowedMinimum { get; set; }

        PropertyConstraintType ConstraintType { get; }
        bool IsPersistent { get; set; }
        int Order { get; set; }

        /// <summary>The component, behavior or statement the property belongs to.</summary>
        IPropertyContainer Container { get; }
    }
}
