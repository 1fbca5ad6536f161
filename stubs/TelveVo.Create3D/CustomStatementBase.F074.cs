// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The host's statements are wrappers (invalid once disposed), script types and can be copied.</summary>
    public abstract partial class CustomStatementBase : IWrapper, IDisposable, IApiType, ICloneable<IStatement>, ICloneable
    {
        /// <summary>A new statement of the same type holding a copy of this one's properties.</summary>
        public IStatement Clone()
        {
            var copy = (CustomStatementBase)Activator.CreateInstance(this.GetType(), true);
            copy.Initialize(this);
            return copy;
        }

        object ICloneable.Clone() => this.Clone();
    }
}
