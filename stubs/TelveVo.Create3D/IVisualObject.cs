// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>An object of the 3D world with properties.</summary>
    public partial interface IVisualObject : IPropertyContainer, IWrapper, INamed
    {
        Matrix TransformationInReference { get; set; }

        /// <summary>Raised when the host deletes or unloads the object.</summary>
        event EventHandler ObjectInvalidated;

        /// <summary>Raised when the object's pose changes.</summary>
        event EventHandler TransformationChanged;

        bool IsValid { get; }

        bool IsVisible { get; set; }

        bool IsHighlighted { get; set; }

        void Rebuild();
    }
}
