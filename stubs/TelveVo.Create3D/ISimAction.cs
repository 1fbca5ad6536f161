// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An action of a component (e.g. a signal reaction).</summary>
    public partial interface ISimAction : INamed, IPropertyContainer
    {
        bool IsValid { get; }
        void Invalidate();

        /// <summary>Creates an unnamed property; the caller names it.</summary>
        IProperty CreateProperty(System.Type type, PropertyConstraintType constraintType);

        /// <summary>The properties of the action, in their order.</summary>
        new System.Collections.Generic.IList<IProperty> Properties { get; }
    }
}
